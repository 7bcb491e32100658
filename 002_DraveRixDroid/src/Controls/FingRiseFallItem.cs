/*
 * A display entry with added red and green colours and an IsRiseGreen flag.
 */
using Android.Graphics;

namespace DraveRix.Droid.Controls
{
    public class FingRiseFallItem : FingItem
    {
        public bool IsRiseGreen { get; set; }
        public Color RiseFallRed { get; set; }
        public Color RiseFallGreen { get; set; }
    }
}
