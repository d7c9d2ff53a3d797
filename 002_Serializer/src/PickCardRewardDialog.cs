/*
 * Dialog that offers a coin card and an energy card and pays out whichever the player claims. Show
 * draws random prize amounts from ContentProvider, puts the coin card on the left or right at
 * random, sets up both PickCardReward cards and queues the dialog. Claim events reach
 * EventHappened while the dialog is enabled. A single claim pays that card, while ClaimAll goes
 * through a rewarded ad whose callbacks pay both cards or only the left one. Every payout path
 * ends in CloseCardsRoutine, which waits, runs the caller's callback and closes the dialog.
 */
using System;
using System.Collections;
using UnityEngine;

using URandom = UnityEngine.Random;
using Utils;

public class PickCardRewardDialog : Dialog<PickCardRewardDialog>, ILorvaRelObserver
{
    /// <summary>
    /// Seconds CloseCardsRoutine waits after a claim before the callback and the close; the default
    /// is 1.
    /// </summary>
    [SerializeField]
    private float _timeToWait = 1;
    [SerializeField]
    private PickCardReward _leftCard;
    [SerializeField]
    private PickCardReward _rightCard;

    /// <summary>
    /// Set by Show and read by every payout path, so Show must run before any claim event arrives.
    /// </summary>
    private RewardBundle _leftPrize;
    private RewardBundle _rightPrize;

    private DoOnCardOnClick _onCardOnClick;
    /// <summary>
    /// Kept so a running close can be stopped on disable or replaced by a new one, which leaves at
    /// most one close pending.
    /// </summary>
    private IEnumerator _closeCardsRoutine;

    private void OnEnable()
    {
        SubscribeToPrizeEvents(true);
    }

    private void OnDisable()
    {
        SubscribeToPrizeEvents(false);

        // Stopping here means a dialog disabled during the wait skips both the callback and
        // CloseDialog.
        if (_closeCardsRoutine != null)
            StopCoroutine(_closeCardsRoutine);
    }

    public void Show(DoOnCardOnClick OnCardOnClick)
    {
        _onCardOnClick = OnCardOnClick;

        // Float Range includes both ends, so each layout comes up about half the time.
        if (URandom.Range(0f, 1f) >= 0.5f)
        {
            _leftPrize = new RewardBundle(RewardType.Coin,
                SingletonBase<ContentProvider>.Instance.GetRandomCoinPrize());

            _rightPrize = new RewardBundle(RewardType.Energy,
                SingletonBase<ContentProvider>.Instance.GetRandomEnergyPrize());

            _leftCard.InitCard(RewardType.Coin, _leftPrize.RarityIntTuple);
            _rightCard.InitCard(RewardType.Energy, _rightPrize.RarityIntTuple);
        }
        else
        {
            _leftPrize = new RewardBundle(RewardType.Energy,
                SingletonBase<ContentProvider>.Instance.GetRandomEnergyPrize());

            _rightPrize = new RewardBundle(RewardType.Coin,
                SingletonBase<ContentProvider>.Instance.GetRandomCoinPrize());

            _leftCard.InitCard(RewardType.Energy, _leftPrize.RarityIntTuple);
            _rightCard.InitCard(RewardType.Coin, _rightPrize.RarityIntTuple);
        }

        // Queued only after both cards are set, so they are ready before the dialog can appear.
        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }

    /// <summary>
    /// Adds or removes this dialog as observer of all three claim event names. OnEnable and
    /// OnDisable call it as a pair.
    /// </summary>
    void SubscribeToPrizeEvents(bool subscribe)
    {
        if (subscribe)
        {
            LorvaRelManager<DDSportsEventManager>.AddObserver(this, CalveViaClaimPrizeEvents.ClaimPrize1.ToString());
            LorvaRelManager<DDSportsEventManager>.AddObserver(this, CalveViaClaimPrizeEvents.ClaimPrize2.ToString());
            LorvaRelManager<DDSportsEventManager>.AddObserver(this, CalveViaClaimPrizeEvents.ClaimAll.ToString());
        }
        else
        {
            LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, CalveViaClaimPrizeEvents.ClaimPrize1.ToString());
            LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, CalveViaClaimPrizeEvents.ClaimPrize2.ToString());
            LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, CalveViaClaimPrizeEvents.ClaimAll.ToString());
        }
    }

    public void EventHappened(LorvaRel se)
    {
        if (se.EventName == CalveViaClaimPrizeEvents.ClaimPrize1.ToString())
        {
            // Unsubscribing first stops further claim events, so neither card can pay out a second
            // time.
            SubscribeToPrizeEvents(false);

            _leftCard.CollectCard();

            GiveReward(_leftPrize.RewardType, _leftPrize.RarityIntTuple.IntValue);

            // Replacing any running close routine keeps a single pending CloseDialog per claim.
            if (_closeCardsRoutine != null)
                StopCoroutine(_closeCardsRoutine);

            _closeCardsRoutine = CloseCardsRoutine();
            StartCoroutine(_closeCardsRoutine);
        }
        else if (se.EventName == CalveViaClaimPrizeEvents.ClaimPrize2.ToString())
        {
            SubscribeToPrizeEvents(false);

            _rightCard.CollectCard();

            GiveReward(_rightPrize.RewardType, _rightPrize.RarityIntTuple.IntValue);

            if (_closeCardsRoutine != null)
                StopCoroutine(_closeCardsRoutine);

            _closeCardsRoutine = CloseCardsRoutine();
            StartCoroutine(_closeCardsRoutine);
        }
        else if (se.EventName == CalveViaClaimPrizeEvents.ClaimAll.ToString())
        {
            // No reward is given here; the ad callbacks decide. ClaimBothAndClose pays both cards,
            // and AdFailed, passed for both remaining callbacks, pays only the left card.
            SubscribeToPrizeEvents(false);

            SingletonBase<AdsHelper>.Instance.ShowRewardedAd(AdRewardType.Card, 0, "NewSuperSoccer", AnalyticsManagerV2.AdType.MatchEndCards, ClaimBothAndClose, AdFailed, AdFailed);
        }
    }

    public string ObserverId()
    {
        return "PickRewardDialog";
    }

    /// <summary>
    /// Fallback payout: the left card's prize only, whichever type it holds, then the usual delayed
    /// close.
    /// </summary>
    void AdFailed()
    {
        _leftCard.CollectCard();

        GiveReward(_leftPrize.RewardType, _leftPrize.RarityIntTuple.IntValue);

        if (_closeCardsRoutine != null)
            StopCoroutine(_closeCardsRoutine);

        _closeCardsRoutine = CloseCardsRoutine();
        StartCoroutine(_closeCardsRoutine);
    }

    void ClaimBothAndClose()
    {
        _leftCard.CollectCard();
        _rightCard.CollectCard();
        GiveReward(_leftPrize.RewardType, _leftPrize.RarityIntTuple.IntValue);
        GiveReward(_rightPrize.RewardType, _rightPrize.RarityIntTuple.IntValue);

        if (_closeCardsRoutine != null)
            StopCoroutine(_closeCardsRoutine);

        _closeCardsRoutine = CloseCardsRoutine();
        StartCoroutine(_closeCardsRoutine);
    }

    /// <summary>
    /// The caller's callback runs after the wait and before CloseDialog.
    /// </summary>
    private IEnumerator CloseCardsRoutine()
    {
        Debug.Log("closing cards routine, waiting... ");
        yield return new WaitForSeconds(_timeToWait);

        if (_onCardOnClick != null)
            _onCardOnClick();

        Debug.Log("ready to close dialog");
        SingletonBase<DialogManager>.Instance.CloseDialog();
    }

    /// <summary>
    /// Routes the amount to coins or energy, and any other RewardType gives nothing. For example, a
    /// Coin bundle with IntValue 100 calls GiveCoins(100, ...).
    /// </summary>
    private void GiveReward(RewardType rewardType, int amount)
    {
        switch (rewardType)
        {
            case RewardType.Coin:
                SingletonBase<ResourceManager>.Instance.GiveCoins(amount, "Pick Card Reward Dialog");
                break;
            case RewardType.Energy:
                SingletonBase<ResourceManager>.Instance.GiveRawEnergy(amount, "Pick Card Reward Dialog");
                break;
        }
    }

    public override void TestDialog()
    {
        Show(() => { SingletonBase<DialogManager>.Instance.CloseDialog(); });
    }

    #region internal classes
    public delegate void DoOnCardOnClick();

    /// <summary>
    /// Pairs a prize's reward type with the rarity and amount drawn for it in Show.
    /// </summary>
    [Serializable]
    private class RewardBundle
    {
        public RewardType RewardType;
        public RarityIntTuple RarityIntTuple;

        public RewardBundle(RewardType rewardType, RarityIntTuple rarityIntTuple)
        {
            RewardType = rewardType;
            RarityIntTuple = rarityIntTuple;
        }
    }
    #endregion
}
