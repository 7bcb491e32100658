/*
 * Indicator contract bound to a ViewPager, optionally at a start position; it is itself a
 * page-change listener, accepts another one, and receives data-change notices.
 */
using System;
using Android.Runtime;
using Android.Support.V4.View;

namespace DraveRix.Droid.Controls
{
    public interface PageIndicator : ViewPager.IOnPageChangeListener, IJavaObject, IDisposable
    {
        void SetViewPager(ViewPager view);
        void SetViewPager(ViewPager view, int initialPosition);
        void SetCurrentItem(int item);
        void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);

        void NotifyDataSetChanged();
    }
}
