/*
 * Shows and hides a menu by playing optional in and out AnimationScriptables on the transform of
 * its first MenuBackground child. ShowMenu and CloseMenu start the routines on the menu itself.
 * GetShowRoutine and GetCloseRoutine instead hand out callback-free iterators for a caller to run.
 * Closing runs the out animation, then the callback, then destroys or deactivates the object
 * according to _destroyOnClose. Menu<T> adds nothing beyond a type parameter constrained to the
 * derived menu itself.
 */
using System.Collections;
using UnityEngine;


public abstract class Menu<T> : Menu where T : Menu<T>
{
}

public abstract class Menu : MonoBehaviour {

    [SerializeField] protected AnimationScriptable _inAnimation;
    [SerializeField] protected AnimationScriptable _outAnimation;
    IEnumerator _animationRoutine;
    /// <summary>
    /// Chooses between Destroy and SetActive(false) at the end of CloseRoutine.
    /// </summary>
    [SerializeField] protected bool _destroyOnClose;

    public bool DestroyOnClose => _destroyOnClose;

    protected virtual void Awake() {}

    public virtual void ShowMenu(System.Action OnShowCompleteCallback = null) {
        // A coroutine cannot start on an inactive object, so a closed menu is activated first.
        gameObject.SetActive(true);
        StartCoroutine(ShowRoutine(OnShowCompleteCallback));
    }

    public virtual void CloseMenu(System.Action OnCloseCompleteCallback = null) {
        StartCoroutine(CloseRoutine(OnCloseCompleteCallback));
    }

    public virtual IEnumerator GetShowRoutine() {
        return ShowRoutine();
    }

    public virtual IEnumerator GetCloseRoutine() {
        return CloseRoutine();
    }

    /// <summary>
    /// The object is activated first because the in animation needs it visible; a routine taken
    /// through GetShowRoutine runs on its caller's object.
    /// </summary>
    protected virtual IEnumerator ShowRoutine(System.Action OnShowCompleteCallback = null) {
        if (!gameObject.activeInHierarchy) {
            gameObject.SetActive(true);
        }

        if(_inAnimation != null) {
            yield return StartCoroutine(_inAnimation.AnimationRoutine(GetComponentInChildren<MenuBackground>().transform));
        }

        if(OnShowCompleteCallback != null) {
            OnShowCompleteCallback();
        }
    }

    protected virtual IEnumerator CloseRoutine(System.Action OnCloseCompleteCallback = null) {
        if(_outAnimation != null) {
            yield return StartCoroutine(_outAnimation.AnimationRoutine(GetComponentInChildren<MenuBackground>().transform));
        }

        // The callback runs before the object is destroyed or disabled, so it still sees the menu
        // alive.
        if (OnCloseCompleteCallback != null) {
            OnCloseCompleteCallback();
        }

        if (_destroyOnClose) {
            DestroyMenu();
        } else {
            DisableMenu();
        }
    }

    protected virtual void DestroyMenu() {
        Destroy(gameObject);
    }

    protected virtual void DisableMenu() {
        gameObject.SetActive(false);
    }

}
