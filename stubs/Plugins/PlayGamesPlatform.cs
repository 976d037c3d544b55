// Stands in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the player id comes from PLAYER_ID.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        // Sign-in itself goes through Social.localUser; no Play Games session is left open here.
        public bool IsAuthenticated()
        {
            return false;
        }

        public void SignOut() { }

        public string GetUserId()
        {
            string id = Environment.GetEnvironmentVariable("PLAYER_ID");
            return string.IsNullOrEmpty(id) ? "local-player" : id;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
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
