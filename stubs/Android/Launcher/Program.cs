// Stand-in for the phone's launcher: starts the activity that the app's manifest marks as the
// main launcher ([Activity(MainLauncher = true)]), as Android does when the app's icon is tapped,
// then runs the phone's UI thread and screen in this terminal.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using DraveRix.Host;

namespace DraveRix.Launcher
{
    static class Program
    {
        static int Main()
        {
            var lvActivity = Assembly.Load("DraveRixDroid").GetTypes()
                .FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (lvActivity == null)
            {
                Console.Error.WriteLine("DraveRixDroid has no activity with MainLauncher = true.");
                return 1;
            }
            // The screen goes to standard output; what the app itself writes (its log) to standard error.
            var lvScreen = Console.Out;
            Console.SetOut(Console.Error);
            DeviceHost.ImageNamed = p => Android.Provider.MediaStore.DeviceImagePath = p;
            Activity.StartFromLauncher(lvActivity);
            return DeviceHost.RunLoop(Console.In, lvScreen);
        }
    }
}
