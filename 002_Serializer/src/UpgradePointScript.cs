/*
 * Setup passes both parameters unchanged to LeagueRewardUIScript.
 */
using UnityEngine;

public class UpgradePointScript : LeagueRewardUIScript
{
    public override void Setup(int param1, int param2 = -1)
    {
        base.Setup(param1, param2);
    }
}
