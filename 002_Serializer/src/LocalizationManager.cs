/*
 * Holds the translated strings of one language at a time and picks fonts to suit it. Init loads
 * the fonts and then, on its first run, loads the language saved in the player data or else the
 * system language. LoadLanguage reads a Resources text file of key = value lines into a
 * dictionary. GetString and the formatting helpers read that dictionary and fall back to the key
 * itself, while the font getters choose by the public language field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : SingletonBase<LocalizationManager>
{
    public delegate void LanguageChangedEventHandler();
    /// <summary>
    /// Raised from inside LoadLanguage's parsing loop.
    /// </summary>
    public static event LanguageChangedEventHandler LanguageChanged;

    public enum Languages
    {
        None,
        ChineseSimplified,
        ChineseTraditional,
        Danish,
        English,
        French,
        German,
        Italian,
        Japanese,
        Korean,
        Portuguese,
        Polish,
        Russian,
        Spanish,
        Turkish,
        Vietnamese
    }

    public bool testAllLanguagesAtLoad;

    /// <summary>
    /// Set by LoadLanguage and Init and read by the font choices, while _currentLanguage is what
    /// LoadLanguage compares against.
    /// </summary>
    [HideInInspector]
    public Languages language;

    private Languages _currentLanguage;
    private Dictionary<string, string> _strings;
    private Font _driveAheadFont;
    private Font _fallbackFont;
    private Font _freshmanFont;

    private bool init = false;
    private bool isLanguageLoaded = false;

    public IEnumerator Init()
    {
        Debug.Log("Localization Manager Init");

        this._strings = new Dictionary<string, string>();
        _driveAheadFont = Resources.Load<Font>("Fonts/upheavtt");
        _freshmanFont = Resources.Load<Font>("Fonts/Freshman");
        _fallbackFont = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;

        // The test loads every language in turn, so the language field is saved and restored
        // around it.
        if (testAllLanguagesAtLoad)
        {
            Languages tmpLanguage = language;
            TestAllLanguages();
            language = tmpLanguage;
        }

        if (!init)
        {
            init = true;
            Debug.Log("Setting up localizations");
            // -1 marks no saved choice; the system language name, e.g. "German", then matches an
            // enum member directly.
            if (SingletonBase<GameManager>.Instance.PlayerData.currentLanguage == -1)
            {
                LoadLanguage(Application.systemLanguage.ToString());
            }
            else
            {
                language = (Languages)SingletonBase<GameManager>.Instance.PlayerData.currentLanguage;
                LoadLanguage(language.ToString());
            }
        }
        yield return null;
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    public void LoadLanguage(string newLanguageStr)
    {        
        Languages newLanguage = Languages.None;

        // Plain "Chinese" maps to the simplified set, and any other unknown name falls back to
        // English.
        if (newLanguageStr.Equals("Chinese"))
        {
            newLanguageStr = Languages.ChineseSimplified.ToString();
        }

        if(!Enum.IsDefined(typeof(Languages), newLanguageStr))
        {
            newLanguage = Languages.English;
        }
        else
        {
            newLanguage = ((Languages)Enum.Parse(typeof(Languages), newLanguageStr));
        }

        // Reloading the current language does nothing, and a missing resource leaves the old
        // strings in place.
        if (newLanguage == _currentLanguage || newLanguage == Languages.None)
            return;

        TextAsset textAsset = Resources.Load<TextAsset>("Localization/" + newLanguage.ToString());

        if (textAsset == null)
            return;

        this._strings.Clear();

        string[] lines = textAsset.text.Split('\n');

        for (int i = 0; i < lines.Length; i++)
        {
            // The split is on the first character of "//", a single '/', so everything after the
            // first slash on a line is dropped, values included.
            string[] temp = lines[i].Split("//"[0]);
            string l = temp[0].Trim();

            if (l.Equals(string.Empty))
                continue;

            // Only the first two pieces are used, so text after a second '=' is lost; a line such
            // as "hide_booster" = "Hide"; yields key hide_booster and value Hide.
            string[] v = l.Split("="[0]);
            if (v.Length < 2)
            {
                continue;
            }

            string key = v[0].Trim();
            key = key.Trim(new char[] { ' ', '"' });
            string val = v[1].Trim();
            val = val.Trim(new char[] { ' ', '"', ';' });
            val = val.Replace("\\n", "\n");
            val = val.Replace("\\\"", "\"");
            // Placeholders are renumbered down by one in ascending order, so a shifted one is not
            // shifted again: "{1} of {2}" becomes "{0} of {1}" for string.Format.
            val = val.Replace("{1}", "{0}");
            val = val.Replace("{2}", "{1}");
            val = val.Replace("{3}", "{2}");
            val = val.Replace("{4}", "{3}");
            try
            {
                // A duplicate key keeps its first value and logs an error.
                _strings.Add(key, val);
            }
            catch (System.ArgumentException)
            {
                Debug.LogError("An element with Key: " + key + " already exists.");
            }

            _currentLanguage = newLanguage;
            language = newLanguage;

            if (LanguageChanged != null)
            {
                LanguageChanged();
            }
        }
    }

    public string GetString(string key)
    {
        // A missing key, or any lookup before Init creates the dictionary, returns the key itself.
        if (_strings != null && _strings.ContainsKey(key))
        {
            return _strings[key];
        }
        return key;
    }

    /// <summary>
    /// Each argument is also looked up as a key, so untranslated ones pass through unchanged.
    /// </summary>
    public string GetFormattedString(string key, params string[] replaceStrings)
    {
        string baseString = GetString(key);
        List<string> replaceWithStrings = new List<string>();
        for (int i = 0; i < replaceStrings.Length; i++)
        {
            replaceWithStrings.Add(GetString(replaceStrings[i]));
        }

        baseString = string.Format(baseString, replaceWithStrings.ToArray());
        return baseString;
    }

    public string GetStringAndReplaceOccurences(string key, string toBeReplaced, string toReplaceWith)
    {
        string baseString = GetString(key);
        baseString = baseString.Replace(toBeReplaced, toReplaceWith);
        return baseString;
    }

    /// <summary>
    /// Any language but English gets the current family font instead of the Freshman font.
    /// </summary>
    public Font GetFreshmanFont()
    {
        if (AlternativeFontForFreshmanUsed())
        {
            return GetCurrentFontFamily();
        }
        else
            return _freshmanFont;
    }

    /// <summary>
    /// The listed languages use the built-in Arial font; all others use the upheavtt font.
    /// </summary>
    public Font GetCurrentFontFamily()
    {
        if (AlternativeFontUsed())
        {
            return _fallbackFont;
        }
        else
            return _driveAheadFont;
    }

    public bool AlternativeFontForFreshmanUsed()
    {
        if (language != Languages.English)
        {
            return true;
        }
        return false;
    }

    public Font GetFallBackFont()
    {
        return _fallbackFont;
    }

    public Font GetNormalFont()
    {
        return _driveAheadFont;
    }

    public bool AlternativeFontUsed()
    {
        if (language == Languages.Russian || language == Languages.Japanese || language == Languages.Korean ||
            language == Languages.Vietnamese || language == Languages.Turkish || language == Languages.Polish ||
            language == Languages.ChineseSimplified || language == Languages.ChineseTraditional)
        {
            return true;
        }
        return false;
    }

    public bool RightToLeftReadingOrder()
    {
        return false;
    }

    public Languages GetCurrentLanguage()
    {
        return this._currentLanguage;
    }

    /// <summary>
    /// Local offset from UTC at the current moment, also written to the log.
    /// </summary>
    public TimeSpan GetUtcOffset()
    {
        TimeSpan utcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now);
        Debug.Log("utcOffset " + utcOffset);
        return utcOffset;
    }
   

    /// <summary>
    /// Runs only in debug builds; None is skipped by LoadLanguage's early return.
    /// </summary>
    void TestAllLanguages()
    {
        if (!Debug.isDebugBuild)
        {
            return;
        }
        foreach (Languages lan in Enum.GetValues(typeof(Languages)))
        {
            this.LoadLanguage(lan.ToString());
        }
    }

    public float TestPerformance()
    {
        float startTime = Time.realtimeSinceStartup;
        // Finnish is not a Languages member, so this times an English load, which returns early if
        // English is already current.
        LoadLanguage("Finnish");

        float endTime = Time.realtimeSinceStartup;

        return ((endTime - startTime) * 1000);
    }

    /// <summary>
    /// Writes only the values, one per line, with line breaks replaced by spaces.
    /// </summary>
    void PrintTranslationsToFile(Languages language, string filename)
    {
        LoadLanguage(language.ToString());

        Debug.Log("Printing " + language.ToString() + " translations to a text file @ " + filename);
        System.IO.StreamWriter writer = System.IO.File.CreateText(filename);
        writer.WriteLine("DriveAhead translations for " + language.ToString() + "\n");

        Dictionary<string, string>.KeyCollection keys = this._strings.Keys;
        foreach (string key in keys)
        {
            string val = GetStringAndReplaceOccurences(key, "\n", " ");
            writer.WriteLine(val);
        }

        writer.Close();
    }

    /// <summary>
    /// Returns the member after the current one, e.g. English gives French; after the last member,
    /// or when none matches, it wraps to ChineseSimplified and so skips None.
    /// </summary>
    public Languages GetNextLanguage()
    {
        bool found = false;
        foreach (Languages lang in Enum.GetValues(typeof(Languages)))
        {
            if (found)
            {
                return lang;
            }
            if (lang == _currentLanguage)
            {
                found = true;
            }
        }
        return Languages.ChineseSimplified;
    }
}
