// Stand-in for the Unity engine (plain, see README): playables, timelines and the video player.
// Playables keep their inputs and behaviours; a director or video player keeps what is set and
// plays nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public interface IExposedPropertyTable { }

    // A reference the graph's owner resolves; with no scene table it is its default value.
    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public T defaultValue;
        public T Resolve(IExposedPropertyTable resolver) { return defaultValue; }
    }

    public struct FrameData { }

    internal sealed class PlayableNode
    {
        internal readonly List<Playable> inputs = new List<Playable>();
        internal PlayableBehaviour behaviour;
    }

    // No director plays, so a graph has no root and its time stands at 0.
    public struct PlayableGraph
    {
        public Playable GetRootPlayable(int index) { return new Playable(); }
        public IExposedPropertyTable GetResolver() { return null; }
    }

    public struct Playable
    {
        internal PlayableNode m_Node;

        public int GetInputCount() { return m_Node == null ? 0 : m_Node.inputs.Count; }
        public Playable GetInput(int inputPort) { return m_Node.inputs[inputPort]; }
        public PlayableGraph GetGraph() { return new PlayableGraph(); }
        public double GetTime() { return 0; }

        internal static Playable Create(PlayableBehaviour behaviour, int inputCount)
        {
            var node = new PlayableNode { behaviour = behaviour };
            for (int i = 0; i < inputCount; i++) node.inputs.Add(new Playable());
            return new Playable { m_Node = node };
        }
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        Playable m_Playable;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) { return Create(graph, new T(), inputCount); }

        // The template is copied, as the engine does, so each playable has its own behaviour.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            return new ScriptPlayable<T> { m_Playable = Playable.Create(template.Copy(), inputCount) };
        }

        public T GetBehaviour() { return (T)m_Playable.m_Node.behaviour; }

        public static implicit operator Playable(ScriptPlayable<T> playable) { return playable.m_Playable; }
        public static explicit operator ScriptPlayable<T>(Playable playable) { return new ScriptPlayable<T> { m_Playable = playable }; }
    }

    public abstract class PlayableBehaviour
    {
        internal PlayableBehaviour Copy() { return (PlayableBehaviour)MemberwiseClone(); }

        public virtual void OnGraphStart(Playable playable) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration { get { return double.PositiveInfinity; } }
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset { get; set; }
        public double duration { get { return playableAsset == null ? 0 : playableAsset.duration; } }
        public void Play() { }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    public enum ClipCaps { None = 0 }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public class TimelineClip
    {
        public double start { get; set; }
        public string displayName { get; set; }
        public Object asset { get; set; }
    }

    // Tracks and their clips are authored in the editor; the stand-in holds none.
    public abstract class TrackAsset : PlayableAsset
    {
        public IEnumerable<TimelineClip> GetClips() { return new TimelineClip[0]; }

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return Playable.Create(null, inputCount);
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) { return new Playable(); }
    }

    // With no tracks, a timeline is empty and lasts 0 seconds.
    public class TimelineAsset : PlayableAsset
    {
        public override double duration { get { return 0; } }
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) { return new Playable(); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass) { }
    }
}

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public string url { get; set; }
        public long frame { get; set; } = -1;
        public ulong frameCount { get; private set; }
        public float playbackSpeed { get; set; } = 1f;
        public void Play() { }
        public void Pause() { }
    }
}
