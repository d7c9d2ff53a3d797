/*
 * Holds game-wide tuning values as public static fields on a class that cannot be instantiated.
 * The fields are not readonly, so any code can change them at runtime.
 */
using UnityEngine;

namespace Utils
{

    public class GlobalConstants
    {
        private GlobalConstants()
        {
        }

        public static float FixedDeltaTime = 0.02f;

        public static double TyreVelocityRatio = 57.29577951308232;

        public static double BodyRotationSpeedRatio = 70;

        public static double BodyTorqueRatio = 2;

        public static float LevelWidthInPixels = 454f;
        public static float LevelHeightInPixels = 307f;

        public static float DefaultMinWaterLevel = 50;
        public static float DefaultMaxWaterLevel = 230;

        public static int FBLikeRewardAmount = 200;
    }
}
