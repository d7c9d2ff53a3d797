/*
 * Serializable pair of a mission setting type and its string parameter, exposed through read-only
 * properties.
 */
using UnityEngine;
using System;


[Serializable]
public class SportsMissionSetting {

    [SerializeField]
    private string MissionSettingParameter;

    /// <summary>
    /// Defaults to ScoreP1_P2 when serialized data sets nothing else.
    /// </summary>
    [SerializeField]
    private SportsMissionSettingType MissionSettingType = SportsMissionSettingType.ScoreP1_P2;

    public SportsMissionSettingType GetMissionSettingType {
        get {
            return this.MissionSettingType;
        }
    }

    public string GetMissionSettingParameter {
        get {
            return this.MissionSettingParameter;
        }
    }

}
