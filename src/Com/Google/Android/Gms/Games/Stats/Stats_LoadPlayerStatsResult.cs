/*
 * Result of a player-stats load: as a Result it carries a Status, and it also provides
 * getPlayerStats.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
    /// https://developers.google.com/android/reference/com/google/android/gms/games/stats/Stats.LoadPlayerStatsResult
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        PlayerStats getPlayerStats();
    } // interface Stats_LoadPlayerStatsResult
}
