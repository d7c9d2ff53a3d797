using UnityEngine;

/// <summary>
/// Owner of the game's gameplay-video recorder.
/// </summary>
public class RecordingManager : SingletonBase<RecordingManager>
{
	private IVideoRecorder _videoRecorder = new DorvarixRecorder();

	/// <summary>
	/// The recorder, set up when the manager wakes; the match scenes record with it.
	/// </summary>
	public IVideoRecorder VideoRecorder
	{
		get { return _videoRecorder; }
	}

	protected override void OnAwake()
	{
		_videoRecorder.Initialize(new RecorderConfig());
	}

	/// <summary>
	/// Whether this device can record at all; false off the platforms the recorder plug-in runs on.
	/// </summary>
	public bool IsSupported()
	{
		return _videoRecorder.IsSupported();
	}
}
