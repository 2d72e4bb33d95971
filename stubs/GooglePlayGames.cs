// Stand-in for the Google Play Games sign-in and leaderboard service (GooglePlayGames). Not the
// service: a local platform whose sign-in always succeeds, keeping reported scores and
// achievements in memory and printing them when the leaderboard or achievement UI is asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        /// <summary>Installs this platform behind UnityEngine.Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback) => Authenticate((success, error) => callback(success));

        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = true;
            callback?.Invoke(true, null);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI() =>
            Console.WriteLine("Leaderboards:" + string.Concat(scores.Select(s => " " + s.Key + " " + s.Value)));

        public void ShowAchievementsUI() =>
            Console.WriteLine("Achievements:" + string.Concat(achievements.Select(a => " " + a.Key + " " + a.Value + "%")));
    }
}
