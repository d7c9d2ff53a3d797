/*
 * Serializable record of a promotion's view count, last index and last view time.
 */
using System;

namespace Utils
{
    [System.Serializable]
    public class PromotionSeenData
    {
        public int times;
        public int lastIndex;
        public DateTime lastDateTime;
    }
}
