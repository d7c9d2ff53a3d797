/*
 * Holds one daily challenge in a binary-serializable form: deadline, completion, a description key
 * with replacement strings, requirements, item, arena and car IDs, AI flags, rewards and end
 * conditions. A template is built with ChallengeWithAction. instantiatedChallenge makes a separate
 * copy through a BinaryFormatter round trip, then hands over the delegates the formatter skips and
 * runs the instantiation action on the copy. IdKey joins the description key with the required car
 * and arena IDs into one string.
 */
using System;
using System.IO;

namespace Serializer
{
    using System.Runtime.Serialization;

    [Serializable]
    public class DailyChallenge
    {
        public DateTime deadline;
        public bool completed;

        public String descriptionKey;
        public string[] descriptionReplaceStrings;
        public int requirement;
        public int status;

        public int itemId1;
        public int itemId2;

        public bool p1AIOn = false;
        public bool p2AIOn = true;

        public int requiredArenaID;

        public int requiredP1CarID;
        public int requiredP2CarID;

        public bool allowMission;

        public Mission.Reward[] rewards;
        public Mission.EndCondition[] endConditions;

        /// <summary>
        /// OptionalField lets data serialized before this field existed still deserialize; the
        /// field then keeps its default value.
        /// </summary>
        [OptionalField()]
        public int completedChallengesRequired;

        [OptionalField()]
        public bool shootingCarRequired;

        /// <summary>
        /// The delegates are left out of the binary copy (this runtime cannot serialize delegates);
        /// instantiatedChallenge hands them to the copy itself.
        /// </summary>
        [NonSerialized]
        public System.Action<DailyChallenge> instantiationAction;

        [NonSerialized]
        public Func<bool> allowed;

        /// <summary>
        /// Creates a blank challenge and passes it to the action, which fills it in once, right
        /// away; the filled object is returned.
        /// </summary>
        public static DailyChallenge ChallengeWithAction(Action<DailyChallenge> action)
        {
            var dc = new DailyChallenge();
            action(dc);
            return dc;
        }



        /// <summary>
        /// Returns a copy built by serializing and deserializing this object, so the copy's arrays,
        /// rewards and end conditions are separate objects from the template's. Every object
        /// reachable through serialized fields must be serializable, or Serialize throws.
        /// </summary>
        public DailyChallenge instantiatedChallenge()
        {
            DailyChallenge instance = null;

            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                using (MemoryStream ms = new MemoryStream())
                {
                    bf.Serialize(ms, this);
                    // Rewinds the stream after writing, so Deserialize reads from the start
                    // instead of from the end.
                    ms.Position = 0;
                    instance = (DailyChallenge)bf.Deserialize(ms);
                }
            }

            if (instance == null)
            {
                return null;
            }

            // The copy gets the same delegate object, so the copy and the template share it.
            instance.allowed = allowed;
            if (instantiationAction != null)
            {
                instantiationAction(instance);
            }

            // Clears the copy's action after running it, even if the action assigned one.
            instance.instantiationAction = null;

            return instance;
        }

        /// <summary>
        /// Example: key "win", P1 car 3, P2 car 0, arena 2 gives "win%3%0%2"; a null key adds
        /// nothing before the first separator.
        /// </summary>
        public string IdKey()
        {
            return descriptionKey + "%" + requiredP1CarID + "%" + requiredP2CarID + "%" + requiredArenaID;
        }

        public int CoinRewardAmount() { return 0; }
        public int UpgradeRewardAward() { return 0; }

        public void SetConditionTypeUpTo(Mission.EndConditionType type, int amount) { }
        public void IncreaseConditionTypeBy(Mission.EndConditionType type, int amount) { }

        bool RequirementsMatched() { return false; }

        void Reset()
        {
            
        }

        void Complete()
        {
        }
    }
}
