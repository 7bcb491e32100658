/*
 * A Java-backed data holder for one displayed entry: its text, its value, its text colour and its
 * font size.
 */
using System;
using Android.Graphics;
using Android.Runtime;

namespace DraveRix.Droid.Controls
{
    public class FingItem : Java.Lang.Object
    {
        public string DisplayText { get; set; }
        public string DisplayValue { get; set; }
        public Color TextColor { get; set; }
        public double TextFontSize { get; set; }
    }
}
