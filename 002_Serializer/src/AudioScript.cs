/*
 * Repeatedly passes effectsToPlay to AudioManager.PlayRandomFXOneShot, waiting either ExactTime or
 * a random delay before each call. Start launches the loop only when effectsToPlay holds at least
 * one entry, and OnDestroy clears doSounds, the loop's condition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioScript : MonoBehaviour
{
    [SerializeField]
    public float ExactTime = 0.0f;

    public bool UseRandomTiming = true;
    public float RandomTimeMinInSeconds = 5.0f;
    public float RandomTimeMaxInSeconds = 10.0f;
    public string[] effectsToPlay;

    private float currentTime;
    private bool doSounds = true;

    private void Start()
    {
        if (effectsToPlay != null && effectsToPlay.Length > 0)
        {
            StartCoroutine(PlaySFX());
        }
    }

    private void OnDestroy()
    {
        doSounds = false;
    }

    /// <summary>
    /// The float overload of Random.Range includes both ends, so with the default settings the
    /// added 1 makes each delay fall between 5 and 11 seconds.
    /// </summary>
    private IEnumerator PlaySFX()
    {
        // First, determine timing for the first trigger...
        if (UseRandomTiming)
            currentTime = Random.Range(RandomTimeMinInSeconds, RandomTimeMaxInSeconds + 1.0f);
        else
            currentTime = ExactTime;

        while (doSounds)
        {
            // Then, wait...
            yield return new WaitForSeconds(currentTime);

            // Once wait finishes, play the effect(s)...
            AudioManager.Instance.PlayRandomFXOneShot(effectsToPlay);

            // Then, determine timing for the NEXT trigger...
            if (UseRandomTiming)
                currentTime = Random.Range(RandomTimeMinInSeconds, RandomTimeMaxInSeconds + 1.0f);
            else
                currentTime = ExactTime;
        }
    }
}
