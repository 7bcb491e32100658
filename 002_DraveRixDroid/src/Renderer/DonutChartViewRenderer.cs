/*
 * Shows a donut chart element through a native chart surface view. A surface is created on first
 * attach and again whenever the DataSource property changes, and each native click is passed on to
 * the element's OnTapped.
 */
using System;
using System.ComponentModel;
using Android.Content;
using DraveRix.Controls.Chart;
using DraveRix.Droid.Controls;
using DraveRix.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(DonutChartView), typeof(DonutChartViewRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class DonutChartViewRenderer : ViewRenderer<DonutChartView, DonutChartSurfaceView>
    {
        private DonutChartSurfaceView mvChartView;
        public DonutChartViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DonutChartView> e)
        {
            base.OnElementChanged(e);

            if (this.Control == null)
            {
                drawableSurfaceView();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Each DataSource change builds a new surface and hands it to SetNativeControl in
            // place of the current one, rather than updating the existing one.
            if (e.PropertyName.Equals("DataSource"))
            {
                drawableSurfaceView();
            }
        }

        private void drawableSurfaceView()
        {
            // The whole element is passed in, so the surface reads its data straight from the
            // element.
            mvChartView = new DonutChartSurfaceView(Forms.Context, Element);
            mvChartView.Click += Button_Click;
            SetNativeControl(mvChartView);
        }

        void Button_Click(object sender, EventArgs e)
        {
            this.Element.OnTapped(new EventArgs());
        }
    }
}
