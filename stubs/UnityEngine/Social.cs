// Stand-in for Unity's Social and UnityEngine.SocialPlatforms: the local user signs in; scores and progress are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly Dictionary<string, long> s_Scores = new Dictionary<string, long>();
        static readonly Dictionary<string, double> s_Progress = new Dictionary<string, double>();

        // Stand-in only: the last score reported to each board, and the last percent reported for each achievement.
        public static IReadOnlyDictionary<string, long> ReportedScores { get { return s_Scores; } }
        public static IReadOnlyDictionary<string, double> ReportedProgress { get { return s_Progress; } }

        public static ILocalUser localUser { get; } = new LocalUser();

        /// <summary>
        /// The callback always runs at once with true and the score is only kept in ReportedScores;
        /// Unity's Social hands it to the active social platform, which can report failure.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            s_Scores[board] = score;
            callback(true);
        }

        public static IAchievement CreateAchievement()
        {
            return new Achievement();
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social.ShowLeaderboardUI()");
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social.ShowAchievementsUI()");
        }

        class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                callback(true);
            }
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }

            public void ReportProgress(Action<bool> callback)
            {
                s_Progress[id] = percentCompleted;
                callback(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        void ReportProgress(Action<bool> callback);
    }
}
