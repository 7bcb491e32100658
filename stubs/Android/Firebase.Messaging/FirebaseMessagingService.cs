// Stands in for Firebase.Messaging (Xamarin.Firebase.Messaging): the service that receives
// messages and the message with its notification part. With no Firebase project on this host,
// a message arrives only when the launcher delivers one (`push message TEXT`).
namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage pMessage)
        {
        }

        internal static void Receive(string pBody)
        {
            foreach (FirebaseMessagingService lvService in Android.App.Service.Declared<FirebaseMessagingService>("com.google.firebase.MESSAGING_EVENT"))
            {
                lvService.OnMessageReceived(new RemoteMessage(new RemoteMessage.Notification(pBody)));
            }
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
