/*
 * At Start, when the recording manager reports support, adds a VirtualScreen component to this
 * object and copies the two blit flags onto it; otherwise it does nothing.
 */
using UnityEngine;
using renrilix.NextGenRecorder;

public class ReplayVirtualScreenCreator : MonoBehaviour
{
    [SerializeField]
    private bool BlitToScreen;
    [SerializeField]
    private bool BlitToRecorder;

    void Start ()
    {
	    if(RecordingManager.Instance.IsSupported())
        {
            var virtualScreen =  this.gameObject.AddComponent<renrilix.NextGenRecorder.VirtualScreen>();

            virtualScreen.blitToScreen = this.BlitToScreen;
            virtualScreen.blitToRecorder = this.BlitToRecorder;
        }
    }
}
