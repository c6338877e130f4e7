// Stand-in for the Google Play Games plugin's types that only its pieces in src/ name (GooglePlayGames, Com.Google.*, Google.Developers): empty;
// a namespace that src/ names in a using only has no types.
namespace GooglePlayGames
{
    public interface TokenClient
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
}

namespace GooglePlayGames.BasicApi.SavedGame
{
}

namespace Google.Developers
{
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
