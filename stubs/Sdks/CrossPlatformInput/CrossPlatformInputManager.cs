// Stand-in for Unity Standard Assets' CrossPlatformInput (the on-screen controls' virtual input:
// working, see README). Virtual axes hold the value the on-screen buttons set; virtual buttons are
// down (or up) for one frame: the frame of the press by Time.frameCount, or the next frame when no
// one asked during it (a press made between frames, as the event system and tests make it).
// Names never set read as 0 and false. A new run of the player (Time.frameCount going back, as
// PlayerLoop.Quit resets it) starts with nothing held.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly Dictionary<string, VirtualButton> s_Buttons = new Dictionary<string, VirtualButton>();
        static int s_Frame;

        public static float GetAxis(string name) { return GetAxisRaw(name); }
        public static float GetAxisRaw(string name) { Sync(); s_Axes.TryGetValue(name, out float v); return v; }
        public static void SetAxisPositive(string name) { Sync(); s_Axes[name] = 1f; }
        public static void SetAxisNegative(string name) { Sync(); s_Axes[name] = -1f; }
        public static void SetAxisZero(string name) { Sync(); s_Axes[name] = 0f; }

        public static bool GetButtonDown(string name) { return Button(name).down.Now(); }
        public static bool GetButtonUp(string name) { return Button(name).up.Now(); }

        public static void SetButtonDown(string name)
        {
            var b = Button(name);
            if (b.held) return;
            b.held = true;
            b.down.Mark();
        }

        public static void SetButtonUp(string name)
        {
            var b = Button(name);
            b.held = false;
            b.up.Mark();
        }

        static void Sync()
        {
            if (Time.frameCount < s_Frame) { s_Axes.Clear(); s_Buttons.Clear(); }
            s_Frame = Time.frameCount;
        }

        static VirtualButton Button(string name)
        {
            Sync();
            if (!s_Buttons.TryGetValue(name, out var b)) s_Buttons[name] = b = new VirtualButton();
            return b;
        }

        class VirtualButton
        {
            public bool held;
            public Edge down = new Edge(), up = new Edge();
        }

        // A press or release: the frame it was made and the frame it is reported in.
        class Edge
        {
            int m_Made, m_Seen = -1;
            bool m_Pending;

            public void Mark() { m_Made = Time.frameCount; m_Pending = true; }

            public bool Now()
            {
                int frame = Time.frameCount;
                if (m_Pending && frame - m_Made <= 1) { m_Seen = frame; m_Pending = false; }
                return m_Seen == frame;
            }
        }
    }
}
