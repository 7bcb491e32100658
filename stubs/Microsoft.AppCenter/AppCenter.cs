// Stand-in for Microsoft.AppCenter.AppCenter (package Microsoft.AppCenter, not served here): starts
// the services it is given; nothing is sent anywhere.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string pAppSecret, params Type[] pServices)
        {
            foreach (var lvService in pServices)
            {
                if (lvService == typeof(Crashes.Crashes))
                {
                    Crashes.Crashes.Start();
                }
            }
        }
    }
}
