// Stands in for the Google Play Games plug-in: sign-in succeeds as a local offline player, ReportScore
// keeps each leaderboard's best score in memory, ShowLeaderboardUI prints the boards.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class PlayGamesLocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName { get; private set; } = "";

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                userName = "Local Player";
                if (DebugLogEnabled) Debug.Log("PlayGames: signed in as " + userName);
                if (callback != null) callback(true);
            }
        }

        static PlayGamesPlatform instance;
        static readonly SortedDictionary<string, long> bestScores = new SortedDictionary<string, long>(StringComparer.Ordinal);

        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance => instance;

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public ILocalUser localUser => user;

        // A second call keeps the platform already made, with its signed-in user.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null) instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (instance == null) instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        // Needs a signed-in user, as the real service does; then answers true.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                if (callback != null) callback(false);
                return;
            }
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best) bestScores[board] = score;
            if (DebugLogEnabled) Debug.Log("PlayGames: ReportScore " + score + " to " + board);
            if (callback != null) callback(true);
        }

        // null shows every board.
        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (leaderboardId != null)
            {
                long best;
                Debug.Log(bestScores.TryGetValue(leaderboardId, out best)
                    ? "Leaderboard " + leaderboardId + ": best " + best
                    : "Leaderboard " + leaderboardId + ": no scores");
                return;
            }
            if (bestScores.Count == 0) Debug.Log("Leaderboard: no scores");
            foreach (KeyValuePair<string, long> kv in bestScores) Debug.Log("Leaderboard " + kv.Key + ": best " + kv.Value);
        }

        internal static void ResetState()
        {
            instance = null;
            DebugLogEnabled = false;
            bestScores.Clear();
            Social.ResetState();
        }
    }
}
