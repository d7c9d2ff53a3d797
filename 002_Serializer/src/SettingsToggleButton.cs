/*
 * Binds a toggle button to one of three PlayerPrefs settings: music, sound effects or local
 * notifications. It reads the saved state at start and writes it back on each click, and music and
 * sound changes also go to AudioManager.
 */
using UnityEngine;

public class SettingsToggleButton : LabeledToggleButton
{
	private enum SettingsToggleButtonType
	{
		Music,
		SoundFX,
		LocalNotifications
	};

	[SerializeField]
	private SettingsToggleButtonType _settingsToggleButtonType = SettingsToggleButtonType.Music;

	protected override void InitToggle()
	{
		switch( _settingsToggleButtonType )
		{
			case SettingsToggleButtonType.Music:
			{
				// A missing key defaults to 1, so each setting starts enabled; any positive stored
				// value counts as on.
				_isToggled = PlayerPrefs.GetInt( "MusicEnabled", 1 ) > 0;
				UpdateToggleGraphics();

				break;
			}
			case SettingsToggleButtonType.SoundFX:
			{
				_isToggled = PlayerPrefs.GetInt( "SoundFXEnabled", 1 ) > 0;
				UpdateToggleGraphics();

				break;
			}
			case SettingsToggleButtonType.LocalNotifications:
			{
				_isToggled = PlayerPrefs.GetInt( "UseNotifications", 1 ) > 0;
				UpdateToggleGraphics();

				break;
			}
		}
	}

	protected override void OnToggleValueChange()
	{
		switch( _settingsToggleButtonType )
		{
			case SettingsToggleButtonType.Music:
			{
				// The base class has already flipped _isToggled, so AudioManager gets the new
				// state.
				ToggleSetting( "MusicEnabled" );
				SingletonBase<AudioManager>.Instance.EnableMusic( _isToggled );

				break;
			}
			case SettingsToggleButtonType.SoundFX:
			{
				ToggleSetting( "SoundFXEnabled" );
				SingletonBase<AudioManager>.Instance.EnableSoundFX( _isToggled );

				break;
			}
			case SettingsToggleButtonType.LocalNotifications:
			{
				ToggleSetting( "UseNotifications" );

				break;
			}
		}
	}

	void ToggleSetting( string key )
	{
		int value = PlayerPrefs.GetInt( key, 1 );
		// Negating flips the sign: the default 1 becomes -1 (off), and the next click turns it
		// back to 1 (on).
		value *= -1;
		PlayerPrefs.SetInt( key, value );
	}
}
