/*
 * Shows a caller-given title and description in the tournament-won dialog, then queues it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentWonDialog : Dialog<TournamentWonDialog> {
	[SerializeField] private Text _title;
	[SerializeField] private Text _desc;
	[SerializeField] private Image _trophy;

	public void Show(string message, string desc) {			
		this._title.text = message;
		this._desc.text  = desc;

		DialogManager.Instance.QueueDialog(this);
	}
}
