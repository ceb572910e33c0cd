// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) as the game's sign-in,
// leaderboard and achievements use it: a plain sign-in stand-in, no platform is reached. Signing in gives a
// local player; the best reported score of each leaderboard and each achievement's progress are kept for the
// run and read back (the local player is the only one, ranked 1); the platform's own screens are only logged.
// Unity is not available here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string userName { get; } string id { get; } }
    public interface ILocalUser : IUserProfile { bool authenticated { get; } void Authenticate(Action<bool> callback); }
    public interface IScore { string userID { get; } long value { get; } int rank { get; } }
    public interface IAchievement { string id { get; } double percentCompleted { get; } }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public string userName { get { return "LocalPlayer"; } }
            public string id { get { return "local"; } }
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        }
        class Score : IScore { public string userID { get; set; } public long value { get; set; } public int rank { get; set; } }
        class Achievement : IAchievement { public string id { get; set; } public double percentCompleted { get; set; } }

        static readonly LocalUser user = new LocalUser();
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();
        static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static ILocalUser localUser { get { return user; } }
        internal static void Reset() { user.authenticated = false; best.Clear(); progress.Clear(); }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long old;
            if (user.authenticated) best[board] = best.TryGetValue(board, out old) ? Math.Max(old, score) : score;
            callback(user.authenticated);
        }

        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            long value;
            callback(best.TryGetValue(board, out value) ? new IScore[] { new Score { userID = user.id, value = value, rank = 1 } } : new IScore[0]);
        }

        public static void ReportProgress(string id, double percent, Action<bool> callback)
        {
            if (user.authenticated) progress[id] = percent;
            callback(user.authenticated);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(progress.Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray());
        }

        public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard screen"); }
        public static void ShowAchievementsUI() { Debug.Log("Social: achievements screen"); }
    }
}
