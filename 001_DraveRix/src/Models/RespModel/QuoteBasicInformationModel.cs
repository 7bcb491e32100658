using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// QuoteBasicInformationModel.
    /// </summary>
    public class QuoteBasicInformationModel
    {
        /// <summary>
        /// Listing Date.
        /// </summary>
        [JsonProperty("ListingDate")]
        public string ListingDate { get; set; }

        /// <summary>
        /// Short Sell Flag.
        /// </summary>
        [JsonProperty("ShortSellFlag")]
        public string ShortSellFlag { get; set; }

        /// <summary>
        /// ISIN Code.
        /// </summary>
        [JsonProperty("ISINCode")]
        public string ISINCode { get; set; }

        /// <summary>
        /// Sector.
        /// </summary>
        [JsonProperty("Sector")]
        public string Sector { get; set; }

        /// <summary>
        /// Year End Date.
        /// </summary>
        [JsonProperty("YearEndDate")]
        public string YearEndDate { get; set; }

        /// <summary>
        /// Year End Text.
        /// </summary>
        [JsonProperty("YearEndText")]
        public string YearEndText { get; set; }

        /// <summary>
        /// Statement Type.
        /// </summary>
        [JsonProperty("StatementType")]
        public string StatementType { get; set; }
        
        /// <summary>
        /// Data Unit Used.
        /// </summary>
        [JsonProperty("DataUnitUsed")]
        public string DataUnitUsed { get; set; }

        /// <summary>
        /// Report Announced Date.
        /// </summary>
        [JsonProperty("ReportAnnouncedDate")]
        public string ReportAnnouncedDate { get; set; }

        /// <summary>
        /// Earn Per Share.
        /// </summary>
        [JsonProperty("EarnPerShare")]
        public string EarnPerShare { get; set; }

        /// <summary>
        /// Divident Per Share.
        /// </summary>
        [JsonProperty("DividendPerShare")]
        public string DividendPerShare { get; set; }

        /// <summary>
        /// Net Asset Value.
        /// </summary>
        [JsonProperty("NetAssetValue")]
        public string NetAssetValue { get; set; }
    }
}
