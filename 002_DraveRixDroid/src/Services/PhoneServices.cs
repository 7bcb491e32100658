using Android.Content;
using Android.Net;
using DraveRix.Interface.Device;

namespace DraveRix.Droid.Services
{
    /// <summary>
    /// The phone's connectivity, from the connectivity service.
    /// </summary>
    public class PhoneServices : IPhoneService
    {
        public bool? IsNetworkAvailable
        {
            get
            {
                ConnectivityManager lvManager = Android.App.Application.Context.GetSystemService(Context.ConnectivityService) as ConnectivityManager;
                if (lvManager == null)
                {
                    // null means connectivity is unknown, which is kept apart from false.
                    return null;
                }
                NetworkInfo lvNetwork = lvManager.ActiveNetworkInfo;
                // No active network gives false, and connecting already counts as available.
                return lvNetwork != null && lvNetwork.IsConnectedOrConnecting;
            }
        }
    }
}
