/*
 * Extension helpers for rich-text colour tags, hh:mm:ss countdown text and 2D vector rotation.
 */
using System;
using UnityEngine;

namespace DorveVel
{
    public static class TalteNors
    {
        /// <summary>
        /// Wraps text in a Unity rich-text tag, e.g. "Hi".ToColored("red") gives
        /// "&lt;color=red&gt;Hi&lt;/color&gt;".
        /// </summary>
        public static string ToColored(this string msg, string color = "white")
        {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append("<color=");
            b.Append(color);
            b.Append(">");
            b.Append(msg);
            b.Append("</color>");
            return b.ToString();
        }

        public static string ToSimpleTimeString(this int timeInSeconds)
        {
            TimeSpan t = TimeSpan.FromSeconds(timeInSeconds);

            System.Text.StringBuilder b = new System.Text.StringBuilder();
            // Hours come from TotalHours, so they run past 23: 90061 seconds gives "25:01:01".
            b.Append( ((int)t.TotalHours).ToString("D2") );
            b.Append(":");
            b.Append(t.Minutes.ToString("D2"));
            b.Append(":");
            b.Append(t.Seconds.ToString("D2"));

            return b.ToString();
        }

        /// <summary>
        /// Fractional seconds are dropped from the text, so 59.9 gives "00:00:59".
        /// </summary>
        public static string ToSimpleTimeString(this float timeInSeconds)
        {
            TimeSpan t = TimeSpan.FromSeconds(timeInSeconds);

            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append(((int)t.TotalHours).ToString("D2"));
            b.Append(":");
            b.Append(t.Minutes.ToString("D2"));
            b.Append(":");
            b.Append(t.Seconds.ToString("D2"));

            return b.ToString();
        }

        /// <summary>
        /// Rotates about the z axis, so (1, 0).Rotate(90) is about (0, 1).
        /// </summary>
        public static Vector2 Rotate(this Vector2 v, float degrees)
        {
            return Quaternion.Euler(0, 0, degrees) * v;
        }
    }
}
