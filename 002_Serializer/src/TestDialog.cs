using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// No management so this fix is for test only!
/// </summary>
public class TestDialog : Dialog<TestDialog>
{
    /// <summary>
    /// Overwrites the dialog's own animations, and they stay changed for later shows.
    /// </summary>
    public void SetAnimations(AnimationScriptable inAnim, AnimationScriptable outAnim)
    {
        _inAnimation = inAnim;
        _outAnimation = outAnim;
    }

    public void Show(string message)
    {
        // Writes to the first Text found under the dialog, so the message label must come before
        // any other Text.
        GetComponentInChildren<Text>().text = message;
        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }
}
