/*
 * Popup positions as fixed integer codes; TOP is written as 0x30, which is 48, so keep the numbers
 * as written.
 */
namespace GooglePlayGames.BasicApi
{
    using Com.Google.Android.Gms.Common.Api;
    using System.Runtime.CompilerServices;

    public enum Gravity
    {
        TOP = 0x30,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }
}
