/*
 * Launcher activity that starts MainActivity as soon as it is created and then finishes itself, so
 * with NoHistory set the splash never stays on the back stack.
 */
using Android.App;
using Android.OS;
using Android.Util;
using Android.Content;
using System.Threading.Tasks;

namespace DraveRix.Droid
{
    [Activity(Label = "DraveRix", MainLauncher = true, Icon = "@drawable/icon", Theme = "@style/Theme.Splash", NoHistory = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class SplashScreenActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(new Intent(this, typeof(MainActivity)));
            // Finishing right after queuing MainActivity means pressing back from MainActivity
            // does not return to this screen.
            Finish();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Empty override swallows the back button while the splash is showing.
        /// </summary>
        public override void OnBackPressed() { }

        //Simulates background work that happens behind the splash screen
        async void SimulateStartup()
        {
            await Task.Delay(8000); // Simulate a bit of startup work.

            StartActivity(new Intent(Application.Context, typeof(MainActivity)));
        }
    }
}
