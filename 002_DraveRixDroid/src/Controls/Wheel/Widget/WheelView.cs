using System;
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;
using DraveRix.Droid.Controls.Wheel.Widget.Adapters;

namespace DraveRix.Droid.Controls.Wheel.Widget
{
    /// <summary>
    /// Vertical wheel of the adapter's items with the current item in the middle. Dragging scrolls
    /// it an item per item height; a tap on an item is reported to the clicking listeners, or to
    /// SelectItemClickingListener when it is the current item.
    /// </summary>
    public class WheelView : View
    {
        private const int DEFAULT_ITEM_HEIGHT_DP = 40;
        private const int TOUCH_SLOP_DP = 8;

        private WheelViewAdapter mvViewAdapter;
        private int mvCurrentItem;
        private readonly List<IOnWheelChangedListener> mvChangingListeners = new List<IOnWheelChangedListener>();
        private readonly List<IOnWheelClickedListener> mvClickingListeners = new List<IOnWheelClickedListener>();
        private readonly List<IOnWheelScrollListener> mvScrollingListeners = new List<IOnWheelScrollListener>();
        private readonly DataSetObserver mvDataObserver;
        private View mvItemSample;
        private float mvTouchStartY;
        private int mvTouchStartItem;
        private bool mvIsScrolling;

        public WheelView(Context pContext) : base(pContext)
        {
            mvDataObserver = new WheelDataObserver(this);
        }

        public WheelView(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
            mvDataObserver = new WheelDataObserver(this);
        }

        /// <summary>
        /// Told about a tap on the item that is already current.
        /// </summary>
        public IOnWheelClickedListener SelectItemClickingListener { get; set; }

        public WheelViewAdapter ViewAdapter
        {
            get { return mvViewAdapter; }
            set
            {
                // The observer moves from the old adapter to the new one, so changes in a replaced
                // adapter no longer redraw this wheel.
                mvViewAdapter?.UnregisterDataSetObserver(mvDataObserver);
                mvViewAdapter = value;
                mvViewAdapter?.RegisterDataSetObserver(mvDataObserver);
                // The cached sample came from the old adapter, so it is dropped.
                InvalidateWheel(true);
            }
        }

        /// <summary>
        /// Setting it clamps the index to the items and tells the changing listeners when it moves.
        /// </summary>
        public int CurrentItem
        {
            get { return mvCurrentItem; }
            set
            {
                // With no adapter or no items, setting does nothing and the index keeps its value.
                int lvCount = mvViewAdapter == null ? 0 : mvViewAdapter.GetItemsCount();
                if (lvCount == 0)
                {
                    return;
                }
                // With 5 items, -2 becomes 0 and 7 becomes 4. Listeners hear only real changes.
                int lvNew = Math.Max(0, Math.Min(value, lvCount - 1));
                if (lvNew == mvCurrentItem)
                {
                    return;
                }
                int lvOld = mvCurrentItem;
                mvCurrentItem = lvNew;
                // Listeners are iterated over a copy, so a listener may add listeners during the
                // callback without breaking the loop.
                foreach (IOnWheelChangedListener lvListener in mvChangingListeners.ToArray())
                {
                    lvListener.OnChanged(this, lvOld, lvNew);
                }
                Invalidate();
            }
        }

        public void AddChangingListener(IOnWheelChangedListener pListener)
        {
            mvChangingListeners.Add(pListener);
        }

        public void AddClickingListener(IOnWheelClickedListener pListener)
        {
            mvClickingListeners.Add(pListener);
        }

        public void AddScrollingListener(IOnWheelScrollListener pListener)
        {
            mvScrollingListeners.Add(pListener);
        }

        /// <summary>
        /// pClearCaches drops the item view kept for measuring, so the next one comes from the
        /// adapter again.
        /// </summary>
        public void InvalidateWheel(bool pClearCaches)
        {
            if (pClearCaches)
            {
                mvItemSample = null;
            }
            int lvCount = mvViewAdapter == null ? 0 : mvViewAdapter.GetItemsCount();
            // With no items (an adapter being swapped) the current item is kept for the next ones.
            if (lvCount > 0 && mvCurrentItem >= lvCount)
            {
                // Shrinking the list clamps the current item directly, so changing listeners are
                // not told.
                mvCurrentItem = Math.Max(0, lvCount - 1);
            }
            Invalidate();
        }

        private int ItemHeight
        {
            get
            {
                // The sample is taken from the current item on first use and reused until
                // InvalidateWheel(true). Before layout, Width is 0, so the measured height can
                // fall back to the default.
                if (mvItemSample == null && mvViewAdapter != null && mvViewAdapter.GetItemsCount() > 0)
                {
                    mvItemSample = mvViewAdapter.GetItem(mvCurrentItem, null, null);
                    mvItemSample?.Measure(MeasureSpec.MakeMeasureSpec(Width, MeasureSpecMode.AtMost), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                }
                int lvHeight = mvItemSample == null ? 0 : mvItemSample.MeasuredHeight;
                // At density 3 the fallback is 40 dp = 120 px. It is also used when the sample
                // measures 0.
                return lvHeight > 0 ? lvHeight : (int)(DEFAULT_ITEM_HEIGHT_DP * Resources.DisplayMetrics.Density);
            }
        }

        public override bool OnTouchEvent(MotionEvent pEvent)
        {
            if (mvViewAdapter == null || mvViewAdapter.GetItemsCount() == 0)
            {
                return false;
            }
            int lvItemHeight = ItemHeight;
            switch (pEvent.Action & MotionEventActions.Mask)
            {
                case MotionEventActions.Down:
                    mvTouchStartY = pEvent.GetY();
                    mvTouchStartItem = mvCurrentItem;
                    mvIsScrolling = false;
                    break;
                case MotionEventActions.Move:
                    // The delta is measured from where the touch started, not from the last move.
                    // Starting at item 10 with an item height of 40, dragging up 104 px gives
                    // round(-2.6) = -3, so item 13. Dragging down lowers the index.
                    float lvDelta = pEvent.GetY() - mvTouchStartY;
                    // Movement within the slop (8 dp, so 24 px at density 3) is not a scroll, so
                    // the touch can still end as a tap.
                    if (!mvIsScrolling && Math.Abs(lvDelta) > TOUCH_SLOP_DP * Resources.DisplayMetrics.Density)
                    {
                        mvIsScrolling = true;
                        foreach (IOnWheelScrollListener lvListener in mvScrollingListeners.ToArray())
                        {
                            lvListener.OnScrollingStarted(this);
                        }
                    }
                    if (mvIsScrolling)
                    {
                        CurrentItem = mvTouchStartItem - (int)Math.Round(lvDelta / lvItemHeight);
                    }
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    if (mvIsScrolling)
                    {
                        mvIsScrolling = false;
                        foreach (IOnWheelScrollListener lvListener in mvScrollingListeners.ToArray())
                        {
                            lvListener.OnScrollingFinished(this);
                        }
                    }
                    else if (pEvent.Action == MotionEventActions.Up)
                    {
                        // The current item sits in the middle; others follow an item height apart.
                        int lvItem = mvCurrentItem + (int)Math.Round((pEvent.GetY() - Height / 2f) / lvItemHeight);
                        // Only an Up that did not scroll counts as a tap. Cancel never does. With
                        // a height of 400 and an item height of 40, a tap at y 290 gives
                        // round(2.25) = 2, so current + 2. Taps beyond the items are ignored.
                        if (lvItem >= 0 && lvItem < mvViewAdapter.GetItemsCount())
                        {
                            OnItemTapped(lvItem);
                        }
                    }
                    break;
            }
            // Returning true for every action keeps Move and Up coming after Down.
            return true;
        }

        private void OnItemTapped(int pItem)
        {
            // A tap on the current item goes only to SelectItemClickingListener, and the clicking
            // listeners never hear it.
            if (pItem == mvCurrentItem)
            {
                SelectItemClickingListener?.OnItemClicked(this, pItem);
                return;
            }
            foreach (IOnWheelClickedListener lvListener in mvClickingListeners.ToArray())
            {
                lvListener.OnItemClicked(this, pItem);
            }
        }

        private class WheelDataObserver : DataSetObserver
        {
            private readonly WheelView mvWheel;

            public WheelDataObserver(WheelView pWheel)
            {
                mvWheel = pWheel;
            }

            public override void OnChanged()
            {
                // A data change keeps the measured sample, while invalidation rebuilds it from the
                // adapter.
                mvWheel.InvalidateWheel(false);
            }

            public override void OnInvalidated()
            {
                mvWheel.InvalidateWheel(true);
            }
        }
    }
}
