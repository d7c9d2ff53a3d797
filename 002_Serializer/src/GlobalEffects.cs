/*
 * Plays groups of particle systems on demand, chosen either by an enum effect type or by a custom
 * string id, from a list of entries configured on this singleton.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that allows playing of VFX effects globally
/// </summary>
public class GlobalEffects : SingletonBase<GlobalEffects>
{
    [ArrayTitle("effectType")]
    [SerializeField] private List<GlobalEffect> _globalEffects;
  
    public void PlayGlobalEffect(GlobalEffectNames effectName)
    {
        // Every entry whose type matches is played, not just the first, so two entries with the
        // same type both fire; no match does nothing.
        foreach (GlobalEffect globalEffect in _globalEffects)
        {
            if (globalEffect.effectType == effectName)
            {
                foreach (ParticleSystem ps in globalEffect.effects)
                {
                    ps.Play();
                }
            }
        }
    }

    public void PlayGlobalEffect(string id)
    {
        foreach (GlobalEffect globalEffect in _globalEffects)
        {
            // Matching here uses only the string id, so the entry's effect type is ignored.
            if (globalEffect.customID == id)
            {
                foreach (ParticleSystem ps in globalEffect.effects)
                {
                    ps.Play();
                }
            }
        }
    }

    public enum GlobalEffectNames
    {
        Custom,
        Coin,
        Energy,
        TournamentWon,

    }

    [System.Serializable]
    public class GlobalEffect
    {
        public GlobalEffectNames effectType;
        public string customID;
        public List<ParticleSystem> effects;
    }

}
