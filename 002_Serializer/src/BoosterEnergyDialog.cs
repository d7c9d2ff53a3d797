using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the energy booster: for the given minutes energy refills twice as fast and a tournament round costs less. Yes asks to activate it (a rewarded ad first); either answer closes the dialog.
/// </summary>
public class BoosterEnergyDialog : Dialog<BoosterEnergyDialog>
{
	[SerializeField]
	private Text _durationText;

	public void Show(int minutes)
	{
		_durationText.text = SingletonBase<LocalizationManager>.Instance.GetFormattedString("booster_energy_x_minutes", minutes.ToString());
		SubscribeToButtons(true);
		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}

	private void SubscribeToButtons(bool subscribe)
	{
		foreach (BooleanDialogButton button in GetComponentsInChildren<BooleanDialogButton>())
		{
			button.OnBooleanDialogButtonOnClick -= OnBooleanButtonOnClick;
			if (subscribe)
			{
				button.OnBooleanDialogButtonOnClick += OnBooleanButtonOnClick;
			}
		}
	}

	private void OnBooleanButtonOnClick(bool buttonValue)
	{
		if (buttonValue)
		{
			DDSportsEventManager.AddSportsEvent(DDSportsAdEvents.BoosterTryToActivate, Boosters.Energy);
		}
		SingletonBase<DialogManager>.Instance.CloseDialog();
	}

	protected override void DestroyDialog()
	{
		SubscribeToButtons(false);
		base.DestroyDialog();
	}

	public override void CloseDialogWithBackButton()
	{
		OnBooleanButtonOnClick(false);
	}
}
