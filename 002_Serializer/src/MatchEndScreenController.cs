/*
 * Drives the match-end screen: it plays the intro timeline, waits its duration, then chains
 * optional dialogs before revealing the replay and continue buttons with the outro timeline.
 * Control runs from IntroductionRoutine to an optional last-chance dialog and rewarded ad, then
 * ShowMatchEndOffers with at most one reward dialog, then PlayOutro. Each branch ends either in
 * PlayOutro or in Rematch reloading the game scene. Pressing the 1 key restarts the sequence from
 * the intro.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using System.Collections;
public class MatchEndScreenController : MonoBehaviour {
	[SerializeField] private PlayableDirector _introduction = null;
	[SerializeField] private PlayableDirector _outro = null;
	[SerializeField] private GameObject _replayAndContinueGO = null;
	[SerializeField] private bool _showRematchDialog = false;
	
	void Start() {
		// Hidden until PlayOutro, so the buttons cannot be used during the intro or the offer
		// dialogs.
		_replayAndContinueGO.SetActive(false);
		StartCoroutine(IntroductionRoutine());
		
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Alpha1)) {
			_replayAndContinueGO.SetActive(false);
			StartCoroutine(IntroductionRoutine());
		}
	}

	private IEnumerator IntroductionRoutine() {
		Debug.Log("introduction routine");
		_introduction.Play();
		// Waits the timeline's full length in scaled time before any dialog can appear.
		yield return new WaitForSeconds((float)_introduction.duration);

		if(SingletonBase<AdsManager>.Instance.ShowRematchOffer())
		{
			// show last chance offer
			SingletonBase<DialogManager>.Instance.GetDialog<LastChanceDialog>().Show(
				() => 
				{
					SingletonBase<AdsHelper>.Instance.ShowRewardedAd(Utils.AdRewardType.LastChance,
											0,
											"NewSuperSoccer",
											AnalyticsManagerV2.AdType.Rematch,
											() => // on ad rewarded
											{
												Rematch();
											},
											()=>
											{													
													ShowMatchEndOffers();
											},
											()=>
											{
													PlayOutro();
											});
					},
				() => {
					ShowMatchEndOffers();

				});
		}
		else
		{
			ShowMatchEndOffers();
		}
	}

	void Rematch()
	{
		// The counter is raised and saved before the scene reload, so the used last chance
		// outlives the reload.
		SingletonBase<GameManager>.Instance.PlayerData.LastChanceUsed += 1;
		SingletonBase<GameManager>.Instance.SaveGame();
		SceneManager.LoadScene("TournamentGameScene");
	}

	void ShowMatchEndOffers()
	{
		if(SingletonBase<AdsManager>.Instance.ShowMatchPrizeOffer())
		{
			SingletonBase<DialogManager>.Instance.GetDialog<PickCardRewardDialog>().Show(() => 
			{
					PlayOutro();
			});
		}
		else if(SingletonBase<AdsManager>.Instance.ShowBonusSpinner())
		{
			SingletonBase<DialogManager>.Instance.GetDialog<SpinnerRewardDialog>().Show(
				() => 
				{
					PlayOutro();
				}
			);
		}
		else
			PlayOutro();
	}

	private void PlayOutro() {
		Debug.Log("playing outro");
		_replayAndContinueGO.SetActive(true);
		_outro.Play();
	}
}
