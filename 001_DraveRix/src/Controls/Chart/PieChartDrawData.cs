namespace DraveRix.Controls.Chart
{
    /// <summary>
    /// What PieChartView hands its renderer for one drawing: the centre (half the chart's width
    /// and height, in dips) and the sweep of each slice in degrees, in value order.
    /// </summary>
    public class PieChartDrawData
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double[] Percentages { get; set; }
    }
}
