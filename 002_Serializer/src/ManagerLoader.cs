using System.Collections;
using UnityEngine;

/// <summary>
/// Starts the game: once the player's data is loaded it initialises every manager in the order
/// their data needs, then opens the first menu.
/// </summary>
public class ManagerLoader : SingletonBase<ManagerLoader>
{
	[SerializeField]
	private string _initialMenu = "TournamentMenuBase";

	public void SetInitialMenu(string menu)
	{
		_initialMenu = menu;
	}

	private IEnumerator Start()
	{
		// GameManager reads the saved game when it wakes, before any Init below reads it.
		Debug.Log("ManagerLoader: player data loaded, first run: " + GameManager.Instance.FirstRun);

		// Analytics first, so every manager below can log; then the data the others read.
		yield return AnalyticsManagerV2.Instance.Init();
		yield return LocalizationManager.Instance.Init();
		yield return DDDatabase.Instance.Init();
		yield return NewIAPSetup.IAPManager.Instance.Init();
		yield return TournamentSeasonManager.Init();
		yield return SkinManager.Instance.Init();
		yield return ThemeManager.Instance.Init();
		yield return BoosterManager.Instance.Init();
		yield return TournamentRankManager.Instance.Init();
		yield return TournamentPrizeManager.Instance.Init();
		yield return OfferManager.Instance.Init();
		yield return TutorialManager.Instance.Init();
		yield return StatisticsManager.Instance.Init();
		yield return AdsManager.Instance.Init();
		yield return InputManager.Instance.Init();
		yield return MenuManager.Instance.Init();
		yield return NewBobbleheadManager.Instance.Init();
		yield return GameManager.Instance.GetLeaderBoard.Init();
		GameManager.Instance.kothChallengeManager.Initialize();
		GameManager.Instance.PromotionManager.Initialize();

		// Decides the A/B group, and on a first run may choose another first menu.
		ABTestManager.Instance.SetABTest();

		// The loading screen of the first scene plays its intro once the managers are ready.
		TransitionScreen transitionScreen = FindObjectOfType<TransitionScreen>();
		if (transitionScreen != null)
			transitionScreen.InitIsDone();

		Debug.Log("ManagerLoader: managers initialised, loading " + _initialMenu);
		SceneController.Instance.LoadScene(_initialMenu);
	}
}
