/*
 * Declares internal platform hooks for building a platform configuration, placing popups, loading
 * player stats through a callback with a status code, and creating a token client.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.SavedGame;
    using Types = GooglePlayGames.Native.Cwrapper.Types;

    interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        void SetGravityForPopups(System.IntPtr apiClient, GooglePlayGames.BasicApi.Gravity gravity);

        void GetPlayerStats(System.IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);

        TokenClient CreateTokenClient(bool reset);
    }
}
