/*
 * A BitmapDrawable that counts how many displays use it and recycles its Bitmap once that count
 * falls to zero after at least one display. The theme manager builds these from theme image
 * streams and hands out new instances wrapping the cached Bitmap, so recycling through one
 * instance also recycles the pixels every copy and the cache entry share.
 */
using System.Runtime.CompilerServices;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.IO;

namespace DraveRix.Droid.Theme
{
    /// <summary>
    /// bitmap
    /// </summary>
    public class SkinnableBitmapDrawable : BitmapDrawable
    {
        private int mvDisplayResCount;
        private bool mvHasBeenDisplayed;
        public int OriginalWidth { get; set; }
        public int OriginalHeight { get; set; }

        public SkinnableBitmapDrawable(Bitmap pBitmapDrawable) : base(pBitmapDrawable)
        {
        }

        public SkinnableBitmapDrawable(Stream stream) : base(stream)
        {
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SetIsDisplayed(bool isDisplay)
        {
            // Counts are per instance: true, true, false leaves 1 and keeps the bitmap, and one
            // more false reaches 0 and recycles it.
            if (isDisplay)
            {
                mvHasBeenDisplayed = true;
                mvDisplayResCount++;
            }
            else
            {
                mvDisplayResCount--;
            }
            checkState();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void checkState()
        {
            if (this.mvDisplayResCount <= 0 && this.mvHasBeenDisplayed && this.HasValidBitmap())
            {
                this.Bitmap.Recycle();
            }
        }

        /// <summary>
        /// bitmap是否有效
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private bool HasValidBitmap()
        {
#pragma warning disable CS0618 // Type or member is obsolete
            var bitmap = this.Bitmap;
#pragma warning restore CS0618 // Type or member is obsolete

            return bitmap != null && !bitmap.IsRecycled;
        }

        public static SkinnableBitmapDrawable CreateForBitmap(Bitmap pBitmap)
        {

            return new SkinnableBitmapDrawable(pBitmap);
        }

    }
}
