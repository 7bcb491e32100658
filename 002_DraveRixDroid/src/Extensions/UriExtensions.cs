/*
 * Converts between System.Uri and Android.Net.Uri by round-tripping through their string forms.
 */
using Android.Net;

namespace DraveRix.Droid.Extensions
{
    public static class UriExtensions
    {
        /// <summary>
        /// AbsoluteUri throws for a relative System.Uri, so only absolute URIs convert.
        /// </summary>
        public static Uri ToAndroidUri(this System.Uri uri)
        {
            return Uri.Parse(uri.AbsoluteUri);
        }

        public static System.Uri ToSystemUri(this Uri uri)
        {
            // The System.Uri constructor expects an absolute string and throws UriFormatException
            // for a relative Android Uri.
            return new System.Uri(uri.ToString());
        }
    }
}
