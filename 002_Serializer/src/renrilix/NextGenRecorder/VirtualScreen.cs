/*
 * Exposes the recorder's virtual screen base as a component in the Next Gen Recorder menu.
 */
namespace renrilix.NextGenRecorder
{
    [UnityEngine.AddComponentMenu("Next Gen Recorder/Virtual Screen")]
    public class VirtualScreen : Recorder.VirtualScreenBase
    { }
}
