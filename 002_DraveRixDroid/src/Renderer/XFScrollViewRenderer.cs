/*
 * Android renderer for XFScrollView that can block touch scrolling through the element's
 * IsScrollEnabled flag. OnElementChanged subscribes to the element's PropertyChanged and caches
 * the flag, and the handler refreshes the cache when that property changes. Both touch overrides
 * read the cache, so scrolling stops as soon as the flag turns false.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Views.ViewGroup;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(XFScrollView), typeof(XFScrollViewRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class XFScrollViewRenderer : ScrollViewRenderer
    {
        /// <summary>
        /// Starts true, so touches scroll normally until an element supplies its own value.
        /// </summary>
        private bool _IsScrollEnabled = true;

        public XFScrollViewRenderer(Context context)
            : base(context)
        {

        }
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
            // Returns when the element is being replaced or removed, so only the first attachment
            // subscribes and caches the flag.
            if (e.OldElement != null || this.Element == null)
            {
                return;
            }
            if (e.OldElement != null)
            {
                e.OldElement.PropertyChanged -= OnElementPropertyChanged;
            }
            e.NewElement.PropertyChanged += OnElementPropertyChanged;
            var _mScollView = Element as XFScrollView;
            this._IsScrollEnabled = _mScollView.IsScrollEnabled;
        }
        protected void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == XFScrollView.IsScrollEnabledProperty.PropertyName)
            {
                var _mScollView = Element as XFScrollView;
                this._IsScrollEnabled = _mScollView.IsScrollEnabled;
            }
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (!_IsScrollEnabled)
            {
                // Returning false tells Android this view does not consume the gesture, so it
                // neither scrolls nor receives the rest of that gesture.
                return false;
            }
            return base.OnTouchEvent(e);
        }
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (_IsScrollEnabled)
            {
                return base.OnInterceptTouchEvent(ev);
            }
            // Not intercepting lets child views receive every touch, so a drag over the content
            // goes to the children instead of scrolling.
            return false;
        }
    }
}
