// Stands in for the android.widget layouts and widgets (Mono.Android) that 002 uses: they hold
// their children, state and settings; nothing is drawn. Toast shows its text with the next
// screen the device launcher prints to stdout.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Views.Animations;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public enum LayoutRules
    {
        AlignParentBottom = 12,
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context pContext) : base(pContext)
        {
        }

        public LinearLayout(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }

        public LinearLayout(Context pContext, IAttributeSet pAttrs, int pDefStyleAttr) : base(pContext, pAttrs, pDefStyleAttr)
        {
        }

        public LinearLayout(Context pContext, IAttributeSet pAttrs, int pDefStyleAttr, int pDefStyleRes) : base(pContext, pAttrs, pDefStyleAttr, pDefStyleRes)
        {
        }

        public Orientation Orientation { get; set; }

        internal GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags pGravity)
        {
            Gravity = pGravity;
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int pWidth, int pHeight)
        {
            return new LayoutParams(pWidth, pHeight);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int pWidth, int pHeight) : base(pWidth, pHeight)
            {
            }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context pContext) : base(pContext)
        {
        }

        public FrameLayout(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context pContext) : base(pContext)
        {
        }

        public RelativeLayout(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int pWidth, int pHeight)
        {
            return new LayoutParams(pWidth, pHeight);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            private readonly int[] mvRules = new int[22];

            public LayoutParams(int pWidth, int pHeight) : base(pWidth, pHeight)
            {
            }

            public void AddRule(LayoutRules pVerb)
            {
                mvRules[(int)pVerb] = -1;
            }
        }
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context pContext) : base(pContext)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context pContext) : base(pContext)
        {
        }

        public ScrollView(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }

        /// <summary>
        /// Jumps at once, where Android animates the scroll.
        /// </summary>
        public void SmoothScrollTo(int pX, int pY)
        {
            ScrollTo(pX, pY);
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context pContext) : base(pContext)
        {
        }

        public HorizontalScrollView(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }

        /// <summary>
        /// Jumps at once, where Android animates the scroll.
        /// </summary>
        public void SmoothScrollTo(int pX, int pY)
        {
            ScrollTo(pX, pY);
        }
    }

    public class ImageView : View
    {
        public ImageView(Context pContext) : base(pContext)
        {
        }

        public ImageView(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }

        internal Drawable Drawable { get; private set; }

        public void SetImageBitmap(Bitmap pBitmap)
        {
            Drawable = pBitmap == null ? null : new BitmapDrawable(pBitmap);
        }

        public void SetImageDrawable(Drawable pDrawable)
        {
            Drawable = pDrawable;
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context pContext, IAttributeSet pAttrs, int pDefStyleAttr) : base(pContext, pAttrs, pDefStyleAttr)
        {
        }

        /// <summary>
        /// Stores any value, where Android clamps progress to the bar's range.
        /// </summary>
        public int Progress { get; set; }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context pContext) : base(pContext)
        {
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context pContext) : base(pContext)
        {
        }

        /// <summary>
        /// The position of the row shown at (pX, pY), or -1.
        /// </summary>
        public int PointToPosition(int pX, int pY)
        {
            var lvHit = new Rect();
            for (int i = 0; i < ChildCount; i++)
            {
                View lvChild = GetChildAt(i);
                lvChild.GetHitRect(lvHit);
                if (lvChild.Visibility == ViewStates.Visible && lvHit.Left <= pX && pX < lvHit.Right && lvHit.Top <= pY && pY < lvHit.Bottom)
                {
                    // Returns the child index, where Android adds the first visible position, so
                    // the two agree only while row 0 is at the top.
                    return i;
                }
            }
            return -1;
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context pContext) : base(pContext)
        {
        }
    }

    public class ViewAnimator : FrameLayout
    {
        private int mvDisplayed;

        public ViewAnimator(Context pContext) : base(pContext)
        {
        }

        public ViewAnimator(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }

        public Animation InAnimation { get; set; }

        public Animation OutAnimation { get; set; }

        /// <summary>
        /// The child shown; setting it wraps around the ends, shows that child and hides the
        /// others, running the in and out animations.
        /// </summary>
        public int DisplayedChild
        {
            get => mvDisplayed;
            set
            {
                int lvCount = ChildCount;
                // Wraps by remainder: with 3 children, 5 gives 2 and -1 gives 2, where Android
                // wraps only to the far end and gives 0 for 5.
                int lvNew = lvCount == 0 ? 0 : ((value % lvCount) + lvCount) % lvCount;
                View lvOld = GetChildAt(mvDisplayed);
                mvDisplayed = lvNew;
                for (int i = 0; i < lvCount; i++)
                {
                    GetChildAt(i).Visibility = i == lvNew ? ViewStates.Visible : ViewStates.Gone;
                }
                if (lvOld != null && lvOld != CurrentView && OutAnimation != null)
                {
                    lvOld.StartAnimation(OutAnimation);
                }
                if (CurrentView != null && CurrentView != lvOld && InAnimation != null)
                {
                    CurrentView.StartAnimation(InAnimation);
                }
            }
        }

        public View CurrentView => GetChildAt(mvDisplayed);

        public override void AddView(View pChild, ViewGroup.LayoutParams pParams)
        {
            base.AddView(pChild, pParams);
            pChild.Visibility = ChildCount == 1 + mvDisplayed ? ViewStates.Visible : ViewStates.Gone;
        }

        public void ShowNext()
        {
            DisplayedChild = mvDisplayed + 1;
        }

        public void ShowPrevious()
        {
            DisplayedChild = mvDisplayed - 1;
        }
    }

    public class ViewFlipper : ViewAnimator
    {
        public ViewFlipper(Context pContext) : base(pContext)
        {
        }

        public ViewFlipper(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }
    }

    public class Toast : Java.Lang.Object
    {
        private readonly string mvText;

        private Toast(string pText)
        {
            mvText = pText;
        }

        public static Toast MakeText(Context pContext, string pText, ToastLength pDuration)
        {
            // The context and duration are ignored.
            return new Toast(pText);
        }

        public void Show()
        {
            DraveRix.Host.DeviceHost.ShowToast(mvText);
        }

        /// <summary>
        /// Does nothing, where Android hides a toast that is showing.
        /// </summary>
        public void Cancel()
        {
        }
    }
}
