/*
 * Declares the hooks a native Google Play Games client implementation supplies: building a
 * platform configuration from client settings, creating a token client, fetching player stats and
 * placing popups.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames.Native {
  internal interface IClientImpl {
    PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

    TokenClient CreateTokenClient(bool reset);

    /// <summary>
    /// The stats arrive through the callback together with a status code, not as a return value.
    /// </summary>
    void GetPlayerStats(
      IntPtr apiClientPtr,
      Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);

    void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
  }
}
