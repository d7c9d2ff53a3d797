/*
 * Show fills the duration text from DurationKey, subscribes to every BooleanDialogButton below the
 * dialog and queues it with DialogManager. Yes raises BoosterTryToActivate for the subclass's
 * Booster. Any answer closes the dialog, and DestroyDialog unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers a booster for the given minutes. Yes asks to activate it (a rewarded ad first); either
/// answer closes the dialog.
/// </summary>
public abstract class BoosterDialog<T> : Dialog<T> where T : BoosterDialog<T>
{
	[SerializeField]
	private Text _durationText;

	protected abstract Boosters Booster { get; }

	protected abstract string DurationKey { get; }

	public void Show(int minutes)
	{
		_durationText.text = SingletonBase<LocalizationManager>.Instance.GetFormattedString(DurationKey, minutes.ToString());
		SubscribeToButtons(true);
		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}

	private void SubscribeToButtons(bool subscribe)
	{
		foreach (BooleanDialogButton button in GetComponentsInChildren<BooleanDialogButton>())
		{
			// Removing before adding keeps one handler per button when Show runs more than once,
			// and lets the same loop unsubscribe.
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
			DDSportsEventManager.AddSportsEvent(DDSportsAdEvents.BoosterTryToActivate, Booster);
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
		// The back button counts as No: no booster event is raised, and the dialog only closes.
		OnBooleanButtonOnClick(false);
	}
}
