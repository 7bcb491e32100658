/*
 * Draws a PieChartView's data as a filled pie on a SurfaceView through the ordinary View draw
 * pass. Each OnDraw keeps that frame's canvas, subscribes DrawPie once to the chart's OnDrawPie
 * event, and calls DrawChart. DrawPie paints the background and wedges into the kept canvas.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using DraveRix.Controls.Chart;
using Xamarin.Forms.Platform.Android;

namespace DraveRix.Droid.Controls
{
    public class PieChartSurfaceView : SurfaceView
    {
        private PieChartView mvPieChartView;
        private Canvas mvCanvas;

        public Color[] Colors { get; set; }
        private Color BgColor{ get; set; }

        private Paint mvBgPaints = new Paint();

        public PieChartSurfaceView(Context context, PieChartView chart, Color[] colors)
            : base(context)
        {
            SetWillNotDraw(false); // 我需要自己绘制哦
            Colors = colors;
            mvPieChartView = chart;
            BgColor = chart.Color.ToAndroid();
        }
        // 覆盖view的draw()方法
        protected override void OnDraw(Canvas canvas)
        {
            mvCanvas = new Canvas();
            base.OnDraw(mvCanvas);
            mvCanvas = canvas;
            // Removing before adding keeps repeated draws from stacking up duplicate handlers.
            mvPieChartView.OnDrawPie -= DrawPie;
            mvPieChartView.OnDrawPie += DrawPie;
            mvPieChartView.DrawChart();//启动绘图
        }

        private void DrawPie(object sender, PieChartView.DrawEventArgs<PieChartDrawData> e)
        {
            mvCanvas.DrawColor(BgColor);
            double mvCurveAngle = 360;//所有角度
            // Diameter is twice the smaller of X and Y, scaled by screen density; the pie's box
            // starts at the canvas origin.
            double mvDiameter = (e.Data.X > e.Data.Y ? e.Data.Y * 2 : e.Data.X * 2) * Resources.DisplayMetrics.Density;
            mvBgPaints.AntiAlias = true;
            mvBgPaints.SetStyle(Paint.Style.Fill); //设置填满  
            mvBgPaints.StrokeWidth = 0.5f;

            for (int j = 0; j < e.Data.Percentages.Length; j++)
            {
                // Each pass draws from 0 to the remaining angle and then shrinks it, so later
                // colors paint over earlier ones. Values 30 and 330 leave Colors[0] on 330–360
                // degrees. Colors needs one entry per value.
                double mvItemCurveAngle = e.Data.Percentages[j];
                mvBgPaints.Color = Colors[j];
                mvCanvas.DrawArc(new RectF(0, 0, (float)mvDiameter, (float)mvDiameter),
                    0, (float)mvCurveAngle, true, mvBgPaints);
                mvCurveAngle -= mvItemCurveAngle;
            }
        }

    }
}
