/*
 * Shows a marquee element through a native marquee layout. It sizes the layout from the element's
 * requested width and height, and loads items from DataSource. It also sets two delegates on the
 * element, so shared code can ask the renderer to reload or clear the layout. A generic
 * MessageArgs type wraps any value in a Java object.
 */
using System;
using System.ComponentModel;
using Android.Content;
using DraveRix.Controls;
using DraveRix.Droid.Controls;
using DraveRix.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(IndexMarqueeNewView), typeof(MarqueeViewRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class MarqueeViewRenderer : ViewRenderer<IndexMarqueeNewView, MarqueeLayoutNew>
    {
        private MarqueeLayoutNew mvMarqueeLayout;
        public MarqueeViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<IndexMarqueeNewView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null && this.Element != null)
            {
                this.Element.ClearChildrenAction = null;
                this.Element.DataSourceChanged = null;
            }
            if (this.Control == null)
            {
                mvMarqueeLayout = new MarqueeLayoutNew(Context);
                SetNativeControl(mvMarqueeLayout);
            }
            if (e.NewElement != null)
            {
                // Requests are in density-independent units. A WidthRequest of 300 at density 2
                // gives 600 pixels, and the cast drops any fraction.
                int wInPx = (int)(e.NewElement.WidthRequest * this.Resources.DisplayMetrics.Density);
                int hInPx = (int)(e.NewElement.HeightRequest * this.Resources.DisplayMetrics.Density);
                mvMarqueeLayout.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(wInPx, hInPx);
                mvMarqueeLayout.AddMarqueeItems(e.NewElement.DataSource);
                // These delegates let the element call back into this renderer without holding a
                // reference to it.
                this.Element.ClearChildrenAction = ClearChildrens;
                this.Element.DataSourceChanged = DataSourceChanged;
            }
        }

        public void DataSourceChanged()
        {
            if (mvMarqueeLayout != null)
            {
                mvMarqueeLayout.AddMarqueeItems(this.Element.DataSource);
            }
        }

        private void ClearChildrens()
        {
            if (mvMarqueeLayout != null)
            {
                mvMarqueeLayout.ClearChildrens();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Items are reloaded both on this property change and through the DataSourceChanged
            // delegate.
            if (e.PropertyName == "DataSource")
            {
                mvMarqueeLayout.AddMarqueeItems(this.Element.DataSource);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The layout is disposed only on the explicit dispose path, not from a finalizer.
            if (disposing && mvMarqueeLayout != null)
            {
                mvMarqueeLayout.Dispose();
                mvMarqueeLayout = null;
            }

            // Exceptions from the base dispose are caught and written to the console, so they do
            // not propagate to the caller.
            try
            {
                base.Dispose(disposing);
                GC.SuppressFinalize(this);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("***marquee control exception*:" + ex.ToString());
            }

        }
    }

    public class MessageArgs<T>
    {
        public MessageArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }

        /// <summary>
        /// The implicit conversion lets a MessageArgs be passed where a Java object is required.
        /// The holder wraps the whole MessageArgs, not just Value.
        /// </summary>
        public static implicit operator Java.Lang.Object(MessageArgs<T> v)
        {
            return new JavaHolder(v);
        }

        private class JavaHolder : Java.Lang.Object
        {
            public JavaHolder(object instance)
            {
                Instance = instance;
            }

            public object Instance { get; private set; }
        }
    }
}
