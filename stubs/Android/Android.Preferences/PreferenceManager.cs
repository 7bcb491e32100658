// Stands in for Android.Preferences.PreferenceManager (Mono.Android): the app's default shared
// preferences file.
using Android.Content;

namespace Android.Preferences
{
    public sealed class PreferenceManager : Java.Lang.Object
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context pContext)
        {
            return new FileSharedPreferences(pContext.PackageName, pContext.PackageName + "_preferences");
        }
    }
}
