/*
 * Maps the Android default locale to a .NET CultureInfo and applies it as both the culture and UI
 * culture of the calling thread only. Both public methods go through ToCultureInfo, which tries
 * the full locale tag, then the bare language, then the invariant culture; GetCurrent also logs
 * the values and returns the tag.
 */
using System;
using System.Globalization;
using System.Threading;
using DraveRix.Interface;

namespace DraveRix.Droid.Services
{
    public class Localize : ILocalize
    {
        public void SetLocale()
        {
            var androidLocale = Java.Util.Locale.Default;
            var netLanguage = androidLocale.ToString().Replace("_", "-");// on Android the locale uses an underscore - but that doesn't work in .NET!
            var ci = ToCultureInfo(androidLocale, netLanguage);
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        /// <summary>
        /// Falls back in steps: "en-US" resolves directly, while a Java tag with a script such as
        /// "zh-CN-#Hans" fails and falls back to "zh"; an unknown language ends at
        /// InvariantCulture.
        /// </summary>
        private static CultureInfo ToCultureInfo(Java.Util.Locale locale, string netLanguage)
        {
            try
            {
                return new CultureInfo(netLanguage);
            }
            catch (CultureNotFoundException)
            {
                try
                {
                    return new CultureInfo(locale.Language);
                }
                catch (CultureNotFoundException)
                {
                    return CultureInfo.InvariantCulture;
                }
            }
        }

        /// <summary>
        /// Same culture change as SetLocale, but returns the hyphenated full tag even when
        /// ToCultureInfo had to fall back to a different culture.
        /// </summary>
        public string GetCurrent()
        {
            var androidLocale = Java.Util.Locale.Default;
            // Used only in the log output below.
            var netLanguage = androidLocale.Language.Replace("_", "-");

            var netLocale = androidLocale.ToString().Replace("_", "-");

            var ni = ToCultureInfo(androidLocale, netLocale);
            Thread.CurrentThread.CurrentCulture = ni;
            Thread.CurrentThread.CurrentUICulture = ni;
            Console.WriteLine("android:" + androidLocale.ToString());
            Console.WriteLine("net:" + netLanguage);
            Console.WriteLine(System.Threading.Thread.CurrentThread.CurrentCulture);
            Console.WriteLine(System.Threading.Thread.CurrentThread.CurrentUICulture);
            return netLocale;
        }
    }
}
