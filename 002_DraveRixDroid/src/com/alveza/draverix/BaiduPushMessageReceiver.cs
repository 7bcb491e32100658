/*
 * Receives Baidu push callbacks and acts on two of them, each on the Xamarin.Forms main thread. A
 * successful bind stores the provider type and channel id as the notification token and asks the
 * app to send its registration to the server. A failed bind shows a toast. Pass-through messages
 * become a local notification that opens MainActivity, and the other callbacks do nothing.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Com.Baidu.Android.Pushservice;
using DraveRix;
using DraveRix.Droid;
using DraveRix.Enums;
using DraveRix.Extensions;
using DraveRix.Interface;
using Xamarin.Forms;
using static Android.Provider.Settings;

namespace com.alveza.draverix
{
    public class BaiduPushMessageReceiver : Com.Baidu.Android.Pushservice.PushMessageReceiver
    {
        /// <summary>
        /// The Firebase messaging service uses the same channel id and name, so both providers post
        /// into one channel.
        /// </summary>
        private const string CHANNEL_ID = "draverix_notic_channel_id";
        private const string CHANNEL_NAME = "draverix_notic_channel_name";

        public override void OnBind(Context context, int errorCode, string appid, string userId, string channelId, string requestId)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                // Error code 0 counts as success; any other value only shows a toast with the code
                // and saves nothing.
                if (errorCode == 0)
                {
                    DependencyService.Get<ICrossPlatformServices>().SaveUserShared("NotificationType", DraveRix.Enums.String.NotificationType.AndroidBaidu.GetStringValue());
                    // The Firebase token service writes these same two keys, so whichever provider
                    // stored last decides the saved type and token.
                    DependencyService.Get<ICrossPlatformServices>().SaveUserShared("NotificationToken", channelId);
                    App.GetInstance().SendRegistrationToServerAction?.Invoke();
                }
                else
                {
                    string strMsg = "BaiduPush OnBind is error. errorCode =" + errorCode;
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(strMsg);
                }
            });
        }

        /// <summary>
        /// Left empty: arrivals, clicks, tag results and unbind trigger no app action.
        /// </summary>
        public override void OnNotificationArrived(Context context, string title, string description, string customContentString)
        {
        }

        public override void OnMessage(Context context, string message, string customContentString)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                // The custom content string is not used; only the message text becomes the
                // notification body.
                SendNotification(context, message);
            });
        }

        public override void OnDelTags(Context context, int errorCode, IList<string> successTags, IList<string> failTags, string requestId)
        {
        }

        public override void OnListTags(Context context, int errorCode, IList<string> tags, string requestId)
        {
        }

        public override void OnNotificationClicked(Context p0context, string title, string description, string customContentString)
        {
        }

        public override void OnSetTags(Context context, int errorCode, IList<string> successTags, IList<string> failTags, string requestId)
        {
        }

        public override void OnUnbind(Context context, int errorCode, string requestId)
        {
        }


        void SendNotification(Context context, string messageBody)
        {
            var applicationName = MainActivity.GetApplicationName();
            var intent = new Intent(context, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            // ClearTop clears activities above an existing MainActivity in the task; OneShot makes
            // the pending intent usable once, and no message data reaches the activity.
            var pendingIntent = PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.OneShot);

            int icon;
            // From Lollipop on the SmallIcon drawable is used; older versions fall back to the app
            // Icon, which is also the large icon.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                icon = Resource.Drawable.SmallIcon;
            else 
                icon = Resource.Drawable.Icon;

            var notificationBuilder = new Notification.Builder(context)
                .SetSmallIcon(icon)
                .SetLargeIcon(BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.Icon))
                .SetContentTitle(applicationName)
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);

            // From Android O a notification needs a channel; re-creating an existing channel
            // leaves it unchanged, so this runs on every message.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                var notificationChannel = new NotificationChannel(CHANNEL_ID, CHANNEL_NAME, NotificationImportance.Default);
                notificationChannel.EnableLights(true);
                notificationManager.CreateNotificationChannel(notificationChannel);
                notificationBuilder.SetChannelId(CHANNEL_ID);
            }

            var notificationManagerCompat = NotificationManager.FromContext(context);
            // Every notification uses id 0, so a new message replaces the one still shown instead
            // of adding another.
            notificationManagerCompat.Notify(0, notificationBuilder.Build());
            
        }
    }
}
