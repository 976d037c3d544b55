// Stands in for TwitterKit for Unity (TwitterKit.Unity): nobody is signed in and a log-in fails.
using System;

namespace TwitterKit.Unity
{
    public class Twitter
    {
        public static TwitterSession Session { get { return null; } }

        public static void AwakeInit() { }

        public static void Init() { }

        public static void LogIn(Action<TwitterSession> successCallback, Action<ApiError> failureCallback)
        {
            failureCallback(new ApiError { message = "Twitter log-in is not available" });
        }
    }

    public class TwitterSession
    {
        public TwitterAuthToken authToken;
    }

    public class TwitterAuthToken
    {
        public string token;
        public string secret;
    }

    public class ApiError
    {
        public string message;
    }
}
