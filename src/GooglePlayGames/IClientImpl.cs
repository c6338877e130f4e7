/*
 * Internal platform hooks for the Play Games client: creating a token client, building a platform
 * configuration from the client config, setting popup gravity, and loading player stats.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(bool reset);

        GooglePlayGames.Native.PInvoke.PlatformConfiguration
            CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        void SetGravityForPopups(System.IntPtr apiClient, Gravity gravity);

        /// <summary>
        /// The result comes back through the callback as a status code plus the stats, not as a
        /// return value.
        /// </summary>
        void GetPlayerStats(System.IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
    }
}
