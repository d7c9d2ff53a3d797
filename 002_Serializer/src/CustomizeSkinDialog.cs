/*
 * Runs the dialog for editing one car's custom outfit for one player. Show records the outfit as
 * it was, initializes the child skin menu and queues the dialog. ShowRoutine plays the
 * in-animation, then staggers the animated children before enabling the close button and the skin
 * part toggles. On close, DestroyDialog releases the menu, runs the caller's callback and saves
 * only if the outfit now differs from the recorded one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CalbeDex;

public class CustomizeSkinDialog : Dialog<CustomizeSkinDialog> {

    [SerializeField]
    private Button _closeButton = null;

    private System.Action _onCloseCallback;

    private SportsCustomOutfit _originalOutfit;
    private bool _isPlayer1;
    private CarID _character;

    public void Show(CarID character, bool isPlayer1, System.Action OnCloseCallback = null)
    {
        // Kept so that closing can tell whether anything changed and skip the save when the player
        // only browsed.
        _originalOutfit = SingletonBase<SkinManager>.Instance.GetCustomOufit(character, isPlayer1);
        _isPlayer1 = isPlayer1;
        _character = character;
        _onCloseCallback = OnCloseCallback;

        GetComponentInChildren<CustomSkinMenuController>().Initialize(character, isPlayer1);

        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }

    protected override void DestroyDialog()
    {
        GetComponentInChildren<CustomSkinMenuController>().Release();
        
        if (_onCloseCallback != null)
        {
            _onCloseCallback();
        }

        // This runs after the callback, so an outfit change made by the callback also counts
        // toward the save.
        if (!SingletonBase<SkinManager>.Instance.OutfitIsSame(_originalOutfit, SingletonBase<SkinManager>.Instance.GetCustomOufit(_character, _isPlayer1)))
        {
            SingletonBase<GameManager>.Instance.SaveGameNow();
        }

        base.DestroyDialog();
    }


    /// <summary>
    /// Stagger between animated children: element i starts after i * 0.05 seconds, so the fifth (i
    /// = 4) waits 0.2 seconds.
    /// </summary>
    private float delay = 0.05f;

    protected override IEnumerator ShowRoutine()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        var skinMenu = GetComponentInChildren<CustomSkinMenuController>();
        skinMenu.HideSkinPartToggles(false);

        _closeButton.gameObject.SetActive(false);
        _closeButton.interactable = false;

        bool waitForMainElements = true;
        int completedAnimations = 0;

        // Passing true includes inactive children, so every animated element is found and hidden
        // before the staggered start.
        AnimatedElement[] animatedElements = GetComponentsInChildren<AnimatedElement>(true);

        for (int i = 0; i < animatedElements.Length; i++)
        {
            animatedElements[i].gameObject.SetActive(false);
        }

        if (_inAnimation != null)
        {
            yield return StartCoroutine(_inAnimation.AnimationRoutine(GetComponentInChildren<DialogElement>().transform));
        }

        for (int i = 0; i < animatedElements.Length; i++)
        {
            StartCoroutine(animatedElements[i].GetInAnimation(i * delay, OnAnimationComplete: () =>
            {
                completedAnimations++;

                // The counter reaches the array length once every element has reported completion;
                // only then is the close button shown and the wait below released.
                if (completedAnimations >= animatedElements.Length)
                {
                    waitForMainElements = false;
                    _closeButton.gameObject.SetActive(true);
                    _closeButton.interactable = true;
                }
            }));
        }

        // This polls once per frame, so the skin part toggles appear only after the last child has
        // finished animating in.
        while (waitForMainElements)
        {
            yield return null;
        }

        skinMenu.ShowSkinPartToggles(true);
        
    }
}
