using System;
using Android.App;
using Android.Content;
using Firebase.Iid;
using DraveRix;
using DraveRix.Enums;
using DraveRix.Extensions;
using DraveRix.Interface;
using Xamarin.Forms;

namespace ai.solbezo.draverix
{
    /// <summary>
    /// Called by Firebase when the instance ID token changes. It stores the token as the FCM token
    /// and reports it to the server.
    /// </summary>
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
        void SaveAndSendRegistrationToServer(string token)
        {
            // Overwrites any Baidu type and token saved before, so the provider that registered
            // last is the one kept.
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("NotificationType", DraveRix.Enums.String.NotificationType.FCM.GetStringValue());
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("NotificationToken", token);
            App.GetInstance().SendRegistrationToServerAction?.Invoke();
        }
    }
}

namespace com.alveza.draverix
{
    /// <summary>
    /// Stores a refreshed Firebase token as the FCM token and reports it to the server.
    /// </summary>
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
        void SaveAndSendRegistrationToServer(string token)
        {
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("NotificationType", DraveRix.Enums.String.NotificationType.FCM.GetStringValue());
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("NotificationToken", token);
            // Nothing is sent when App has no action set.
            App.GetInstance().SendRegistrationToServerAction?.Invoke();
        }
    }
}
