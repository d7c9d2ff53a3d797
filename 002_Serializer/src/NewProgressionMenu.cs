/*
 * Progression screen that, on each entry, builds a fresh copy of the tree prefab matching the last
 * active event, or the last active sport when the event is Default. It hands that copy the
 * screen's shared popups, buttons and scroll view. The tree then records the mission just played
 * and is shown over the menu background. The back button is kept disabled before game phase 7 and
 * while the tree is moving. A back press first closes any open popup before leaving for the game
 * modes menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewProgressionMenu : MenuScreenBase {
  [SerializeField]
  SportsTree[] trees;

  public SportsTree[] Trees { get { return trees; } }

  [SerializeField]
  private Button BackButton;

  [SerializeField]
  [Header("Tree Initialization")]
  private Transform TreeParent;

  [SerializeField]
  private Button backgroundButton;

  [SerializeField]
  private GameObject missionPopup, missionTooltip, playButton, unlockButton;
  [SerializeField]
  private Text unlockText;

  [SerializeField]
  private Transform nodeZoomLocation;

  [SerializeField]
  private GameObject nextMissionButton;

  [SerializeField]
  private ScrollRect scrollRect;

  private SportsTree ActiveTree;

  protected override void Awake() {
    base.Awake();
  }

  protected override void OnDisable() {
    base.OnDisable();
  }


  public override void DidEnterMenu() {
    base.DidEnterMenu();
  }

  public override void WillEnterMenu() {
    base.WillEnterMenu();
    MenuBackgroundScript.Instance.SetBackground(GameManager.Instance.lastActiveSports, GameManager.Instance.lastActiveEvent);
    // The copy from the previous visit is destroyed, so only one instance lives under TreeParent
    // at a time.
    if (ActiveTree != null) {
      Destroy(ActiveTree.gameObject);
    }
    ActiveTree = null;
    if (GameManager.Instance.lastActiveEvent == Utils.SpecialEventType.Default) {
      SetupTree(GameManager.Instance.lastActiveSports);
    } else {
      SetupTree(GameManager.Instance.lastActiveEvent);
    }
    // No prefab matched, so the tree is left unset and nothing below runs, including the back
    // button setup.
    if (ActiveTree == null) {
      Debug.LogError("NO TREE FOR THIS SPORT/EVENT");
      return;
    }
    // Tree goes first, then the background button takes the first slot, leaving the button drawn
    // behind the tree.
    ActiveTree.transform.SetAsFirstSibling();
    backgroundButton.transform.SetAsFirstSibling();
    ActiveTree.BackgroundButton = backgroundButton;
    ActiveTree.MissionPopup = missionPopup;
    ActiveTree.MissionTooltip = missionTooltip;
    ActiveTree.PlayButton = playButton;
    ActiveTree.UnlockCost = unlockText;
    ActiveTree.UnlockButton = unlockButton;
    ActiveTree.NodeZoomLocation = nodeZoomLocation;
    ActiveTree.ScrollRect = scrollRect;
    ActiveTree.NextMissionButton = nextMissionButton;
    ActiveTree.gameObject.SetActive(true);
    ActiveTree.InitPrevNodes(ActiveTree.Root);
    ActiveTree.TryToFinishMission(GameManager.Instance.missionThatWasPlayed);
    ActiveTree.Show(MenuBackgroundScript.Instance.GetComponent<ProgressionBackground>());
    if (GameManager.Instance.PlayerData.gamePhase < 7) {
      BackButton.interactable = false;
    }    
    else if(GameManager.Instance.PlayerData.gamePhase == 7)
    {
        FirstTimeFlowHighlighter.Instance.ResetHighlight();
        FirstTimeFlowHighlighter.Instance.Highlight(BackButton.gameObject);
        BackButton.interactable = true;
        
    } else {
      BackButton.interactable = true;
    }
  }

  public override void WillExitMenu() {
    base.WillExitMenu();
    if(ActiveTree!=null && ActiveTree.Carselectionpopup !=null)
    {
      ActiveTree.Carselectionpopup.Hide();
      ActiveTree.Carselectionpopup = null;
    }
  }

  public void OnClickBackProgress() {
    // While the tree animates the press is ignored, and an open popup is closed instead of leaving
    // the screen.
    if (ActiveTree != null && ActiveTree.MovingToSomewhere) {
      return;
    }
    if (ActiveTree != null && ActiveTree.PopupOpen()) {
      ActiveTree.OnClickBackground();
      return;
    }
    if (ActiveTree != null) {
      ActiveTree.CenterToRoot();
    }
    MenuBackgroundScript.Instance.GetComponent<ProgressionBackground>().ResetPosition();
    TransitionToNextScreen(Utils.Menus.GameModesMenu);
  }

  void SetupTree(Utils.SportsType sType) {
    // The first entry whose sport matches wins; with no match ActiveTree keeps its null value.
    foreach (SportsTree tree in trees) {
      if (tree.SType == sType) {
        GameManager.Instance.activeTree = sType.ToString();
        ActiveTree = Instantiate(tree);
        ActiveTree.transform.SetParent(TreeParent);
        ActiveTree.transform.position = Vector3.zero;
        break;
      }
    }
  }

  void SetupTree(Utils.SpecialEventType eType) {
    foreach (SportsTree tree in trees) {
      
      if (tree.EType == eType) {
        GameManager.Instance.activeTree = eType.ToString();
        ActiveTree = Instantiate(tree);
        ActiveTree.transform.SetParent(TreeParent);
        ActiveTree.transform.position = Vector3.zero;
        break;
      }
    }
  }

  public void OnClickBackground() {
    ActiveTree.OnClickBackground();
  }

  public void Update() {
    if (GameManager.Instance.PlayerData.gamePhase < 7) {
        BackButton.interactable = false;
    }
    else if (ActiveTree != null && ActiveTree.MovingToSomewhere) {
      // Checked before setting so the property is only written when it changes.
      if (BackButton.IsInteractable()) {
        BackButton.interactable = false;
      }
    } else {
      if (!BackButton.IsInteractable()) {
        BackButton.interactable = true;
      }
    }
  }
}
