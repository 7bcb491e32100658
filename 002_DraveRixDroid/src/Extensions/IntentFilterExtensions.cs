/*
 * Reads the current sticky broadcast for a filter without registering any receiver.
 */
using Android.App;
using Android.Content;

namespace DraveRix.Droid.Extensions
{
    public static class IntentFilterExtensions
    {
        /// <summary>
        /// Passing a null receiver makes Android return the latest matching sticky Intent, or null,
        /// and register nothing.
        /// </summary>
        public static Intent RegisterReceiver(this IntentFilter intentFilter)
        {
            return Application.Context.RegisterReceiver(null, intentFilter);
        }
    }
}
