/*
 * Android renderer for XFListView that mirrors its scroll-bar visibility and scroll-enabled flag
 * onto the native list. OnElementChanged captures the Forms element and native control and copies
 * both flags. OnElementPropertyChanged keeps them in sync afterwards. DispatchTouchEvent checks
 * the cached flag on every touch. When scrolling is off, it swallows drag movement and only lets a
 * tap complete if it ends on the row where it started.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Widget;
using DraveRix.Enums;

[assembly: ExportRenderer(typeof(XFListView), typeof(XFListViewRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class XFListViewRenderer : ListViewRenderer
    {
        /// <summary>
        /// Cached copy of the element's ScrollEnabled; it stays false until OnElementChanged reads
        /// the real value.
        /// </summary>
        bool mScrollEnabled;
        /// <summary>
        /// Row index under the last Down event, compared on Up or Cancel. PointToPosition gives -1
        /// when the point is not over a row.
        /// </summary>
        private int mPosition;
        private XFListView sourceView;
        private Android.Widget.ListView targetView;
        public XFListViewRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null && Control != null)
            {
                sourceView = (XFListView)e.NewElement;

                this.targetView = this.Control;
                this.targetView.VerticalScrollBarEnabled = this.sourceView.ScrollBarEnabled;
                mScrollEnabled = this.sourceView.ScrollEnabled;
            }
        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == XFListView.ScrollBarEnabledProperty.PropertyName)
            {
                this.targetView.VerticalScrollBarEnabled = this.sourceView.ScrollBarEnabled;
            }
            if (e.PropertyName == XFListView.ScrollEnabledProperty.PropertyName)
            {
                mScrollEnabled = this.sourceView.ScrollEnabled;
            }
        }
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (!mScrollEnabled)
            {
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        // The Down is still passed on so the row shows its pressed state.
                        mPosition = this.targetView.PointToPosition((int)e.GetX(), (int)e.GetY());
                        return base.DispatchTouchEvent(e);

                    case MotionEventActions.Up:
                    case MotionEventActions.Cancel:
                        // Example: Down on row 3 and Up on row 3 passes through and can click. Up
                        // on row 5 takes the else branch.
                        if (this.targetView.PointToPosition((int)e.GetX(), (int)e.GetY()) == mPosition)
                        {
                            return base.DispatchTouchEvent(e);

                        }
                        else
                        {
                            // Clearing the pressed state and redrawing removes the highlight left
                            // by the Down. Returning true consumes the Up, so no item click fires.
                            this.Pressed = false;
                            this.Invalidate();
                            return true;
                        }

                    // Moves are consumed without reaching the base list, so it neither scrolls nor
                    // drags while scrolling is disabled.
                    case MotionEventActions.Move:
                        return true;

                }
            }
            return base.DispatchTouchEvent(e);
        }
    }
}
