/*
 * A display entry with added red and green colours and an IsBuyGreen flag.
 */
using Android.Graphics;

namespace DraveRix.Droid.Controls
{
    public class FingSideItem : FingItem
    {
        public bool IsBuyGreen { get; set; }
        public Color BuySellRed { get; set; }
        public Color BuySellGreen { get; set; }
    }
}
