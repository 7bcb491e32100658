/*
 * Clips a box view's drawing to a rounded rectangle. OnElementChanged converts the element's
 * corner radius from density-independent units to pixels, OnSizeChanged builds a rounded-rectangle
 * path from the view bounds and that radius, and Draw clips the base drawing to that path. Draw
 * only clips once a size change has built the path.
 */
using System.ComponentModel;
using Android.Content;
using Android.Util;
using DraveRix.Droid.Renderer;
using Xamarin.Forms;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;
using DraveRix.Controls;

[assembly: ExportRenderer(typeof(CircleBoxView), typeof(CircleBoxViewRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class CircleBoxViewRenderer : BoxRenderer
    {
        float _cornerRadius;
        RectF _bounds;
        Path _path;

        public CircleBoxViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            if (this.Element == null)
            {
                return;
            }

            // ApplyDimension with Dip multiplies by the screen density, so a CornerRadius of 10 on
            // a density-3 screen becomes 30 pixels.
            this._cornerRadius = (float)TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)((CircleBoxView)this.Element).CornerRadius, Context.Resources.DisplayMetrics);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == BoxView.ColorProperty.PropertyName)
            {
                this._cornerRadius = (float)TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)((CircleBoxView)this.Element).CornerRadius, Context.Resources.DisplayMetrics);
            }
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            if (w != oldw || h != oldh)
            {
                this._bounds = new RectF(0, 0, w, h);

            }
            // The path is rebuilt on every size callback from the stored bounds and the radius
            // current at that moment.
            _path = new Path();
            _path.Reset();
            _path.AddRoundRect(_bounds, _cornerRadius, _cornerRadius, Path.Direction.Cw);
            _path.Close();
        }

        public override void Draw(Canvas canvas)
        {
            // Before the first OnSizeChanged there is no path, so the box is drawn unclipped.
            if (this._path != null)
            {
                // Save and Restore stop the clip from affecting anything drawn later on the same
                // canvas.
                canvas.Save();
                canvas.ClipPath(this._path);
                base.Draw(canvas);
                canvas.Restore();
                return;
            }
            base.Draw(canvas);
        }
    }
}
