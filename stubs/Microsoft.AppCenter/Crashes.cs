// Stand-in for Microsoft.AppCenter.Crashes.Crashes (package Microsoft.AppCenter.Crashes, not served
// here): once started, reports an unhandled exception on the standard error instead of uploading it.
using System;

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        static bool svStarted;

        internal static void Start()
        {
            if (svStarted)
            {
                return;
            }
            svStarted = true;
            AppDomain.CurrentDomain.UnhandledException += (pSender, pArgs) =>
                Console.Error.WriteLine("Crash: " + pArgs.ExceptionObject);
        }
    }
}
