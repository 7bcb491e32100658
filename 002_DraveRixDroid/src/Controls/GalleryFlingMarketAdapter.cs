using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using DraveRix.Droid.Theme;
using DraveRix.Theme;

namespace DraveRix.Droid.Controls
{
    /// <summary>
    /// Markets: the market's label (DisplayText is its label id) with the market icon before it.
    /// </summary>
    public class GalleryFlingMarketAdapter : GalleryFlingAdapter
    {
        public GalleryFlingMarketAdapter(Context pContext, List<FingItem> pItems) : base(pContext, pItems)
        {
        }

        public override View GetView(int pPosition)
        {
            TextView lvView = (TextView)base.GetView(pPosition);
            // Every item must be a FingMarketItem, or the cast throws.
            FingMarketItem lvItem = (FingMarketItem)FlingItems[pPosition];
            // The base class shows DisplayText as is. Here it is replaced by the label looked up
            // with that id.
            lvView.Text = ThemeUtils.GetLabel(lvItem.DisplayText);
            Drawable lvIcon = SkinEngineManager.GetInstance().GetDrawable(lvItem.MarketIconName);
            if (lvIcon != null)
            {
                // SetCompoundDrawables draws with the drawable's bounds, so they are set to its
                // intrinsic minimum size first. Without an icon, only the text is shown.
                lvIcon.SetBounds(0, 0, lvIcon.MinimumWidth, lvIcon.MinimumHeight);
                lvView.SetCompoundDrawables(lvIcon, null, null, null);
            }
            return lvView;
        }
    }
}
