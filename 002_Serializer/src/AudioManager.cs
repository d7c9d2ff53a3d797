using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects. Music and sound effects are switched on and off
/// apart, as the settings dialog stores them ("MusicEnabled", "SoundFXEnabled": above zero or
/// unset means on).
/// </summary>
public class AudioManager : SingletonBase<AudioManager>
{
	[SerializeField]
	private AudioClip _music;
	/// <summary>The effects the game plays, found by their clip name.</summary>
	[SerializeField]
	private AudioClip[] _soundEffects = new AudioClip[0];

	private AudioSource _musicSource;
	private AudioSource _fxSource;

	protected override void OnAwake()
	{
		_musicSource = gameObject.AddComponent<AudioSource>();
		_musicSource.loop = true;
		_musicSource.clip = _music;
		_fxSource = gameObject.AddComponent<AudioSource>();

		EnableMusic(PlayerPrefs.GetInt(PlayerPrefsKeys.MUSIC_ENABLED, 1) > 0);
		EnableSoundFX(PlayerPrefs.GetInt(PlayerPrefsKeys.SOUND_FX_ENABLED, 1) > 0);
		if (_music != null)
		{
			_musicSource.Play();
		}
	}

	public void EnableMusic(bool enable)
	{
		_musicSource.mute = !enable;
	}

	public void EnableSoundFX(bool enable)
	{
		_fxSource.mute = !enable;
	}

	public void FXPlayOneShot(string clipName, bool ignoreTimeScale)
	{
		FXPlayOneShot(clipName, 1f, 1f, 0f, ignoreTimeScale);
	}

	/// <summary>
	/// Plays the named effect after the delay. Unless it ignores the time scale (menu sounds), its
	/// pitch follows the game's time scale, so it slows down with slow motion.
	/// </summary>
	public void FXPlayOneShot(string clipName, float volume = 1f, float pitch = 1f, float delay = 0f, bool ignoreTimeScale = false)
	{
		AudioClip clip = GetSoundEffect(clipName);
		if (clip == null)
		{
			Debug.LogWarning("AudioManager: no sound effect " + clipName);
			return;
		}
		if (delay > 0f)
		{
			StartCoroutine(PlayDelayedRoutine(clip, volume, pitch, delay, ignoreTimeScale));
		}
		else
		{
			Play(clip, volume, pitch, ignoreTimeScale);
		}
	}

	/// <summary>Plays one of the named effects, picked at random.</summary>
	public void PlayRandomFXOneShot(string[] clipNames, float volume = 1f, float pitch = 1f, float delay = 0f)
	{
		FXPlayOneShot(clipNames[Random.Range(0, clipNames.Length)], volume, pitch, delay);
	}

	private IEnumerator PlayDelayedRoutine(AudioClip clip, float volume, float pitch, float delay, bool ignoreTimeScale)
	{
		if (ignoreTimeScale)
		{
			yield return new WaitForSecondsRealtime(delay);
		}
		else
		{
			yield return new WaitForSeconds(delay);
		}
		Play(clip, volume, pitch, ignoreTimeScale);
	}

	private void Play(AudioClip clip, float volume, float pitch, bool ignoreTimeScale)
	{
		_fxSource.pitch = ignoreTimeScale ? pitch : pitch * Time.timeScale;
		_fxSource.PlayOneShot(clip, volume);
	}

	private AudioClip GetSoundEffect(string clipName)
	{
		for (int i = 0; i < _soundEffects.Length; i++)
		{
			if (_soundEffects[i] != null && _soundEffects[i].name == clipName)
			{
				return _soundEffects[i];
			}
		}
		return null;
	}
}
