/*
 * Store menu screen that opens the child shop's slots on entry and closes them on exit. It also
 * records first-visit and first-time-flow progress in the player data, saving the game when either
 * changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NewIAPMenu : MenuScreenBase {
  public GameObject returnButton;
  public RectTransform CoinTarget;
  public GameObject CoinMeter;
  private GameObject Drone1;
  private GameObject Drone2;
  private GameObject AnimateFromTop;

  bool updatePosition = true;

  protected override void Awake() {
    base.Awake();
  }

  protected override void OnDisable() {
    base.OnDisable();
  }

  public override void DidEnterMenu() {
    base.DidEnterMenu();
    // Cleared before saving, so the first-visit event is logged once per save.
    if (GameManager.Instance.PlayerData.firstTimeInStore) {
      GameManager.Instance.PlayerData.firstTimeInStore = false;
      AnalyticsManager.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.FirstTimeInStore);
      GameManager.Instance.SaveGame();
    }
  }

  public override void WillEnterMenu() {
    base.WillEnterMenu();
    AnalyticsController.Event("Mode Selection Entered", new string[] { "Menu" }, null);
    // Only at phase 11 does entering advance the first-time flow to 12, clearing its highlight and
    // saving; later visits skip this.
    if (GameManager.Instance.PlayerData.gamePhase == 11) {
      GameManager.Instance.PlayerData.gamePhase += 1;
      AnalyticsManager.Instance.LogFirstTimeFlow(GameManager.Instance.PlayerData.gamePhase);

      FirstTimeFlowHighlighter.Instance.ResetHighlight();
      GameManager.Instance.SaveGame();
    }
    this.GetComponentInChildren<NewIAPShop>().OpenSlots();
  }

  public override void WillExitMenu() {
    base.WillExitMenu();
    this.GetComponentInChildren<NewIAPShop>().CloseSlots();
  }

}
