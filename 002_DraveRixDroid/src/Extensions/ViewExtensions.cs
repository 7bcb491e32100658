/*
 * Renders a view into a bitmap, which can also be written to a stream as PNG. Also tests whether a
 * point falls within the view's hit rectangle.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;

namespace DraveRix.Droid.Extensions
{
    public static class ViewExtensions
    {
        public static Bitmap ToBitmap(this View view)
        {
            // The size comes from the current layout, so a view that has not been measured yet has
            // zero width and the bitmap cannot be created. ARGB_8888 uses 4 bytes per pixel, so a
            // 100×50 view needs 20,000 bytes.
            Bitmap bitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            using (Canvas canvas = new Canvas(bitmap))
            {
                view.Draw(canvas);
            }
            return bitmap;
        }

        public static async Task StreamToPng(this View view, System.IO.Stream stream)
        {
            // PNG is lossless, so the quality value of 100 has no effect on the output.
            await view.ToBitmap().CompressAsync(Bitmap.CompressFormat.Png, 100, stream);
        }

        public static bool IsHit(this View view, PointF point)
        {
            Rect rect = new Rect();
            // GetHitRect reports the view's bounds in its parent's coordinates, so the point must
            // be given in those coordinates too.
            view.GetHitRect(rect);

            Rect localRect = new Rect((int)point.X, (int)point.Y, (int)point.X, (int)point.Y);

            // The point is turned into a zero-size rectangle and intersected with the hit
            // rectangle. Intersect also overwrites rect with the intersection.
            return rect.Intersect(localRect);
        }
    }
}
