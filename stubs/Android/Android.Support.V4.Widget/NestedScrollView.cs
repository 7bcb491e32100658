// Stands in for Android.Support.V4.Widget.NestedScrollView (support library), the base of
// Xamarin.Forms' ScrollViewRenderer.
using Android.Content;
using Android.Widget;

namespace Android.Support.V4.Widget
{
    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context pContext) : base(pContext)
        {
        }
    }
}
