/*
 * Extension methods that register and unregister a broadcast receiver through the application
 * context rather than a caller's own context.
 */
using Android.App;
using Android.Content;

namespace DraveRix.Droid.Extensions
{
    public static class BroadcastReceiverExtensions
    {
        /// <summary>
        /// Returns whatever Context.RegisterReceiver returns: the current sticky broadcast that
        /// matches the filter, or null when there is none.
        /// </summary>
        public static Intent RegisterReceiver(this BroadcastReceiver receiver, IntentFilter intentFilter)
        {
            return Application.Context.RegisterReceiver(receiver, intentFilter);
        }

        /// <summary>
        /// Uses the same Application.Context as RegisterReceiver; Android requires unregistering
        /// through the context that registered the receiver.
        /// </summary>
        public static void UnregisterReceiver(this BroadcastReceiver receiver)
        {
            Application.Context.UnregisterReceiver(receiver);
        }
    }
}
