/*
 * Dialog around a reward spinner that maps spinner events to wheel actions while it is enabled.
 * Spin rolls the wheel, Unlock skips the ad, UnlockByAd shows a rewarded ad that can unlock the
 * wheel, and Ignore closes. CloseThis runs the caller's close callback and then closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class SpinnerRewardDialog : Dialog<SpinnerRewardDialog>, ILorvaRelObserver
{
    [SerializeField]
    private RewardSpinnerBehaviour _spinnerBehaviour;

    private DoOnClose _onClose;


    public void Show(DoOnClose closeDel)
    {
        _onClose = closeDel;

        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }

    public void EventHappened(LorvaRel se)
    {
        if (se.EventName == CalveViaSpinnerEvents.Spin.ToString())
        {
            _spinnerBehaviour.RollWheel();
        }
        else if (se.EventName == CalveViaSpinnerEvents.Ignore.ToString())
        {
            CloseThis();
        }
        else if (se.EventName == CalveViaSpinnerEvents.UnlockByAd.ToString())
        {
            // UnLockWheel is passed as one callback and CloseThis as the other two, so either of
            // those ad outcomes closes the dialog without unlocking.
            SingletonBase<AdsHelper>.Instance.ShowRewardedAd(AdRewardType.Spin, 0, 
                "NewSuperSoccer", AnalyticsManagerV2.AdType.MatchEndSpinner, 
                _spinnerBehaviour.UnLockWheel, CloseThis, CloseThis);
        }
        else if (se.EventName == CalveViaSpinnerEvents.Unlock.ToString())
        {
            _spinnerBehaviour.SkipAd();
        }
    }

    public string ObserverId()
    {
        return "SpinnerDialog";
    }

    /// <summary>
    /// Subscriptions last only while the object is enabled. OnDisable removes the same four names,
    /// so events raised while it is disabled go unhandled.
    /// </summary>
    private void OnEnable()
    {
        LorvaRelManager<DDSportsEventManager>.AddObserver(this, CalveViaSpinnerEvents.Spin.ToString());
        LorvaRelManager<DDSportsEventManager>.AddObserver(this, CalveViaSpinnerEvents.Ignore.ToString());
        LorvaRelManager<DDSportsEventManager>.AddObserver(this, CalveViaSpinnerEvents.UnlockByAd.ToString());
        LorvaRelManager<DDSportsEventManager>.AddObserver(this, CalveViaSpinnerEvents.Unlock.ToString());
    }

    private void OnDisable()
    {
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, CalveViaSpinnerEvents.Spin.ToString());
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, CalveViaSpinnerEvents.Ignore.ToString());
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, CalveViaSpinnerEvents.UnlockByAd.ToString());
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, CalveViaSpinnerEvents.Unlock.ToString());
    }

    public override void TestDialog()
    {
        // A null callback is allowed, because CloseThis checks before invoking.
        Show(null);
    }

    private void CloseThis()
    {
        if (_onClose != null)
            _onClose.Invoke();
        SingletonBase<DialogManager>.Instance.CloseDialog();
    }

    public delegate void DoOnClose();
}
