/*
 * Per-clip data that the mixer reads to add or remove a camera target.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;


[Serializable]
public class PC2DAddOrRemoveCameraTargetBehaviour : PlayableBehaviour
{
	public Transform cameraTarget;
	public PC2DAddOrRemoveCameraTarget action;

	public TimelineClip ClipReference { get; set; }
	/// <summary>
	/// Clip start in seconds; ClipReference is copied in from the clip asset when its playable is
	/// created.
	/// </summary>
	public float ClipStartTime { get { return (float)ClipReference.start; } }

	public override void OnGraphStart(Playable playable)
	{
		ClipReference.displayName = action == PC2DAddOrRemoveCameraTarget.Add ? "Add Camera Target" : "Remove Camera Target";
		base.OnGraphStart(playable);
	}
}
