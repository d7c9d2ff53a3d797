// Stand-in for the Unity engine (plain, see README): particle systems. A system keeps its settings
// and whether it plays; no particle is emitted or simulated.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMax { get; set; }
        }

        // A view of the system's emission settings, as the engine's modules are.
        public struct EmissionModule
        {
            internal ParticleSystem m_System;
            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
            public MinMaxCurve rate { get { return new MinMaxCurve { constantMax = m_System.emissionRate }; } set { m_System.emissionRate = value.constantMax; } }
        }

        bool m_EmissionEnabled = true;

        public bool enableEmission { get { return m_EmissionEnabled; } set { m_EmissionEnabled = value; } }
        public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }
        public float emissionRate { get; set; } = 10f;
        public Color startColor { get; set; } = Color.white;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float duration { get; set; } = 5f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { }
        public bool IsAlive() { return isPlaying; }
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial { get; set; }
    }
}
