/*
 * Menu with two vote buttons. Each logs a "Voted" analytics event that names its sport under the
 * key "New Sport 1", marks the vote guide item as seen in the player data, and then returns to the
 * main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class VoteForNewSportMenu : MenuScreenBase
{
    public void OnClickOption1()
    {
        string eventName = "Voted";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("New Sport 1", "Boxing");
        AnalyticsController.Event(eventName, null, param);

        // Both options add the same guide key, so either choice records that the vote was seen.
        _gman.PlayerData.seenGuideItems.Add("BoxingBasketballVote");
        MenuHandlerScript.TransitionToNextScreen(Utils.Menus.Main);
    }

    public void OnClickOption2()
    {
        string eventName = "Voted";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("New Sport 1", "Basketball");
        AnalyticsController.Event(eventName, null, param);

        _gman.PlayerData.seenGuideItems.Add("BoxingBasketballVote");
        MenuHandlerScript.TransitionToNextScreen(Utils.Menus.Main);
    }
}
