/*
 * Exposes the recorder's audio source base as a component in the Next Gen Recorder menu.
 */
namespace renrilix.NextGenRecorder
{
    [UnityEngine.AddComponentMenu("Next Gen Recorder/Audio Source Recorder")]
    public class AudioSourceRecorder : Recorder.AudioSourceRecorderBase
    { }
}
