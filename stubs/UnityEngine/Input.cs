// Stand-in for the Unity engine (plain, see README): input devices. No device is attached: no key,
// button or mouse button is pressed, axes read 0 and there are no touches.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha8 = 56, Alpha9 = 57,
        D = 100, J = 106, K = 107, L = 108, T = 116, U = 117
    }

    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }

        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetButton(string buttonName) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }
}
