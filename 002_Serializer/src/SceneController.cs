using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Every scene change of the game goes through here, so the scene being left and the scene being
/// loaded are known while the change runs.
/// </summary>
public class SceneController : SingletonBase<SceneController>
{
	public string NextScene { get; private set; }

	public string CurrentScene
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	public void LoadScene(string sceneName, bool additive = false, bool checkCommercialBreak = false)
	{
		NextScene = sceneName;
		StartCoroutine(LoadSceneRoutine(sceneName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single, FindObjectOfType<TransitionScreen>()));
	}

	public void LoadSceneWithoutTransition(string sceneName)
	{
		NextScene = sceneName;
		StartCoroutine(LoadSceneRoutine(sceneName, LoadSceneMode.Single, null));
	}

	public void ReloadScene()
	{
		LoadScene(CurrentScene);
	}

	/// <summary>
	/// With a loading screen in the scenes, it covers the screen while the scene loads and
	/// uncovers it afterwards. The change is announced when it starts and when it has ended.
	/// </summary>
	private IEnumerator LoadSceneRoutine(string sceneName, LoadSceneMode mode, TransitionScreen transitionScreen)
	{
		LorvaRelManager<DDSportsEventManager>.AddGenericEvent(DDMenuTransitionEvents.ScreenTransitionStarted);
		if (transitionScreen != null)
			yield return transitionScreen.GetTransitionOutRoutine();
		yield return SceneManager.LoadSceneAsync(sceneName, mode);
		if (transitionScreen != null)
			yield return transitionScreen.GetTransitionInRoutine();
		if (NextScene == sceneName)
			NextScene = null;
		LorvaRelManager<DDSportsEventManager>.AddGenericEvent(DDMenuTransitionEvents.ScreenTransitionEnded);
	}
}
