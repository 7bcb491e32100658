using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DraveRix.Controls.Chart
{
    /// <summary>
    /// Pie chart of Values. The platform view subscribes to OnDrawPie and calls DrawChart when it
    /// draws; the chart then turns Values into slice angles and raises OnDrawPie with them.
    /// </summary>
    public class PieChartView : View
    {
        public class DrawEventArgs<T> : EventArgs
        {
            public DrawEventArgs(T pData)
            {
                Data = pData;
            }

            public T Data { get; private set; }
        }

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create("Color", typeof(Color), typeof(PieChartView), Color.Default);

        public static readonly BindableProperty ValuesProperty =
            BindableProperty.Create("Values", typeof(IEnumerable<double>), typeof(PieChartView), null);

        public event EventHandler<DrawEventArgs<PieChartDrawData>> OnDrawPie;

        /// <summary>
        /// Background colour behind the pie.
        /// </summary>
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// One value per slice, in drawing order; negative values count as zero.
        /// </summary>
        public IEnumerable<double> Values
        {
            get { return (IEnumerable<double>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        /// <summary>
        /// Each slice gets value / sum × 360 degrees, e.g. 1, 1 and 2 give 90, 90 and 180. With no
        /// values, or a zero sum, there are no slices.
        /// </summary>
        public void DrawChart()
        {
            double[] lvValues = Values == null ? new double[0] : Values.Select(v => Math.Max(v, 0)).ToArray();
            double lvSum = lvValues.Sum();
            var lvData = new PieChartDrawData
            {
                X = Width / 2,
                Y = Height / 2,
                Percentages = lvSum > 0 ? lvValues.Select(v => v / lvSum * 360).ToArray() : new double[0]
            };
            OnDrawPie?.Invoke(this, new DrawEventArgs<PieChartDrawData>(lvData));
        }
    }
}
