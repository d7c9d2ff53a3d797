/*
 * Localized dialog telling the player they are out of energy and how many minutes until more
 * arrives. Show fills the texts, hooks every child boolean button to one handler and queues the
 * dialog. A yes answer opens the energy purchase dialog. Any answer closes this one, and teardown
 * unhooks the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfEnergyDialog : Dialog<OutOfEnergyDialog> {
	[SerializeField] private Text Title;

	[SerializeField] private Text MoreEnergySoon;

	[SerializeField] private Text MoreEnergyNow;

	public void Show(int minutes) {
		Title.text           = LocalizationManager.Instance.GetString("out_of_energy");
		MoreEnergySoon.text  = LocalizationManager.Instance.GetFormattedString("more_energy_in_x", minutes.ToString());
		MoreEnergyNow.text   = LocalizationManager.Instance.GetString("get_more_energy_now");

		SubscribeToButtons(true);

		DialogManager.Instance.QueueDialog(this);
	}

	private void SubscribeToButtons(bool subscribe) {
		// Removing the handler before adding it keeps repeated Show calls from attaching it twice;
		// passing false only unsubscribes.
		BooleanDialogButton[] buttons = GetComponentsInChildren<BooleanDialogButton>();

		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].OnBooleanDialogButtonOnClick -= OnBooleanButtonOnClick;
			if (subscribe) {
				buttons[i].OnBooleanDialogButtonOnClick += OnBooleanButtonOnClick;
			}
		}
	}

	protected void OnBooleanButtonOnClick(bool buttonValue) {
        // Opening the purchase dialog comes before closing this one.
        if (buttonValue) {
            EnergyIAPDialog dialog = DialogManager.Instance.GetDialog<EnergyIAPDialog>();            
            dialog.Show("Tournament");
        }
        DialogManager.Instance.CloseDialog();
	}

	protected override void DestroyDialog() {
        SubscribeToButtons(false);
		base.DestroyDialog();
	}

	public override void CloseDialogWithBackButton() {
		// The back button counts as a "no" answer.
		OnBooleanButtonOnClick(false);
	}
}
