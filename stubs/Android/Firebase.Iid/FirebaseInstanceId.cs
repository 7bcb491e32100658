// Stands in for Firebase.Iid (Xamarin.Firebase.Iid). This host has no Firebase project (the app
// ships no google-services.json): the install has no token until the launcher delivers one
// (`push token X`), which then reaches the app's service as a token refresh.
namespace Firebase.Iid
{
    public class FirebaseInstanceIdService : Android.App.Service
    {
        public virtual void OnTokenRefresh()
        {
        }
    }

    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public string Token { get; private set; }

        internal static void Refresh(string pToken)
        {
            Instance.Token = pToken;
            foreach (FirebaseInstanceIdService lvService in Android.App.Service.Declared<FirebaseInstanceIdService>("com.google.firebase.INSTANCE_ID_EVENT"))
            {
                lvService.OnTokenRefresh();
            }
        }
    }
}
