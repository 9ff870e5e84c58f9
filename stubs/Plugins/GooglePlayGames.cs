// Stands in for the Google Play Games plug-in: sign-in succeeds as a local offline player, ReportScore keeps
// each leaderboard's best score in memory and answers true, ShowLeaderboardUI prints the boards.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName { get; private set; } = string.Empty;
            public void Authenticate(Action<bool> callback)
            {
                (authenticated, userName) = (true, "Local Player");
                if (DebugLogEnabled) Debug.Log("PlayGames: signed in as " + userName);
                callback?.Invoke(true);
            }
        }

        static readonly SortedDictionary<string, long> s_Best = new SortedDictionary<string, long>(StringComparer.Ordinal);
        readonly LocalPlayer m_User = new LocalPlayer();

        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }
        public ILocalUser localUser => m_User;

        /// <summary>
        /// The configuration is ignored in this stub. The real plug-in keeps it for the client it
        /// builds.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => Instance ??= new PlayGamesPlatform();
        public static PlayGamesPlatform Activate()
        {
            Instance ??= new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        // Needs a signed-in player, as the service does.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (m_User.authenticated && (!s_Best.TryGetValue(board, out long best) || score > best)) s_Best[board] = score;
            if (m_User.authenticated && DebugLogEnabled) Debug.Log("PlayGames: ReportScore " + score + " to " + board);
            callback?.Invoke(m_User.authenticated);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (s_Best.Count == 0) Debug.Log("Leaderboard: no scores");
            foreach (KeyValuePair<string, long> board in s_Best)
                if (leaderboardId == null || leaderboardId == board.Key) Debug.Log("Leaderboard " + board.Key + ": best " + board.Value);
        }

        internal static void Forget()
        {
            Instance = null;
            DebugLogEnabled = false;
            s_Best.Clear();
        }
    }
}
