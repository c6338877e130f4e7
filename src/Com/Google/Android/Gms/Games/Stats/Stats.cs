/*
 * Stats API contract: loadPlayerStats takes a GoogleApiClient and a bool flag and returns a
 * PendingResult of Stats_LoadPlayerStatsResultObject.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
    /// https://developers.google.com/android/reference/com/google/android/gms/games/stats/Stats
    public interface Stats
    {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    } // interface Stats
}
