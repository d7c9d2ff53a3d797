using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extend this if you have behaviours that you want tied to your main scene loading pre-load behaviour.
/// 
/// I.e. if you want to have a main menu and an options menu that are animated.
/// 
/// Add this component to your game object and components with the same names as below
/// appropriately to customise the tween settings.
///
/// </summary>
public abstract class AnimatedMenuElement : MonoBehaviour
{
    [SerializeField] protected float _animationDelayIN;
    [SerializeField] protected float _animationLengthIN;
    
    [SerializeField] protected float _animationDelayOUT;
    [SerializeField] protected float _animationLengthOUT;

    /// <summary>
    /// Subclasses keep their running coroutine here so OnDisable can stop it.
    /// </summary>
    protected IEnumerator _animationRoutine;

    // events
    public delegate void DoOnAnimatedMenuElementEvent(AnimatedMenuElement animatedMenuElement);

    /// <summary>
    /// Static events shared by every element. The empty default delegates let them be raised with
    /// no subscribers.
    /// </summary>
    public static event DoOnAnimatedMenuElementEvent OnAnimatedMenuElementAnimatingStart = delegate { };
    public static event DoOnAnimatedMenuElementEvent OnAnimatedMenuElementAnimatingComplete = delegate { };

    public abstract void AnimateMenuElementIN();
    public abstract void AnimateMenuElementOUT();

    protected void OnEnable()
    {
        SubscribeToSceneLoadHelperEvents(true);
    }

    protected void OnDisable()
    {
        SubscribeToSceneLoadHelperEvents(false);

        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
        }
    }

    /// <summary>
    /// Remove-then-add keeps a single subscription even if OnEnable runs repeatedly.
    /// </summary>
    private void SubscribeToSceneLoadHelperEvents(bool subscribe)
    {
        SceneLoadHelper.OnLoadingScene -= OnLoadingScene;

        if (subscribe)
        {
            SceneLoadHelper.OnLoadingScene += OnLoadingScene;
        }
    }

    /// <summary>
    /// Any scene load makes every enabled element animate out.
    /// </summary>
    private void OnLoadingScene()
    {
        AnimateMenuElementOUT();
    }

    protected void RaiseAnimatedMenuElementAnimatingStartEvent(AnimatedMenuElement animatedMenuElement)
    {
        OnAnimatedMenuElementAnimatingStart(animatedMenuElement);
    }

    protected void RaiseAnimatedMenuElementAnimatingCompleteEvent(AnimatedMenuElement animatedMenuElement)
    {
        OnAnimatedMenuElementAnimatingComplete(animatedMenuElement);
    }
}
