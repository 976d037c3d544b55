// Stands in for Firebase Cloud Messaging (Firebase.Messaging): a generated token, and messages that the host's push command
// (or a test) delivers.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        private static readonly string token = Guid.NewGuid().ToString("N");

        // The token is known at once: each handler gets it as it is added.
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add { value(null, new TokenReceivedEventArgs(token)); }
            remove { }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static void Subscribe(string topic) { }

        public static void Unsubscribe(string topic) { }

        // A push as the device would receive it.
        public static void Deliver(FirebaseMessage message)
        {
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
        }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; private set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; private set; }
    }

    public sealed class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
        public FirebaseNotification Notification { get; set; }
        public string RawData { get; set; }
    }

    public sealed class FirebaseNotification
    {
        public string Title { get; set; }
        public string Body { get; set; }
    }
}
