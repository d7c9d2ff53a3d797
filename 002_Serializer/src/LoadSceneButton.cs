/*
 * Hooks its Button's click to a scene load through SceneController, choosing either the
 * no-transition call or the regular call with the additive and commercial-break flags.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LoadSceneButton : MonoBehaviour
{
    [SerializeField]
    string _sceneName="";

    [SerializeField]
    bool _loadAdditive;

    [SerializeField]
    bool _checkCommercialBreak;
    
    [SerializeField]
    bool _loadWithoutTransition;

    private UnityAction _onclickAction;

    void OnEnable()
    {
        // The delegate is built once and kept, so RemoveListener in OnDisable receives the same
        // instance that AddListener got; a fresh lambda would not match, and the listener would
        // remain.
        if (_onclickAction == null)
        {
            _onclickAction = () => { OnButtonOnClick(); };
        }
        GetComponent<Button>().onClick.AddListener(_onclickAction);
    }

    void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(_onclickAction);
    }

    private void OnButtonOnClick()
    {
        if (_loadWithoutTransition)
        {
            SingletonBase<SceneController>.Instance.LoadSceneWithoutTransition(_sceneName);
        }
        else
        {
            SingletonBase<SceneController>.Instance.LoadScene(_sceneName,_loadAdditive,_checkCommercialBreak);
        }
    }
}
