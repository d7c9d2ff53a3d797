/*
 * Builds a list of daily sports challenges from StaticDataObjects, tuned to the player's league
 * rank, and hands them out one at a time. The list is built once, in the constructor, so the rank
 * is read only then; RandomizeMissionPool reorders it. GetNewMission forces an id from the game
 * phase or walks the list through ApproveMission. ApproveMission rejects recently played ids and,
 * early on, high skill requirements, then ApproveMissionRequirements checks owned characters.
 * GetNewRedRivalsMission takes a rival pick and binds an enemy car to it, and all history and
 * ownership checks read GameManager's PlayerData.
 */
using UnityEngine;
using Serializer;
using System.Collections.Generic;

public class SportsMissionPool
{

    /// <summary>
    /// The order of this list is the order GetNewMission tries challenges in.
    /// </summary>
    List<DailySportsChallenge> missionPool;

    /// <summary>
    /// Size of the recent-history window: a challenge whose id is among this many latest entries of
    /// previousDailyChallengesWithId is skipped on the first pass.
    /// </summary>
    int IgnoreThisManyPreviouslyDoneMissions = 8;

    public SportsMissionPool()
    {
        missionPool = PopulatePool();
    }

    public void RandomizeMissionPool()
    {
        // RandomizePool empties the old list while building the new one, so the field must be
        // reassigned.
        missionPool = RandomizePool(missionPool);
    }

    /// <summary>
    /// Draws a random index, moves that item across and repeats until the input is empty; int Range
    /// excludes its max, so with 3 items the first draw is 0, 1 or 2.
    /// </summary>
    List<DailySportsChallenge> RandomizePool(List<DailySportsChallenge> poolToRandomize)
    {
        List<DailySportsChallenge> newPool = new List<DailySportsChallenge>();

        while (poolToRandomize.Count > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, poolToRandomize.Count);
            DailySportsChallenge removed = poolToRandomize[randIndex];
            poolToRandomize.RemoveAt(randIndex);

            newPool.Add(removed);
        }

        return newPool;
    }

    /// <summary>
    /// Rank sets the tier: ranks below 3 give 3, 3 to 5 give 4, 6 and up give 5.
    /// </summary>
    List<DailySportsChallenge> PopulatePool()
    {
        int leaguePlayerRank = LeagueManager.Instance.GetRank();
        int difficultyMultiplier = 3;
        if (leaguePlayerRank >= 3)
        {
            difficultyMultiplier = 4;
        }
        if (leaguePlayerRank >= 6)
        {
            difficultyMultiplier = 5;
        }

        int baseDifficultyMultiplier = difficultyMultiplier;

        List<DailySportsChallenge> dailyChallengesToRandomize = new List<DailySportsChallenge>();

        foreach (DailySportsChallenge dailyChallenge in StaticDataObjects.DailySportsChallenges)
        {
            // Reset per challenge, because a Timed setting or an id override below replaces the
            // value.
            difficultyMultiplier = baseDifficultyMultiplier;
            DailySportsChallenge newDailyChallenge = dailyChallenge.instantiatedChallenge();

            bool coinExceptions = false;
            foreach (Mission.MissionSetting setting in newDailyChallenge.missionSettings)
            {
                if (setting.type == Mission.MissionSettingType.Timed)
                {
                    // A Timed param is either a comma list of per-tier times or one base time;
                    // with "60,45,30" at tier 4 it becomes "45".
                    string[] parsedTimes = setting.param.Split(',');
                    float newTimeParam = 0;
                    if (parsedTimes.Length > 1)
                    {
                        newTimeParam = float.Parse(parsedTimes[0]);
                        if (difficultyMultiplier == 3)
                        {
                            newTimeParam = float.Parse(parsedTimes[0]);
                        }
                        if (difficultyMultiplier == 4)
                        {
                            newTimeParam = float.Parse(parsedTimes[1]);
                        }
                        if (difficultyMultiplier == 5)
                        {
                            newTimeParam = float.Parse(parsedTimes[2]);
                        }
                        setting.param = newTimeParam.ToString();
                    }
                    else
                    {
                        // A single base time is shortened by tier: at tier 5, 90 becomes 70.
                        newTimeParam = float.Parse(setting.param);

                        if (coinExceptions)
                        {
                            if (difficultyMultiplier == 4)
                            {
                                newTimeParam += 5;
                            }
                            if (difficultyMultiplier == 5)
                            {
                                newTimeParam += 10;
                            }
                        }
                        else
                        {
                            if (difficultyMultiplier == 4)
                            {
                                newTimeParam -= 10;
                            }
                            if (difficultyMultiplier == 5)
                            {
                                newTimeParam -= 20;
                            }
                        }
                        setting.param = newTimeParam.ToString();
                    }



                    // After a Timed setting the challenge's own requirement value replaces the
                    // tier, and that value feeds the goal count below.
                    difficultyMultiplier = newDailyChallenge.requirement;
                }
            }

            // These ids get fixed goal counts whatever the rank: 2 for id 1, 1 for the four listed
            // ids.
            if (newDailyChallenge.id == 1)
            {
                difficultyMultiplier = 2;
            }

            if (newDailyChallenge.id == 48 || newDailyChallenge.id == 49 || newDailyChallenge.id == 50 || newDailyChallenge.id == 52)
            {
                difficultyMultiplier = 1;
            }

            foreach (Mission.EndCondition setting in newDailyChallenge.endConditions)
            {
                // The goal count doubles as the text placed into the description.
                if (setting.type == Mission.EndConditionType.FootballGoals)
                {
                    setting.amountRequired = difficultyMultiplier;
                    newDailyChallenge.descriptionReplaceStrings = new string[1] { difficultyMultiplier.ToString() };
                }
            }

            // Requirement keeps the final value, so later rebuilds of text can reuse it.
            newDailyChallenge.requirement = difficultyMultiplier;
            dailyChallengesToRandomize.Add(newDailyChallenge);
            difficultyMultiplier = baseDifficultyMultiplier;
        }

        return dailyChallengesToRandomize;
    }

    public DailySportsChallenge GetNewMission(int id = -1, bool redrival = false)
    {
        // Created here because ApproveMission reads its Count without a null check.
        if (SingletonBase<GameManager>.Instance.PlayerData.previousDailyChallengesWithId == null)
        {
            SingletonBase<GameManager>.Instance.PlayerData.previousDailyChallengesWithId = new List<int>();
        }

        // Phase 0 forces id 1; phases 1 to 5 force 46, or 32 for a rival pick; any other phase
        // keeps the id passed in.
        int gamePhase = SingletonBase<GameManager>.Instance.PlayerData.gamePhase;
        if (gamePhase == 0)
        {
            id = 1;
        }
        else if (gamePhase > 0 && !redrival && gamePhase < 6)
        {
            id = 46;
        }
        else if (gamePhase > 0 && redrival && gamePhase < 6)
        {
            id = 32;
        }

        // An id with no match in the pool falls through to the normal scan.
        if (id >= 1)
        {
            for (int i = 0; i < missionPool.Count; i++)
            {
                if (missionPool[i].id == id)
                {
                    return missionPool[i];
                }
            }
        }

        // First pass honours the recent-history window; the first approved challenge in list order
        // wins.
        bool gottaChallenge = false;

        int nextChallenge = 0;
        DailySportsChallenge newChallenge = null;
        while (!gottaChallenge && nextChallenge < missionPool.Count)
        {
            newChallenge = ApproveMission(missionPool[nextChallenge]);
            if (newChallenge != null)
            {
                gottaChallenge = true;
            }
            nextChallenge++;
        }

        // Second pass skips the history check but still applies the skill and character checks.
        if (newChallenge == null)
        {
            nextChallenge = 0;
            while (!gottaChallenge)
            {
                newChallenge = ApproveMission(missionPool[nextChallenge], true);
                if (newChallenge != null)
                {
                    gottaChallenge = true;
                }
                nextChallenge++;
            }
        }

        return newChallenge;
    }

    /// <summary>
    /// The challenge returned is the object held in missionPool, so these edits stay on that pool
    /// entry.
    /// </summary>
    public DailySportsChallenge GetNewRedRivalsMission(int carId, string titleKey, string descriptionKey)
    {
        DailySportsChallenge challenge = GetNewMission(-1, true);
        bool needsCar = false;
        // Only the first CertainCarForEnemy setting gets the car id.
        for (int i = 0; i < challenge.missionSettings.Length; i++)
        {

            if (challenge.missionSettings[i].type == Mission.MissionSettingType.CertainCarForEnemy)
            {
                challenge.missionSettings[i].param = carId.ToString();
                needsCar = true;
                break;
            }
        }

        if (!needsCar)
        {
            // No such setting exists, so the array is copied into one a slot longer and the car
            // setting is appended last.
            Mission.MissionSetting[] newSettings = new Mission.MissionSetting[challenge.missionSettings.Length + 1];
            for (int i = 0; i < challenge.missionSettings.Length; i++)
            {
                newSettings[i] = challenge.missionSettings[i];
            }
            newSettings[newSettings.Length - 1] = new Mission.MissionSetting(Mission.MissionSettingType.CertainCarForEnemy, carId.ToString());
            challenge.missionSettings = newSettings;
        }

        challenge.titleKey = "rival_challenge_x";
        // The car's localization key fills the placeholder in the title.
        challenge.titleReplaceStrings = new string[1] { SingletonBase<GameManager>.Instance.GetCar(carId).localizationKey };
        challenge.descriptionKey = descriptionKey;
        challenge.isRedRivalChallenge = true;

        return challenge;
    }

    DailySportsChallenge ApproveMission(DailySportsChallenge challenge, bool ignorePrevious = false)
    {
        var previousMissions = SingletonBase<GameManager>.Instance.PlayerData.previousDailyChallengesWithId;

        // While fewer than 6 challenges have been played, any Skill requirement above 2 rejects
        // the challenge.
        if (previousMissions.Count < 6)
        {
            foreach (var req in challenge.requirements)
            {
                if (req.type == RequirementType.Skill)
                {
                    try
                    {
                        if (int.Parse(req.param) > 2)
                            return null;
                    }
                    catch (UnityEngine.UnityException)
                    {
                        break;
                    }
                }
            }
        }

        #region Check Previous Mission Id's

        // With 10 previous ids this is 2, so indices 2 to 9 (the latest 8) are checked; with fewer
        // than 8 it is clamped to 0 and all are checked.
        int nextCheck = previousMissions.Count - IgnoreThisManyPreviouslyDoneMissions;


        if (!ignorePrevious)
        {
            if (nextCheck < 0)
            {
                nextCheck = 0;
            }
            for (int i = nextCheck; i < previousMissions.Count; i++)
            {
                if (challenge.id == previousMissions[i])
                {
                    return null;
                }
            }
        }



        #endregion

        // Returns null if a required character is not owned.
        challenge = ApproveMissionRequirements(challenge);

        return challenge;
    }

    DailySportsChallenge ApproveMissionRequirements(DailySportsChallenge challenge)
    {

        // Only Character requirements are checked here; their param is an id looked up in
        // openCarIds, and every other type passes.
        foreach (SportsMissionRequirement req in challenge.requirements)
        {
            switch (req.type)
            {
                case RequirementType.Character:
                    if (!HasCharacter(int.Parse(req.param)))
                    {
                        return null;
                    }
                    break;
                default:
                    break;
            }
        }

        return challenge;
    }

    bool HasCharacter(int id)
    {
        return SingletonBase<GameManager>.Instance.PlayerData.openCarIds.Contains(id);
    }
}
