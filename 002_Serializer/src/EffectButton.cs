/*
 * Drives this object's Animator from pointer events: pressing slows the spin, leaving speeds it
 * up, and coming back in while still held slows it again. The speedUp flag holds the current
 * state, so each trigger is sent only on a real change. Pointer reactions happen only when
 * spinningCore is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EffectButton : MonoBehaviour , IPointerDownHandler, IPointerExitHandler, IPointerEnterHandler , IPointerUpHandler
{
    public GameObject spinningCore;
    bool speedUp = true;
    /// <summary>
    /// Set on press and cleared on release, so re-entering slows the spin only while the pointer is
    /// still held down.
    /// </summary>
    bool heldDown = false;

    public void StartSpin()
    {
        // Begin is sent only while in the sped-up state.
        if (speedUp)
            GetComponent<Animator>().SetTrigger("Begin");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (spinningCore != null)
        {
            SlowDown();
        }
        heldDown = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (spinningCore != null)
        {
            SpeedUp();
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (spinningCore != null && heldDown)
        {
            SlowDown();
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        heldDown = false;
    }
    void SlowDown()
    {
        if (speedUp)
        {
            GetComponent<Animator>().SetTrigger("SlowDown");
            speedUp = false;
        }
    }
    void SpeedUp()
    {
        if (!speedUp)
        {
            GetComponent<Animator>().SetTrigger("SpeedUp");
            speedUp = true;
        }
    }
}
