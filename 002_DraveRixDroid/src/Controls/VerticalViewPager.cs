/*
 * Turns ViewPager's horizontal paging vertical by swapping each touch's X and Y, scaled to the
 * view's size, before ViewPager sees it.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Runtime;
using Android.Views.Animations;
using Android.Widget;
using Android.Support.V4.View;

namespace DraveRix.Droid.Controls
{
	/// <summary>
	/// Vertical view pager.
	/// </summary>
    public class VerticalViewPager : ViewPager
    {
        public VerticalViewPager(Context context) : base(context, null)
        {
  
        }

        public VerticalViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetPageTransformer(false, new DefaultTransformer());
        }

        private MotionEvent SwapTouchEvent(MotionEvent ev)
        {
            var width = Width;
            var height = Height;
            // With width 1080 and height 1920, a touch at (540, 480) becomes (270, 960); swapping
            // again restores (540, 480).
            var swappedX = (ev.GetY() / height) * width;
            var swappedY = (ev.GetX() / width) * height;

            ev.SetLocation(swappedX, swappedY);

            return ev;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            var intercept = base.OnInterceptTouchEvent(SwapTouchEvent(ev));
            // Swapping back gives children the original coordinates after the intercept check.
            SwapTouchEvent(ev);

            return intercept;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return base.OnTouchEvent(SwapTouchEvent(e));
        }
    }
}
