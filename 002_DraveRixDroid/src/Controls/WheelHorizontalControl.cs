/*
 * Wraps a fling gallery between two skinned arrow images in a horizontal row and exposes it as a
 * value picker. Every constructor runs the same setup: it inflates the layout, finds the child
 * views, sends touches on the whole control to the gallery and registers the control as the
 * gallery's fling listener. When the gallery reports a new position through OnChanged, the control
 * raises OnValueChangedEvent with that position. Callers supply items through the Adapter property
 * and select an item either by index or by matching display value.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using DraveRix.Droid.Theme;
using DraveRix.ViewModels.Details;

namespace DraveRix.Droid.Controls
{
    public class WheelHorizontalControl : LinearLayout, View.IOnTouchListener, OnFlingChangedListener
    {
        private GalleryFlingAdapter mvBaseFlingAdapter;

        private FlingGallery mvFlingGallery;
        private ImageView mvLeftArrow;
        private ImageView mvRightArrow;

        public event EventHandler<int> OnValueChangedEvent;

        public WheelHorizontalControl(Context context)
            : base(context)
        {
            InitView(context);
        }

        public WheelHorizontalControl(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            InitView(context);
        }

        public WheelHorizontalControl(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            InitView(context);
        }

        public WheelHorizontalControl(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            InitView(context);
        }

        void InitView(Context pContext)
        {
            this.Orientation = Orientation.Horizontal;
            this.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

            View viewLayout = LayoutInflater.From(pContext).Inflate(Resource.Layout.wheel_edit_control, null);
            this.AddView(viewLayout);
            this.SetGravity(GravityFlags.CenterVertical);
            // This must run before the gallery's listener is set, because it is what assigns
            // mvFlingGallery.
            FindViewByID(viewLayout);
            this.SetOnTouchListener(this);
            mvFlingGallery.SetOnFlingChangedListener(this);
        }

        void FindViewByID(View pView)
        {
            mvFlingGallery = pView.FindViewById<FlingGallery>(Resource.Id.gl_WheelFlingGallery);
            mvLeftArrow = pView.FindViewById<ImageView>(Resource.Id.iv_left_arrow);
            mvRightArrow = pView.FindViewById<ImageView>(Resource.Id.iv_right_arrow);

            mvLeftArrow.SetBackgroundDrawable(SkinEngineManager.GetInstance().GetDrawable("arrow_left"));
            mvRightArrow.SetBackgroundDrawable(SkinEngineManager.GetInstance().GetDrawable("arrow_right"));
        }

        /// <summary>
        /// Touches anywhere on the control go to the gallery, and the gallery's return value
        /// decides whether the event is consumed.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            return mvFlingGallery.OnGalleryTouchEvent(e);
        }

        public bool ClickToMoveable { set { mvFlingGallery.ClickToMoveable = value; } }

        /// <summary>
        /// The gallery calls this through OnFlingChangedListener, and the position is passed on to
        /// subscribers unchanged.
        /// </summary>
        public void OnChanged(int pCurrentPosition)
        {
            OnValueChangedEvent?.Invoke(this, pCurrentPosition);
        }

        public void SetCurrentItem(int pPosition)
        {
            mvFlingGallery.SetCurrentItem(pPosition);
        }

        public void SetCurrentItem(HorizontalSlideItem pFlingItem)
        {
            // Nothing happens when the item, the adapter or its item list is null.
            if (pFlingItem != null && mvBaseFlingAdapter != null &&
                mvBaseFlingAdapter.FlingItems != null)
                try
                {

                    // Takes the index of the first item whose DisplayValue equals the given one,
                    // so items A, B, B with value B give 1. If nothing matches, First throws, and
                    // that or any other exception selects position 0.
                    int index = mvBaseFlingAdapter.FlingItems.Select((item, i) => new { Item = item, Index = i })
                        .First(x => x.Item.DisplayValue.Equals(pFlingItem.DisplayValue)).Index;
                    // If that index is already showing, return without setting it again.
                    if (index == this.mvFlingGallery.GetCurrentPosition())
                        return;
                    mvFlingGallery.SetCurrentItem(index);
                }
                catch (Exception)
                {
                    mvFlingGallery.SetCurrentItem(0);
                }
        }

        public FingItem GetCurrentItem()
        {
            int curPosition = this.mvFlingGallery.GetCurrentPosition();
            if (mvBaseFlingAdapter != null)
            {
                // Returns the item at the gallery's current position, cast through object to
                // FingItem; the result is null only when no adapter is set.
                return (FingItem)(object)mvBaseFlingAdapter.GetItem(curPosition);
            }
            return null;
        }

        public GalleryFlingAdapter Adapter
        {
            get
            {
                return this.mvBaseFlingAdapter;
            }
            set
            {
                // A null value only clears the stored reference, and the gallery keeps whatever
                // adapter it already had.
                this.mvBaseFlingAdapter = value;
                if (this.mvBaseFlingAdapter != null)
                {
                    this.mvFlingGallery.SetAdapter(this.mvBaseFlingAdapter);
                }
            }
        }
    }
}
