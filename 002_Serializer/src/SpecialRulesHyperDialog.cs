using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Timed special-rule offer. It picks No by itself if there is no answer within 12 seconds.
/// </summary>
public class SpecialRulesHyperDialog : Dialog<SpecialRulesHyperDialog>
{
    #region DELEGATES
    public delegate void OnClickYes();
    public delegate void OnClickNo();
    #endregion
    private OnClickYes DoOnClickYes;
    private OnClickNo DoOnClickNo;
    [SerializeField]private GameObject bobblehead;
    [SerializeField]private GameObject BG;
    [SerializeField]private GameObject OKButton;
    [SerializeField]private Text coinAmount;
    [SerializeField]private Text time;
    private AnimatedElement bobbleheadAE;
    private bool inputGivenAlready;
    /// <summary>
    /// Counted in unscaled time, so the countdown keeps running while the game is paused.
    /// </summary>
    float timeinseconds = 12f;
    string timeLeft = string.Empty;
    #region PUBLIC_METHODS
    public void Show(string message, OnClickYes onYes, OnClickNo onNo)
    {
        coinAmount.text = "+" + message;

        // Must be set before ShowRoutine, which moves this element to the front of the animation
        // order.
        bobbleheadAE = bobblehead.GetComponent<AnimatedElement>();

        SubscribeToButtons(true);

        DoOnClickYes = onYes;
        DoOnClickNo = onNo;
        timeLeft = LocalizationManager.Instance.GetString("time_left");
        inputGivenAlready = false;
        DialogManager.Instance.QueueDialog(this);
    }
    #endregion


    #region PRIVATE_METHODS

    private void SubscribeToButtons(bool subscribe)
    {
        BooleanDialogButton[] booleanDialogButtons = GetComponentsInChildren<BooleanDialogButton>();

        for (int i = 0; i < booleanDialogButtons.Length; ++i)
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
        // Set first so that Update's timeout cannot answer again after a button press.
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
        DialogManager.Instance.CloseDialog();
    }

    protected override void DestroyDialog()
    {
        SubscribeToButtons(false);

        base.DestroyDialog();
    }
    #endregion //PRIVATE_METHODS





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
        AnimatedElement[] animatedElements = GetComponentsInChildren<AnimatedElement>(true);


        List<AnimatedElement> tempList = new List<AnimatedElement>(animatedElements);
        int idx = 0;
        AnimatedElement temp = null;
        for (int i = 0; i < tempList.Count; i++)
        {
            if (tempList[i] == bobbleheadAE)
            {
                temp = tempList[i];
                idx = i;
            }
        }
        // If bobbleheadAE is not found, index 0 is removed and null is put in its place, so the
        // bobblehead must be a child.
        tempList.RemoveAt(idx);
        tempList.Insert(0, temp);

        for (int i = 0; i < tempList.Count; ++i)
        {
            // Each in-animation is awaited in turn, with 0.15 s more delay per step, so the
            // bobblehead always plays first.
            yield return StartCoroutine(tempList[i].GetInAnimation(i * 0.15f, null, null, () => { animationsCompleted++; }));
        }

        yield return null;
    }

    protected override IEnumerator CloseRoutine()
    {
        int animationsCompleted = 0;
        AnimatedElement[] animatedElements = GetComponentsInChildren<AnimatedElement>(true);

        for (int i = 0; i < animatedElements.Length; ++i)
        {
            var temp = animatedElements[i].GetOutAnimation(i * 0.05f, null, null, () => { animationsCompleted++; });
            if (temp != null)
            {
                yield return StartCoroutine(temp);
            }
        }

        if (_outAnimation != null)
        {
            yield return StartCoroutine(_outAnimation.AnimationRoutine(GetComponentInChildren<DialogElement>().transform, 0f, null, null, null));
        }

        DestroyDialog();
    }

    void Update()
    {
        // Stops once the time is below zero, so the timeout answer fires only once.
        if(timeinseconds >= 0)
        {
            timeinseconds -= Time.unscaledDeltaTime;
            if(timeinseconds<0 && !inputGivenAlready)
            {
                OnBooleanButtonOnClick(false);
            }
            // Text like "time_left: 07 s"; the "00" format rounds, so 6.6 shows as 07.
            time.text = timeLeft + ": " + timeinseconds.ToString("00") + " s";
        }
    }

    #region OVERRIDE_METHODS
    public override void CloseDialogWithBackButton()
    {
        // The back key counts as No.
        OnBooleanButtonOnClick(false);
    }



    #endregion //OVERRIDE_METHODS
}
