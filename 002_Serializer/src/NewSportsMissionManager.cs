/*
 * Keeps a serialized list of mission templates and turns a chosen mission into match settings on
 * the GameManager. LoadMission finds a template by ID, makes it current and calls
 * SetupMissionParameters. That method first writes default settings, then applies each of the
 * mission's typed settings in array order through small parsers that read underscore- or
 * comma-separated strings. GetMission does the same lookup without changing any state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class NewSportsMissionManager : SingletonBase<NewSportsMissionManager>
{
    [SerializeField] private List<SportsMissionTemplate> SportsMissions;

    private SportsMissionTemplate currentMission;
    public SportsMissionTemplate CurrentMission => currentMission;

    public SportsMissionTemplate GetCurrentMission() {
        return currentMission;
    }

    /// <summary>
    /// Null entries are skipped and the first template with a matching ID wins. If none matches, it
    /// returns null and leaves the current mission and the match settings unchanged.
    /// </summary>
    public SportsMissionTemplate LoadMission(int missionID)
    {
        foreach (var m in SportsMissions)
        {
            if (m == null) continue;
            if (m.MissionID == missionID)
            {
                currentMission = m;
                SetupMissionParameters();
                return m;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Same search as LoadMission, with no side effects.
    /// </summary>
    public SportsMissionTemplate GetMission(int id)
    {
        foreach (var m in SportsMissions)
        {
            if (m == null) continue;
            if (m.MissionID == id)
            {
                return m;
            }
        }

        return null;
    }
    
    

    /// <summary>
    /// Resets match settings to defaults before applying the mission's own settings, so nothing
    /// but the chosen cars carries over from an earlier match.
    /// </summary>
    private void SetupMissionParameters()
    {
        var gm = GameManager.instance;
        
        gm.matchSettings.p1AIOn = false;
        gm.matchSettings.p2AIOn = true;

        gm.footballScore1 = 0;
        gm.footballScore2 = 0;
        gm.foundFlawless = false;
        
        gm.matchSettings.p2Helmet = 5;
        gm.matchSettings.p1Helmet = 5;
        
        gm.matchSettings.ballScale = 1.00f;
        gm.matchSettings.timer = 0;
        
        gm.matchSettings.p1Scale = 1.00f;
        gm.matchSettings.p2Scale = 1.00f;

        gm.matchLength = 3;
        
        // Level is stored as text, so a non-numeric value makes int.Parse throw here.
        gm.matchSettings.level = int.Parse(currentMission.Level);

        GameManager.instance.matchSettings.suddenDeathTime = 12;

        // Settings are applied in array order, so a later setting of the same type overwrites an
        // earlier one.
        foreach (var missionSetting in currentMission.MissionSettings)
        {
            var param = missionSetting.GetMissionSettingParameter;

            switch (missionSetting.GetMissionSettingType)
            {
                case SportsMissionSettingType.CollectItems:
                    // Done Externally
                    break;
                
                // Basic scores
                case SportsMissionSettingType.ScoreP1_P2:
                    SetScores(param);
                    break;
                
                case SportsMissionSettingType.ScaleP1_P2:
                    ScaleCars(param);
                    break;
                
                // These types change nothing here. They are listed so they don't reach the default
                // branch, which throws for any other type.
                case SportsMissionSettingType.CarAmountP1_P2:
                    break;

                case SportsMissionSettingType.SuddenDeathAfterXSeconds:
                    // The invariant culture reads "7.5" as 7.5 whatever the device locale.
                    GameManager.instance.matchSettings.suddenDeathTime = float.Parse(param, CultureInfo.InvariantCulture);
                    break;
                
                // Player To win
                case SportsMissionSettingType.EndAfterTime_PlayerToWin:
                    Timed(param);
                    break;

                // Certain car thrown just to adjust a mission in some way
                case SportsMissionSettingType.CarsForP1:
                    CertainCarForYou(param);
                    break;

                case SportsMissionSettingType.CarsForP2:
                    CertainCarForEnemy(param);
                    break;
                
                case SportsMissionSettingType.FallingIsDeath_ForBoth:
                    break;
                
                case SportsMissionSettingType.ScoreIsCollectable:
                    break;
                
                case SportsMissionSettingType.AIDifficulty:
                    // This writes to player data rather than match settings, so the defaults above
                    // do not reset it.
                    GameManager.instance.PlayerData.AIDifficultyChallenges = int.Parse(param);
                    break;
                
                case SportsMissionSettingType.NoEnemy:
                    break;
                
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// "3,7,9" splits on commas. If that gives one piece, underscores are tried, so "3_7" also
    /// works and a single "4" stays one piece. The int overload of Random.Range excludes its upper
    /// bound, so the picked index runs from 0 to Length-1.
    /// </summary>
    private void CertainCarForYou(string param)
    {
        var split = param.Split(',');
        if (split.Length <= 1)
        {
            split = param.Split('_');
        }

        var rand = UnityEngine.Random.Range(0, split.Length);
        var r = int.Parse(split[rand]);

        GameManager.instance.matchSettings.p1Car = r;
    }

    private void CertainCarForEnemy(string param)
    {
        var split = param.Split(',');
        if (split.Length <= 1)
        {
            split = param.Split('_');
        }

        var rand = UnityEngine.Random.Range(0, split.Length);
        var r = int.Parse(split[rand]);

        GameManager.instance.matchSettings.p2Car = r;
    }

    private void ScaleCars(string parameter)
    {
        // Needs two parts: "1.5_0.8" sets player one to 1.5 and player two to 0.8.
        var split = parameter.Split('_');
        GameManager.instance.matchSettings.p1Scale = float.Parse(split[0], CultureInfo.InvariantCulture);
        GameManager.instance.matchSettings.p2Scale = float.Parse(split[1], CultureInfo.InvariantCulture);
    }

    private void ScaleBalls(float scale)
    {
        GameManager.Instance.matchSettings.ballScale = scale;
    }

    private void Timed(string param)
    {
        // Only the first part is read, so "90_1" sets the timer to 90.
        var split = param.Split('_');
        GameManager.instance.matchSettings.timer = float.Parse(split[0], CultureInfo.InvariantCulture);
    }

    private void SetScores(string parameter)
    {
        // "5_1" sets a match length of 5 with the flawless flag on. Any second part other than "1"
        // turns the flag off.
        var split = parameter.Split('_');
        GameManager.instance.matchLength = int.Parse(split[0]);
        if (split[1] == "1")
        {
            GameManager.instance.foundFlawless = true;
        }
        else
        {
            GameManager.instance.foundFlawless = false;
        }
    }
}
