// Stands in for Android.Graphics.Drawables (Mono.Android): drawables keep their bitmap, bounds
// and states; drawing paints nothing on this host.
using System.Collections.Generic;
using System.IO;
using Android.Util;
using Android.Views;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        internal Rect Bounds { get; } = new Rect();

        internal virtual int IntrinsicWidth => -1;

        internal virtual int IntrinsicHeight => -1;

        public int MinimumWidth => System.Math.Max(IntrinsicWidth, 0);

        public int MinimumHeight => System.Math.Max(IntrinsicHeight, 0);

        public void SetBounds(int pLeft, int pTop, int pRight, int pBottom)
        {
            Bounds.Left = pLeft;
            Bounds.Top = pTop;
            Bounds.Right = pRight;
            Bounds.Bottom = pBottom;
        }

        public virtual void Draw(Canvas pCanvas)
        {
        }
    }

    public class BitmapDrawable : Drawable
    {
        /// <summary>
        /// A decoded bitmap is taken to be made for the screen; the target density starts at
        /// 160 dpi until SetTargetDensity, as for a BitmapDrawable made without Resources.
        /// </summary>
        private int mvTargetDensity = 160;

        public BitmapDrawable(Bitmap pBitmap)
        {
            Bitmap = pBitmap;
        }

        public BitmapDrawable(Stream pStream)
        {
            Bitmap = BitmapFactory.DecodeStream(pStream);
        }

        internal BitmapDrawable(Content.Res.Resources pResources, Stream pStream) : this(pStream)
        {
            SetTargetDensity(pResources.DisplayMetrics);
        }

        public Bitmap Bitmap { get; }

        internal override int IntrinsicWidth => Bitmap == null ? -1 : Scale(Bitmap.Width);

        internal override int IntrinsicHeight => Bitmap == null ? -1 : Scale(Bitmap.Height);

        public void SetTargetDensity(DisplayMetrics pMetrics)
        {
            mvTargetDensity = (int)pMetrics.DensityDpi;
        }

        private int Scale(int pSize)
        {
            int lvBitmapDensity = (int)Content.Res.Resources.Instance.DisplayMetrics.DensityDpi;
            // The bitmap is taken to be at the screen's density instead of its own: at 320 dpi a
            // 96 px bitmap with the default target of 160 gives (96*160+160)/320 = 48.
            return (pSize * mvTargetDensity + lvBitmapDensity / 2) / lvBitmapDensity;
        }
    }

    public class DrawableContainer : Drawable
    {
    }

    public class StateListDrawable : DrawableContainer
    {
        private readonly List<KeyValuePair<int[], Drawable>> mvStates = new List<KeyValuePair<int[], Drawable>>();

        public void AddState(int[] pStateSet, Drawable pDrawable)
        {
            if (pDrawable != null)
            {
                mvStates.Add(new KeyValuePair<int[], Drawable>(pStateSet, pDrawable));
            }
        }
    }

    public class ScaleDrawable : Drawable
    {
        /// <summary>
        /// Gravity and scales are dropped; only the wrapped drawable is kept.
        /// </summary>
        public ScaleDrawable(Drawable pDrawable, GravityFlags pGravity, float pScaleWidth, float pScaleHeight)
        {
            Drawable = pDrawable;
        }

        public Drawable Drawable { get; }
    }
}
