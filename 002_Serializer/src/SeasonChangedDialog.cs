/*
 * Message dialog with a title and a description. It runs an optional callback when it is destroyed
 * and then hands over to the base teardown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonChangedDialog : Dialog<SeasonChangedDialog>
{
    [SerializeField]
    private Text _title;
    [SerializeField]
    private Text _desc;
    [SerializeField]
    private ThemedSpriteChanger themedObject;

    private OnClickOK _del;

    public void Show(string message, string desc, OnClickOK del = null, bool useTheme = false)
    {
        _title.text = message;
        _desc.text = desc;

        // A null del leaves any callback stored by an earlier Show in place.
        if (del != null)
            _del = del;

        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }

    protected override void DestroyDialog()
    {
        // The callback runs before base.DestroyDialog does its own work.
        if (_del != null)
            _del();

        base.DestroyDialog();
    }

    public override void TestDialog()
    {
        Show("test msg", "test desc", () =>
        {
            SingletonBase<DialogManager>.Instance.CloseDialog();
        }, true);
    }

    public delegate void OnClickOK();
}
