using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace DraveRix.Droid.Controls
{
    /// <summary>
    /// Items of a FlingGallery, one view each. Subclasses style the view for their item kind.
    /// </summary>
    public class GalleryFlingAdapter : Java.Lang.Object
    {
        protected readonly Context mvContext;

        public GalleryFlingAdapter(Context pContext, List<FingItem> pItems)
        {
            mvContext = pContext;
            FlingItems = pItems ?? new List<FingItem>();
        }

        public List<FingItem> FlingItems { get; }

        public int Count
        {
            get { return FlingItems.Count; }
        }

        public Java.Lang.Object GetItem(int pPosition)
        {
            return pPosition >= 0 && pPosition < FlingItems.Count ? FlingItems[pPosition] : null;
        }

        /// <summary>
        /// A centred text view of the item's DisplayText in its TextColor.
        /// </summary>
        public virtual View GetView(int pPosition)
        {
            FingItem lvItem = FlingItems[pPosition];
            TextView lvView = new TextView(mvContext);
            lvView.Gravity = GravityFlags.Center;
            lvView.Text = lvItem.DisplayText;
            lvView.SetTextColor(lvItem.TextColor);
            return lvView;
        }
    }
}
