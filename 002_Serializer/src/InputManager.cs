/*
 * Checks each frame for an Escape key press and raises the static KeyDown event with
 * Keys.AndroidBackButton, unless EnableAndroidBackButton(false) has turned that off. Init is a
 * coroutine that only waits one frame.
 */
using UnityEngine;
public class InputManager : SingletonBase<InputManager>
{
    private bool _androidBackButtonEnabled = true;

    public delegate void KeyDownEventHandler(Keys key);
    public static event KeyDownEventHandler KeyDown;
    public enum Keys
    {
        AndroidBackButton,
   }

    public System.Collections.IEnumerator Init()
    {
        yield return null;
    }

    void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			if (!_androidBackButtonEnabled)
				return;

            OnKeyDown(Keys.AndroidBackButton);
        }
	}

    public void EnableAndroidBackButton(bool enabled)
    {
        _androidBackButtonEnabled = enabled;
    }

    private void OnKeyDown(Keys key)
    {
        // The event is static, so handlers get presses from any instance; with no handlers, the
        // press is dropped.
        if (KeyDown != null)
        {
            KeyDown(key);
        }
    }
}
