/*
 * Holds per-player game statistics as one serializable object: plain counters and percentages, a
 * cached favourite-car name and a cached nemesis name, plus two dictionaries that count plays and
 * deaths per car id. The properties are simple pass-throughs to the public fields. Callers record
 * a play or a death with IncreasePlayTimesToCar or AddKillToNemesis. Each of these bumps a count
 * and then rescans its dictionary to refresh the cached name. The name lookups go through
 * GameManager.Instance.GetCar, so they need the game manager to exist whenever a counter is
 * bumped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace Serializer
{
    [System.Serializable]
    public class Statistics
    {
        public int gamesPlayed1PScore;
        public int gamesPlayed2PScore;
        public int gamesPlayed1PKot;
        public float kotAverageScore;
        public int gamesWon1PScore;
        public int helmetSmashed;
        public int missionCompleted;
        public int killedByMeteor;
        public int killedByWater;
        public int flawlessVictories;
        public int unicornsKilled;
        /// <summary>
        /// OptionalField lets serialized data that lacks this field still deserialize, leaving it
        /// at 0; the same holds for each field marked this way below.
        /// </summary>
        [field: System.Runtime.Serialization.OptionalField()]
        public int headshots;
        [field: System.Runtime.Serialization.OptionalField()]
        public int dailyChallengesCompleted;
        public float openCarsPercentage;
        public float openArenasPercentage;
        public float openHelmetsPercentage;
        public float totalPlayTimeHours;
        public string favoriteCar;
        public string deadliestNemesis;
        [field: System.Runtime.Serialization.OptionalField()]
        public int footballGamesStarted;

        [field: System.Runtime.Serialization.OptionalField()]
        public int footballMatchesWon;

        [field: System.Runtime.Serialization.OptionalField()]
        public int football2PMatchesPlayed;

        [field: System.Runtime.Serialization.OptionalField()]
        public int charactersUnlocked;
        [field: System.Runtime.Serialization.OptionalField()]
        public int dailySportsChallengesCompleted;

        [field: System.Runtime.Serialization.OptionalField()]
        public int upgradePointsUsed;

        [field: System.Runtime.Serialization.OptionalField()]
        public int highestStarAmount;

        /// <summary>
        /// Both dictionaries map a car id to a count: times played for the favourite, kills
        /// suffered for the nemesis.
        /// </summary>
        public SerializableDictionary<int, int> favoriteCarDict;
        public SerializableDictionary<int, int> deadliestNemesisDict;

        /// <summary>
        /// Both dictionaries start empty here, yet every method below rebuilds a null dictionary or
        /// returns empty text, so an instance whose dictionaries are null still works.
        /// </summary>
        public Statistics()
        {
            deadliestNemesisDict = new SerializableDictionary<int, int>();
            favoriteCarDict = new SerializableDictionary<int, int>();
        }

        /// <summary>
        /// These properties only read and write the public fields; the fields themselves are the
        /// stored state.
        /// </summary>
        public int GamesPlayed1PScore
        {
            get
            {
                return gamesPlayed1PScore;
            }
            set
            {
                gamesPlayed1PScore = value;
            }
        }

        public int GamesPlayed2PScore
        {
            get
            {
                return gamesPlayed2PScore;
            }
            set
            {
                gamesPlayed2PScore = value;
            }
        }

        public int GamesPlayed1PKot
        {
            get
            {
                return gamesPlayed1PKot;
            }
            set
            {
                gamesPlayed1PKot = value;
            }
        }

        public float KotAverageScore
        {
            get
            {
                return kotAverageScore;
            }
            set
            {
                kotAverageScore = value;
            }
        }

        public int GamesWon1PScore
        {
            get
            {
                return gamesWon1PScore;
            }
            set
            {
                gamesWon1PScore = value;
                GameManager gameManager = GameManager.Instance;
		    }
	    }

        public int HelmetSmashed
        {
            get
            {
                return helmetSmashed;
            }
            set
            {
                helmetSmashed = value;
            }
        }

        public int MissionCompleted
        {
            get
            {
                return missionCompleted;
            }
            set
            {
                missionCompleted = value;
            }
        }

        public int KilledByMeteor
        {
            get
            {
                return killedByMeteor;
            }
            set
            {
                killedByMeteor = value;
            }
        }

        public int KilledByWater
        {
            get
            {
                return killedByWater;
            }
            set
            {
                killedByWater = value;
            }
        }

        public int FlawlessVictories
        {
            get
            {
                return flawlessVictories;
            }
            set
            {
                flawlessVictories = value;
                GameManager gameManager = GameManager.Instance;
            }
        }

        public int UnicornsKilled
        {
            get
            {
                return unicornsKilled;
            }
            set
            {
                unicornsKilled = value;
            }
        }

        public int Headshots
        {
            get
            {
                return headshots;
            }
            set
            {
                headshots = value;
                GameManager gameManager = GameManager.Instance;
            }
        }

        public int DailyChallengesCompleted
        {
            get
            {
                return dailyChallengesCompleted;
            }
            set
            {
                dailyChallengesCompleted = value;
            }
        }

        public float OpenCarsPercentage
        {
            get
            {
                return openCarsPercentage;
            }
            set
            {
                openCarsPercentage = value;
            }
        }

        public float OpenArenasPercentage
        {
            get
            {
                return openArenasPercentage;
            }
            set
            {
                openArenasPercentage = value;
            }
        }
	    public float OpenHelmetsPercentage
        {
            get
            {
                return openHelmetsPercentage;
            }
            set
            {
                openHelmetsPercentage = value;
            }
        }

        public float TotalPlayTimeHours
        {
            get
            {
                return totalPlayTimeHours;
            }
            set
            {
                totalPlayTimeHours = value;
            }
        }

        /// <summary>
        /// The first play of a car stores 1 and each later play adds 1. For example, {3:2} becomes
        /// {3:3} after a call with 3. The cached favoriteCar name is then recomputed, so it always
        /// matches the dictionary after this call.
        /// </summary>
        public void IncreasePlayTimesToCar(int carID)
        {
            if(favoriteCarDict == null)
            {
                favoriteCarDict = new SerializableDictionary<int, int >();
            }
            if (favoriteCarDict.ContainsKey(carID))
                favoriteCarDict[carID]++;
            else
                favoriteCarDict.Add(carID, 1);

            favoriteCar = FavoriteCar();


        }
        /// <summary>
        /// Returns the car id with the highest play count, without any localization lookup. It
        /// gives -1 when the dictionary is empty. Because the test is strictly greater, a tie such
        /// as {5:3, 7:3} goes to whichever key the enumeration yields first.
        /// </summary>
        public int WhichCarIsFavorite()
        {
            if (favoriteCarDict == null)
            {
                favoriteCarDict = new SerializableDictionary<int, int>();
            }
            // Starting at -1 means the first entry always wins the first comparison, even with a
            // count of 0.
            int times = -1;
            int key = -1;
            foreach (KeyValuePair<int, int> kvp in favoriteCarDict)
            {
                if (favoriteCarDict[kvp.Key] > times)
                {
                    times = favoriteCarDict[kvp.Key];
                    key = kvp.Key;
                }
            }
            return key;
        }


        /// <summary>
        /// Does the same scan as WhichCarIsFavorite, then turns the winning id into that car's
        /// localization key. Unlike WhichCarIsFavorite, it leaves a null dictionary null and just
        /// returns empty text.
        /// </summary>
        public string FavoriteCar()
        {
            if (favoriteCarDict != null)
            {
                int times = -1;
                int key = -1;
                foreach (KeyValuePair<int, int> kvp in favoriteCarDict)
                {
                    if (favoriteCarDict[kvp.Key] > times)
                    {
                        times = favoriteCarDict[kvp.Key];
                        key = kvp.Key;
                    }
                }
                // An empty dictionary leaves key at -1, and an id of 0 also fails this test, so
                // both give empty text instead of a GetCar lookup.
                if (key > 0)
                {
                    return GameManager.Instance.GetCar(key).localizationKey;
                }
                else
                {
                    return string.Empty;
                }

            }
            else
            {
                return string.Empty;
            }
        }

    /// <summary>
    /// Finds the car with the most kills and returns its localization key. Before scanning, it
    /// permanently removes any entry for id 0 from the stored dictionary. This means id 0 can never
    /// be the nemesis, and its count is lost.
    /// </summary>
    public string NemesisCar()
{
    if (deadliestNemesisDict != null)
    {
        if (deadliestNemesisDict.ContainsKey(0))
        {
            deadliestNemesisDict.Remove(0);
        }
        int times = -1;
        int key = -1;
        foreach (KeyValuePair<int, int> kvp in deadliestNemesisDict)
        {
            if (deadliestNemesisDict[kvp.Key] > times)
            {
                times = deadliestNemesisDict[kvp.Key];
                key = kvp.Key;
            }
        }
        if (key > 0)
        {
            return GameManager.Instance.GetCar(key).localizationKey;
        }
        else
        {
            return string.Empty;
        }
    }
    else
    {
        Debug.Log("nemesis dictionary null");
        return string.Empty;
    }
}

        /// <summary>
        /// This counts the same way as IncreasePlayTimesToCar, so {4:1} becomes {4:2}. Because
        /// NemesisCar runs afterwards, a kill recorded for id 0 is added and then removed straight
        /// away.
        /// </summary>
        public void AddKillToNemesis(int carID)
        {
            if (deadliestNemesisDict == null)
            {
                deadliestNemesisDict = new SerializableDictionary<int, int>();
            }
            if (deadliestNemesisDict.ContainsKey(carID))
                deadliestNemesisDict[carID]++;
            else
                deadliestNemesisDict.Add(carID, 1);

            deadliestNemesis = NemesisCar();
        }
    /// <summary>
    /// Returns the raw id with the most kills, or -1 when the dictionary is empty. Unlike
    /// NemesisCar, it keeps an id-0 entry, so it can return 0 if such an entry was never purged.
    /// </summary>
    public int WhoIsYourNemesis()
    {
        if (deadliestNemesisDict == null)
        {
            deadliestNemesisDict = new SerializableDictionary<int, int>();
        }
        int times = -1;
        int key = -1;
        foreach (KeyValuePair<int, int> kvp in deadliestNemesisDict)
        {
            if (deadliestNemesisDict[kvp.Key] > times)
            {
                times = deadliestNemesisDict[kvp.Key];
                key = kvp.Key;
            }
        }
        return key;
    }
    }



}
