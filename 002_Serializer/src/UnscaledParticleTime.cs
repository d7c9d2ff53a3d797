/*
 * Keeps a particle system advancing on real time while the time scale is below 0.95.
 */
using UnityEngine;

public class UnscaledParticleTime : MonoBehaviour
{
    ParticleSystem _particleSystem;

    void Start()
    {
        _particleSystem = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (Time.timeScale < 0.95f)
            _particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
    }
}
