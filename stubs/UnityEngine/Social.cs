// Stands in for the Unity engine's Social API: the local user signs in at once with the player id from PLAYER_ID.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        class LocalUser : ILocalUser
        {
            public string id { get; private set; } = "";
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool, string> callback)
            {
                id = Environment.GetEnvironmentVariable("PLAYER_ID");
                if (string.IsNullOrEmpty(id)) id = "local-player";
                authenticated = true;
                callback?.Invoke(true, null);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool, string> callback);
    }
}
