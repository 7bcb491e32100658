using System;
using System.Collections.Generic;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;

namespace DraveRix.Controls.Chart
{
    /// <summary>
    /// Pie or donut chart drawn by the platform renderer from the first series of DataSource,
    /// each item a slice of PercentValue in its ColorRgb, on a Color background. The renderer
    /// sizes the chart from WidthRequest and HeightRequest and reports clicks through OnTapped.
    /// </summary>
    public class DonutChartView : View
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create("Color", typeof(Color), typeof(DonutChartView), Color.Default);

        public static readonly BindableProperty IsDonutProperty =
            BindableProperty.Create("IsDonut", typeof(bool), typeof(DonutChartView), true);

        /// <summary>
        /// A new list makes the renderer rebuild the chart; changing the items inside does not.
        /// </summary>
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create("DataSource", typeof(List<List<DonutChartItemModel>>), typeof(DonutChartView), null);

        public event EventHandler OnTapEvent;

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// True cuts a hole in the middle, painted in Color.
        /// </summary>
        public bool IsDonut
        {
            get { return (bool)GetValue(IsDonutProperty); }
            set { SetValue(IsDonutProperty, value); }
        }

        public List<List<DonutChartItemModel>> DataSource
        {
            get { return (List<List<DonutChartItemModel>>)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public void OnTapped(EventArgs e)
        {
            OnTapEvent?.Invoke(this, e);
        }
    }
}
