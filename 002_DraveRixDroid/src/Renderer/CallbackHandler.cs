using Android.OS;

namespace DraveRix.Droid.Renderer
{
    /// <summary>
    /// Main-thread handler made with a callback, which it only keeps: its callers (the marquees)
    /// send it no messages, so it handles none.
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
