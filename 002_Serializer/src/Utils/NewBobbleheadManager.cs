/*
 * Picks the in-game pop-up messages from two inspector-filled lists: a rotating list served in
 * order, subject to a per-message show limit and a rate cap, and a first-time-flow list looked up
 * by id. The rotation position and per-id show counts live in GameManager's PlayerData, so the
 * order carries over between sessions; UpdateShownMessage raises a count, and TimesShown and
 * CanShowMessage read it. The first call to either getter after Init loads the saved position.
 * DoButtonStuff runs the action tied to a message's parameter type. BobbleheadMessage is the
 * read-only asset type for each message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Utils;

public class NewBobbleheadManager : SingletonBase<NewBobbleheadManager>
{
	public enum BobbleheadMessageType {
		TitleDescriptionWith1Button,
		TitleDescriptionAndImageWith1Button,
		Unique,
		FirstTimeFlow
	}

	/// <summary>
	/// Bound to a native function linked into the player binary rather than a separate library.
	/// </summary>
	[DllImport("__Internal")]
	public static extern bool CanOpenFbURL();

	[SerializeField]
	private List<BobbleheadMessage> Messages;
	[SerializeField]
	private List<BobbleheadMessage> FirstTimeFlowMessages;

	/// <summary>
	/// Stays false until the first getter call, so the saved index is read lazily from PlayerData;
	/// Init sets it back to false so the next call reloads it.
	/// </summary>
	private bool readyToShow    = false;
	private DateTime lastShownMessage;

	public IEnumerator Init()
	{
		Debug.Log("Bobblehead Manager Init");
		readyToShow = false;
		yield return null;
	}

	protected override void OnAwake()
	{
		base.OnAwake();
	}

	private void MakeReadyToShow() {
		readyToShow = true;
		messageIndx = GameManager.instance.PlayerData.CurrentBobbleheadIndex;
		lastShownMessage = DateTime.MinValue;
	}

	/// <summary>
	/// messageIndx holds the last index served; messagesToShow is a budget of messages that may be
	/// served without waiting, and Init does not reset it.
	/// </summary>
	private int messageIndx = -1;
	private int messagesToShow = 2;

	/**
         * Gets the next message in order that can be shown.
         */
	public BobbleheadMessage GetBobbleMessage() {
		if (!readyToShow) {
			MakeReadyToShow();
		}
		// Once the budget is spent, one more message is allowed only after five minutes since the
		// last one shown. For example, the first two calls are served right away, a third call a
		// minute later returns null, and a call six minutes later serves one more.
		if (messagesToShow <= 0) {
			if ((GameManager.instance.GetServerOrDeviceTime() - lastShownMessage).TotalMinutes > 5) {
				messagesToShow++;
			} else {
				return null;
			}
		}
		// The budget is spent even when the search below finds nothing, though lastShownMessage is
		// then left as it was.
		messagesToShow--;

		bool foundValidMessage = false;
		int originalIndex = messageIndx;

		BobbleheadMessage msg = null;
		// The search starts one past the last index served and wraps at the end. For example, with
		// 4 messages and a saved index of 3 it tries 0, 1, 2 and stops on returning to 3.
		messageIndx++;
		if (messageIndx >= Messages.Count)
		{
			messageIndx = 0;
		}
		if (originalIndex < 0 || originalIndex >= Messages.Count)
		{
			originalIndex = messageIndx;
		}
		while (foundValidMessage == false)
		{
			msg = Messages[messageIndx];
			if (CanShowMessage(msg)) {
				foundValidMessage = true;
			} else {
				messageIndx++;
				if (messageIndx >= Messages.Count) {
					messageIndx = 0;
				}
				// A full lap back to the start index means nothing qualifies. The start entry
				// itself is tried only as the first step; an out-of-range saved index is replaced
				// by the index of that first step.
				if (originalIndex == messageIndx) {
					foundValidMessage = true;
					msg = null;
				}
			}
		}
		// The position is written back even when nothing is found, so the next call resumes from
		// here.
		GameManager.instance.PlayerData.CurrentBobbleheadIndex = messageIndx;

		if (msg != null) {
			lastShownMessage = GameManager.instance.GetServerOrDeviceTime();
		}

		return msg;
	}

	/**
         * Gets the first time flow message that matches the passed id.
         */
	public BobbleheadMessage GetFTFBobbleMessage(int gamePhase) {
		if (!readyToShow) {
			MakeReadyToShow();
		}
		BobbleheadMessage msg = null;

		// Returns the first entry with a matching Id, or null if none matches; the show limits and
		// the rate cap are not applied here.
		foreach (BobbleheadMessage m in FirstTimeFlowMessages) {
			if (m.Id == gamePhase) {
				msg = m;
				break;
			}
		}
		return msg;
	}

	private bool CanShowMessage(BobbleheadMessage msg)
	{
		// ShowNTimes of 0 means no limit. With ShowNTimes 3, a message shown 3 times is skipped.
		// TimesShown also adds a zero entry for ids it has never seen.
		if (msg.ShowNTimes > 0 && msg.ShowNTimes <= TimesShown(msg.Id))
		{
			return false;
		}
		// Both cross-promo types are always excluded from the rotation.
		if (msg.ParameterType == BobbleheadParameterType.ARCrosspromo) {
			return false;
		}
		if (msg.ParameterType == BobbleheadParameterType.DACrosspromo) {
			return false;
		}

		return true;
	}

	/**
         * This message has been displayed, so count how many times it's been shown
         */
	public void UpdateShownMessage(int id) {
		// A missing dictionary is created on demand, so the first count for an id starts at 1.
		if (GameManager.instance.PlayerData.ShownBobbleheadMessages == null) {
			GameManager.instance.PlayerData.ShownBobbleheadMessages = new SerializableDictionary<int, int>();
		}
		if (!GameManager.Instance.PlayerData.ShownBobbleheadMessages.ContainsKey(id))
		{
			GameManager.Instance.PlayerData.ShownBobbleheadMessages.Add(id, 1);
		} else {
			GameManager.Instance.PlayerData.ShownBobbleheadMessages[id]++;
		}
	}

	public int TimesShown(int id) {
		if (GameManager.instance.PlayerData.ShownBobbleheadMessages == null) {
			GameManager.instance.PlayerData.ShownBobbleheadMessages = new SerializableDictionary<int, int>();
		}
		if (!GameManager.Instance.PlayerData.ShownBobbleheadMessages.ContainsKey(id))
		{
			// Reading an unseen id stores a 0 for it, so this call changes PlayerData too.
			GameManager.Instance.PlayerData.ShownBobbleheadMessages.Add(id, 0);
			return 0;
		}
		return GameManager.Instance.PlayerData.ShownBobbleheadMessages[id];
	}

	public void DoButtonStuff(BobbleheadMessage msg)
	{
		// Runs the button action of the given message; any parameter type not listed here throws.
		switch (msg.ParameterType)
		{
		case BobbleheadParameterType.none:
			// no action
			break;
		case BobbleheadParameterType.url:
			//open web page
			Application.OpenURL(msg.ParameterData1);
			break;
		// The platform-specific URL is kept in the second parameter field, and the plain URL in
		// the first.
		case BobbleheadParameterType.urlPlatformSpecific:
				Application.OpenURL(msg.ParameterData2);
			break;
		case BobbleheadParameterType.DACrosspromo:
			// open to DA
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.pribevik.driveahead");
			break;
		case BobbleheadParameterType.ARCrosspromo:
			Application.OpenURL(GameManager.Instance.CrossPromoLinks["AR"]);
			// open to AR
			break;
		case BobbleheadParameterType.Facebook:
			OnClickFacebook();
			break;
		case BobbleheadParameterType.WhatsNew:
			OnClickWhatsNew();
			break;
		case BobbleheadParameterType.Navigate:
			OnClickNavigate(msg.ParameterData1);
			break;
		// Any enum value without a case reaches this branch.
		default:
			throw new ArgumentOutOfRangeException();
		}
	}

	#region ONCLICKS

	private void OnClickNavigate(string param) {
		// Only these two values navigate; any other value does nothing.
		if (param == "supersoccer") {
			DDSportsEventManager.AddSportsEvent(DDSportsEvents.Navigate, Menus.SuperSoccerMenu);
		} else if (param == "upgrade") {
			DDSportsEventManager.AddSportsEvent(DDSportsEvents.Navigate, Menus.CharacterUpgrade);
		}
	}

	private void OnClickWhatsNew() {
		string youTubeUrl = String.Empty;
		// Uses the first key whose value matches the title; if none matches, it falls back to the
		// last key visited, or to an empty id when the dictionary is empty.
		foreach (string url in GameManager.Instance.PlayfabManager.youtubeContent.Keys) {
			youTubeUrl = url;
			if (GameManager.Instance.PlayfabManager.youtubeContent[url].Equals("Drive Ahead! Sports")) {
				break;
			}
		}
		Application.OpenURL("https://www.youtube.com/watch?v=" + youTubeUrl);
	}

	private void OnClickFacebook()
	{
		Debug.Log("Facebook selected");
		// Opens the page in the installed Facebook app when it is present, and in the browser
		// otherwise.
		if (AndroidSpecific.IsAndroidPackageInstalled("com.facebook.katana"))
		{
			Application.OpenURL("fb://facewebmodal/f?href=https://www.facebook.com/DriveAheadSports/");
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/page/251580915244851/");
		}
	}

	#endregion
}

/// <summary>
/// Message data edited in the inspector and exposed through read-only properties. Id serves as the
/// key for both the show counts and the first-time-flow lookup.
/// </summary>
[CreateAssetMenu(fileName = "BobbleheadMessage", menuName = "SportsObjects/BobbleheadMessage")]
public class BobbleheadMessage : ScriptableObject
{
	[SerializeField]
	private string name = "Name Identifier";
	[SerializeField]
	private NewBobbleheadManager.BobbleheadMessageType messageType;

	[SerializeField]
	private string title = "Hello";
	[SerializeField]
	private int id;
	[SerializeField]
	private string[] titleReplacements;
	[SerializeField]
	private string description;
	[SerializeField]
	private string[] descriptionReplacements;
	[SerializeField]
	private BobbleheadParameterType parameterType;
	[SerializeField]
	private string parameterData1 = string.Empty;
	[SerializeField]
	private string parameterData2 = string.Empty;
	[SerializeField]
	private Sprite image;
	[Header("Show this many times, 0 = no limit")]
	[SerializeField]
	private int showNTimes;
	public string Name
	{
		get
		{
			return name;
		}
	}

	public NewBobbleheadManager.BobbleheadMessageType MessageType {
		get {
			return messageType;
		}
	}

	public string Title
	{
		get
		{
			return title;
		}
	}

	public int Id
	{
		get
		{
			return id;
		}
	}

	public string[] TitleReplacements
	{
		get
		{
			return titleReplacements;
		}
	}

	public string Description
	{
		get
		{
			return description;
		}
	}

	public string[] DescriptionReplacements
	{
		get
		{
			return descriptionReplacements;
		}
	}

	public BobbleheadParameterType ParameterType
	{
		get
		{
			return parameterType;
		}
	}

	public string ParameterData1
	{
		get
		{
			return parameterData1;
		}
	}

	public string ParameterData2
	{
		get
		{
			return parameterData2;
		}
	}

	public Sprite Image
	{
		get
		{
			return image;
		}
	}

	public int ShowNTimes {
		get {
			return showNTimes;
		}
	}
}

namespace Utils
{
	public class AndroidSpecific
	{
		public static bool IsAndroidPackageInstalled(string packageName)
		{
			// Asks the Android PackageManager for the package's launch intent; a null result, or
			// an exception that is caught and logged, is reported as not installed.
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject appIntent = null;
			try
			{
				appIntent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
			}
			catch (Exception e)
			{
				Debug.Log("getLaunchIntentForPackage Exception: " + e.Message);
			}
			if (appIntent == null)
			{
				return false;
			}
			return true;
		}
	}
}

/// <summary>
/// Pairs a UI object with the message type it displays, so the right layout can be chosen for each
/// message.
/// </summary>
[Serializable]
public class BobbleheadMessageUI {
	public GameObject MessageObject;
	public NewBobbleheadManager.BobbleheadMessageType MessageType;
}
