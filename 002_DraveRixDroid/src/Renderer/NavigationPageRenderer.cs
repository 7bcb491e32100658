/*
 * Replaces the navigation page renderer and calls ApplyTransparency after each element change and
 * before each child is drawn. ApplyTransparency has an empty body, so rendering is the same as the
 * base renderer.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Droid.Controls;
using DraveRix.Droid.Renderer;
using AndroidView = global::Android.Views.View;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ViewGroup = Android.Views.ViewGroup;
using TabbedPage = Xamarin.Forms.TabbedPage;

[assembly: ExportRenderer(typeof(NavigationPage), typeof(NavigationPageRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class NavigationPageRenderer : NavigationRenderer
    {

        public NavigationPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);
            ApplyTransparency();
        }

        protected override bool DrawChild(Canvas canvas, AndroidView child, long drawingTime)
        {
            // This runs on every draw of every child, so anything added to ApplyTransparency runs
            // once per child per frame.
            ApplyTransparency();
            return base.DrawChild(canvas, child, drawingTime);
        }

        private void ApplyTransparency()
        {
        }
    }
}
