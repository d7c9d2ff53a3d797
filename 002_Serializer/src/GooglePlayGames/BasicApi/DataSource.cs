/*
 * Picks whether a read may use cached data or must go to the network.
 */
namespace GooglePlayGames.BasicApi
{
    using Com.Google.Android.Gms.Common.Api;
    using GooglePlayGames.Android;
    using GooglePlayGames.Native.PInvoke;
    using System.Runtime.CompilerServices;

    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }
}
