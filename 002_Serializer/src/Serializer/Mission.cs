using System;

namespace Serializer
{
    /// <summary>
    /// A mission as it is saved and as a mission match reports it back: what must be reached to
    /// win it (its end conditions, with the amounts reached so far), what it pays and how the
    /// match is set up.
    /// </summary>
    [Serializable]
    public class Mission
    {
        public enum EndConditionType
        {
            FootballGoals
        }

        public enum MissionSettingType
        {
            Timed,
            CertainCarForEnemy
        }

        /// <summary>An amount of something the player must reach.</summary>
        [Serializable]
        public class EndCondition
        {
            public EndConditionType type;
            public int amountRequired;
            /// <summary>The amount reached in the match.</summary>
            public int amount;

            public bool IsMet()
            {
                return amount >= amountRequired;
            }
        }

        [Serializable]
        public class Reward
        {
            public SportsNodeReward.RewardType type;
            public int amount;
        }

        /// <summary>A change to the match; param is read by type (e.g. seconds, a car id).</summary>
        [Serializable]
        public class MissionSetting
        {
            public MissionSettingType type;
            public string param;

            public MissionSetting()
            {
            }

            public MissionSetting(MissionSettingType type, string param)
            {
                this.type = type;
                this.param = param;
            }
        }

        public int id;
        public EndCondition[] endConditions = new EndCondition[0];
        public Reward[] rewards = new Reward[0];
        public MissionSetting[] missionSettings = new MissionSetting[0];

        /// <summary>Won when every end condition is met.</summary>
        public bool IsCompleted()
        {
            foreach (EndCondition condition in endConditions)
            {
                if (condition == null || !condition.IsMet())
                {
                    return false;
                }
            }
            return true;
        }
    }
}
