using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bobblehead's speech bubbles on the main menu: when enabled it shows the message the
/// bobblehead manager picks (the first-time-flow message of the player's phase first), in the
/// bubble made for its type. The menu is told when a message shows and when it hides.
/// </summary>
public class NewBobbleheadUIScript : MonoBehaviour
{
	public delegate void BobbleheadMessageEvent();

	public event BobbleheadMessageEvent BobbleheadMessageShow;
	public event BobbleheadMessageEvent BobbleheadMessageHide;

	/// <summary>One bubble for each message type; its texts are the title, then the description.</summary>
	[SerializeField]
	private List<BobbleheadMessageUI> _messageUIs = new List<BobbleheadMessageUI>();

	private BobbleheadMessage _shownMessage;

	private void OnEnable()
	{
		NewBobbleheadManager manager = SingletonBase<NewBobbleheadManager>.Instance;
		BobbleheadMessage message = manager.GetFTFBobbleMessage(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
		if (message == null)
		{
			message = manager.GetBobbleMessage();
		}
		if (message != null)
		{
			ShowMessage(message);
		}
	}

	private void ShowMessage(BobbleheadMessage message)
	{
		HideMessages();
		foreach (BobbleheadMessageUI messageUI in _messageUIs)
		{
			if (messageUI.MessageType != message.MessageType)
			{
				continue;
			}
			LocalizationManager localization = SingletonBase<LocalizationManager>.Instance;
			Text[] texts = messageUI.MessageObject.GetComponentsInChildren<Text>(true);
			texts[0].text = localization.GetFormattedString(message.Title, message.TitleReplacements);
			if (texts.Length > 1)
			{
				texts[1].text = localization.GetFormattedString(message.Description, message.DescriptionReplacements);
			}
			Image image = messageUI.MessageObject.GetComponentInChildren<Image>(true);
			if (image != null && message.Image != null)
			{
				image.sprite = message.Image;
			}
			messageUI.MessageObject.SetActive(true);
			_shownMessage = message;
			SingletonBase<NewBobbleheadManager>.Instance.UpdateShownMessage(message.Id);
			if (BobbleheadMessageShow != null)
			{
				BobbleheadMessageShow();
			}
			return;
		}
	}

	/// <summary>The bubble's button: does what the message offers, then hides it.</summary>
	public void OnClickMessageButton()
	{
		if (_shownMessage != null)
		{
			SingletonBase<NewBobbleheadManager>.Instance.DoButtonStuff(_shownMessage);
		}
		HideMessages();
	}

	public void HideMessages()
	{
		foreach (BobbleheadMessageUI messageUI in _messageUIs)
		{
			messageUI.MessageObject.SetActive(false);
		}
		if (_shownMessage != null)
		{
			_shownMessage = null;
			if (BobbleheadMessageHide != null)
			{
				BobbleheadMessageHide();
			}
		}
	}
}
