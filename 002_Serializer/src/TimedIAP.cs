/*
 * Shows the countdown for one bundle SKU on every assigned text each frame, and reports an event
 * when that countdown runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TimedIAP : MonoBehaviour
{
    [SerializeField]
    SKUEnum SKUtoCheck;

    [SerializeField]
    List<Text> TextsToShowTimer;

    private TimeSpan lastTime;

    private void Update()
    {
        var currentTime = NewIAPSetup.IAPManager.Instance.TimeUntilBundleExpires(SKUtoCheck.ToString());

        // Fires only on the frame the time goes from positive to negative. Because lastTime starts
        // at zero, a bundle already expired on the first frame sends nothing.
        if ((lastTime > TimeSpan.Zero) != (currentTime > TimeSpan.Zero) && currentTime < TimeSpan.Zero)
        {
            DDSportsEventManager.AddSportsEvent(DDSportsEvents.IAPTimeEnded, SKUtoCheck.ToString());
        }

        lastTime = currentTime;
        var formattedString = FormatTime(lastTime);

        for (int i = 0; i < TextsToShowTimer.Count; i++)
        {
            // Null entries in the list are skipped.
            if (TextsToShowTimer[i] != null)
            {
                TextsToShowTimer[i].text = formattedString;
            }
        }
    }

    /// <summary>
    /// Formats the time span to a string
    /// </summary>
    /// <param name="span">Timespan</param>
    /// <returns>String for the text</returns>
    private string FormatTime(TimeSpan span)
    {
        if (span < TimeSpan.Zero)
        {
            return LocalizationManager.Instance.GetString("time_left") + ": " + 0.ToString("D2") + ":" + 0.ToString("D2");
        }

        // Minutes aren't wrapped into hours, so 90 minutes 5 seconds shows as 90:05.
        return LocalizationManager.Instance.GetString("time_left") + ": " + ((int)span.TotalMinutes).ToString("D2") + ":" + span.Seconds.ToString("D2");
    }
}
