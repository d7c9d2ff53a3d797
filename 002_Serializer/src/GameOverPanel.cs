/*
 * Runs the end-of-match panel. OnEnable shows the player's coin total and clears the info text,
 * and OnDisable hides the shine and button panel and moves the panel back off screen. Back and
 * retry clicks go to the parent GameUI, except in FootballKoth mode while any of the challenge
 * manager's award flags is still set. UseButtonLayout moves the five main buttons onto the
 * positions of a chosen layout's children.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour {


	public GameObject NoTicketsPrefab;
	public GameObject PopUpPrefab;
	public GameObject WarningPopupPrefab;

	public GameObject buttonSetupObj;
	public GameObject buttonBackObj;
	public GameObject buttonBackMissionCompleteObj;
	public GameObject coinCountObj;
	public GameObject buttonPanelObj;
	public GameObject shineObj;

	public GameObject skipButton;
	public GameObject retryButton;
	public GameObject watchReplayButton;

	public GameObject ButtonLayout1, ButtonLayout2, ButtonLayout3;

	private Text coinCountLabel;
	private static int adCounter = 2;
    public Text infoText;

	private Popup AdSkipPop;
	private Popup NoTicketsPop;
	public Popup activePopup;

	void Awake () 
	{
		// Unity calls Awake before OnEnable, so coinCountLabel is cached here before OnEnable
		// reads it.
		coinCountLabel = coinCountObj.GetComponent<Text>();
		shineObj.SetActive(false);
		buttonPanelObj.SetActive(false);
    }
	
	void Update () 
	{
		// The Pulse flag is set again every frame rather than once.
		buttonBackObj.GetComponent<Animator>().SetBool("Pulse",true);
	}

	void OnEnable()
	{
        coinCountLabel.text = SingletonBase<GameManager>.Instance.PlayerData.coins.ToString();
		infoText.text = string.Empty;
	}

	void OnDisable()
	{
		shineObj.SetActive(false);
		buttonPanelObj.SetActive(false);
		
		RectTransform t = buttonPanelObj.GetComponent<RectTransform>();
		// With vertical anchors from -1 to 0, the panel sits one full parent height below its
		// normal place, just past the bottom edge.
		t.anchorMin = new Vector2(0f, -1f);
		t.anchorMax = new Vector2(1f, 0f);
	}

	public void OnClickBack()
	{
		if (SingletonBase<GameManager>.Instance.matchSettings.gameMode == Utils.GameMode.FootballKoth)
		{
			if (SingletonBase<GameManager>.Instance.kothChallengeManager.AwardCoins || SingletonBase<GameManager>.Instance.kothChallengeManager.AwardTickets || SingletonBase<GameManager>.Instance.kothChallengeManager.AwardUpgradePoints)
			{
				return;
			}
		}
		GetComponentInParent<GameUI>().OnClickBack();
	}

	public void OnClickWatchReplay()
	{
		Debug.Log("watch replay clicked", null);
		BaseScene s = GameObject.Find(Loader.SCENE_MANAGER_NAME).GetComponent<BaseScene>();
		s.PlayReplay ();
	}

    public void OnClickRetry()
    {
		if (SingletonBase<GameManager>.Instance.matchSettings.gameMode == Utils.GameMode.FootballKoth)
		{
			if (SingletonBase<GameManager>.Instance.kothChallengeManager.AwardCoins || SingletonBase<GameManager>.Instance.kothChallengeManager.AwardTickets || SingletonBase<GameManager>.Instance.kothChallengeManager.AwardUpgradePoints)
			{
				return;
			}
		}
		GetComponentInParent<GameUI>().OnClickRetry();
    }

    public void UseButtonLayout(int n)
    {
        GameObject g = null;
        if (n == 1) { g = ButtonLayout1; }
        if (n == 2) { g = ButtonLayout2; }
        if (n == 3) { g = ButtonLayout3; }
        // Any n other than 1, 2 or 3 only logs a message and moves nothing. The layout object
        // needs at least five children, in the order setup, skip, retry, back, replay.
        if (g != null)
        {
            buttonSetupObj.transform.position = g.transform.GetChild(0).position;
            skipButton.transform.position = g.transform.GetChild(1).position;
            retryButton.transform.position = g.transform.GetChild(2).position;
            buttonBackObj.transform.position = g.transform.GetChild(3).position;
            watchReplayButton.transform.position = g.transform.GetChild(4).position;
        }
        else
        {
            Debug.Log("No button layout for " + n.ToString(), null);
        }
    }
}
