/*
 * Shows the starter pack dialog. Show attaches listeners to the buy and close buttons and queues
 * the dialog. ShowRoutine hides the listed objects and the buy button, plays the in-animation and
 * then the staggered element animations, and restores the buy button when all of them report
 * completion. Either button moves the first-time flow from game phase 31 to 32, logs the change
 * and saves the game.
 */
using SimpleJSON;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StarterPackSpecialOfferDialog : Dialog<StarterPackSpecialOfferDialog>
{
    #region Events

    public delegate void OnClickYes();
    public delegate void OnClickNo();

    #endregion

    #region Protected Serialized Fields

    [SerializeField]
    protected Button _button;

    [SerializeField]
    protected Button _closeButton;

    #endregion

    #region Serialized Fields

    [SerializeField]
    private List<GameObject> SetActiveFalse;

    #endregion

    #region Public Methods

    public StarterPackSpecialOfferDialog() : base() { }

    /// <summary>
    /// The close button also raises a navigate event to the IAP shop menu before it checks the
    /// phase.
    /// </summary>
    public void Show()
    {
        ((UnityEvent)_closeButton.onClick).AddListener(() =>
        {
            DDSportsEventManager.AddSportsEvent(DDSportsEvents.Navigate, Utils.Menus.IAPShop);
            // The phase check makes the step happen once: after the first click the phase is 32,
            // and neither button changes it again.
            if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == 31)
            {
                SingletonBase<GameManager>.Instance.PlayerData.gamePhase++;
                SingletonBase<AnalyticsManager>.Instance.LogFirstTimeFlow(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
                SingletonBase<GameManager>.Instance.SaveGame();
            }
        });

       ((UnityEvent)_button.onClick).AddListener(() =>
        {
            if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == 31)
            {
                SingletonBase<GameManager>.Instance.PlayerData.gamePhase++;
                    SingletonBase<AnalyticsManager>.Instance.LogFirstTimeFlow(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
                    SingletonBase<GameManager>.Instance.SaveGame();
            }

        });

        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }

    protected override IEnumerator ShowRoutine()
    {
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);

        foreach (GameObject go in SetActiveFalse)
        {
            go.SetActive(false);
        }

        // The buy button stays hidden and unclickable until every animated element has finished.
        _button.gameObject.SetActive(false);
        _button.interactable = false;

        if (_inAnimation != null)
        {
            yield return StartCoroutine(_inAnimation.AnimationRoutine(GetComponentInChildren<DialogElement>().transform));
        }

        int animationsCompleted = 0;
        AnimatedElement[] animatedElements = GetComponentsInChildren<AnimatedElement>(true);
        for (int i = 0; i < animatedElements.Length; i++)
        {
            // Each element starts 0.15 s after the one before it, so the third (i = 2) waits 0.3
            // s. With no AnimatedElements the callback never runs and the button stays hidden.
            StartCoroutine(animatedElements[i].GetInAnimation(i * 0.15f, null, null, () => {
                ++animationsCompleted;
                if (animationsCompleted >= animatedElements.Length)
                {
                    _button.gameObject.SetActive(true);
                    _button.interactable = true;
                }
            }));
        }

       // Ends after one frame without waiting for the element animations, which keep running as
       // separate coroutines.
       yield return null;
    }

    #endregion
}
