/*
 * Each frame, for every clip whose start time the timeline's root time has just passed during
 * play, adds or removes that clip's camera target once.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;


public class PC2DAddOrRemoveCameraTargetMixerBehaviour : PlayableBehaviour
{
	private float _currentTime;

	public override void ProcessFrame(Playable playable, FrameData info, object playerData)
	{
		var inputCount = playable.GetInputCount();
		var rootPlayable = playable.GetGraph().GetRootPlayable(0);
		var currentTime = (float)rootPlayable.GetTime();

		for (var i = 0; i < inputCount; i++)
		{
			var inputPlayable = (ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>)playable.GetInput(i);
			var input = inputPlayable.GetBehaviour();

			// Example: a clip starts at 2.0, the previous frame was at 1.98 and now it is 2.01, so
			// 1.98 <= 2.0 < 2.01 and it fires; on the next frame 2.01 is already past the start,
			// so it doesn't fire again.
			if (Application.isPlaying
				// We only want to add or remove camera targets when the timeline is playing
				&& _currentTime <= input.ClipStartTime && currentTime > input.ClipStartTime)
			{
				if(input.action == PC2DAddOrRemoveCameraTarget.Add) 
					Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.AddCameraTarget(input.cameraTarget);
				else
					Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.RemoveCameraTarget(input.cameraTarget);
			}
		}

		_currentTime = currentTime;
	}
}
