/*
 * Title and description dialog whose DestroyDialog runs the stored OK delegate just before the
 * object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class OkWithDescDialog : Dialog<OkWithDescDialog>
{
	[SerializeField]
	Text _title;
	[SerializeField]
	Text _desc;
	[SerializeField]
	ThemedSpriteChanger themedObject;

	public delegate void OnClickOK();
	OnClickOK _del;

	public void Show(string message, string desc, OnClickOK del = null, bool useTheme = false)
	{
		_title.text = message;
		_desc.text = desc;

		// A null del keeps any delegate stored by an earlier call.
		if (del != null)
		{
			_del = del;
		}

		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}

	protected override void DestroyDialog()
	{
		if (_del != null)
		{
			_del();
		}

		base.DestroyDialog();
	}
}
