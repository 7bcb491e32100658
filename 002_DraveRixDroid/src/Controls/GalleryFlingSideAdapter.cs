using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace DraveRix.Droid.Controls
{
    /// <summary>
    /// Buy/sell colour choices: each item shows in the colour it gives buys.
    /// </summary>
    public class GalleryFlingSideAdapter : GalleryFlingAdapter
    {
        public GalleryFlingSideAdapter(Context pContext, List<FingItem> pItems) : base(pContext, pItems)
        {
        }

        public override View GetView(int pPosition)
        {
            TextView lvView = (TextView)base.GetView(pPosition);
            FingSideItem lvItem = (FingSideItem)FlingItems[pPosition];
            lvView.SetTextColor(lvItem.IsBuyGreen ? lvItem.BuySellGreen : lvItem.BuySellRed);
            return lvView;
        }
    }
}
