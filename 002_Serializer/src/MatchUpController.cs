/*
 * Runs the match-up screen shown before a game. When the menu shows it, it builds both players'
 * skin previews, plays its timeline and starts loading the game scene in the background with
 * activation held back. The loading bar fills over at least _waitTime seconds, showing the smaller
 * of elapsed-time progress and real load progress. After that the offer animates out, the
 * tap-to-continue label animates in, and taps are accepted. A tap fades the screen and only then
 * lets the loaded scene activate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;

public class MatchUpController : MonoBehaviour, IMenuScreenElementBehaviour {
        [Header("Data")]
        [SerializeField] private string _gameScene;
        [SerializeField] private float _waitTime = 3;
        [SerializeField] private float _flashLength = 0.5f;

        private float _time;

        [Header("components")]
        [SerializeField] private TournamentLoadingBar _loadingBar = null;
        [SerializeField] private PlayableDirector _playableDirector = null;
        [SerializeField] private AnimatedElement _tapToContinue = null;
        [SerializeField] private AnimatedElement _offer = null;
        [SerializeField] private FadeScreen _fadeScreen = null;
        [SerializeField] private SkinPreview _p1SkinPreview = null;
        [SerializeField] private SkinPreview _p2SkinPreview = null;

        private AsyncOperation _asyncLoad;

        /// <summary>
        /// Set only once the load wait and label swap finish, and cleared on the first accepted tap
        /// so a second tap cannot start the launch again.
        /// </summary>
        private bool _canContinueToGame = false;

    public void OnPointerDown()
    {
        if(_canContinueToGame)
        {
            StartCoroutine(LaunchGameSceneRoutine());
            _canContinueToGame = false;
        }
    }
    
    private IEnumerator SwitchLabelAndOfferRoutine()
    {
        if(_offer != null) yield return StartCoroutine(_offer.GetOutAnimation());
        yield return StartCoroutine(_tapToContinue.GetInAnimation());
    }

    private IEnumerator LoadGameSceneRoutine()
    {
        float time = 0;
        float progress = 0;

		_asyncLoad = SceneManager.LoadSceneAsync(_gameScene);
	    // Holding activation keeps the scene from switching in before the player taps; Unity's
	    // reported progress then stops at 0.9 until activation is allowed.
	    _asyncLoad.allowSceneActivation = false;

        while(progress < 1)
        {
            time += Time.deltaTime;
			// Example: with _waitTime 3, after 1.5 s time progress is 0.5; if the load reports
			// 0.3, the bar shows 0.3.
			progress = Mathf.Clamp01(time / _waitTime);

            _loadingBar.UpdateBar(progress < _asyncLoad.progress ? progress : _asyncLoad.progress );
			yield return null;
        }

        yield return StartCoroutine(SwitchLabelAndOfferRoutine());

        // Forces the bar full, since the loop's last value can be capped by load progress.
        _loadingBar.UpdateBar(1);

        _canContinueToGame = true;
    }
    
    private IEnumerator LaunchGameSceneRoutine()
    {
        yield return StartCoroutine(_fadeScreen.GetFadeRoutine(1, _flashLength));
        _asyncLoad.allowSceneActivation = true;
    }
    
    public void OnShowMenuScreenElement()
    {
        SportsCustomOutfit outfit = SingletonBase<SkinManager>.Instance.GetCustomOufit(CarID.formula, true);
        _p1SkinPreview.CreateIcon(CarID.formula, true, outfit.SkinsetGroupToSkinsetID[SkinGroups.Helmet], outfit.SkinsetGroupToSkinsetID[SkinGroups.Car], outfit.SkinsetGroupToSkinsetID[SkinGroups.Effects], -200000);
        _p2SkinPreview.CreateIcon(CarID.formula, false, SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin),
                                                        SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin),
                                                        SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin),
                                                        -100000);
        
        _playableDirector.Play();

        if(_offer != null)
            _offer.SetInAnimationState(0);
        
        _tapToContinue.SetInAnimationState(0);

        if(_offer != null)
            StartCoroutine(_offer.GetInAnimation(1));

        StartCoroutine(LoadGameSceneRoutine());
    }

    public void OnCloseMenuScreenElement()
    {
        
    }
}
