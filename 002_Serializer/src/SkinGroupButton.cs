/*
 * A button that selects one skin group in the custom skin menu controller and shows whether it is
 * the active group. A click works only while the controller reports CanChangeGroup, and it sets
 * the controller's group and active toggle id. Each button listens to the controller's
 * OnSkinGroupToggleOnClick event and shows the down sprite only when the event's id matches its
 * own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SkinGroupButton : MonoBehaviour
{

    public int ToggeID { get => _toggleID; private set => _toggleID = value; }


    [Header("components")]
    [SerializeField]
    private Sprite _toggleUP;

    [SerializeField]
    private Sprite _toggleDown;

    [SerializeField]
    private CustomSkinMenuController _customSkinScrollView;

    [SerializeField]
    private SkinGroups _skinGroupType;

    [SerializeField]
    [Header("animations")]
    private AnimationScriptable _buttonPressAnimation;

    private IEnumerator _animationRoutine;


    private int _toggleID;

    

    private void OnEnable()
    {
        GetComponent<Button>().onClick.AddListener(() => { OnSkinGroupButtonOnClick(); });

        SubscribeToSkinScrollView(true);
    }

    private void OnDisable()
    {
        // RemoveAllListeners clears only listeners added from code, so any set in the Inspector
        // stay.
        GetComponent<Button>().onClick.RemoveAllListeners();

        SubscribeToSkinScrollView(false);
    }

    public void InitialiseSkinGroupToggleButton(int toggleID)
    {
        _toggleID = toggleID;

        SubscribeToSkinScrollView(true);
    }

    private void SubscribeToSkinScrollView(bool subscribe)
    {
        // Removing the handler first lets OnEnable and InitialiseSkinGroupToggleButton both
        // subscribe without adding it twice.
        _customSkinScrollView.OnSkinGroupToggleOnClick -= SkinGroupToggleListener;

        if (subscribe)
        {
            _customSkinScrollView.OnSkinGroupToggleOnClick += SkinGroupToggleListener;
        }
    }


    private void OnSkinGroupButtonOnClick()
    {
        if(_customSkinScrollView.CanChangeGroup)
        {
            _customSkinScrollView.SkinGroup = _skinGroupType;
            _customSkinScrollView.ActiveSkinGroupToggle = _toggleID;

            PlayButtonAnimation();
        }
    }


    private void SkinGroupToggleListener(int activeToggleID)
    {

        if (activeToggleID == _toggleID)
        {
            SetSkinGroupToggleState(true);
        }
        else
        {
            SetSkinGroupToggleState(false);
        }
    }    


    private void SetSkinGroupToggleState(bool isToggled)
    {
        var image = GetComponent<Image>();
        image.sprite = isToggled ? _toggleDown : _toggleUP;
    }

    private void PlayButtonAnimation()
    {
        // A running press animation is stopped before a new one starts, so rapid clicks restart it
        // instead of stacking.
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
        }

        if (_buttonPressAnimation != null)
        {
            _animationRoutine = _buttonPressAnimation.AnimationRoutine(transform, 0);
            StartCoroutine(_animationRoutine);
        }
    }
}
