/*
 * Creates this track's mixer after linking each clip asset to its TimelineClip.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;


[TrackColor(1, 0, 0.3403339f)]
[TrackClipType(typeof(PC2DAddOrRemoveCameraTargetClip))]
public class PC2DAddOrRemoveCameraTargetTrack : TrackAsset
{
	public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
	{
		foreach (var clip in GetClips())
		{
			// Assets of other types are skipped; the link gives each clip's behaviour its start
			// time and display name.
			var asset = clip.asset as PC2DAddOrRemoveCameraTargetClip;
			if (asset != null)
				asset.ClipReference = clip;
		}

		return ScriptPlayable<PC2DAddOrRemoveCameraTargetMixerBehaviour>.Create(graph, inputCount);
	}
}
