using UnityEngine;

/// <summary>
/// Owner of the game's gameplay-video recorder.
/// </summary>
public class RecordingManager : SingletonBase<RecordingManager>
{
	private IVideoRecorder _videoRecorder = new DorvarixRecorder();

	/// <summary>
	/// Whether this device can record at all; false off the platforms the recorder plug-in runs on.
	/// </summary>
	public bool IsSupported()
	{
		return _videoRecorder.IsSupported();
	}
}
