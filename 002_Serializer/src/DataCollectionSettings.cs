/*
 * Keeps three privacy flags (data removal requested, consent to data collection, user 16 or older)
 * in PlayerPrefs and caches each one in a static int. Each getter reads its key only on first use.
 * Each setter updates the cache, writes the key and saves it immediately. The two read-only
 * properties combine these flags into the rules for analytics and for targeted ads.
 */
using UnityEngine;

public static class DataCollectionSettings
{
    private const string DATA_REMOVAL_REQUESTED = "isDataRemovalRequested";
    private const string CONSENT_GIVEN = "isConsentGiven";
    private const string USER_16_OR_OLDER = "isUser16orOlder";

    /// <summary>
    /// Cache states: 0 means not loaded yet, 1 means true and -1 means false. A false is stored as
    /// -1 rather than 0 so that it is not mistaken for "not loaded".
    /// </summary>
    private static int s_dataRemoval = 0;
    private static int s_consentGiven = 0;
    private static int s_16orOlder = 0;

    /// <summary>
    /// The setting should be applied only when we ask users about it (an informative message / consent dialog).
    /// </summary>
    public static bool IsDataRemovalRequested
    {
        get
        {
            if (s_dataRemoval == 0)
            {
                if (PlayerPrefs.HasKey(DATA_REMOVAL_REQUESTED))
                {
                    s_dataRemoval = PlayerPrefs.GetInt(DATA_REMOVAL_REQUESTED);
                }
                else
                {
                    // A missing key means removal was never requested. Setting -1 stops later
                    // reads from checking PlayerPrefs again.
                    s_dataRemoval = -1;
                }
            }

            return s_dataRemoval > 0;
        }
        set
        {
            if (value)
            {
                s_dataRemoval = 1;
            }
            else
            {
                s_dataRemoval = -1;
            }

            PlayerPrefs.SetInt(DATA_REMOVAL_REQUESTED, s_dataRemoval);
            // Saving here writes the choice to disk now instead of waiting for the application to
            // quit.
            PlayerPrefs.Save();

            // Turns analytics collection off when removal is requested and back on when the
            // request is withdrawn.
            SingletonBase<AnalyticsManager>.Instance.CollectData(!value);
        }
    }

    /// <summary>
    /// The setting should be applied only when we ask users about it (a consent/age-gate dialog).
    /// </summary>
    public static bool IsConsentGivenForDataCollection
    {
        get
        {
            if (s_consentGiven == 0)
            {
                if (PlayerPrefs.HasKey(CONSENT_GIVEN))
                {
                    s_consentGiven = PlayerPrefs.GetInt(CONSENT_GIVEN);
                }
                else
                {
                    // Unlike the other two flags, a missing key counts as consent given. On a
                    // fresh install IsAllowedToShowTargetedAds is therefore true (consent 1,
                    // removal -1).
                    s_consentGiven = 1;
                }
            }

            return s_consentGiven > 0;
        }
        set
        {
            if (value)
            {
                s_consentGiven = 1;
            }
            else
            {
                s_consentGiven = -1;
            }

            PlayerPrefs.SetInt(CONSENT_GIVEN, s_consentGiven);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The setting should be applied only when we ask users about it (an age-gate dialog).
    /// </summary>
    public static bool IsUser16OrOlder
    {
        get
        {
            if (s_16orOlder == 0)
            {
                if (PlayerPrefs.HasKey(USER_16_OR_OLDER))
                {
                    s_16orOlder = PlayerPrefs.GetInt(USER_16_OR_OLDER);
                }
                else
                {
                    s_16orOlder = -1;
                }
            }

            return s_16orOlder > 0;
        }
        set
        {
            if (value)
            {
                s_16orOlder = 1;
            }
            else
            {
                s_16orOlder = -1;
            }

            PlayerPrefs.SetInt(USER_16_OR_OLDER, s_16orOlder);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Analytics
    /// </summary>
    public static bool IsAllowedToCollectData
    {
        get { return !IsDataRemovalRequested; }
    }

    /// <summary>
    /// Targeted ads
    /// </summary>
    public static bool IsAllowedToShowTargetedAds
    {
        // Both conditions must hold. For example, consent given with removal requested (1) gives
        // false.
        get { return IsConsentGivenForDataCollection && !IsDataRemovalRequested; }
    }
}
