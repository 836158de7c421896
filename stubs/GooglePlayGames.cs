// Stand-in for the Google Play Games sign-in service: Activate makes it Social's platform, the user
// is signed in at once, and what is reported is kept and listed by its two screens. Below it, the
// Com.Google.Android.Gms types that only the interfaces in gpgscommon.cs name: empty.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, long> best = new Dictionary<string, long>();
        readonly SortedSet<string> unlocked = new SortedSet<string>();

        public static PlayGamesPlatform Activate()
        {
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("[play games] signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.TryGetValue(board, out long kept) || score > kept) best[board] = score;
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            unlocked.Add(achievementID);
            callback(true);
        }

        public void ShowAchievementsUI() => Console.WriteLine("[play games] achievements: " + string.Join(", ", unlocked));
        public void ShowLeaderboardUI() => Console.WriteLine("[play games] leaderboards: " + string.Join(", ", best.Select(p => p.Key + " " + p.Value)));
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
