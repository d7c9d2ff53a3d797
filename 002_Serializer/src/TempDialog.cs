/*
 * Generic message dialog. Show writes the text into the first Text found among its children and
 * queues it, and SetAnimations replaces the base dialog's in and out animations.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempDialog : Dialog<TempDialog>
{
    public void SetAnimations(AnimationScriptable inAnim, AnimationScriptable outAnim)
    {
        _inAnimation = inAnim;
        _outAnimation = outAnim;
    }

	public void Show(string message)
	{
		GetComponentInChildren<Text>().text = message;
		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}

	public override void TestDialog()
	{
		Show("test msg");
	}
}
