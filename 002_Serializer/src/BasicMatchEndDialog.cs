/*
 * Runs a timed yes/no dialog that shows a coin reward at the end of a match. Show fills the reward
 * text, wires the child boolean buttons, stores the two callbacks and queues the dialog.
 * ShowRoutine and CloseRoutine animate the children in and out. A click, the back button or the
 * countdown in Update all go through OnBooleanButtonOnClick, and its flag lets only the first of
 * them fire a callback and close the dialog.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class BasicMatchEndDialog : Dialog<BasicMatchEndDialog>
{
    public delegate void OnClickYes();
    private OnClickYes DoOnClickYes;

    public delegate void OnClickNo();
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
    private AnimatedElement bobbleheadAE;
    /// <summary>
    /// Set by the first answer. Later clicks, the back button and the timeout are then ignored
    /// until Show clears it again.
    /// </summary>
    bool inputGivenAlready = false;
    /// <summary>
    /// Seconds left on the countdown, reduced each frame in Update. Dropping below zero answers No.
    /// </summary>
    float timeinseconds = 10.0f;
    string timeLeft = string.Empty;
    /// <summary>
    /// Must run before ShowRoutine, because ShowRoutine reorders the animations around the
    /// bobblehead element cached here. A message of "250" shows as "+250".
    /// </summary>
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
        BooleanDialogButton[] buttons = this.GetComponentsInChildren<BooleanDialogButton>();
        for (int i = 0; i < buttons.Length; i++)
        {
            // Removing the handler first means a repeated subscribe leaves one handler per button,
            // not two. With subscribe false, only the removal happens.
            buttons[i].OnBooleanDialogButtonOnClick -= new BooleanDialogButton.DoOnBooleanDialogButtonOnClick(OnBooleanButtonOnClick);
            if (subscribe)
            {
                buttons[i].OnBooleanDialogButtonOnClick += new BooleanDialogButton.DoOnBooleanDialogButtonOnClick(OnBooleanButtonOnClick);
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

        if (buttonValue)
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

        // The chosen callback has already run by the time the close request is made.
        SingletonBase<DialogManager>.Instance.CloseDialog();
    }

    protected override void DestroyDialog()
    {
        SubscribeToButtons(false);
        base.DestroyDialog();
    }

    protected override IEnumerator ShowRoutine()
    {      
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        bobblehead.SetActive(false);
        BG.SetActive(false);
        OKButton.SetActive(false);
        int animationsCompleted = 0;

        // Passing true includes inactive children, which is needed because the bobblehead was
        // deactivated just above.
        AnimatedElement[] animatedElements = this.GetComponentsInChildren<AnimatedElement>(true);

        List<AnimatedElement> list = new List<AnimatedElement>(animatedElements);
        int idx = 0;
        AnimatedElement temp = null;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == bobbleheadAE)
            {
                temp = list[i];
                idx = i;
            }
        }
        // Moves the bobblehead to the front so it animates first. With three elements the delays
        // are 0, 0.15 and 0.30 seconds, and each animation is awaited before the next starts.
        list.RemoveAt(idx);
        list.Insert(0, temp);

        for (int i = 0; i < list.Count; i++)
        {
            yield return StartCoroutine(list[i].GetInAnimation(i * .15f, null, null, () => { animationsCompleted++; }));
        }

        yield return null;
    }

    protected override IEnumerator CloseRoutine()
    {
        int animationsCompleted = 0;

        AnimatedElement[] animatedElements = this.GetComponentsInChildren<AnimatedElement>(true);
        for (int i = 0; i < animatedElements.Length; i++)
        {
            // Uses shorter 0.05 s steps than the in-animation. Elements that return no routine are
            // skipped.
            IEnumerator temp = animatedElements[i].GetOutAnimation(i * .05f, null, null, () => { animationsCompleted++; });
            if (temp != null)
            {
                yield return StartCoroutine(temp);
            }
        }

        // Hide the main panel
        if (_outAnimation != null)
        {
            yield return StartCoroutine(
                _outAnimation.AnimationRoutine(GetComponentInChildren<DialogElement>().transform)
            );
        }
        // Destroy the dialog
        DestroyDialog();
    }
    void Update()
    {
        // The frame that takes the count below zero answers No if nothing was chosen yet. After
        // that this block is skipped and the label stops changing.
        if (timeinseconds >= 0)
        {
            timeinseconds -= Time.deltaTime;
            if (timeinseconds < 0)
            {
                if (inputGivenAlready == false)
                {
                    this.OnBooleanButtonOnClick(false);
                }
            }
            // The "00" format rounds to at least two digits, so 7.3 seconds shows as "07 s" after
            // the localized prefix.
            time.text = timeLeft + ": " + timeinseconds.ToString("00") + " s";
        }
    }
    /// <summary>
    /// The back button counts as answering No.
    /// </summary>
    public override void CloseDialogWithBackButton()
    {
        this.OnBooleanButtonOnClick(false);
    }
}
