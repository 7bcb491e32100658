using Android.OS;

namespace DraveRix.Droid.Renderer
{
    /// <summary>
    /// Main-thread handler that passes the messages it is given to its callback.
    /// </summary>
    public class CallbackHandler : Handler
    {
        private readonly CallbackDelegate mvCallback;

        public CallbackHandler(CallbackDelegate pCallback)
        {
            mvCallback = pCallback;
        }
    }
}
