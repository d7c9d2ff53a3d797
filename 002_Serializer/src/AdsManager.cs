/*
 * Decides whether to offer a rematch, a match prize or a bonus spinner from singleton game state
 * or a coin flip. Init yields one frame and does nothing else.
 */
using System.Collections;
using UnityEngine;
using URandom = UnityEngine.Random;

public class AdsManager : SingletonBase<AdsManager>
{
    public IEnumerator Init()
    {
        yield return null;
    }

    public bool ShowRematchOffer()
    {
        // A rematch needs a winner in the last match record and fewer used last chances than
        // MaxRematchCount. MatchRecords must hold at least one entry.
        return SingletonBase<MatchSettingsManager>.Instance.MatchRecords
            [SingletonBase<MatchSettingsManager>.Instance.MatchRecords.Length - 1].WinningPlayer !=
                (int)MatchPlayerType.None &&
            SingletonBase<GameManager>.Instance.PlayerData.LastChanceUsed <
                SingletonBase<DDDatabase>.Instance.AdData.MaxRematchCount;
    }

    public bool ShowMatchPrizeOffer()
    {
        // Integer Range excludes its maximum, so it returns 0 or 1 and each coin-flip offer comes
        // up about half the time.
        if (URandom.Range(0, 2) == 1)
            return true;
        else
            return false;
    }

    public bool ShowBonusSpinner()
    {
        if (URandom.Range(0, 2) == 1)
            return true;
        else
            return false;
    }
}
