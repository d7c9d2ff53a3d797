/*
 * Draws a win streak as a row of slot objects under a container, one per round: gained slots for
 * wins so far, empty slots for the rest, and a highlight marker over the next round. Initialize
 * must run first, because it rebuilds the row and sets the shared currentStreak and maxStreaks
 * state that UpdateUI and its helper coroutines read and change. UpdateUI removes the highlight,
 * then either fills the slot of a round just won or, on a loss or tournament win, resets the
 * streak and refills the row with empty slots. Each slot sits at its index times slotWidth.
 */
using System.Collections;
using renrilix.NextGenRecorder;
using UnityEngine;

public class WinStreakUIManager : MonoBehaviour, IMenuScreenElementBehaviour
{
    [SerializeField] private GameObject StreakTemplate;
    [SerializeField] private GameObject StreakEmptyTemplate;
    [SerializeField] private GameObject StreakFinalTemplate;
    [SerializeField] private GameObject StreakFinalEmptyTemplate;
    [SerializeField] private GameObject StreakHighlightTemplate;

    [SerializeField] private GameObject StreakContainer;
    /// <summary>
    /// Marker created by the HighlightNextMatch methods and destroyed at the start of UpdateUI.
    /// </summary>
    GameObject streakHighlight;

    [SerializeField] GameObject ParticleEffectRegularSlotGained;
    [SerializeField] GameObject ParticleEffectFinalSlotGained;

    /// <summary>
    /// Stays -1 until Initialize runs; UpdateUI does nothing while the value is negative.
    /// </summary>
    int currentStreak = -1;
    int maxStreaks = -1;
    /// <summary>
    /// Horizontal step between slots and the width of each slot in the row; slot 3 sits at local x
    /// 60.
    /// </summary>
    int slotWidth = 20;
    int slotHeight = 18;
    bool isInit = false;

    public void Initialize(int current, int max)
    {
        currentStreak = current;
        maxStreaks = max;
        ClearStreaks();
        // Sizes the row to hold every slot; with max 5 it becomes 100 by 18.
        GetComponent<RectTransform>().sizeDelta = new Vector2(slotWidth * max, slotHeight);
        CreateStreaks(currentStreak, maxStreaks);
        // The highlight is placed only after the slots exist, because it appears only when a child
        // index equal to current is found.
        HighlightNextMatch(currentStreak);
        isInit = true;
    }

    /// <summary>
    /// Run with StartCoroutine after Initialize. Only a current above the stored streak with
    /// wonTournament false counts as a plain round win; with a stored streak of 2, current 3 wins
    /// and current 2 or 0 resets.
    /// </summary>
    public IEnumerator UpdateUI(int current, int max, bool wonTournament)
    {
        if (!isInit)
            yield break;

        if (currentStreak < 0)
            yield break;

        if (streakHighlight != null)
        {
            // Unparenting and hiding remove the marker at once, since Destroy takes effect only at
            // the end of the frame.
            streakHighlight.transform.SetParent(null);
            streakHighlight.SetActive(false);
            Destroy(streakHighlight);
        }

        if (wonTournament || current <= currentStreak)
        {
            if (wonTournament)
            {
                // A tournament win first fills the slot of the last round, then sets the streak to
                // zero before the row is cleared.
                yield return StartCoroutine(RoundWon(current, max));
                yield return StartCoroutine(TournamentWon(max));

                yield return new WaitForSeconds(2);
            }
            else
            {
                yield return StartCoroutine(RoundLost(current, max));
            }
            // ClearStreak relies on currentStreak having just been reset to zero, so it pauses on
            // every slot above index 0.
            yield return StartCoroutine(ClearStreak());
        }
        else
        {
            yield return StartCoroutine(RoundWon(current, max));

            yield return new WaitForSeconds(2);
        }
    }

    /// <summary>
    /// Resets shared state only; ClearStreak empties the row afterwards.
    /// </summary>
    IEnumerator TournamentWon(int max)
    {
        maxStreaks = max;
        currentStreak = 0;
        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// Like TournamentWon, this only sets state to zero and waits briefly.
    /// </summary>
    IEnumerator RoundLost(int roundLost, int max)
    {
        maxStreaks = max;
        currentStreak = 0;
        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// Swaps the slot at index currentStreak, the round just won, for a gained slot with a particle
    /// effect, then stores roundWon as the streak and plays a sound.
    /// </summary>
    IEnumerator RoundWon(int roundWon, int max)
    {
        maxStreaks = max;

        for (int i = 0; i < StreakContainer.transform.childCount; ++i)
        {
            if (i == currentStreak)
            {
                {
                    var child = StreakContainer.transform.GetChild(i).gameObject;
                    // Unparenting takes the old slot out of the container at once, so the new slot
                    // can take its sibling index.
                    child.transform.SetParent(null);

                    Destroy(child);

                    CreateGainedSlot(i, maxStreaks, true);
                }
            }
        }

        currentStreak = roundWon;
        AudioManager.Instance.FXPlayOneShot("Goal_metal_rattle", false);

        yield return null;
    }

	/// <summary>
	/// Places the marker the same way HighlightNextMatch does and also plays a sound, finishing in
	/// a single step. No marker is made when current is not below the child count.
	/// </summary>
	public IEnumerator HighlightNextMatchAnimated(int current)
	{
		for (int i = 0; i < StreakContainer.transform.childCount; ++i)
		{
			if (i == current)
			{
                streakHighlight = Instantiate(StreakHighlightTemplate);
                streakHighlight.transform.SetParent(StreakContainer.transform);
                // Sibling index current + 1 puts the marker just after slot current, so it is
                // drawn over that slot.
                streakHighlight.transform.SetSiblingIndex(current + 1);
                streakHighlight.transform.localScale = Vector3.one;
                // The marker sits 5 units left of its slot; for current 2 it is at x 35.
                streakHighlight.transform.localPosition = new Vector3(slotWidth * current-5, 0, 0);
            }
        }

        AudioManager.Instance.FXPlayOneShot("collect_05", false);
        yield break;
	}
    public void HighlightNextMatch(int current)
    {
        for (int i = 0; i < StreakContainer.transform.childCount; ++i)
        {
            if (i == current)
            {
                streakHighlight = Instantiate(StreakHighlightTemplate);
                streakHighlight.transform.SetParent(StreakContainer.transform);
                streakHighlight.transform.SetSiblingIndex(current + 1);
                streakHighlight.transform.localScale = Vector3.one;
                streakHighlight.transform.localPosition = new Vector3(slotWidth * current-5, 0, 0);
            }
        }
    }

    /// <summary>
    /// Appends current gained slots and then max - current empty ones; current 2 and max 5 give two
    /// gained and three empty, the last of them the final-empty variant.
    /// </summary>
    void CreateStreaks(int current, int max)
    {
        for (int i = 0; i < current; ++i)
        {
            CreateGainedSlot(i, max, false);
        }

        for (int i = 0; i < max - current; ++i)
        {
            CreateEmptySlot(i + current, max);
        }
    }

    /// <summary>
    /// Lays out max empty slots, then places the first current gained slots with effects, waiting
    /// 0.2 seconds between them when animate is true.
    /// </summary>
    IEnumerator CreateStreaksAnimated(int current, int max, bool animate)
    {
        for (int i = 0; i < max; ++i)
        {
            if (StreakContainer.transform.childCount > i)
            {
                Destroy(StreakContainer.transform.GetChild(i).gameObject);
            }
            CreateEmptySlot(i, max);
        }
        for (int i = 0; i < current; ++i)
        {
            if (StreakContainer.transform.childCount > i)
            {
                Destroy(StreakContainer.transform.GetChild(i).gameObject);
            }
            CreateGainedSlot(i, max, true);

            if (animate)
                yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Walks from the last slot down, swapping each for an empty one; each slot above index
    /// currentStreak waits 0.1 seconds, so with currentStreak 0 and five slots, indices 4 to 1
    /// pause.
    /// </summary>
    IEnumerator ClearStreak()
    {
        for (int i = StreakContainer.transform.childCount - 1; i >= 0; --i)
        {
            Destroy(StreakContainer.transform.GetChild(i).gameObject);

            CreateEmptySlot(i, maxStreaks);

            if (i > currentStreak)
                yield return new WaitForSeconds(0.1f);
        }
    }

    void ClearStreaks()
    {
        // Each child is unparented before Destroy so childCount drops at once; because Destroy is
        // deferred to the end of the frame, the loop would otherwise never end.
        while (StreakContainer.transform.childCount > 0)
        {
            var child = StreakContainer.transform.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }
    }

    GameObject CreateGainedSlot(int place, int max, bool animate)
    {
        GameObject slot = null;
        // Index max - 1 gets the final template; for max 5 that is index 4.
        if (place == max - 1)
        {
            slot = Instantiate(StreakFinalTemplate);
        }
        else
        {
            slot = Instantiate(StreakTemplate);
        }
        slot.transform.SetParent(StreakContainer.transform);
        slot.transform.SetSiblingIndex(place);
        slot.transform.localScale = Vector3.one;
        slot.transform.localPosition = new Vector3(slotWidth * place, 0, 0);

        if (animate)
        {
            var slotEffect = Instantiate(ParticleEffectRegularSlotGained);
            slotEffect.transform.SetParent(slot.transform);
            // The effect is placed at a fixed offset of 12.5 by 2.5 from the slot's world
            // position.
            slotEffect.transform.position = slot.transform.position + new Vector3(12.5f, 2.5f, 0);
        }

        return slot;
    }

    GameObject CreateEmptySlot(int place, int max)
    {
        GameObject slot = null;
        // The final-empty template likewise marks index max - 1.
        if (place == max - 1)
        {
            slot = Instantiate(StreakFinalEmptyTemplate);
        }
        else
        {
            slot = Instantiate(StreakEmptyTemplate);
        }

        slot.transform.SetParent(StreakContainer.transform);
        slot.transform.SetSiblingIndex(place);
        slot.transform.localScale = Vector3.one;
        slot.transform.localPosition = new Vector3(slotWidth * place, 0, 0);

        return slot;
    }

	/// <summary>
	/// Showing or closing the element needs no work here.
	/// </summary>
	public void OnShowMenuScreenElement()
	{
	}

    public void OnCloseMenuScreenElement()
	{

	}
}
