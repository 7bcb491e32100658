/*
 * Holds a single price value, as a double, for chart data.
 */
using System;

namespace DraveRix.Models
{
    public class ChartInfoModel
    {
		/// <summary>
		/// 價格
		/// </summary>
		public Double Price { get; set; }

        public ChartInfoModel()
        {
        }
    }
}
