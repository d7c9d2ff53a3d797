/*
 * Shows one carousel card with a name label, a locked or unlocked icon and a countdown to an
 * unlock time. Init stores the unlock time, marks the card locked if that time is still ahead of
 * the server-or-device clock, and starts a coroutine that ticks once a second, updates the
 * countdown and, once time runs out, unlocks the card and calls UnlockingListener. The carousel
 * drives the look through Select, NextToSelected and Deselect, which scale the label through
 * SetState and fade Images[2]. Heighten and Shorten animate the card height and share one
 * animation id, so each cancels the other. SetOpacity reads the button field directly, so the
 * Button property must have created it first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardCarouselItem : ScrollViewItem {

    [SerializeField]
    private Text Name;
    [SerializeField]
    private Utils.SportsType sType;
    [SerializeField]
    private bool locked;
    [SerializeField]
    private Utils.SpecialEventType eType;
    [SerializeField]
    private List<Image> Images;
    [SerializeField]
    private Sprite UnlockedSprite;
    [SerializeField]
    private Sprite LockedSprite;
    [SerializeField]
    private Text TimeText;
    [SerializeField]
    private Text TimeStringText;

    private Button button;
    /// <summary>
    /// -1 matches none of the states 0, 1 or 2, so the first SetState call always animates.
    /// </summary>
    private int state = -1;

    public BecameUnlocked UnlockingListener;
    private AnimationCurve SizingCurveUp;
    private AnimationCurve SizingCurveDown;
    /// <summary>
    /// Until Init sets it, MinValue lies in the past, so a locked card would unlock on its first
    /// tick.
    /// </summary>
    private DateTime timeUntilUnlocked = DateTime.MinValue;

    public delegate void BecameUnlocked(CardCarouselItem card);

    public bool Locked {
        get { return locked; }
        set { locked = value; }
    }

    public Utils.SportsType SType {
        get { return sType; }
    }

    public Utils.SpecialEventType EType {
        get { return eType; }
    }

    public DateTime TimeUntilUnlocked {
        get { return timeUntilUnlocked; }
        set { timeUntilUnlocked = value; }
    }

    public Button Button {
        get {
            // Built once on first read, as a new object with no parent given here. Its own image
            // is fully transparent, and button.image points at Images[0], so press transitions
            // tint the card icon.
            if (button == null) {
                GameObject btnObj = new GameObject();
                btnObj.AddComponent<SoundButton>().onButtonDownSound = "ButtonDown";
                btnObj.GetComponent<SoundButton>().onButtonUpSound = "ButtonUp";
                btnObj.AddComponent<Image>().color = new Color(0, 0, 0, 0);
                button = btnObj.GetComponent<Button>();
                button.image = Images[0];
                btnObj.name = name + "Button";
            }
            return button;
        }
    }

    private RectTransform thisRect;

    private RectTransform ThisRect {
        get {
            if(thisRect == null) {
                thisRect = GetComponent<RectTransform>();
            }
            return thisRect;
        }
    }

    private RectTransform buttonRect;

    private RectTransform ButtonRect {
        get {
            if(buttonRect == null) {
                // Reads the field, not the Button property, so Button must already have been read;
                // Update does this on the line before.
                buttonRect = button.GetComponent<RectTransform>();
            }
            return buttonRect;
        }
    }

    void Update() {
        // Runs every frame, so the separate button object follows the card's position, scale and
        // rect size while the card moves or animates.
        Button.transform.position = this.transform.position;
        Button.transform.localScale = this.transform.localScale;
        ButtonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ThisRect.rect.width);
        ButtonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ThisRect.rect.height);
    }

    public void Init(DateTime time) {
        timeUntilUnlocked = time;
        // Only sets locked to true, never to false. For example, a time 30 seconds ahead gives 30
        // > 0 and locks the card, while a past time leaves the serialized value as it is.
        if ((timeUntilUnlocked - GameManager.Instance.GetServerOrDeviceTime()).TotalSeconds > 0) {
            locked = true;
        }
        StartCoroutine(UpdateIcon());
    }
    public void OnEnable() {
        // Coroutines stop when the object is deactivated, so a card that is still locked restarts
        // its countdown when it is shown again.
        if (locked) {
            StartCoroutine(UpdateIcon());
        }
    }

    public void SetOpacity(float a) {
        foreach (Image i in Images) {
            Color imageColor = i.color;
            imageColor.a = a;
            i.color = imageColor;
        }
        // For example, 0.15 makes the card unclickable, while 0.2 and above keep it clickable.
        if (a < 0.2f) {
            button.interactable = false;
        } else {
            button.interactable = true;
        }
    }

    private long heightenAnimationId = -1;

    public void Heighten(float time = -1, bool undersizeBeforeEnd = true) {
        // Stops a running Heighten or Shorten, since both store their id in heightenAnimationId.
        QuareNex.StopAnimation(heightenAnimationId);
        // The curve runs from the current height to 110. The optional 115 key at 85% gives an
        // overshoot, and smoothing that key softens the turn.
        float startingSize = GetComponent<RectTransform>().sizeDelta.y;
        SizingCurveUp = new AnimationCurve();
        SizingCurveUp.AddKey(0, startingSize);
        if (undersizeBeforeEnd) {
            SizingCurveUp.AddKey(0.85f, 115f);
        }
        SizingCurveUp.AddKey(1f, 110f);
        if (undersizeBeforeEnd) {
            SizingCurveUp.SmoothTangents(1, .1f);
        }

        // Any time of 0 or less, including 0, falls back to 0.5 seconds.
        if (time > 0) {
            heightenAnimationId = QuareNex.SimpleRectSizing(GetComponent<RectTransform>(), time, SizingCurveUp, null);
        } else {
            heightenAnimationId = QuareNex.SimpleRectSizing(GetComponent<RectTransform>(), 0.5f, SizingCurveUp, null);
        }
    }

    /// <summary>
    /// The target height is the native height of the Images[1] sprite, in pixels. The optional
    /// overshoot is 5 above it, and the default duration is 0.3 seconds.
    /// </summary>
    public void Shorten(float time = -1, bool oversizeBeforeEnd = true) {
        QuareNex.StopAnimation(heightenAnimationId);
        float startingSize = GetComponent<RectTransform>().sizeDelta.y;
        SizingCurveDown = new AnimationCurve();
        SizingCurveDown.AddKey(0, startingSize);
        if (oversizeBeforeEnd) {
            SizingCurveDown.AddKey(0.85f, Images[1].sprite.rect.height + 5);
        }
        SizingCurveDown.AddKey(1f, Images[1].sprite.rect.height);
        if (oversizeBeforeEnd) {
            SizingCurveDown.SmoothTangents(1, .1f);
        }

        // As in Heighten, a time of 0 or less uses the default.
        if (time > 0) {
            heightenAnimationId = QuareNex.SimpleRectSizing(GetComponent<RectTransform>(), time, SizingCurveDown, null);
        } else {
            heightenAnimationId = QuareNex.SimpleRectSizing(GetComponent<RectTransform>(), 0.3f, SizingCurveDown, null);
        }
    }

    private long textAnimationId = -1;

    private void SetState(int newState, float time = -1) {
        // Asking again for the current state does nothing, except that state 0 snaps the label to
        // zero scale and hides it, which also cancels any fade still running.
        if (newState == state) {
            if (newState == 0) {
                QuareNex.StopAnimation(textAnimationId);
                Name.transform.localScale = new Vector3(0, 0, 1);
                Name.gameObject.SetActive( false );
            }
            return;
        }
        float target = 1;
        float fromScale = 0;
        //Setting up default values. The "fromScale" is where the animation is currently playing to stop, as well as where it's starting
        fromScale = Name.transform.localScale.x;

        //checking if the text should be small, or huge
        if (newState == 2) {
            target = 1;//huge
        } else if (newState == 1) {
            target = .6f;//small
        } else {
            target = 0;//none
            // When shrinking from above 0.6 to nothing, the label first jumps to 0.2. For example,
            // from 1 the curve goes 0.2, then 0.1 at the midpoint, then 0.
            if (fromScale > 0.6f) {
                fromScale = 0.2f;
            }
        }

        state = newState;

        if (target > 0.1f) {
            Name.gameObject.SetActive(true);
        }

        bool isGrow = target > fromScale;
        //if the text is growing, add that 10% value, which can go above the set "button" value
        //Keyframe X, Y

        Keyframe[] keyFrames = new Keyframe[3];
        keyFrames[0] = new Keyframe(0, fromScale);

        // Growing overshoots by 10% and shrinking to a nonzero size undershoots by 10%. For
        // example, 0 to 0.6 peaks at 0.66, and 1 to 0.6 dips to 0.54 at 85%.
        if (isGrow) {
            keyFrames[1] = new Keyframe(0.85f, target * 1.1f);
        } else if (target > 0.1f) {
            keyFrames[1] = new Keyframe(0.85f, target * 0.9f);
        } else {
            keyFrames[1] = new Keyframe(0.5f, fromScale * 0.5f);
        }

        keyFrames[2] = new Keyframe(1, target);

        keyFrames[1].tangentMode = 0;
        AnimationCurve scalingCurve = new AnimationCurve(keyFrames);

        // The old label animation is stopped before the new one starts, and the new one begins
        // from the scale where the old one left off.
        QuareNex.StopAnimation(textAnimationId);
        if (time > 0) {
            textAnimationId = QuareNex.SimpleTransformScaling(Name.transform, time, scalingCurve, delegate (DDAnimator.AnimationEventType type) {
                // The label object is only deactivated when a shrink to zero ends with AnimationFinished, so
                // a stopped or replaced animation leaves it active.
                if (target < 0.1f && type == DDAnimator.AnimationEventType.AnimationFinished) {
                    Name.gameObject.SetActive( false );
                }
            });
        } else {
            // The default label animation lasts 0.2 seconds.
            textAnimationId = QuareNex.SimpleTransformScaling(Name.transform, 0.2f, scalingCurve, delegate (DDAnimator.AnimationEventType type) {
                if (target < 0.1f && type == DDAnimator.AnimationEventType.AnimationFinished) {
                    Name.gameObject.SetActive( false );
                }
            });
        }
    }

    private long fadeAnimation = -1;

    public void NextToSelected(float time = -1) {
        SetState(1, time);
        // The highlight is faded out only if it is showing, which avoids starting a fade on a
        // hidden image.
        if (Images[2].gameObject.activeInHierarchy) {
            QuareNex.StopAnimation(fadeAnimation);
            fadeAnimation = QuareNex.SimpleImageFadeOut(Images[2], 0.5f);
        }
        if (locked) {
            TimeText.gameObject.SetActive(true);
        } else {
            TimeText.gameObject.SetActive(false);
        }
    }

    public void Select(float time = -1) {
        SetState( 2, time );
        // A locked card shows its countdown instead of fading in the highlight.
        if (locked) {
            TimeText.gameObject.SetActive(true);
        } else {
            QuareNex.StopAnimation(fadeAnimation);
            fadeAnimation = QuareNex.SimpleImageFadeIn(Images[2], 0.5f);
            TimeText.gameObject.SetActive(false);
        }
    }

    public void Deselect(float time = -1) {
        SetState( 0, time );
        // Hides the highlight and the countdown at once, and stops any fade still running so it
        // cannot bring the highlight back.
        Images[2].gameObject.SetActive( false );
        TimeText.gameObject.SetActive( false );
        QuareNex.StopAnimation( fadeAnimation );
    }

    private IEnumerator UpdateIcon() {
        if (locked) {
            Images[0].sprite = LockedSprite;
        } else {
            Images[0].sprite = UnlockedSprite;
        }
        // Turns true only after a tick has seen time still left. A card whose unlock time has
        // already passed when the coroutine starts therefore unlocks silently, without setting
        // CarouselTarget or calling the listener.
        bool canUpdateCarouselCard = false;
        // The loop ends on the check after locked becomes false, whether the countdown cleared it
        // or the Locked setter did.
        while (locked) {
            TimeSpan ts = timeUntilUnlocked - GameManager.Instance.GetServerOrDeviceTime();
            if (ts.TotalSeconds < 0) {
                locked = false;
                Images[0].sprite = UnlockedSprite;
                TimeText.gameObject.SetActive(false);
                if (canUpdateCarouselCard) {
                    GameManager.Instance.PlayerData.CarouselTarget = sType.ToString();
                    if (UnlockingListener != null) {
                        UnlockingListener(this);
                    }
                }
            } else {
                // Above 24 hours both texts are cleared and Images[3] is shown instead. For
                // example, 30 hours left shows only that image.
                if(ts.TotalHours > 24) {
                    TimeText.text = string.Empty;
                    TimeStringText.text = string.Empty;
                    Images[3].gameObject.SetActive(true);
                } else {
                    TimeText.text = TimeLeftInStringFormatTime( ts );
                    TimeStringText.text = TimeLeftInStringFormat(ts);
                    Images[3].gameObject.SetActive(false);
                }
                canUpdateCarouselCard = true;
            }
            // Re-checking once a second is enough, since the countdown shows whole units at most.
            yield return new WaitForSeconds(1);
        }
    }

    private string TimeLeftInStringFormat(TimeSpan ts) {
        // Picks the word for the largest nonzero part. For example, 2h30m gives "hours" and 45s
        // gives "seconds". When every part is zero, the result is empty.
        if (ts.Days > 0) {
            if (ts.Days == 1) {
                return LocalizationManager.Instance.GetString("day");
            } else {
                return LocalizationManager.Instance.GetString("days");
            }
        } else if (ts.Hours > 0) {
            if (ts.Hours == 1) {
                return LocalizationManager.Instance.GetString("hour");
            } else {
                return LocalizationManager.Instance.GetString("hours");
            }
        } else if (ts.Minutes > 0) {
            if (ts.Minutes == 1) {
                return LocalizationManager.Instance.GetString("minute");
            } else {
                return LocalizationManager.Instance.GetString("minutes");
            }
        } else if (ts.Seconds > 0) {
            if (ts.Seconds == 1) {
                return LocalizationManager.Instance.GetString("second");
            } else {
                return LocalizationManager.Instance.GetString("seconds");
            }
        } else {
            return string.Empty;
        }
    }

    private string TimeLeftInStringFormatTime(TimeSpan ts) {
        // Returns the count of the same unit that TimeLeftInStringFormat names, so the two texts
        // pair up. For example, 23h59m gives "23" beside "hours".
        if (ts.Days > 0) {
            if (ts.Days == 1) {
                return "1";
            } else {
                return ts.Days.ToString();
            }
        } else if (ts.Hours > 0) {
            if (ts.Hours == 1) {
                return "1";
            } else {
                return ts.Hours.ToString();
            }
        } else if (ts.Minutes > 0) {
            if (ts.Minutes == 1) {
                return "1";
            } else {
                return ts.Minutes.ToString();
            }
        } else if (ts.Seconds > 0) {
            if (ts.Seconds == 1) {
                return "1";
            } else {
                return ts.Seconds.ToString();
            }
        } else {
            return string.Empty;
        }
    }
}
