/*
 * Measures how tall text becomes when wrapped to a given width by laying out an off-screen
 * TextView at a font size given in raw pixels and returning its measured height in pixels.
 */
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using DraveRix.Controls;

namespace DraveRix.Droid.Services
{
    public class TextMeterServices : ITextMeter
    {
        /// <summary>
        /// Cached once: after the first non-null fontName, every later non-null name returns this
        /// same typeface.
        /// </summary>
        private Typeface textTypeface;

        public double MeasureTextSize(string text, double width, double fontSize, string fontName = null)
        {
            TextView textView = new TextView(Android.App.Application.Context)
            {
                Typeface = GetTypeface(fontName)
            };
            textView.SetText(text, TextView.BufferType.Normal);
            textView.SetTextSize(ComplexUnitType.Px, (float)fontSize);
            // AtMost wraps lines at the width (200.7 is truncated to 200), and Unspecified lets
            // the height grow to fit every line.
            int widthSpec = View.MeasureSpec.MakeMeasureSpec((int)width, MeasureSpecMode.AtMost);
            int heightSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            textView.Measure(widthSpec, heightSpec);
            return textView.MeasuredHeight;
        }

        private Typeface GetTypeface(string fontName)
        {
            if (fontName == null)
            {
                return Typeface.Default;
            }

            if (textTypeface == null)
            {
                textTypeface = Typeface.Create(fontName, TypefaceStyle.Normal);
            }

            return textTypeface;
        }
    }
}
