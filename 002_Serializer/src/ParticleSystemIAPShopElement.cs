/*
 * Shop element that activates its GameObject and plays its ParticleSystem when enabled. When
 * disabled, it stops playback and leaves the object active.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemIAPShopElement : IapShopElement
{
    public override void EnableIAPShopElement() {

        if (!gameObject.activeInHierarchy) {
            gameObject.SetActive(true);
        }

        GetComponent<ParticleSystem>().Play();
    }

    public override void DisableIAPShopElement() {
        GetComponent<ParticleSystem>().Stop();
    }
}
