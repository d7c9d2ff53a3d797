/*
 * Queued dialog that asks the player to accept special 2 vs 2 rules, showing a coin amount and a
 * countdown. Show wires the child yes and no buttons and stores the caller's callbacks before
 * queuing the dialog with DialogManager. A button click, the back button or the countdown running
 * out (treated as no) all go through OnBooleanButtonOnClick, which answers once and asks
 * DialogManager to close the dialog. The close routine plays the out animations and ends in
 * DestroyDialog, which removes the button handlers.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpecialRules2vs2Dialog : Dialog<SpecialRules2vs2Dialog>
{
    // Special rules accepted
    public delegate void OnClickYes();
    // Special rules not accepted
    public delegate void OnClickNo();
    
    private OnClickYes DoOnClickYes;
    private OnClickNo DoOnClickNo;
    
    [SerializeField]
    private GameObject bobblehead;
    [SerializeField]
    private GameObject BG;
    [SerializeField]
    private GameObject OKButton;

    [SerializeField]
    private Text coinAmount;
    [SerializeField]
    private Text time;

    private string timeLeft = string.Empty;
    private AnimatedElement bobbleheadAE;
    /// <summary>
    /// Countdown in unscaled seconds; once it is below zero, Update stops changing it.
    /// </summary>
    private float timeinseconds = 12.0f;
    /// <summary>
    /// Blocks a second answer, such as a click that arrives after the timeout has already declined.
    /// </summary>
    private bool inputGivenAlready = false;

    public void Show(string message, OnClickYes onYes, OnClickNo onNo)
    {
        coinAmount.text = "+" + message;
        bobbleheadAE = bobblehead.GetComponent<AnimatedElement>();
        SubscribeToButtons(true);
        DoOnClickYes = onYes;
        DoOnClickNo = onNo;
        timeLeft = SingletonBase<LocalizationManager>.Instance.GetString("time_left");
        inputGivenAlready = false;
        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }

    private void SubscribeToButtons(bool subscribe)
    {
        // Handlers are removed before being added, so calling this twice leaves one handler per
        // button.
        BooleanDialogButton[] booleanDialogButtons = GetComponentsInChildren<BooleanDialogButton>();
        for (int i = 0; i < booleanDialogButtons.Length; i++)
        {
            booleanDialogButtons[i].OnBooleanDialogButtonOnClick -= OnBooleanButtonOnClick;
            if (subscribe)
            {
                booleanDialogButtons[i].OnBooleanDialogButtonOnClick += OnBooleanButtonOnClick;
            }
        }
    }

    protected void OnBooleanButtonOnClick(bool buttonValue)
    {
        if (inputGivenAlready)
        {
            return;
        }
        inputGivenAlready = true;
        if (buttonValue == true)
        {
            if (DoOnClickYes != null)
            {
                DoOnClickYes();
            }
        }
        else
        {
            if (DoOnClickNo != null)
            {
                DoOnClickNo();
            }
        }
        SingletonBase<DialogManager>.Instance.CloseDialog();
    }

    protected override void DestroyDialog()
    {
        SubscribeToButtons(false);

        base.DestroyDialog();
    }

    #region animation
    protected override IEnumerator ShowRoutine()
    {
        if (gameObject.activeInHierarchy == false)
        {
            gameObject.SetActive(true);
        }
        bobblehead.SetActive(false);
        BG.SetActive(false);
        OKButton.SetActive(false);
        // Hand tweaked animation waits :/
        int animationsCompleted = 0;
        // Includes inactive children, since bobblehead, BG and OKButton were just deactivated.
        AnimatedElement[] animatedElements = GetComponentsInChildren<AnimatedElement>(true);
        
        List<AnimatedElement> aeList = new List<AnimatedElement>(animatedElements);
        int idx = 0;
        AnimatedElement temp = null;
        for (int i = 0; i < aeList.Count; i++)
        {
            if(aeList[i] == bobbleheadAE)
            {
                temp = aeList[i];
                idx = i;
            }
		}
        // Moves the bobblehead's element to the front so it animates first; the rest keep
        // hierarchy order.
        aeList.RemoveAt(idx);
        aeList.Insert(0,temp);
        for (int i = 0; i < aeList.Count; i++)
        {
            // Each in animation is awaited before the next starts, with a start delay that grows
            // by 0.15 s per position: 0, 0.15, 0.30 and so on.
            yield return StartCoroutine(aeList[i].GetInAnimation(i * 0.15f,
                                                       null,
                                                       null,
                                                       () => { animationsCompleted++; }));
        }
        yield return null;
    }

    protected override IEnumerator CloseRoutine()
    {
        int animationsCompleted = 0;
        AnimatedElement[] aeList = GetComponentsInChildren<AnimatedElement>(true);
        for (int i = 0; i < aeList.Length; i++)
        {
            // Out animations run one after another in hierarchy order, with a delay of 0.05 s per
            // index; elements that return no routine are skipped.
            IEnumerator c = aeList[i].GetOutAnimation(i * 0.05f,
                                                       null,
                                                       null,
                                                       () => { animationsCompleted++; });
            if (c != null)
            {
                yield return StartCoroutine(c);
            }
        }
        if (_outAnimation != null)
        {
            yield return StartCoroutine(_outAnimation.AnimationRoutine(GetComponentInChildren<DialogElement>().transform));
        }
        // Reached only after all out animations have finished.
        DestroyDialog();
    }
    #endregion

    void Update()
    {
        if (timeinseconds < 0)
            return;

        timeinseconds -= Time.unscaledDeltaTime;

        if (timeinseconds < 0 && !inputGivenAlready)
            OnBooleanButtonOnClick(false);

        // The "00" format rounds to whole seconds with two digits, so 11.6 seconds remaining shows
        // as "12".
        time.text = timeLeft + ": " + timeinseconds.ToString("00") + " s";
    }

    /// <summary>
    /// The back button counts as declining.
    /// </summary>
    public override void CloseDialogWithBackButton()
    {
        OnBooleanButtonOnClick(false);
    }
}
