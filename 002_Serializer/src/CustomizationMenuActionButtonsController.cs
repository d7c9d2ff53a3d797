using System;
using UnityEngine;

/// <summary>
/// The action buttons of the skin customisation menu: for a part the player lacks, the button of
/// the way it is unlocked (buy it, win it in the prize machine, an achievement, a tournament).
/// </summary>
public class CustomizationMenuActionButtonsController : MonoBehaviour
{
	[Serializable]
	public class ActionButton
	{
		public SkinUnlockType unlockType;
		public GameObject button;
	}

	[SerializeField]
	private ActionButton[] _actionButtons = new ActionButton[0];

	public void Initialise()
	{
		HideActionButtons();
	}

	/// <summary>
	/// Shows only the button of the part's unlock type (none for SkinUnlockType.None).
	/// </summary>
	public void ShowButton(SkinUnlockType unlockType, SkinGroups skinGroup, string skinPartID)
	{
		for (int i = 0; i < _actionButtons.Length; i++)
		{
			_actionButtons[i].button.SetActive(_actionButtons[i].unlockType == unlockType);
		}
	}

	public void HideActionButtons()
	{
		for (int i = 0; i < _actionButtons.Length; i++)
		{
			_actionButtons[i].button.SetActive(false);
		}
	}
}
