// Stands in for Java.Text.DecimalFormat (Mono.Android): a java.text pattern formatted with the
// matching .NET custom numeric format, rounding half-even as Java does.
using System;
using System.Globalization;

namespace Java.Text
{
    public class DecimalFormat : Java.Lang.Object
    {
        private readonly string mvPattern;

        public DecimalFormat(string pPattern)
        {
            mvPattern = pPattern;
        }

        public string Format(double pNumber)
        {
            int lvPoint = mvPattern.IndexOf('.');
            int lvDecimals = lvPoint < 0 ? 0 : mvPattern.Length - lvPoint - 1;
            double lvRounded = Math.Round(pNumber, lvDecimals, MidpointRounding.ToEven);
            return lvRounded.ToString(mvPattern, CultureInfo.InvariantCulture);
        }
    }
}
