/*
 * Firebase instance-ID service that, when the token is refreshed, saves the FCM provider type and
 * new token to user storage on the main thread and triggers the app's server registration action
 * if one is set.
 */
using System;
using Android.App;
using Android.Content;
using Firebase.Iid;
using DraveRix;
using DraveRix.Enums;
using DraveRix.Extensions;
using DraveRix.Interface;
using Xamarin.Forms;

namespace com.alveza.draverix
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class CustomFirebaseIIDService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                var refreshedToken = FirebaseInstanceId.Instance.Token;
                SaveAndSendRegistrationToServer(refreshedToken);
            });
        }
        // Writes the same keys as the Baidu bind handler, overwriting whichever provider was
        // stored before.
        void SaveAndSendRegistrationToServer(string token)
        {
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("NotificationType", DraveRix.Enums.String.NotificationType.AndroidFCM.GetStringValue());
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("NotificationToken", token);
            App.GetInstance().SendRegistrationToServerAction?.Invoke();
        }
    }
}
