/*
 * Drives a speech bubble and the buttons shown with it. SetSpeechBubble shows one of seven bubble
 * objects, and for some types points Text1 at that bubble's Text, which SetupText then fills
 * either from a localization key or as literal text. Select, through SetupButtons, keeps one
 * exclusive ActiveButton and hides the previous one. ActivateButton adds buttons to a list shown
 * together, and ResetButtons hides both kinds. Every frame, interactable shown buttons share a
 * scale that pulses between about 0.95 and 1.05.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SportsBobbleHeadBubble : MonoBehaviour {
	/// <summary>
	/// All pulsing buttons read this single value, so they scale in step. It starts at zero and is
	/// set to one in Start, which runs before the first Update.
	/// </summary>
	private Vector3 buttonScale;

	public GameObject MissionBubble, NormalBubble, RewardBubble, RewardBubbleIpad, CrossPromoBubble, CrossPromoBubbleAR, OnboardBubble;

	public enum SpeechBubble {
		MissionBubble=1,
		Normal,
		Reward,
		RewardIpad,
		CrossPromo,
		Onboard,
		CrossPromoAR
	};

	public Text Text1;

	public Button ButtonDailyChallenge, ButtonMissions, ButtonFacebook, ButtonCasino, ButtonOut, ButtonVideo, ButtonUpgrade, ButtonAdSkip, ButtonPlayMission, ButtonCrossPromo, ButtonCrossPromoAR;
	private Button ActiveButton;

	public enum BubbleButton {
		None = 0,
		DailyChallenge=1,
		ReplayVideo=2,
		Facebook=3,
		Casino=4,
		Out=5,
		Mission=6,
		Upgrade=7,
		SkipWithAd=8,
		PlayMission=9,
		CrossPromo=10,
		Video=11,
		CrossPromoAR=12
	};


	private List<Button> ActiveButtons = new List<Button> ();

	void Start ()
	{
		buttonScale = Vector3.one;
	}

	public void ResetButtons()
	{
		if (ActiveButton != null)
		{
			ActiveButton.gameObject.SetActive(false);
		}
		// Only the list is cleared. ActiveButton keeps its reference, so Update still scales it
		// and the next Select hides it again.
		if (ActiveButtons.Count > 0)
		{
			for (int i = 0; i < ActiveButtons.Count; i++)
			{
				if (ActiveButtons[i] != null)
				{
					ActiveButtons[i].gameObject.SetActive(false);
				}
			}
		}
		ActiveButtons.Clear();
	}
	public bool animateButtons = true;
	bool makeBigger = false; // used by pulsate buttons

	void Update()
	{
		UpdateScale();
		if (ActiveButton != null)
		{
			if (ActiveButton.IsInteractable())
			{
				ActiveButton.transform.localScale = buttonScale;
			}
		}
		if (ActiveButtons != null)
		{
			if (ActiveButtons.Count > 0)
			{
				foreach (var v in ActiveButtons)
				{
					// The ad-skip button pulses only while PlayerData.waitingForNewLevel is true.
					// Buttons that aren't interactable keep their last scale.
					if(v == ButtonAdSkip && !SingletonBase<GameManager>.Instance.PlayerData.waitingForNewLevel){continue;}
					if(v.IsInteractable()){v.transform.localScale = buttonScale;}
				}
			}
		}
	}
	/// <summary>
	/// Every bubble is hidden first so only the chosen one shows. Mission, Reward and RewardIpad
	/// don't reassign Text1, so a later SetupText writes to whatever Text was assigned before.
	/// </summary>
	public void SetSpeechBubble (SpeechBubble bubbletype)
	{
		MissionBubble.SetActive(false);
		NormalBubble.SetActive(false);
		RewardBubble.SetActive(false);
		RewardBubbleIpad.SetActive(false);
		CrossPromoBubble.SetActive(false);
		CrossPromoBubbleAR.SetActive(false);
		OnboardBubble.SetActive(false);

		switch (bubbletype) {
		case SpeechBubble.MissionBubble:
			MissionBubble.SetActive(true);
			break;
		case SpeechBubble.Normal:
			NormalBubble.SetActive(true);
			Text1 = NormalBubble.GetComponentInChildren<Text> ();
			break;
		case SpeechBubble.Reward:
			RewardBubble.SetActive(true);
			break;
		case SpeechBubble.RewardIpad:
			RewardBubbleIpad.SetActive (true);
			// For example, 1280x800 gives 1.6, which is inside the window, so the bubble moves to
			// (130, -70) and keeps its z.
			if ((float)Screen.width / (float)Screen.height > 1.59f && (float)Screen.width / (float)Screen.height < 1.61f) {
				RewardBubbleIpad.transform.localPosition = new Vector3 (130, -70, RewardBubbleIpad.transform.localPosition.z);
			}
			break;
		case SpeechBubble.CrossPromo:
			CrossPromoBubble.SetActive (true);
			Text1 = CrossPromoBubble.GetComponentInChildren<Text> ();
			break;
		case SpeechBubble.Onboard:
			OnboardBubble.SetActive (true);
			Text1 = OnboardBubble.GetComponentInChildren<Text> ();
			break;
		case SpeechBubble.CrossPromoAR:
			CrossPromoBubbleAR.SetActive (true);
			Text1 = CrossPromoBubbleAR.GetComponentInChildren<Text> ();
			break;
		}
	}

	public Button SetupButtons(BubbleButton type){
		Select(type);
		return ActiveButton;
	}

	public void SetupText (string MainTextLocalizationKey, bool notAKey = false){
		// The key path needs a LocalizedLabel component on Text1's object.
		if (!notAKey) {
			Text1.GetComponent<LocalizedLabel> ().SetKey (MainTextLocalizationKey);
		} else {
			Text1.text = MainTextLocalizationKey;
		}
	}

	void Select (BubbleButton type) {
		if (ActiveButton != null) {
			ActiveButton.gameObject.SetActive (false);
			// The outgoing button is hidden and parented back under this object before the next
			// one is chosen. ReplayVideo assigns nothing, so the same button is shown again at the
			// end.
			ActiveButton.transform.parent = this.transform;
		}

		switch (type) {
		case BubbleButton.DailyChallenge:
			ActiveButton = ButtonDailyChallenge;
			break;
		case BubbleButton.ReplayVideo:
			break;
		case BubbleButton.Facebook:
			ActiveButton = ButtonFacebook;
			break;
		case BubbleButton.Casino:
			ActiveButton = ButtonCasino;
			break;
		case BubbleButton.Out:
			ActiveButton = ButtonOut;
			break;
		case BubbleButton.Mission:
			ActiveButton = ButtonMissions;
			break;
		case BubbleButton.Upgrade:
			ActiveButton = ButtonUpgrade;
			break;
		case BubbleButton.SkipWithAd:
			ActiveButton = ButtonAdSkip;
			break;
		case BubbleButton.PlayMission:
			ActiveButton = ButtonPlayMission;
			break;
		case BubbleButton.CrossPromo:
			ActiveButton = ButtonCrossPromo;
			break;
		case BubbleButton.Video:
			ActiveButton = ButtonVideo;
			break;
		case BubbleButton.CrossPromoAR:
			ActiveButton = ButtonCrossPromoAR;
			break;
		case BubbleButton.None:
			ActiveButton = null;
			break;
		}
		if (ActiveButton != null) {
			ActiveButton.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Buttons are added to ActiveButtons alongside any already there, with no duplicate check.
	/// ReplayVideo and CrossPromoAR assign nothing, so for them null is returned and nothing is
	/// added.
	/// </summary>
	public Button ActivateButton(BubbleButton type){
		Button b = null;
		switch (type) {
		case BubbleButton.DailyChallenge:
			b = ButtonDailyChallenge;
			break;
		case BubbleButton.ReplayVideo:
			break;
		case BubbleButton.Facebook:
			b = ButtonFacebook;
			break;
		case BubbleButton.Casino:
			b = ButtonCasino;
			break;
		case BubbleButton.Out:
			b = ButtonOut;
			break;
		case BubbleButton.Mission:
			b = ButtonMissions;
			break;
		case BubbleButton.Upgrade:
			b = ButtonUpgrade;
			break;
		case BubbleButton.SkipWithAd:
			b = ButtonAdSkip;
			break;
		case BubbleButton.PlayMission:
			b = ButtonPlayMission;
			break;
		case BubbleButton.CrossPromo:
			b = ButtonCrossPromo;
			break;
		case BubbleButton.Video:
			b = ButtonVideo;
			break;
		case BubbleButton.None:
			b = null;
			break;
		}
		if (b != null)
		{
			ActiveButtons.Add(b);
			b.gameObject.SetActive(true);
		}
		return b;
	}
	private void UpdateScale() 
	{
		// At 0.25 per second, going from 0.95 to 1.05 takes about 0.4 s each way, so a full pulse
		// lasts about 0.8 s. It starts at 1 shrinking, because makeBigger begins false.
		if(!animateButtons){return;}
		// pulsate buttons
		if(makeBigger)
		{
			buttonScale += Vector3.one * Time.deltaTime * 0.25f;
			if(buttonScale.x > 1.05f)
			{
				makeBigger = false;
			}
		}
		else
		{
			buttonScale -= Vector3.one * Time.deltaTime * 0.25f;
			if(buttonScale.x < 0.95f)
			{
				makeBigger = true;
			}
		}
	}
}
