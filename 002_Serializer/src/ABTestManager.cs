/*
 * On first run, reads the remote "ABTestGroup" setting and assigns the player to the new-FTUE
 * group "a" or to "control". It saves that choice and reports it to analytics. Every call then
 * maps the saved "show_new_ftue" flag to TestGroup A or B.
 */
using UnityEngine;

public class ABTestManager : SingletonBase<ABTestManager>
{
    [SerializeField]
    private TestGroup _debugTestGroup;

    public void SetABTest()
    {
        FTUEExperiment201902();
    }

    private void FTUEExperiment201902()
    {
        if (GameManager.Instance.FirstRun)
        {
            // This is reported as false only when the lookup returns the fallback "unknown". Any
            // other value besides "a" still counts as a determined control assignment.
            bool abTestWasDetermined = true;
            string remoteConfigValue = PribevikRemoteSettingsManager.Instance.GetString("ABTestGroup", "unknown");

            if (remoteConfigValue == "a")
            {
                // Group "a" starts at the Practice menu with full tickets instead of the old
                // onboarding.
                GameManager.Instance.SkipOldOnboarding();
                GameManager.Instance.SetFlag("show_new_ftue", true);
                ManagerLoader.Instance.SetInitialMenu("Practice");
                GameManager.Instance.PlayerData.tickets = GameManager.Instance.PlayerData.MaxTickets;
                GameManager.Instance.SetString("ABTestGroup", "a");
                AnalyticsManagerV2.Instance.SetABTestGroup("201902_SSFTUE", "a", abTestWasDetermined);
            }
            else
            {
                if (remoteConfigValue == "unknown")
                {
                    abTestWasDetermined = false;
                }
                GameManager.Instance.SetFlag("show_new_ftue", false);
                GameManager.Instance.SetString("ABTestGroup", "control");
                AnalyticsManagerV2.Instance.SetABTestGroup("201902_SSFTUE", "control", abTestWasDetermined);
            }
        }

        // This runs on every launch, so later sessions reuse the flag saved on the first run.
        if (GameManager.Instance.GetFlag("show_new_ftue") == true)
        {
            GameManager.Instance.TestGroup = TestGroup.A;
        }
        else
        {
            GameManager.Instance.TestGroup = TestGroup.B;
        }
    }
}
