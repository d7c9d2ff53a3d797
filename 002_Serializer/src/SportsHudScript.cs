/*
 * Drives a sports HUD with a time readout and its label, a collection counter and a pause text.
 * Callers push values through UpdateTime, UpdateScore, SetCollectionAmount and Hide. Two
 * coroutines started in Start react to the fields these calls set. checkStatus keeps the time
 * container shown while the time is positive and fades the time text and its Shadow when the time
 * reaches zero or Hide was called; UpdateScore stops it. Pulse enlarges the time text when under
 * five seconds remain and shrinks it until the rounded second changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class SportsHudScript : MonoBehaviour
{
    public Image timeContainer;
    public Image collectContainer;



    public Text timeText;
    public Text CollectCounter;
    public Text timeDescriptionText;

    public GameObject pauseText;

    private bool pulse;
    private float time;
    private float oldTime = -1;
    /// <summary>
    /// oldTime and newTime hold the time rounded to whole seconds; -1 means no time has been
    /// received yet.
    /// </summary>
    private float newTime = -1;
    private Shadow shadow;
    private bool hide;

    public bool usePulse = true;

    private bool keepCheckingStatus = true;

    private void Start()
    {
        startScale = timeText.transform.localScale;
        currentScale = startScale;
        // endScale is 20% larger, so (1,1,1) becomes (1.2,1.2,1.2).
        endScale = startScale * 1.2f;

        if (shadow == null)
        {
            shadow = timeText.GetComponent<Shadow>();
        }
        StartCoroutine(checkStatus());
        StartCoroutine(Pulse());
    }

	public void UpdateTime(float time, bool timeDecreases = false)
	{
        // Coming back from Hide, the faded text and shadow are made fully opaque again at once.
        if (hide && shadow != null)
        {
            Color color = shadow.effectColor;
            color.a = 1;
            shadow.effectColor = color;
            color = timeText.color;
            color.a = 1;
            timeText.color = color;
        }
        hide = false;
        if (oldTime == -1)
        {
            oldTime = Mathf.RoundToInt(time);
        }
        newTime = Mathf.RoundToInt(time);
        this.time = time;
        timeText.text = time.ToString("0.0") + " s";




        if (timeDecreases)
        {
            timeDescriptionText.text = LocalizationManager.Instance.GetString("time_left");
        }
        else
        {
            timeDescriptionText.text = LocalizationManager.Instance.GetString("time_elapsed");
        }

        // Under 5 s, pulse flips on each call: a call that finds it false sets the text to
        // endScale and sets it, and the next call clears it. At or below zero it is always
        // cleared.
        if (time < 5 && !pulse && usePulse)
		{
            timeText.transform.localScale = endScale;
			pulse = true;
		}
		else
		{
			pulse = false;
		}
        if (time <= 0)
        {
            pulse = false;
        }
    }

    public void ShowPauseText()
    {
        pauseText.SetActive(true);
        pauseText.GetComponent<Text>().text = LocalizationManager.Instance.GetString("paused");
    }

    public void HidePauseText()
    {
        pauseText.SetActive(false);
    }

    public void UpdateScore(string score)
    {
        // Ends the checkStatus loop, so the time container is no longer shown or faded by it; the
        // readout then shows the score followed by " m".
        keepCheckingStatus = false;
        timeDescriptionText.text = LocalizationManager.Instance.GetString("score");
        timeText.text = score + " m";
        timeContainer.gameObject.SetActive(true);
    }

	private void OnDisable()
	{
		// Resets the pulse state and scale and hides the time readout, so a later UpdateTime
		// starts from the base scale.
		pulse = false;
        timeText.transform.localScale = startScale;
        timeText.gameObject.SetActive(false);
        timeContainer.gameObject.SetActive(false);
	}

    private Vector3 endScale;
    private Vector3 startScale;
    private Vector3 currentScale;
	/// <summary>
	/// Loops for the component's lifetime. While pulse holds, it waits 0.2 s, then shrinks
	/// currentScale by 0.4 per second as long as the rounded time has not changed, and resets it to
	/// endScale when the second changes. From 1.2, a full second with no change shrinks it to 0.8.
	/// </summary>
	private IEnumerator Pulse()
	{
        if (pulse)
        {
            yield break;
        }
        timeText.transform.localScale = startScale;
        while (true)
        {
            while (pulse)
            {
                yield return new WaitForSeconds(0.2f);
                while (newTime == oldTime)
                {
                    currentScale -= Vector3.one * Time.deltaTime * 0.4f;
                    timeText.transform.localScale = currentScale;
                    yield return null;
                }
                oldTime = newTime;
                currentScale = endScale;
            }
            // Once pulsing stops, the text is put back to its base scale.
            if (timeText.transform.localScale != startScale)
            {
                timeText.transform.localScale = startScale;
            }
            yield return null;
        }
	}



    private IEnumerator checkStatus()
    {
        while (keepCheckingStatus)
        {
            // While the time is shown, full opacity is set again every 0.5 s.
            if (time > 0 && !hide)
            {
                timeContainer.gameObject.SetActive(true);
                timeText.gameObject.SetActive(true);
                Color col = timeText.color;
                col.a = 1;
                timeText.color = col;
                col = shadow.effectColor;
                col.a = 1;
                shadow.effectColor = col;
                yield return new WaitForSeconds(0.5f);
            }
            // Alpha drops by 2 per second, so a fully opaque text fades out in about half a
            // second.
            if (time <= 0 || hide)
            {
                var color = timeText.color;
                color.a -= Time.deltaTime *2;
                timeText.color = color;

                color = shadow.effectColor;
                color.a -= Time.deltaTime * 2;
                shadow.effectColor = color;
            }
            yield return null;
        }
    }


    public void Hide()
    {
        // Setting hide makes checkStatus fade the time text until the next UpdateTime clears it.
        hide = true;
        collectContainer.gameObject.SetActive(false);
        timeContainer.gameObject.SetActive(false);
    }

    public void SetCollectionAmount(int cur, int max)
    {
        collectContainer.gameObject.SetActive(true);
        CollectCounter.gameObject.SetActive(true);
        // Shows "cur/max", so 3 and 10 give "3/10"; the one-argument overload shows only cur.
        CollectCounter.text = cur.ToString() + "/" + max.ToString();
    }
    public void SetCollectionAmount(int cur)
    {
        collectContainer.gameObject.SetActive(true);
        CollectCounter.gameObject.SetActive(true);
        CollectCounter.text = cur.ToString();
    }
    public void HideCollection()
    {
        CollectCounter.gameObject.SetActive(false);
        collectContainer.gameObject.SetActive(false);
    }
}
