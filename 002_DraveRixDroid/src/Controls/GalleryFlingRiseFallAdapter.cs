using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace DraveRix.Droid.Controls
{
    /// <summary>
    /// Rise/fall colour choices: each item shows in the colour it gives rises.
    /// </summary>
    public class GalleryFlingRiseFallAdapter : GalleryFlingAdapter
    {
        public GalleryFlingRiseFallAdapter(Context pContext, List<FingItem> pItems) : base(pContext, pItems)
        {
        }

        public override View GetView(int pPosition)
        {
            TextView lvView = (TextView)base.GetView(pPosition);
            // Every item must be a FingRiseFallItem, or the cast throws.
            FingRiseFallItem lvItem = (FingRiseFallItem)FlingItems[pPosition];
            // This replaces the item's TextColor that the base view applied.
            lvView.SetTextColor(lvItem.IsRiseGreen ? lvItem.RiseFallGreen : lvItem.RiseFallRed);
            return lvView;
        }
    }
}
