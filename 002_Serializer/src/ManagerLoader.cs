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

		yield return LocalizationManager.Instance.Init();
		yield return InputManager.Instance.Init();

		// The loading screen of the first scene plays its intro once the managers are ready.
		TransitionScreen transitionScreen = FindObjectOfType<TransitionScreen>();
		if (transitionScreen != null)
			transitionScreen.InitIsDone();

		Debug.Log("ManagerLoader: managers initialised, loading " + _initialMenu);
		SceneController.Instance.LoadScene(_initialMenu);
	}
}
