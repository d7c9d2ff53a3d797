/*
 * Shows one booster's state on screen, switching between an offering view with an ad button and an
 * active view, and passes taps on. A background tap opens the booster's info dialog through
 * BoosterManager, while the button raises a BoosterTryToActivate event that BoosterManager
 * answers; this view keeps no timer state of its own.
 */
using UnityEngine;

public class BoosterUI : MonoBehaviour
{
    [SerializeField]
    private Boosters _boosterType;
    [SerializeField]
    private GameObject Offering;
    [SerializeField]
    private GameObject Active;
    [SerializeField]
    private GameObject ActivateEffects;
    [SerializeField]
    private GameObject AdButton;
    [SerializeField]
    private RectTransform _mask;

    public RectTransform Mask
    {
        get { return _mask; }
    }

    public Boosters BoosterType
    {
        get { return _boosterType; }
    }

    /// <summary>
    /// Sets the resting layout: isActivated picks the Active view or the Offering view with its ad
    /// button, and the activation effects stay off.
    /// </summary>
    public void Init(bool isActivated)
    {
        Active.SetActive(isActivated);
        Offering.SetActive(!isActivated);
        AdButton.SetActive(!isActivated);
        ActivateEffects.SetActive(false);
    }

    /// <summary>
    /// Same layout as Init(true), but with the activation effects turned on.
    /// </summary>
    public void ActivateNow()
    {
        Active.SetActive(true);
        Offering.SetActive(false);
        ActivateEffects.SetActive(true);
        AdButton.SetActive(false);
    }

    /// <summary>
    /// Keeps the effects from still being on when the view is shown again, unless ActivateNow runs
    /// again.
    /// </summary>
    void OnDisable()
    {
        ActivateEffects.SetActive(false);
    }

    // the background opens the info popup of the booster
    public void OnClickBG()
    {
        SingletonBase<BoosterManager>.Instance.ShowBoosterPopup(_boosterType);
    }

    // the button asks the BoosterManager to activate the booster
    public void OnClick()
    {
        DDSportsEventManager.AddSportsEvent(DDSportsAdEvents.BoosterTryToActivate, _boosterType);
    }
}
