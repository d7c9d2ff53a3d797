/// <summary>
/// Declares a second analytics contract with fixed event kinds: game start, ads, payments, rewards,
/// tutorial steps and A/B test groups, plus setup and a data-collection switch.
/// </summary>
public interface IAnalyticsWrapperV2
{
    void Init();
    void CanCollectData(bool canCollectData);
    void SendGameStarted();
    void AdStarted(AnalyticsManagerV2.AdType type, string location);
    void AdViewed(AnalyticsManagerV2.AdType type, string location, string reward);
    void Payment(AnalyticsManagerV2.PaymentType type, string productId, float valueInUsd, float valueInCurrent, string currentCurrency);
    void Reward(AnalyticsManagerV2.RewardType type, string name, int amount, string rewardSource, string rewardSourceProductId, bool wasDuplicate);
    void TutorialStep(string stepName, int stepNumber, int groupNumber);
    void SetABTestGroup(string experimentName, string variant, bool isOnline);
}
