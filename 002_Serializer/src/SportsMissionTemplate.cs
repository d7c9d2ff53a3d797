/*
 * Defines a mission asset, created from the editor's asset menu, that holds the mission's ID,
 * texts, typed settings, level and music. NewSportsMissionManager finds these templates by
 * MissionID and applies MissionSettings in array order.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "SportsMissionTemplate", menuName = "SportsObjects/SportsMissionTemplate")]
public class SportsMissionTemplate : ScriptableObject
{
    [Header("Mission Info")] 
    [SerializeField] private int _missionID;
    [SerializeField] private string missionName;
    [SerializeField] private string missionDescrption;
    [SerializeField] private string[] missionDescriptionReplaceStrings;
    [SerializeField] private string overrideHelpText;
    [SerializeField] private string[] overrideHelpTextReplaceKeys;

    /// <summary>
    /// The manager's parsers follow the tooltip's rule, for example "1.5_0.8" for a car-scale
    /// setting.
    /// </summary>
    [ArrayTitle("MissionSettingType")]
    [Tooltip("Underscore (_) in Type means it takes 2 values, separated by an underscore (_)")]
    [SerializeField][Header("Mission Settings")] private SportsMissionSetting[] missionSettings;

    /// <summary>
    /// Kept as text but parsed as an integer when the mission loads, so it must hold digits only.
    /// </summary>
    [Header("Level settings")] 
    [SerializeField] private string level;
    [SerializeField] private bool headLightsOn = false;
    [SerializeField] private Utils.SpecialEventType customEventType;

    [Header("Misc Settings")]
    [SerializeField] private string musicFile;
    
    public int MissionID => _missionID;
    /// <summary>
    /// MissionName and CustomEventType are the only properties with setters. Writing them changes
    /// the shared asset instance that every reference to this template reads.
    /// </summary>
    public string MissionName { get => missionName; set => missionName = value; }
    public string MissionDescrption => missionDescrption;
    public string[] MissionDescriptionReplaceStrings => missionDescriptionReplaceStrings;
    public string OverrideHelpText => overrideHelpText;
    public string[] OverrideHelpTextReplaceKeys => overrideHelpTextReplaceKeys;
    public SportsMissionSetting[] MissionSettings => missionSettings;
    public string Level => level;
    public bool HeadLightsOn => headLightsOn;
    public Utils.SpecialEventType CustomEventType { get => customEventType; set => customEventType = value; }
    public string MusicFile => musicFile;
    
    
    
}
