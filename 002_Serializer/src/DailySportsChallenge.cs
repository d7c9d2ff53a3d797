using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Serializer;

/// <summary>
/// A daily sports challenge template (StaticDataObjects.DailySportsChallenges). The pool works on
/// copies from instantiatedChallenge, made through binary serialization, so every field must be
/// serializable.
/// </summary>
[Serializable]
public class DailySportsChallenge
{
    public int id;

    public string titleKey;
    public string[] titleReplaceStrings;
    public string descriptionKey;
    public string[] descriptionReplaceStrings;

    /// <summary>The goal count (a timed challenge keeps its own; others get one by league rank).</summary>
    public int requirement;

    /// <summary>What the player must have for the challenge to be offered.</summary>
    public SportsMissionRequirement[] requirements = new SportsMissionRequirement[0];

    public Mission.MissionSetting[] missionSettings = new Mission.MissionSetting[0];
    public Mission.EndCondition[] endConditions = new Mission.EndCondition[0];

    public bool isRedRivalChallenge;

    /// <summary>
    /// A deep copy of this template, so changes to the copy's settings and goals leave the
    /// template as it is.
    /// </summary>
    public DailySportsChallenge instantiatedChallenge()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (MemoryStream ms = new MemoryStream())
        {
            bf.Serialize(ms, this);
            ms.Position = 0;
            return (DailySportsChallenge)bf.Deserialize(ms);
        }
    }
}
