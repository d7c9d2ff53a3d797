/*
 * On click, fetches the test dialog from the dialog manager, hands it the two serialized
 * animations before showing, then queues it with a fixed message.
 */
using UnityEngine;

public class DialogTestButton : MonoBehaviour
{
    [SerializeField] private AnimationScriptable AnimationIn;
    [SerializeField] private AnimationScriptable AnimationOut;

    public void OnClickTestButton()
    {
        TestDialog TestDialog = SingletonBase<DialogManager>.Instance.GetDialog<TestDialog>();
        TestDialog.SetAnimations(AnimationIn, AnimationOut);
        TestDialog.Show("Testing Animations Dialog");
    }
}
