using UnityEngine;

/// <summary>
/// Copies the label text to the clipboard, but only once the device info label reports all info
/// present.
/// </summary>
public class CopyToClipBoardButton : MonoBehaviour
{
    [SerializeField]
    private DeviceInfoLabel _infoLabel;

    [SerializeField]
    private UnityEngine.UI.Text _textToCopy;

    void OnEnable()
    {
        var btn = GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(() => OnCopyToClipButtonOnClick());
        }
    }
    void OnDisable()
    {
        var btn = GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
        }
    }
    void OnCopyToClipButtonOnClick()
    {
        // A click before the info is complete copies nothing and gives no feedback.
        if (_infoLabel.HasDeviceAllInfo)
        {
            UniClipboard.SetText(_textToCopy.text);
        }
    }
}




public class UniClipboard
{
    static IBoard _board;

    /// <summary>
    /// Created lazily on first use and always an Android clipboard.
    /// </summary>
    static IBoard board
    {
        get
        {
            if (_board == null)
            {
               _board = new AndroidBoard();                
            }
            return _board;
        }
    }
    
    /// <summary>
    /// Overwrites the current clipboard contents with the new text.
    /// </summary>
    /// <param name="str">String.</param>
    public static void SetText(string str)
    {
        Debug.Log("SetText");
        board.SetText(str);
    }

    /// <summary>
    /// Returns a copy of the current clipboard contents as a string.
    /// </summary>
    /// <returns>The text.</returns>
	public static string GetText()
	{
        return board.GetText();
	}
}
