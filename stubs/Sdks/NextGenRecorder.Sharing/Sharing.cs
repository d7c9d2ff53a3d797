// Stand-in for the NextGenRecorder plug-in's sharing part (the device's share sheet: plain, see
// README): showing the sheet is only logged.
using UnityEngine;

namespace renrilix.NextGenRecorder.Sharing
{
    public static class Sharing
    {
        public static void ShowShareSheet(string path) { Debug.Log("Share sheet: " + path); }
    }
}
