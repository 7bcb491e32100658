/*
 * Horizontal slide item that also carries whether rises show green, and the two colours used for
 * rises and falls.
 */
using Xamarin.Forms;

namespace DraveRix.ViewModels.Details
{
    public class RiseFallHorizontalSlideItem : HorizontalSlideItem
    {
        public bool IsRiseGreen { get; set; }
        public Color RiseFallRed { get; set; }
        public Color RiseFallGreen { get; set; }
    }
}
