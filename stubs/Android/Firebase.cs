// Stand-in for Firebase Messaging: the service base that Firebase calls with new tokens and data messages (the host's `token` and `push` events).
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        internal RemoteMessage(IDictionary<string, string> data) => Data = data;

        public IDictionary<string, string> Data { get; }

        public string From => "stand-in";
    }
}
