// Stands in for Firebase.Messaging (Xamarin.Firebase.Messaging): the service that receives
// messages and the message with its notification part. With no Firebase project on this host,
// no message arrives.
namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage pMessage)
        {
        }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        private readonly Notification mvNotification;

        public RemoteMessage(Notification pNotification)
        {
            mvNotification = pNotification;
        }

        public Notification GetNotification()
        {
            return mvNotification;
        }

        public class Notification : Java.Lang.Object
        {
            public Notification(string pBody)
            {
                Body = pBody;
            }

            public string Body { get; }
        }
    }
}
