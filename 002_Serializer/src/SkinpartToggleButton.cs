/*
 * A button for one skin part in the custom skin menu. It shows a locked or unlocked sprite in an
 * up or down state. InitialiseSkinPartToggleButton stores its id, thumbnail data and preview
 * texture. A click passes the part's group, id and unlock type to the controller's
 * SetSkinPartToggleActive. Each OnSkinPartToggleButtonOnClick event from the controller sets this
 * button down when the id matches and up otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


[RequireComponent(typeof(Button))]
public class SkinPartToggleButton : MonoBehaviour
{

    [Header("components")]
    [SerializeField]
    private Sprite _toggleUpSprite;

    [SerializeField]
    private Sprite _toggleDownSprite;

    [SerializeField]
    private Sprite _toggleLockedSpriteUp;

    [SerializeField]
    private Sprite _toggleLockedSpriteDown;

    [SerializeField]
    private GameObject Lock;

    [SerializeField]
    private CustomSkinMenuController _customSkinMenuController;

    [Header("Button Info")]
    private SkinManager.SkinThumbnail _skinThumbNail;

    [Header("animations")]
    [SerializeField]
    private AnimationScriptable _buttonPressAimation;

    private IEnumerator _animationRoutine;

    private bool locked;

    public int ToggleButtonID { get => _toggleButtonID; private set => _toggleButtonID = value; }
    private int _toggleButtonID;

    private void OnEnable()
    {

        // Falls back to a controller found in the parents, so the subscription below has a target
        // when none was assigned.
        if (_customSkinMenuController == null)
            _customSkinMenuController = GetComponentInParent<CustomSkinMenuController>();

        GetComponent<Button>().onClick.AddListener(() => { OnSkinPartToggleButtonOnClick(); });

        SubscribeToSkinScrollViewEvents(true);
    }

    private void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveAllListeners();

        SubscribeToSkinScrollViewEvents(false);
    }


    public void InitialiseSkinPartToggleButton(int toggleButtonID, SkinManager.SkinThumbnail thumbNail, CustomSkinMenuController customSkinMenuController, RenderTexture renderTexture, bool isUnlocked)
    {
        _toggleButtonID = toggleButtonID;
        _skinThumbNail = thumbNail;
        _customSkinMenuController = customSkinMenuController;
        // The preview texture goes to the first RawImage found on this object or its children.
        this.GetComponentInChildren<RawImage>().texture = renderTexture;

        // Locked buttons show the lock icon and use their own pair of sprites, and every button
        // starts in the up state.
        locked = !isUnlocked;
        Lock.SetActive(locked);

        SetToggleButtonState(false);

    }


    private void SubscribeToSkinScrollViewEvents(bool subscribe)
    {
        // Removing before adding keeps the handler registered at most once on the controller.
        _customSkinMenuController.OnSkinPartToggleButtonOnClick -= SkinToggleEventListener;

        if (subscribe)
        {
            _customSkinMenuController.OnSkinPartToggleButtonOnClick += SkinToggleEventListener;
        }
    }


    private void SkinToggleEventListener(int activeToggleID)
    {

        if (activeToggleID == _toggleButtonID)
        {
            SetToggleButtonState(true);
        }
        else
        {
            SetToggleButtonState(false);
        }
    }


    private void PopulateCustomSkinScrollViewButton()
    {



    }


    private void OnSkinPartToggleButtonOnClick()
    {
        SetToggleActive();

        // A coroutine cannot start on an inactive object, so the animation is skipped then, but
        // the selection still goes through.
        if (this.gameObject.activeInHierarchy)
        {
            PlayButtonAnimation();
        }
    }


    public void SetToggleActive()
    {
        _customSkinMenuController.SetSkinPartToggleActive(_toggleButtonID, _skinThumbNail.skinGroup, _skinThumbNail.Id, _skinThumbNail.skinUnlockType);
    }

    public void SetToggleButtonState(bool isToggled)
    {
        if (locked)
        {
            GetComponent<Image>().sprite = isToggled ? _toggleLockedSpriteDown : _toggleLockedSpriteUp;
        }

        else
        {
            GetComponent<Image>().sprite = isToggled ? _toggleDownSprite : _toggleUpSprite;
        }
    }


    private void PlayButtonAnimation()
    {
        // Stopping the previous routine makes a quick second press restart the animation.
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
        }

        if (_buttonPressAimation != null)
        {
            _animationRoutine = _buttonPressAimation.AnimationRoutine(transform, 0);
            StartCoroutine(_animationRoutine);
        }
    }

}
