/*
 * Shows the active offer's prefab inside OfferContainer and replaces it when OfferManager raises
 * OfferChanged. Start shows whatever offer is active at that moment. Each OfferChanged shrinks the
 * old instance to nothing over about one second and destroys it. The new active offer is then
 * instantiated and stretched to its own anchors. The component listens for changes only while it
 * is enabled.
 */
using System.Collections;
using UnityEngine;

public class OfferRotator : MonoBehaviour, IMenuScreenElementBehaviour, ILorvaRelObserver
{
    [SerializeField]
    private Transform OfferContainer;

    GameObject activeOffer;

    void Start()
    {
        StartCoroutine(SetOffer(SingletonBase<OfferManager>.Instance.GetActiveOffer()));
    }

    private void OnEnable()
    {
        DDSportsEventManager.AddObserver(this, CalveViaOfferEvents.OfferChanged);
    }

    private void OnDisable()
    {
        DDSportsEventManager.RemoveObserver(this, CalveViaOfferEvents.OfferChanged);
    }

    IEnumerator SetOffer(OfferBase offer)
    {
        if (offer == null || offer.OfferPrefab == null)
        {
            yield break;
        }

        // If the offer or its prefab is null, nothing is created, and the container stays empty
        // until the next change.
        activeOffer = Instantiate(offer.OfferPrefab);
        // SetParent keeps the world transform by default, so local scale and position are reset
        // afterwards.
        activeOffer.transform.SetParent(OfferContainer);
        activeOffer.transform.localScale = Vector3.one;
        activeOffer.transform.localPosition = Vector3.zero;
        RectTransform rect = activeOffer.GetComponent<RectTransform>();
        rect.anchorMin = new Vector2(offer.CanvasAnchors.xMin, offer.CanvasAnchors.yMin);
        rect.anchorMax = new Vector2(offer.CanvasAnchors.xMax, offer.CanvasAnchors.yMax);
        // With zero size and offsets, the rect fills exactly the anchor box given by the offer's
        // CanvasAnchors.
        rect.sizeDelta = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;

        yield return null;
    }

    IEnumerator DestroyOldOffer()
    {
        yield return null;

        // Scale drops by one unit per second of frame time, so the shrink takes about one second.
        // The last frame may set a slightly negative scale before Destroy.
        float scale = 1f;
        while (scale > 0)
        {
            scale -= Time.deltaTime;
            activeOffer.transform.localScale = new Vector3(scale, scale, 1f);
            yield return null;
        }

        Destroy(activeOffer);
    }

    IEnumerator OfferChanged()
    {
        if (activeOffer != null)
        {
            // The coroutine waits for the old offer to finish shrinking before the new one is
            // instantiated.
            yield return StartCoroutine(DestroyOldOffer());
        }

        yield return StartCoroutine(SetOffer(SingletonBase<OfferManager>.Instance.GetActiveOffer()));
    }

    #region LorvaRelManager
    public void EventHappened(LorvaRel se)
    {
        if (se.EventName == CalveViaOfferEvents.OfferChanged.ToString())
        {
            StartCoroutine(OfferChanged());
        }
    }

    public string ObserverId()
    {
        return "OfferRotator";
    }

    #endregion

    #region IMenuScreenElementBehaviour Members

    public void OnShowMenuScreenElement()
    {

    }

    public void OnCloseMenuScreenElement()
    {
    }

    #endregion
}
