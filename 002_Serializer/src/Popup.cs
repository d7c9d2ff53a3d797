/*
 * Shows a UI popup whose texts, image, two button callbacks and optional display time are staged
 * by Init and applied when the object is enabled. Init must run before activation: OnEnable and
 * OnDisable return early unless Init set the initialized flag. OnDisable clears the staged data
 * and the flag, so every showing needs a fresh Init. While enabled, Update can drive a scale
 * animation of the content from a curve. A positive display time makes the popup close itself
 * through a coroutine, and Hide is ignored until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public partial class Popup : PopupBase
{
    public bool useScaleAnimation;
    public GameObject titleObj;
    public GameObject descriptionObj;
    public GameObject extraText1;
    public GameObject extraText2;
    public GameObject extraText3;
    public GameObject imageObj;
    public GameObject image2Obj;
    public GameObject button1Obj;
    public GameObject button2Obj;
    public GameObject content;
    public GameObject uiParticleEffect;
    public AnimationCurve scaleCurve;
    public float scaleSpeed;

    /// <summary>
    /// Curve input for the scale animation, restarted at 0 each time the popup is enabled.
    /// </summary>
    private float _timer;
    private string _title;
    private string _description;
    private string _extraText1;
    private string _extraText2;
    private string _extraText3;
    private Sprite _sprite;
    private float _timeToShow;
    /// <summary>
    /// True while a self-closing popup is showing; Hide checks it and OnDisable clears it.
    /// </summary>
    private bool _timedPopup;
    private Vector2 _imageScale;

    private BtnDelegate _btn1Delegate;
    private BtnDelegate _btn2Delegate;
    private Animator _myAnimator;
    private bool _initialized;

    public delegate void BtnDelegate();

    protected override void Awake()
    {
        base.Awake();
        _myAnimator = GetComponent<Animator>();
    }

    protected override void Update()
    {
        if (useScaleAnimation)
        {
            
            // Advances the curve position by scaled time: with scaleSpeed 2, after 0.25 s the
            // curve is sampled at 0.5, and x and y both take that value.
            _timer += Time.deltaTime * scaleSpeed;
            var xScale = scaleCurve.Evaluate(_timer);
            content.transform.localScale = new Vector3(xScale, xScale, 1);
        }
    }

    protected override void OnEnable()
    {

        // Skipped unless Init ran since the last disable, so the base canvas setup, texts and
        // listeners are not applied to an unconfigured popup.
        if (!_initialized)
            return;

        base.OnEnable();

        if (titleObj != null)
        {
            titleObj.GetComponent<Text>().text = _title;
        }

        if (descriptionObj != null)
        {
            descriptionObj.GetComponent<Text>().text = _description;
        }

        if (extraText1 != null)
        {
            extraText1.GetComponent<Text>().text = _extraText1;
        }

        if (extraText2 != null)
        {
            extraText2.GetComponent<Text>().text = _extraText2;
        }

        if (extraText3 != null)
        {
            extraText3.GetComponent<Text>().text = _extraText3;
        }

        if (titleObj != null)
        {
            titleObj.GetComponent<Text>().text = _title;
        }

        if (imageObj != null)
        {
            Image temp = imageObj.GetComponent<Image>();
            if (_sprite != null)
            {
                temp.sprite = _sprite;
            }
            // Sizes the image to its sprite's native size, then multiplies by the Init scale: a
            // 100x50 sprite with scale (2,1) ends at 200x50.
            temp.SetNativeSize();
            Debug.Log("image native size set " + temp.GetComponent<RectTransform>().rect.size);
            var size = temp.GetComponent<RectTransform>().rect.size;
            imageObj.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x * _imageScale.x, size.y * _imageScale.y);
        }

        if (button1Obj != null)
        {
            Button tempBtn = button1Obj.GetComponent<Button>();
            // The listener reads the delegate field at click time, so it uses whatever Init
            // stored. OnDisable removes all listeners, so they do not pile up across showings.
            tempBtn.onClick.AddListener(() => OnBtn1ClickHandle());
        }

        if (button2Obj != null)
        {
            Button tempBtn = button2Obj.GetComponent<Button>();
            tempBtn.onClick.AddListener(() => OnBtn2ClickHandle());
        }

        // Only a positive time starts the timer; the default of -1, or 0, leaves the popup open
        // until it is hidden.
        if (_timeToShow > 0)
        {
            _timedPopup = true;
            StartCoroutine("ShowForLimitedTimeRoutine");
        }

        _timer = 0;
    }

    protected override void OnDisable()
    {

        if (!_initialized)
            return;

        base.OnDisable();

        // Clears the staged content and callbacks so that a later showing depends on a new Init
        // call.
        _btn1Delegate = null;
        _btn2Delegate = null;

        if (button1Obj != null)
        {
            button1Obj.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        if (button2Obj != null)
        {
            button2Obj.GetComponent<Button>().onClick.RemoveAllListeners();
        }

        _title = null;
        _description = null;
        _extraText1 = null;
        _extraText2 = null;
        _extraText3 = null;
        _sprite = null;

        _initialized = false;
        _timedPopup = false;

    }

    public void Init(string title = "", string description = "", string extraText1 = "", string extraText2 = "", string extraText3 = "",
        Sprite image = null, Vector2 imageScale = default(Vector2), BtnDelegate btn1Del = null ,BtnDelegate btn2Del = null, float timeToShow = -1)
    {
        _title = title;
        _description = description;
        _extraText1 = extraText1;
        _extraText2 = extraText2;
        _extraText3 = extraText3;
        _btn1Delegate = btn1Del;
        _btn2Delegate = btn2Del;
        _sprite = image;
        _timeToShow = timeToShow;
        _imageScale = imageScale;
        // A zero or omitted scale becomes (1,1), so the native image size is kept.
        if(_imageScale.Equals(default(Vector2)))
        {
            _imageScale = Vector2.one;
        }
        _initialized = true;

    }

    public override void Hide()
    {
        // A timed popup ignores Hide and closes only when its coroutine deactivates it.
        if (_timedPopup)
            return;

        base.Hide();
    }

    public void SetButtonImage(GameObject buttonObj, Sprite up, Sprite down)
    {
        Button temp = buttonObj.GetComponent<Button>();
        // SpriteState is a struct, so the copy is modified and then assigned back for the pressed
        // sprite to take effect.
        SpriteState tempSpriteState = temp.spriteState;
        tempSpriteState.pressedSprite = down;
        temp.spriteState = tempSpriteState;
        buttonObj.GetComponent<Image>().sprite = up;
    }

    /// <summary>
    /// Runs the button-1 callback if one is set, with the same effect as the listener added in
    /// OnEnable.
    /// </summary>
    public void OnButton1Click()
    {
        if (_btn1Delegate != null)
        {
            _btn1Delegate();
        }

    }

    public void OnButton2Click()
    {
        if (_btn2Delegate != null)
        {
            _btn2Delegate();
        }
    }

    private IEnumerator ShowForLimitedTimeRoutine()
    {
        // Deactivating the object triggers OnDisable, which clears the timed flag and the staged
        // data.
        yield return new WaitForSeconds(_timeToShow);
        gameObject.SetActive(false);
    }

    void OnBtn1ClickHandle()
    {
        if (_btn1Delegate != null)
            _btn1Delegate();
    }

    void OnBtn2ClickHandle()
    {
        if (_btn2Delegate != null)
            _btn2Delegate();
    }
}
