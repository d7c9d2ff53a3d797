using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the points a tournament round gave: one row per entry of the breakdown (label and
/// points) and the rank points won. Closing it raises PointPopupClosed, which releases the held
/// counters and the menus waiting for it.
/// </summary>
public class TournamentPointsGainedDialog : Dialog<TournamentPointsGainedDialog>
{
	[SerializeField]
	private Text _title;
	/// <summary>A row of the breakdown: its first Text child shows the label, the second the points.</summary>
	[SerializeField]
	private GameObject _rowTemplate;
	[SerializeField]
	private Text _rankPoints;

	public void Show(string title, Dictionary<string, int> statistics, int rankPoints)
	{
		_title.text = title;

		_rowTemplate.SetActive(false);
		foreach (KeyValuePair<string, int> entry in statistics)
		{
			GameObject row = Instantiate(_rowTemplate, _rowTemplate.transform.parent);
			row.SetActive(true);
			Text[] texts = row.GetComponentsInChildren<Text>(true);
			texts[0].text = entry.Key;
			texts[1].text = "+" + entry.Value;
		}

		_rankPoints.text = "+" + rankPoints;

		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}

	protected override void DestroyDialog()
	{
		DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.PointPopupClosed);
		base.DestroyDialog();
	}
}
