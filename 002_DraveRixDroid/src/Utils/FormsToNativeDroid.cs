using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DraveRix.Droid.Utils
{
    public static class FormsToNativeDroid
    {
        public static ViewGroup ConvertFormsToNative(Xamarin.Forms.View view, Rectangle size)
        {
            // A renderer is made and attached only once, so repeated calls return the same native
            // view group.
            var vRenderer = Platform.GetRenderer(view);
            if (vRenderer == null)
            {
                Platform.SetRenderer(view, Platform.CreateRenderer(view));
                vRenderer = Platform.GetRenderer(view);
            }

            var viewGroup = vRenderer.ViewGroup;

            // This is an issue in Forms where size updates only propagate during the OnLayout cycle, but require a measure
            vRenderer.Tracker.UpdateLayout();

            // Layout params carry the given size so a native parent measures the view at that
            // size.
            var layoutParams = new ViewGroup.LayoutParams((int)size.Width, (int)size.Height);
            viewGroup.LayoutParameters = layoutParams;

            // Another oddity, since this isn't on some form of Layout, these have to be done manually
            view.Layout(size);
            viewGroup.Layout(0, 0, (int)view.WidthRequest, (int)view.HeightRequest);
            return viewGroup;
        }
    }

    static class MeasureSpecFactory
    {
        /// <summary>
        /// The mode sits in the high bits. Masking them off leaves the size, so a size must stay
        /// below those bits to round-trip.
        /// </summary>
        public static int GetSize(int measureSpec)
        {
            return measureSpec & (~((int)MeasureSpecMode.Exactly | (int)MeasureSpecMode.AtMost));
        }

        public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
        {
            return size + (int)mode;
        }
    }
}
