/*
 * Sends the game's analytics events to Firebase Analytics. Each overridden event method creates
 * the matching MelrizaEvents payload, copies its arguments into it, prepends the generic
 * player-state pairs from GetGenericEventData and hands the merged list to SendEvent. SendEvent
 * prints the whole payload in debug builds, converts each value to a Firebase Parameter, and logs
 * the event unless the build is a release one and the event's type is not allowed in release.
 */
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;

public class MelrizaWrapper : BaseWrapperV2
{
    bool canCollectData;

    public MelrizaWrapper()
    {

    }

    /// <summary>
    /// Stores the consent flag and also passes it to Firebase's collection switch.
    /// </summary>
    public override void CanCollectData(bool canCollect)
    {
        canCollectData = canCollect;
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(canCollect);
    }

    /// <summary>
    /// Reads the current player data from the GameManager singleton on every call, so each event
    /// records the balances at the moment it is sent; the returned list is new and the caller
    /// extends it.
    /// </summary>
    List<KeyValuePair<string, object>> GetGenericEventData()
    {
        var dataToSet = new MelrizaEvents.Generic();

        var playerData = SingletonBase<GameManager>.Instance.PlayerData;
        dataToSet.coins_balance = playerData.coins;
        dataToSet.tickets_balance = playerData.tickets;
        dataToSet.energy_balance = playerData.energy;
        // Debug.isDebugBuild is true in the editor and in development builds, so this flag tells
        // test traffic apart from release traffic.
        dataToSet.debug_activate = Debug.isDebugBuild;

        dataToSet.tickets_limit = playerData.MaxTickets;
        dataToSet.energy_limit = playerData.maxEnergy;
        dataToSet.session_number = playerData.sessionNumber;

        return dataToSet.ToArgs();
    }

    public override void SendGameStarted()
    {
        var dataToSet = new MelrizaEvents.GameStarted();
        var genericEventData = GetGenericEventData();
        // Generic pairs come first and the event's own pairs follow them.
        genericEventData.AddRange(dataToSet.ToArgs());
        SendEvent(genericEventData, dataToSet.id, MelrizaEvents.GameStarted.isAllowedInRelease);
    }

    public override void AdStarted(AnalyticsManagerV2.AdType type, string location)
    {
        var dataToSet = new MelrizaEvents.AdStarted();
        var genericEventData = GetGenericEventData();

        dataToSet.source = location;
        dataToSet.type = type;

        genericEventData.AddRange(dataToSet.ToArgs());
        SendEvent(genericEventData, dataToSet.id, MelrizaEvents.AdStarted.isAllowedInRelease);
    }
    public override void AdViewed(AnalyticsManagerV2.AdType type, string location, string reward)
    {
        var dataToSet = new MelrizaEvents.AdViewed();
        var genericEventData = GetGenericEventData();

        dataToSet.source = location;
        dataToSet.type = type;
        dataToSet.reward = reward;

        genericEventData.AddRange(dataToSet.ToArgs());
        SendEvent(genericEventData, dataToSet.id, MelrizaEvents.AdViewed.isAllowedInRelease);
    }
    public override void Payment(AnalyticsManagerV2.PaymentType type, string productId, float valueInUsd, float valueInCurrent, string currentCurrency)
    {
        var dataToSet = new MelrizaEvents.Payment();
        var genericEventData = GetGenericEventData();

        dataToSet.productId = productId;
        dataToSet.type = type;
        dataToSet.value_in_usd = valueInUsd;
        dataToSet.gross_amount = valueInCurrent;
        dataToSet.currency_used = currentCurrency;

        genericEventData.AddRange(dataToSet.ToArgs());
        SendEvent(genericEventData, dataToSet.id, MelrizaEvents.Payment.isAllowedInRelease);
    }
    public override void Reward(AnalyticsManagerV2.RewardType type, string name, int amount, string rewardSource, string rewardSourceProductId, bool wasDuplicate)
    {
        var dataToSet = new MelrizaEvents.Reward();
        var genericEventData = GetGenericEventData();

        dataToSet.type = type;
        dataToSet.name = name;
        dataToSet.amount = amount;
        dataToSet.reward_source = rewardSource;
        dataToSet.reward_source_product_id = rewardSourceProductId;
        dataToSet.was_duplicate = wasDuplicate;

        genericEventData.AddRange(dataToSet.ToArgs());
        SendEvent(genericEventData, dataToSet.id, MelrizaEvents.Reward.isAllowedInRelease);
    }
    public override void TutorialStep(string stepName, int stepNumber, int groupNumber)
    {
        var dataToSet = new MelrizaEvents.TutorialStep();
        var genericEventData = GetGenericEventData();

        dataToSet.name = stepName;
        dataToSet.step = stepNumber;
        dataToSet.group = groupNumber;

        genericEventData.AddRange(dataToSet.ToArgs());
        SendEvent(genericEventData, dataToSet.id, MelrizaEvents.TutorialStep.isAllowedInRelease);
    }

    public override void SetABTestGroup(string experimentName, string variant, bool wasOnline)
    {
        // Sets the ab_test_group user property to the experiment and variant joined by an
        // underscore, e.g. "shop" and "B" give "shop_B", before also logging the experiment as an
        // event.
        FirebaseAnalytics.SetUserProperty("ab_test_group", experimentName + "_" + variant);

        var dataToSet = new MelrizaEvents.ABTestExperiment();
        var genericEventData = GetGenericEventData();

        dataToSet.experimentName = experimentName;
        dataToSet.wasOnline = wasOnline;
        dataToSet.variant = variant;

        genericEventData.AddRange(dataToSet.ToArgs());
        SendEvent(genericEventData, dataToSet.id, MelrizaEvents.ABTestExperiment.isAllowedInRelease);
    }

    /// <summary>
    /// Builds one multi-line log entry with the event name, its release flag and one "key : value"
    /// line per parameter, generic ones first.
    /// </summary>
    void DebugData(string eventName, List<KeyValuePair<string, object>> data, bool allowedInRelease)
    {
        string str = "--- ANALYTICS V2 DEBUG START";
        str += "\n- EVENT: " + eventName + " -";
        str += "\n- Is Allowed In Release: " + allowedInRelease + " -";
        foreach (var item in data)
        {
            str += "\n" + item.Key + " : " + item.Value;
        }
        str += "\n--- ANALYTICS V2 DEBUG END";
        Debug.Log(str);
    }

    /// <summary>
    /// Converts the boxed values by their exact runtime type: string stays a string, int widens to
    /// long, float to double, and bool becomes long 1 or 0. For example, coins_balance 250 is sent
    /// as 250L and debug_activate true as 1L.
    /// </summary>
    private void SendEvent(List<KeyValuePair<string, object>> listOfEvents, string id, bool isAllowedInRelease)
    {
        if (Debug.isDebugBuild)
        {
            DebugData(id, listOfEvents, isAllowedInRelease);
        }

        // The array has one slot per pair and count advances for every pair, so slot i matches
        // list entry i.
        var tmpArray = new Parameter[listOfEvents.Count];
        var count = 0;
        foreach (var data in listOfEvents)
        {
            // This is an exact type comparison, so a value of any other type, such as a double or
            // an enum, reaches the final branch.
            if (data.Value.GetType() == typeof(string))
            {
                tmpArray[count] = new Parameter(data.Key, (string)data.Value);
            }
            else if (data.Value.GetType() == typeof(int))
            {
                tmpArray[count] = new Parameter(data.Key, (long)(int)data.Value);
            }
            else if (data.Value.GetType() == typeof(float))
            {
                tmpArray[count] = new Parameter(data.Key, (double)(float)data.Value);
            }
            else if (data.Value.GetType() == typeof(bool))
            {
                tmpArray[count] = new Parameter(data.Key, (long)((bool)data.Value ? 1 : 0));
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError("Unkown data parameter");
                }
            }
            ++count;
        }

        // Release builds drop events whose flag is false, e.g. Payment; debug builds send every
        // event after DebugData has printed it.
        if (Debug.isDebugBuild || isAllowedInRelease)
        {
            FirebaseAnalytics.LogEvent(id, tmpArray);
        }
    }
}
