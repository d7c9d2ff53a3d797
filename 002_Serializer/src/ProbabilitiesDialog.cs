/*
 * Fills a dialog listing each reward type with its drop chance and queues it for display. Item
 * names come from localization, with the amounts 1, 2, 3 and 10 upgrade points and 50 and 75 coins
 * passed in as format arguments. The percentages are fixed strings written straight into the
 * labels, and the dialog adds a localized note about raised character odds. Nothing is computed
 * from game data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProbabilitiesDialog : Dialog<ProbabilitiesDialog> {
	[SerializeField] private Text Title;

	[SerializeField] private Text UpgradePointsX1;

	[SerializeField] private Text UpgradePointsX1prob;

	[SerializeField] private Text UpgradePointsX2;

	[SerializeField] private Text UpgradePointsX2prob;

	[SerializeField] private Text UpgradePointsX3;

	[SerializeField] private Text UpgradePointsX3prob;


	[SerializeField] private Text UpgradePointsX10;

	[SerializeField] private Text UpgradePointsX10prob;


	[SerializeField] private Text Car;

	[SerializeField] private Text Carprob;


	[SerializeField] private Text Level;

	[SerializeField] private Text Levelprob;


	[SerializeField] private Text Coins50;

	[SerializeField] private Text Coins50prob;


	[SerializeField] private Text Coins75;

	[SerializeField] private Text Coins75prob;

	[SerializeField] private Text CharProbNotice;

	public void Show() {
		var lm = LocalizationManager.Instance;

		UpgradePointsX1.text = lm.GetFormattedString("x_upgrade_points", "1");
		UpgradePointsX2.text = lm.GetFormattedString("x_upgrade_points", "2");
		UpgradePointsX3.text = lm.GetFormattedString("x_upgrade_points", "3");
		UpgradePointsX10.text = lm.GetFormattedString("x_upgrade_points", "10");

		Title.text = lm.GetString("prob_for_items");

		Coins50.text = lm.GetFormattedString("x_coins", "50");
		Coins75.text = lm.GetFormattedString("x_coins", "75");

		Car.text = lm.GetString("character");
		Level.text = lm.GetString("arena");

		// The eight fixed values add up to exactly 100.00% (7.50 + 2.50 + 3.75 + 15.00 + 43.75 +
		// 18.75 + 6.25 + 2.50), so changing one needs a matching change elsewhere to keep that
		// total.
		Coins50prob.text = "7.50%";
		Coins75prob.text = "2.50%";

		Carprob.text = "3.75%";
		Levelprob.text = "15.00%";

		UpgradePointsX1prob.text = "43.75%";
		UpgradePointsX2prob.text = "18.75%";
		UpgradePointsX3prob.text = "6.25%";
		UpgradePointsX10prob.text = "2.50%";

		CharProbNotice.text = lm.GetString("hightened_char_prob");

		DialogManager.Instance.QueueDialog(this);
	}
}
