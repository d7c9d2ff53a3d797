using System;
using UnityEngine;
using Utils;

namespace Serializer
{
    [System.Serializable]
    // build up the setup for any level by defining the rules within this class
    public class RoundSettings    {
        /// <summary>
        /// Rules for a single round. Defaults apply unless they are changed through
        /// SettingsWithAction or by hand.
        /// </summary>
        public bool p1HitEndsGame = true;
        public bool p2HitEndsGame = true;


        public bool winByTime = false;
        //the time it takes to win
        public float winTime;
        //who wins?
        public int playerToWinByTime = 2;

        //Flags for the defaults of winning by event etc
        public bool winByCollectingItems = false;
        /// <summary>
        /// A bit field of event flags, with 1 as the default value.
        /// </summary>
        public int eventFlags = 1;
        public int itemsToCollect;
        public bool winByEvent = false;
        //who wins?
        public int playerToWinByEvent = 1;

        public bool suddenDeathEnabled = true;

        public bool overrideSuddenDeathTime = false;

        public float suddenDeathTime = 10f;

        public bool suddenDeathRetracts;

        public bool deadNPCDisappears = true;

        public int spawnEnemies;

        public float spawnInterval;

        public SerializableSet<string> suddenDeathTypes;

        //int the game what the enemies should focus on also may trigger ony time only games
        public int scoreToEndGame = -1;

        //Create the human players - normal default is 2
        public int createInitialPlayers = 2;

        public bool suddenDeathResets = false;

        public float suddenDeathResetTime = 6f;

        public bool fastRetractEnabled;

        /// <summary>
        /// Negative means downward. The value is much stronger than Unity's default gravity.
        /// </summary>
        public float gravity = -150;

        public bool anchorCameraToRotatingLevel = false;
        public bool headLightsOn = false;

        public bool overrideSnowFall = false;

        // Dirty way of choosing snow fall static or not
        public bool snowFall = false;

        /// <summary>
        /// Creates a new settings object with the defaults and lets the caller change it inline,
        /// for example SettingsWithAction(s =&gt; s.winByTime = true).
        /// </summary>
        public static RoundSettings SettingsWithAction (Action<RoundSettings> action)
		{
			RoundSettings outputSettings = new RoundSettings ();

			action (outputSettings);

			return outputSettings;
		}

        /// <summary>
        /// AI demo levels only
        /// </summary>
        public void DefaultAiDemoModeSettings()
        {
            suddenDeathEnabled = false;
            // Sets spawning to -1 and an interval of 5 for AI demo rounds.
            spawnEnemies = -1;
            spawnInterval = 5;
        }

        /// <summary>
        /// Clones the object by a binary round trip, so every field, including suddenDeathTypes,
        /// must stay serializable or Serialize throws.
        /// </summary>
        public RoundSettings DeepCopy()
        {
            RoundSettings copied = null;
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter Formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                Formatter.Serialize(ms, this);
                ms.Position = 0;
                copied = (RoundSettings)Formatter.Deserialize(ms);
            }

            if (copied == null)
            {
                return null;
            }

            return copied;
        }

    }
}
