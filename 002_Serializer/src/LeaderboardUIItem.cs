/*
 * Fills a leaderboard row's placement, name and score texts, and shows the background image only
 * when the row is highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUIItem : MonoBehaviour {

	public Text PlacementText;
	
	public Text NameText;
	
	public Text ScoreText;

	public Image BG;
	
	public void SetTexts(string placement, string name, string score, bool highlighted){
		PlacementText.text = placement;
		NameText.text = name;
		ScoreText.text = score;
		BG.enabled = highlighted;
	}
}
