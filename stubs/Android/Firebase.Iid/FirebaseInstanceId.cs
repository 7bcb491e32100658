// Stands in for Firebase.Iid (Xamarin.Firebase.Iid). This host has no Firebase project (the app
// ships no google-services.json), so the instance is never registered: its token stays null and
// no refresh is ever delivered.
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

        public string Token => null;
    }
}
