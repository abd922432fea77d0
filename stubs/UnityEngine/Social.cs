// Stands in for Unity's Social API over the sign-in service: a local player, reports kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Unity's Social has no such lists, platformName or Reset. Here every report is only
        /// appended to these lists, and its callback gets true at once.
        /// </summary>
        public static readonly List<(string leaderboardId, long score)> reportedScores = new List<(string, long)>();
        public static readonly List<(string achievementId, double progress)> reportedProgress = new List<(string, double)>();

        internal static string platformName = "Local";

        private static readonly LocalPlayer player = new LocalPlayer();

        public static ILocalUser localUser
        {
            get { return player; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            reportedScores.Add((board, score));
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reportedProgress.Add((achievementID, progress));
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI()
        {
            var kept = new List<string>();
            foreach (var report in reportedProgress)
                kept.Add(report.achievementId + " " + report.progress + "%");
            Console.WriteLine(platformName + " achievements: " + (kept.Count == 0 ? "none" : string.Join(", ", kept)));
        }

        public static void ShowLeaderboardUI()
        {
            var kept = new List<string>();
            foreach (var report in reportedScores)
                kept.Add(report.leaderboardId + " " + report.score);
            Console.WriteLine(platformName + " leaderboards: " + (kept.Count == 0 ? "none" : string.Join(", ", kept)));
        }

        public static void Reset()
        {
            player.signedIn = false;
            platformName = "Local";
            reportedScores.Clear();
            reportedProgress.Clear();
        }

        private class LocalPlayer : ILocalUser
        {
            public bool signedIn;

            public bool authenticated
            {
                get { return signedIn; }
            }

            public void Authenticate(Action<bool> callback)
            {
                signedIn = true;
                callback?.Invoke(true);
            }
        }
    }
}
