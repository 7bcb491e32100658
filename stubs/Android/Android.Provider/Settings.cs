// Stands in for Android.Provider (Mono.Android): the Settings class that 002 names in a
// using static, and the MediaStore intents of the camera and gallery apps.
namespace Android.Provider
{
    public sealed class Settings : Java.Lang.Object
    {
    }
}
