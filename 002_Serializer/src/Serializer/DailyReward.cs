/*
 * Decides once per calendar day whether to show the daily-reward popup and keeps the login streak
 * that the popup displays. It reads the current time from the GameManager and compares it with the
 * stored unlock time. Every call that gets past the first-run check saves the game.
 */
using System;
using UnityEngine;

namespace Serializer
{
    /// <summary>
    /// Seriliazer for the dailyrewards, keeps a track of cosecutive days etc
    /// </summary>
    [System.Serializable]
    public class DailyReward
    {
        /// <summary>
        /// Streak length. It goes back to 1 on the first claim after a missed day.
        /// </summary>
        public int consecutiveDays;
        public DateTime previousRewardDate;
        public DateTime nextRewardTime;

        public DailyReward()
        {
            consecutiveDays = 0;
        }

        public DailyRewardPopup TryGetDailyRewardPopup(DailyRewardPopup dailyRewardPopupScript)
        {
            if (SingletonBase<GameManager>.Instance.FirstRun)
            {
                return null;
            }

            DateTime current = SingletonBase<GameManager>.Instance.GetServerOrDeviceTime();
            Debug.Log("CURR TIME " + current.ToString());

            Debug.Log("NEXT REWARD TIME "+  nextRewardTime.ToString());
            // no present and the next day has arrived
            if (current > nextRewardTime)
            {
                // The next unlock is the following midnight. A claim on the 6th at 22:00 sets it
                // to the 7th at 00:00, so a second call on the 6th returns null.
                nextRewardTime = current.AddDays(1).Date;

                DateTime nextRewardDate = current.Date;
                // The streak continues only when today is exactly one day after the last claim. A
                // claim on the 8th after one on the 6th resets it, so the increment yields 1.
                if (!nextRewardDate.Equals(previousRewardDate.AddDays(1).Date))
                {
                    consecutiveDays = 0;
                }
                previousRewardDate = current.Date;
                consecutiveDays++;
                dailyRewardPopupScript.Init(consecutiveDays, nextRewardTime);
                
                SingletonBase<GameManager>.Instance.SaveGame();
                return dailyRewardPopupScript;
            }

            SingletonBase<GameManager>.Instance.SaveGame();
            return null;
        }
    }
}
