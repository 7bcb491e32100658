/*
 * Holds a current adapter position and shows only that item's view, replacing the child whenever
 * the position changes. Touches go to a GestureDetector that has the gallery itself as its
 * listener. OnFling and OnSingleTapUp turn gestures into one-step moves through MoveBy, which
 * checks the bounds, redraws and notifies the listener. SetAdapter and SetCurrentItem redraw
 * without calling the listener.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace DraveRix.Droid.Controls
{
    /// <summary>
    /// Shows one adapter item at a time. A horizontal fling moves to the next or previous item
    /// and tells the listener; with ClickToMoveable a tap on the left or right third does the
    /// same. Moves made in code are not reported.
    /// </summary>
    public class FlingGallery : FrameLayout, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Minimum horizontal fling speed in dp per second. OnFling multiplies it by the screen
        /// density, so on a density-2 screen a fling needs at least 400 pixels per second.
        /// </summary>
        private const int FLING_VELOCITY_DP = 200;

        private readonly GestureDetector mvGestureDetector;
        private GalleryFlingAdapter mvAdapter;
        private OnFlingChangedListener mvListener;
        /// <summary>
        /// Index into the adapter. It is 0 after SetAdapter even when the adapter is empty, which
        /// is why ShowCurrent checks Count first.
        /// </summary>
        private int mvCurrentPosition;

        public FlingGallery(Context pContext) : base(pContext)
        {
            mvGestureDetector = new GestureDetector(pContext, this);
        }

        public FlingGallery(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
            mvGestureDetector = new GestureDetector(pContext, this);
        }

        public bool ClickToMoveable { get; set; }

        public void SetOnFlingChangedListener(OnFlingChangedListener pListener)
        {
            mvListener = pListener;
        }

        public void SetAdapter(GalleryFlingAdapter pAdapter)
        {
            mvAdapter = pAdapter;
            mvCurrentPosition = 0;
            ShowCurrent();
        }

        public int GetCurrentPosition()
        {
            return mvCurrentPosition;
        }

        /// <summary>
        /// Positions outside the items are clamped to the nearest one.
        /// </summary>
        public void SetCurrentItem(int pPosition)
        {
            if (mvAdapter == null || mvAdapter.Count == 0)
            {
                return;
            }
            // Example: with 5 items, -3 becomes 0 and 9 becomes 4.
            mvCurrentPosition = Math.Max(0, Math.Min(pPosition, mvAdapter.Count - 1));
            ShowCurrent();
        }

        public bool OnGalleryTouchEvent(MotionEvent pEvent)
        {
            return mvGestureDetector.OnTouchEvent(pEvent);
        }

        public override bool OnTouchEvent(MotionEvent pEvent)
        {
            return OnGalleryTouchEvent(pEvent);
        }

        private void ShowCurrent()
        {
            // The old view is removed first, so after each call the current item's view is the
            // only child.
            RemoveAllViews();
            if (mvAdapter != null && mvAdapter.Count > 0)
            {
                AddView(mvAdapter.GetView(mvCurrentPosition), new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
            }
        }

        private bool MoveBy(int pStep)
        {
            if (mvAdapter == null)
            {
                return false;
            }
            int lvNew = mvCurrentPosition + pStep;
            if (lvNew < 0 || lvNew >= mvAdapter.Count)
            {
                return false;
            }
            mvCurrentPosition = lvNew;
            ShowCurrent();
            // The listener hears the new index only after the view has been replaced. A move past
            // either end returns false and makes no call.
            mvListener?.OnChanged(mvCurrentPosition);
            return true;
        }

        public bool OnDown(MotionEvent pE)
        {
            // OnTouchEvent returns the detector's result, so returning true here claims the down
            // event and keeps the rest of the gesture coming to this view.
            return true;
        }

        public bool OnFling(MotionEvent pE1, MotionEvent pE2, float pVelocityX, float pVelocityY)
        {
            // Slow flings and mostly vertical ones are left unhandled, so a vertical swipe does
            // not change the item.
            if (Math.Abs(pVelocityX) < FLING_VELOCITY_DP * Resources.DisplayMetrics.Density || Math.Abs(pVelocityX) < Math.Abs(pVelocityY))
            {
                return false;
            }
            // A fling to the left brings in the next item, as the items lie left to right.
            return MoveBy(pVelocityX < 0 ? 1 : -1);
        }

        public void OnLongPress(MotionEvent pE)
        {
        }

        public bool OnScroll(MotionEvent pE1, MotionEvent pE2, float pDistanceX, float pDistanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent pE)
        {
        }

        public bool OnSingleTapUp(MotionEvent pE)
        {
            if (!ClickToMoveable || Width <= 0)
            {
                return false;
            }
            // Example: with width 300, a tap with x below 100 goes back, x above 200 goes forward,
            // and a tap in the middle third does nothing.
            if (pE.GetX() < Width / 3f)
            {
                return MoveBy(-1);
            }
            return pE.GetX() > Width * 2 / 3f && MoveBy(1);
        }
    }
}
