// Stands in for Java.Util.Locale (Mono.Android): the device locale, taken from the host culture.
using System.Globalization;

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        private readonly CultureInfo mvCulture;

        private Locale(CultureInfo pCulture)
        {
            mvCulture = pCulture;
        }

        /// <summary>
        /// A phone always has a locale; a host without one (the invariant culture) reads as en_US.
        /// </summary>
        public static Locale Default
        {
            get
            {
                CultureInfo lvCulture = CultureInfo.CurrentUICulture;
                return new Locale(string.IsNullOrEmpty(lvCulture.Name) ? new CultureInfo("en-US") : lvCulture);
            }
        }

        public string Language => mvCulture.TwoLetterISOLanguageName;

        public override string ToString()
        {
            return mvCulture.Name.Replace('-', '_');
        }
    }
}
