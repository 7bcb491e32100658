/*
 * Draws a pie chart, or a donut when IsDonut is set, for a DonutChartView onto a SurfaceView from
 * OnDraw. Only the first series of the data source is used. Its PercentValue entries are scaled to
 * add up to 360 degrees and drawn as wedges from 0 degrees, each in its item's ColorRgb. Sizes
 * come from the chart's WidthRequest and HeightRequest multiplied by App.AppDensity. For a donut,
 * a disc in the background colour is painted over the centre.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Xamarin.Forms.Platform.Android;
using DraveRix.Controls.Chart;
using DraveRix.ViewModels.Details;

namespace DraveRix.Droid.Controls
{
    public class DonutChartSurfaceView : SurfaceView
    {
        private Canvas mvCanvas;
        private DonutChartView mvDountChartView;
        private Color BgColor { get; set; }

        public DonutChartSurfaceView(Context context, DonutChartView chart) : base(context)
        {
            // SurfaceView skips OnDraw by default, so drawing has to be turned back on for the
            // chart to appear.
            SetWillNotDraw(false);
            mvDountChartView = chart;
            BgColor = chart.Color.ToAndroid();
        }
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            mvCanvas = canvas;
            DrawDountChart();
        }
        private void DrawDountChart()
        {
            double lvWidth = mvDountChartView.WidthRequest;
            double lvHeight = mvDountChartView.HeightRequest;
            // The radius is half the smaller side, so the chart fits a non-square box.
            float lvRadius = (float)(lvWidth > lvHeight ? lvHeight / 2 : lvWidth / 2);
            float[] lvValues = null;
            int[][] lvRgb = null;
            if (mvDountChartView.DataSource != null)
            {
                var lvSeriesCollection = mvDountChartView.DataSource.ElementAt(0);
                lvValues = new float[lvSeriesCollection.Count()];
                lvRgb = new int[lvSeriesCollection.Count()][];
                for (int i = 0; i < lvSeriesCollection.Count(); i++)
                {
                    // Each ColorRgb needs at least three entries, read below as red, green and
                    // blue.
                    lvValues[i] = (lvSeriesCollection.ElementAt(i) as DonutChartItemModel).PercentValue;
                    lvRgb[i] = (lvSeriesCollection.ElementAt(i) as DonutChartItemModel).ColorRgb;
                }
            }
            // With no data source, nothing is drawn, not even the background colour.
            if (lvValues == null)
            {
                return;
            }
            var sumValue = lvValues.Sum();
            // Example: values 20, 30 and 50 add up to 100, so the ratio is 3.6 and the sweeps
            // become 72, 108 and 180 degrees.
            var raitio = 360 / sumValue;

            for (int i = 0; i < lvValues.Length; i++)
            {
                lvValues[i] = lvValues[i] * raitio;
            }
            var lvCenterX = (float)(lvWidth / 2) * App.AppDensity;
            var lvCenterY = (float)(lvHeight / 2) * App.AppDensity;
            lvRadius = lvRadius * App.AppDensity;
            mvCanvas.DrawColor(BgColor);
            float lvLeftTopX = lvCenterX - lvRadius;
            float lvLeftTopY = lvCenterY - lvRadius
                ;
            float lvRightBottomX = lvCenterX + lvRadius;
            float lvRightBottomY = lvCenterY + lvRadius;
            var lvOvalF = new RectF(lvLeftTopX, lvLeftTopY, lvRightBottomX, lvRightBottomY);
            Paint lvPaint = new Paint();
            lvPaint.AntiAlias = true;

            // This radius is already in pixels and is used only for the donut hole.
            lvRadius = (float)Math.Floor(lvRadius);
            float lvStart = 0;
            for (int i = 0; i < lvValues.Length; i++)
            {
                lvPaint.SetARGB(255, lvRgb[i][0], lvRgb[i][1], lvRgb[i][2]);
                // Passing true for useCenter closes each arc into a wedge. Each wedge starts where
                // the previous one ended.
                mvCanvas.DrawArc(lvOvalF, lvStart, lvValues[i], true, lvPaint);
                lvStart = lvStart + lvValues[i];
            }

            if (mvDountChartView.IsDonut)
            {
                lvPaint.Color = BgColor;
                // The hole has 65% of the outer radius and is painted in the background colour
                // over the wedges.
                mvCanvas.DrawCircle(lvCenterX, lvCenterY, (float)(lvRadius * 0.65), lvPaint);
            }
        }
    }
}
