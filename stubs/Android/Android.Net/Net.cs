// Stands in for Android.Net (Mono.Android): connectivity, read from the host's network
// interfaces (the loopback counts: the app's server runs on this host), and android.net.Uri.
using System.Linq;
using System.Net.NetworkInformation;

namespace Android.Net
{
    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnectedOrConnecting => true;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>
        /// Null while no interface of the host is up, as on a phone with no network.
        /// </summary>
        public NetworkInfo ActiveNetworkInfo =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                ? new NetworkInfo()
                : null;
    }

    public abstract class Uri : Java.Lang.Object
    {
        public static Uri FromFile(Java.IO.File pFile)
        {
            return new StringUri("file://" + pFile.AbsolutePath);
        }

        public static Uri Parse(string pUriString)
        {
            return new StringUri(pUriString);
        }

        public abstract string Path { get; }

        private sealed class StringUri : Uri
        {
            private readonly string mvValue;

            internal StringUri(string pValue)
            {
                mvValue = pValue;
            }

            public override string Path => new System.Uri(mvValue, System.UriKind.RelativeOrAbsolute) is System.Uri lvUri && lvUri.IsAbsoluteUri ? lvUri.LocalPath : mvValue;

            public override string ToString()
            {
                return mvValue;
            }
        }
    }
}
