using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One held instrument. Numbers arrive as strings; ColorRgb and PercentValue are set on the
    /// client for the chart. ColorRgb holds three entries, red, green and blue, such as {255, 0, 0}
    /// for red.
    /// </summary>
    public class PortfolioInfoModel
    {
        /// <summary>
        /// Gets or sets the instrument I.
        /// </summary>
        /// <value>The instrument I.</value>
        [JsonProperty("instrumentID")]
        public string InstrumentID { get; set; }

        /// <summary>
        /// Gets or sets the name of the instrument short.
        /// </summary>
        /// <value>The name of the instrument short.</value>
		[JsonProperty("instrumentShortName")]
        public string InstrumentShortName { get; set; }

        /// <summary>
        /// Gets or sets the name of the instrument chinese short.
        /// </summary>
        /// <value>The name of the instrument chinese short.</value>
		[JsonProperty("instrumentChineseShortName")]
        public string InstrumentChineseShortName { get; set; }

        /// <summary>
        /// Gets or sets the type of the industrial.
        /// </summary>
        /// <value>The type of the industrial.</value>
		[JsonProperty("industrialType")]
        public string IndustrialType { get; set; }

        /// <summary>
        /// Gets or sets the industrial desc.
        /// </summary>
        /// <value>The industrial desc.</value>
		[JsonProperty("industrialDesc")]
        public string IndustrialDesc { get; set; }

        /// <summary>
        /// Gets or sets the qty.
        /// </summary>
        /// <value>The qty.</value>
		[JsonProperty("qty")]
        public string Qty { get; set; }

        /// <summary>
        /// Gets or sets the total average cost.
        /// </summary>
        /// <value>The total average cost.</value>
		[JsonProperty("totalAverageCost")]
        public string TotalAverageCost { get; set; }

        /// <summary>
        /// Gets or sets the floating PL.
        /// </summary>
        /// <value>The floating PL.</value>
		[JsonProperty("floatingPL")]
        public string FloatingPL { get; set; }

        /// <summary>
        /// Gets or sets the trading PL.
        /// </summary>
        /// <value>The trading PL.</value>
		[JsonProperty("tradingPL")]
        public string TradingPL { get; set; }

        /// <summary>
        /// Gets or sets the market value.
        /// </summary>
        /// <value>The market value.</value>
		[JsonProperty("marketValue")]
        public string MarketValue { get; set; }

        /// <summary>
        /// Gets or sets the percent.
        /// </summary>
        /// <value>The percent.</value>
		[JsonProperty("percent")]
        public string Percent { get; set; }

        /// <summary>
        /// Gets or sets the color rgb.
        /// 3 colors of RGB ,first is Red,and second is Green,and third is Blue.
        /// </summary>
        /// <value>The color rgb.</value>
        public int[] ColorRgb { get; set; }

        // PercentValue.
        public float PercentValue { get; set; }
    }
}
