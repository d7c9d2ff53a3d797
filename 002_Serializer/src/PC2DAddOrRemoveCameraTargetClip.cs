using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

/// <summary>
/// PC 2D Add Or Remove Camera Target Clip.
/// A timeline clip that can add or remove Pro Camera 2D camera targets with Timeline.
/// <seealso cref="PC2DAddOrRemoveCameraTargetTrack"/>
/// </summary>
[Serializable]
public class PC2DAddOrRemoveCameraTargetClip : PlayableAsset, ITimelineClipAsset
{
	public ExposedReference<Transform> cameraTarget;
	public PC2DAddOrRemoveCameraTargetBehaviour template = new PC2DAddOrRemoveCameraTargetBehaviour();

	public ClipCaps clipCaps
	{
		// None means the clip offers no blending, looping, speed or extrapolation options.
		get { return ClipCaps.None; }
	}

	public TimelineClip ClipReference { get; set; }

	public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
	{
		// Create clones the template, so the reference and the resolved target are set on the
		// clone, never on the serialized template.
		var playable = ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>.Create(graph, template);
		var clone = playable.GetBehaviour();
		clone.ClipReference = ClipReference;
		clone.cameraTarget = cameraTarget.Resolve(graph.GetResolver());
		return playable;
	}
}
