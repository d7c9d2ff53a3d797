/*
 * A wait that ends after the given real seconds, measured with realtimeSinceStartup, so it ignores
 * Time.timeScale and still finishes while the game is paused.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineUtils
{
    public static IEnumerator WaitForUnscaledSeconds( float time )
    {
        float start = Time.realtimeSinceStartup;

        while ( Time.realtimeSinceStartup < start + time )
        {
            yield return null;
        }
    }
}
