/*
 * A ViewPager whose swiping can be switched off at runtime, and a page transformer that turns the
 * pager's horizontal paging into vertical movement.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Java.Lang;

namespace DraveRix.Droid.Controls
{
    public class CustomViewPager : ViewPager
    {
        private bool _scrollEnable = true;

        public bool ScrollEnable
        {
            get { return _scrollEnable; }
            set { _scrollEnable = value; }
        }

        public CustomViewPager(Context context) : base(context)
        {
        }

        public CustomViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // When ScrollEnable is false, both overrides return false, so the pager neither takes
            // nor handles touches.
            return _scrollEnable && base.OnTouchEvent(e);
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return _scrollEnable && base.OnInterceptTouchEvent(ev);
        }
    }

    public class DefaultTransformer : Java.Lang.Object, ViewPager.IPageTransformer
    {
        public void TransformPage(View page, float position)
        {
            // The first line cancels the pager's own horizontal offset. The second then moves the
            // page vertically: at position 1 a page sits one page height below, and at -1 one page
            // height above.
            page.TranslationX = page.Width * -position;
            float alpha = position * page.Height;
            page.TranslationY = alpha;
        }
    }
}
