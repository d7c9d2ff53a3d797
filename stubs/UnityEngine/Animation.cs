// Stand-in for the Unity engine (plain, see README): curves and gradients, evaluated as the engine
// does, and the Animator, which keeps its parameters and plays nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
        public int tangentMode;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    // Keys joined by cubic Hermite segments (tangents as slopes); clamped before the first key and
    // after the last.
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Keys;

        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys.OrderBy(k => k.time).ToArray(); }

        public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } set { m_Keys = value.OrderBy(k => k.time).ToArray(); } }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        // The new key gets a smooth tangent.
        public int AddKey(float time, float value)
        {
            if (m_Keys.Any(k => k.time == time)) return -1;
            var list = m_Keys.ToList();
            int i = list.Count(k => k.time < time);
            list.Insert(i, new Keyframe(time, value));
            m_Keys = list.ToArray();
            SmoothTangents(i, 0f);
            return i;
        }

        // Both tangents of the key take the slope between its neighbours (flat for a lone key).
        public void SmoothTangents(int index, float weight)
        {
            Keyframe a = m_Keys[Math.Max(index - 1, 0)], b = m_Keys[Math.Min(index + 1, m_Keys.Length - 1)];
            float slope = b.time == a.time ? 0f : (b.value - a.value) / (b.time - a.time);
            m_Keys[index].inTangent = m_Keys[index].outTangent = slope;
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
                + (3f * s2 - 2f * s3) * k1.value + (s3 - s2) * k1.inTangent * dt;
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    // Colour and alpha keys blended linearly, each held before its first key and after its last.
    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = colorKeys.OrderBy(k => k.time).ToArray();
            m_AlphaKeys = alphaKeys.OrderBy(k => k.time).ToArray();
        }

        public Color Evaluate(float time)
        {
            Color c = Blend(m_ColorKeys.Select(k => new KeyValuePair<float, Color>(k.time, k.color)).ToArray(), time);
            c.a = Blend(m_AlphaKeys.Select(k => new KeyValuePair<float, Color>(k.time, new Color(k.alpha, 0f, 0f))).ToArray(), time).r;
            return c;
        }

        static Color Blend(KeyValuePair<float, Color>[] keys, float time)
        {
            if (keys.Length == 0) return Color.white;
            if (time <= keys[0].Key) return keys[0].Value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].Key)
                {
                    float t = (time - keys[i - 1].Key) / (keys[i].Key - keys[i - 1].Key);
                    return keys[i - 1].Value + (keys[i].Value - keys[i - 1].Value) * t;
                }
            return keys[keys.Length - 1].Value;
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController { }

    // Keeps the parameters set on it; no state machine runs.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName) { }
        /// <summary>
        /// A trigger stays set until ResetTrigger, because no transition consumes it here as
        /// Unity's state machine would.
        /// </summary>
        public void SetTrigger(string name) { m_Parameters[name] = true; }
        public void ResetTrigger(string name) { m_Parameters.Remove(name); }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
    }
}
