/*
 * Menu screen that sets the shared background from the last active sport and event each time it
 * opens. On a first visit at onboarding phase 9 it advances the phase, grants 100 coins and saves.
 * It also opens the probabilities dialog on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceMachineMenu : MenuScreenBase {
    GameObject Drone2;
    GameObject AnimateFromTop;

    public override void WillEnterMenu() {
        MenuBackgroundScript.Instance.SetBackground(SingletonBase<GameManager>.Instance.lastActiveSports, SingletonBase<GameManager>.Instance.lastActiveEvent);

        if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == 9) {
            // The phase is raised before logging, so the logged step is 10. The save comes after
            // both the phase and the coin change, so reopening the menu finds phase 10 and grants
            // no second reward.
            SingletonBase<GameManager>.Instance.PlayerData.gamePhase += 1;
            SingletonBase<AnalyticsManager>.Instance.LogFirstTimeFlow(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
            SingletonBase<GameManager>.Instance.PlayerData.coins += 100;
            CoinCountUpdater.CoinsAddedFrom(new Vector3(float.NaN, float.NaN, float.NaN));
            SingletonBase<GameManager>.Instance.SaveGame();
        }

        base.WillEnterMenu();
    }

    public override void WillExitMenu() {
        base.WillExitMenu();
    }

    void MakeDronesUninteractable() {
        if (Drone2 != null) {
            Drone2.GetComponent<CasinoMenu>().MakeButtonsInteractable(false);
        }
    }


    public void OnClickInfo() {
        ProbabilitiesDialog dialog = SingletonBase<DialogManager>.Instance.GetDialog<ProbabilitiesDialog>();
        dialog.Show();
    }
}
