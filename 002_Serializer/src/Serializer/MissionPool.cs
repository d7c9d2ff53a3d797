/*
 * Keeps one mission pool's saved progress next to its runtime settings. Fields without
 * NonSerialized, such as the unlock counts, used and finished mission IDs and the active mission,
 * go through .NET serialization. NonSerialized fields are skipped and hold default values after
 * loading. PoolWithAction creates a pool and passes it to a callback to fill in.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Serializer
{
    [Serializable]
    public class MissionPool
    {
        public MissionPoolType id;
        public Mission activeMission;
        public int missionsUnlocked = 1;
        /// <summary>
        /// OptionalField lets saves that lack this field still load. The field is then 0, not 1,
        /// because deserialization does not run field initializers.
        /// </summary>
        [OptionalField]
        public int hardcoreMissionsUnlocked = 1;
        public int missionsCompleted;
        public int missionsUntilBoss;
        public List<int> usedMissionIds;
        public bool lockOpened;
        public int bossMissionsWon;
        public Utils.SerializableSet<int> finishedMissionIds;


        [NonSerialized]
        public List<Mission> missions;
        
        [NonSerialized]
        public string nameKey;
        
        [NonSerialized]
        public int bossBattleFrequency;
        
        [NonSerialized]
        public int limitToOpen;
        
        [NonSerialized]
        public string cardName;
        
        [NonSerialized]
        public bool locked;
        
        [NonSerialized]
        public string lockedScreenBg;
        
        [NonSerialized]
        public int usedMissionListLength;
        
        [NonSerialized]
        public string musicFile;
        
        [NonSerialized]
        public string scrollViewItemPrefabName;

        [NonSerialized]
        public int menuBackgroundLevelID;
        
        [NonSerialized]
        public int unlockPrice;

        public MissionPool() { }

        public static MissionPool PoolWithAction(Action<MissionPool> action)
        {
            MissionPool pool = new MissionPool();
            // The callback can set any field before the pool is returned.
            action(pool);
            return pool;
        }
    }
}
