/*
 * Firebase messaging service that turns each received message with a notification part into a
 * local notification, built on the main thread. Titled with the app name and opening MainActivity
 * when tapped, it follows the same steps as the Baidu receiver: a version-dependent small icon, a
 * channel on Android O and later, and a fixed id.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Firebase.Messaging;
using DraveRix.Droid;
using Xamarin.Forms;

namespace com.alveza.draverix
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class CustomFirebaseMessagingService : FirebaseMessagingService
    {
        // Matches the Baidu receiver's channel, so notifications from both providers share one
        // channel.
        private const string CHANNEL_ID = "draverix_notic_channel_id";
        private const string CHANNEL_NAME = "draverix_notic_channel_name";

        public override void OnMessageReceived(RemoteMessage message)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                // Uses the notification body only; the title comes from the app name. A data-only
                // message has no notification part and shows nothing.
                if (message.GetNotification() != null)
                {
                    SendNotification(message.GetNotification().Body);
                }
            });
        }

        void SendNotification(string messageBody)
        {
            var applicationName = MainActivity.GetApplicationName();
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            // Uses the service itself as context; the one-shot pending intent carries no message
            // data to MainActivity.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);

            int icon;
            // Lollipop and later use SmallIcon; earlier versions use the app Icon.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                icon = Resource.Drawable.SmallIcon;
            else
                icon = Resource.Drawable.Icon;

            var notificationBuilder = new Notification.Builder(this)
                .SetSmallIcon(icon)
                .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.Icon))
                .SetContentTitle(applicationName)
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // Channel setup runs on every message; re-creating an existing channel leaves it
                // unchanged.
                var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                var notificationChannel = new NotificationChannel(CHANNEL_ID, CHANNEL_NAME, NotificationImportance.Default);
                notificationChannel.EnableLights(true);
                notificationManager.CreateNotificationChannel(notificationChannel);
                notificationBuilder.SetChannelId(CHANNEL_ID);
            }

            var notificationManagerCompat = NotificationManager.FromContext(this);
            // Fixed id 0 means each new notification replaces the previous one, including one
            // posted by the Baidu receiver.
            notificationManagerCompat.Notify(0, notificationBuilder.Build());

        }
    }
}
