/*
 * Acts as the default analytics backend: each virtual event method formats its arguments into one
 * message and writes it to Unity's console, sending nothing elsewhere. Subclasses such as
 * MelrizaWrapper override the methods they deliver for real and inherit this logging for the rest.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class BaseWrapperV2 : IAnalyticsWrapperV2
{
    /// <summary>
    /// Prefix placed in every log line, so SendGameStarted prints "Analytics BaseWrapperV2:
    /// GameStarted called".
    /// </summary>
    string premessage = "BaseWrapperV2";

    public BaseWrapperV2() { }

    /// <summary>
    /// MelrizaWrapper does not override this, so calling Init on it only produces this log line.
    /// </summary>
    public virtual void Init()
    {
        SendAnalyticsMessage("Initialize");
    }

    public virtual void CanCollectData(bool canCollect)
    {
        SendAnalyticsMessage("CanCollectData - " + canCollect);
    }

    public virtual void SendGameStarted()
    {
        SendAnalyticsMessage("GameStarted");
    }

    /// <summary>
    /// Shared by every event method here; it is private, so an override in a subclass cannot reuse
    /// it and does its own logging if it needs any.
    /// </summary>
    void SendAnalyticsMessage(string msg)
    {
        Debug.Log("Analytics " + premessage + ": " + msg + " called");
    }

    public virtual void AdStarted(AnalyticsManagerV2.AdType type, string location)
    {
        SendAnalyticsMessage("AdStarted: " + type + " : " + location);
    }
    public virtual void AdViewed(AnalyticsManagerV2.AdType type, string location, string reward)
    {
        SendAnalyticsMessage("AdViewed: " + type + " : " + location + " : " + reward);
    }
    public virtual void Payment(AnalyticsManagerV2.PaymentType type, string productId, float valueInUsd, float valueInCurrent, string currentCurrency)
    {
        SendAnalyticsMessage("Payment: " + type + " : " + productId + " : " + valueInUsd + " : " + valueInCurrent + " : " + currentCurrency);
    }
    public virtual void Reward(AnalyticsManagerV2.RewardType type, string name, int amount, string rewardSource, string rewardSourceProductId, bool wasDuplicate)
    {
        SendAnalyticsMessage("Reward: " + type + " : " + name + " : " + amount + " : " + rewardSource + " : " + rewardSourceProductId + " : " + wasDuplicate);
    }

    public virtual void TutorialStep(string stepName, int stepNumber, int groupNumber)
    {
        // The group number is printed before the step name and number, not in parameter order.
        SendAnalyticsMessage("Tutorial Step: " + groupNumber + " : " + stepName + " : " + stepNumber);
    }

    public virtual void SetABTestGroup(string experimentName, string variant, bool wasOnline)
    {
        SendAnalyticsMessage("SetABTestGroup: " + experimentName + " : " + variant + " : " + wasOnline);
    }
}
