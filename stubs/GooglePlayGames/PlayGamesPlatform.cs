// Stand-in for the Google Play Games plugin's PlayGamesPlatform (GooglePlayGames): sign-in goes through UnityEngine.Social.
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform s_Instance = new PlayGamesPlatform();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            return s_Instance;
        }
    }
}
