/*
 * Uses the standard list view renderer and only turns off the vertical scroll bar of the native
 * list once the base renderer has created it.
 */
using Android.Content;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Widget;
using DraveRix.Droid.Controls;

[assembly: ExportRenderer(typeof(MarqueeListView), typeof(MarqueeListViewRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class MarqueeListViewRenderer : ListViewRenderer
    {
        private Android.Widget.ListView marqueeListView;
        public MarqueeListViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            // The native ListView exists only after the base call has created it.
            if (this.Control != null)
            {
                marqueeListView = this.Control;
                marqueeListView.VerticalScrollBarEnabled = false;
            }
        }
    }
}
