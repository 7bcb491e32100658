using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace DraveRix.Droid.Controls
{
    /// <summary>
    /// Plain text items in their own font size (dp; 0 keeps the default).
    /// </summary>
    public class GalleryFlingTextAdapter : GalleryFlingAdapter
    {
        public GalleryFlingTextAdapter(Context pContext, List<FingItem> pItems) : base(pContext, pItems)
        {
        }

        public override View GetView(int pPosition)
        {
            TextView lvView = (TextView)base.GetView(pPosition);
            FingItem lvItem = FlingItems[pPosition];
            // The base view sets no size, so a TextFontSize of zero or less leaves the TextView's
            // default size.
            if (lvItem.TextFontSize > 0)
            {
                // Sizes are in dp, so 16 shows 16 dp whatever the screen density.
                lvView.SetTextSize(ComplexUnitType.Dip, (float)lvItem.TextFontSize);
            }
            return lvView;
        }
    }
}
