/*
 * Dialog announcing an unlocked level. Show sets the localized arena name and a thumbnail loaded
 * by the asset key "level" plus the id (id 3 gives "level3"), then queues the dialog. ShowRoutine
 * hides the contents and every AnimatedElement and plays the in-animation. It then staggers the
 * element entrances 0.15 s apart and enables the close button after the last one completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using System.Collections;

public class LevelPurchasedDialog : Dialog<LevelPurchasedDialog>
{
    [SerializeField]
    protected Text LevelName;
    [SerializeField]
    protected Image LevelThumbnail;
    [SerializeField]
    Button _closeButton;
    #region Public API
    public void Show(int levelId)
    {
        Arena arena = SingletonBase<GameManager>.Instance.GetLevel(levelId);
        LevelName.text = SingletonBase<LocalizationManager>.Instance.GetString(arena.nameKey);
        LevelThumbnail.sprite = SingletonBase<AssetManager>.Instance.GetSprite("level" + levelId);
        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }
    #endregion

    void OnEnable()
    {
        // Each activation resizes the thumbnail to its sprite's native pixel size.
        LevelThumbnail.SetNativeSize();
    }
    protected override IEnumerator ShowRoutine()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        LevelName.gameObject.SetActive(false);
        LevelThumbnail.gameObject.SetActive(false);
        _closeButton.gameObject.SetActive(false);
        _closeButton.interactable = false;
        AnimatedElement[] animatedElements = GetComponentsInChildren<AnimatedElement>(true);
        int completedAnimations = 0;
        for (int i = 0; i < animatedElements.Length; i++)
        {
            // Elements start inactive so that they appear only through their own in-animations.
            animatedElements[i].gameObject.SetActive(false);
        }
        if (_inAnimation != null)
        {
            yield return StartCoroutine(_inAnimation.AnimationRoutine(GetComponentInChildren<DialogElement>().transform));
        }
        // These animations are started but not awaited, so the routine ends here while the
        // elements keep animating. The shared counter reveals the button once every callback has
        // fired.
        for (int j = 0; j < animatedElements.Length; j++)
        {
            StartCoroutine(animatedElements[j].GetInAnimation(j * .15f, null, null, () => {
                completedAnimations++;
                if (completedAnimations >= animatedElements.Length)
                {
                    _closeButton.gameObject.SetActive(true);
                    _closeButton.interactable = true;
                }
            }));
        }
    }
}
