/*
 * Two clipboard implementations of IBoard. The Android one calls static setText and getText
 * methods on a Java class through AndroidJavaClass. The editor one reads and writes
 * GUIUtility.systemCopyBuffer.
 */
using UnityEngine;

internal class AndroidBoard : IBoard
{
	AndroidJavaClass cb;

	public AndroidBoard()
	{
		cb = new AndroidJavaClass("jp.ne.donuts.uniclipboard.Clipboard");
	}

	public void SetText(string str)
	{
		Debug.Log("Set Text At AndroidBoard: "+str);
		cb.CallStatic("setText", str);
	}

	public string GetText()
	{
		return cb.CallStatic<string>("getText");
	}
}

internal class EditorBoard : IBoard
{
	public void SetText(string str)
	{
		GUIUtility.systemCopyBuffer = str;
	}

	public string GetText()
	{
		return GUIUtility.systemCopyBuffer;
	}
}
