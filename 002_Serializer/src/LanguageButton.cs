/*
 * On press, stores the chosen language as an int in player data, saves, loads that language by its
 * enum name and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
public class LanguageButton : MonoBehaviour
{

    [SerializeField] private LocalizationManager.Languages _language;
    private UnityEngine.Events.UnityAction _onClickAction;
    private void OnEnable()
    {
        if (_onClickAction == null)
        {
            _onClickAction = () => { OnLanguageButtonOnClick(); };
        }

        GetComponent<Button>().onClick.AddListener(_onClickAction);
    }

    private void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(_onClickAction);
    }

    private void OnLanguageButtonOnClick()
    {
        // Values outside 1 to 15 are logged and replaced with English, and the field keeps that
        // replacement for later presses.
        if((int)_language < 1 || (int)_language > 15)
        {
            Debug.LogError("Unsupported language index given.");
            _language = LocalizationManager.Languages.English;
        }

        SingletonBase<GameManager>.Instance.PlayerData.currentLanguage = (int)_language;
        SingletonBase<GameManager>.Instance.SaveGame();

        // LoadLanguage receives the enum member name, e.g. English, as its string key.
        SingletonBase<LocalizationManager>.Instance.LoadLanguage(_language.ToString());

        SingletonBase<SceneController>.Instance.ReloadScene();
    }
}
