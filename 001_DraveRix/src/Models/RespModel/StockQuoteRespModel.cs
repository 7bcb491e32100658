/*
 * Quote data for one stock, read from JSON. It covers the symbol and descriptions, the nominal and
 * last prices, bid and ask lists, the day's open, high, low and previous close, and volume and
 * turnover. It also holds valuation figures, the best bid and ask, the 52-week range and the MA
 * fields. Every value is held as a string and is not parsed or checked. Callers must convert
 * values before comparing or computing with them, and must cope with blank text. Each property
 * maps to the JSON key given in its JsonProperty, and these keys start with capitals.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using DraveRix.Extensions;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Extends MarketRespModel. QuoteRespModel in turn extends this class with financial sections.
    /// </summary>
    public class StockQuoteRespModel : MarketRespModel
    {
        /// <summary>
        /// Symbol
        /// </summary>
        [JsonProperty("Symbol")]
        public string Symbol { get; set; }
        /// <summary>
        /// Description
        /// </summary>
        [JsonProperty("Desp")]
        public string Desp { get; set; }
        /// <summary>
        /// Industry
        /// </summary>
        [JsonProperty("IndustryDesp")]
        public string IndustryDesp { get; set; }
        /// <summary>
        /// Last Price
        /// </summary>
        [JsonProperty("Nominal")]
        public string Nominal { get; set; }
        /// <summary>
        /// Last maps from its own JSON key, separate from Nominal, and nothing here keeps the two
        /// in step.
        /// </summary>
        [JsonProperty("Last")]
        public string Last { get; set; }
        /// <summary>
        /// Bid List
        /// </summary>
        [JsonProperty("Bid")]
        public List<string> BidList { get; set; }
        /// <summary>
        /// Ask List
        /// </summary>
        [JsonProperty("Ask")]
        public List<string> AskList { get; set; }
        /// <summary>
        /// Open
        /// </summary>
        [JsonProperty("Open")]
        public string Open { get; set; }
        /// <summary>
        /// Prev Close
        /// </summary>
        [JsonProperty("PrevClose")]
        public string PrevClose { get; set; }
        /// <summary>
        /// High
        /// </summary>
        [JsonProperty("High")]
        public string High { get; set; }
        /// <summary>
        /// Low
        /// </summary>
        [JsonProperty("Low")]
        public string Low { get; set; }
        /// <summary>
        /// Day Volume
        /// </summary>
        [JsonProperty("Volume")]
        public string Volume { get; set; }
        /// <summary>
        /// Day Turn Over
        ///Turnover
        /// </summary>
        [JsonProperty("Turnover")]
        public string Turnover { get; set; }
        /// <summary>
        /// EPS
        /// </summary>
        [JsonProperty("EPS")]
        public string EPS { get; set; }
        /// <summary>
        /// Yield
        /// </summary>
        [JsonProperty("Yield")]
        public string Yield { get; set; }
        /// <summary>
        /// P/E Ratio
        /// </summary>
        [JsonProperty("PERatio")]
        public string PERatio { get; set; }
        /// <summary>
        /// Dividend Yield(%)
        /// </summary>
        [JsonProperty("Dividend")]
        public string Dividend { get; set; }
        /// <summary>
        /// Market Cap
        /// </summary>
        [JsonProperty("MarketCap")]
        public string MarketCap { get; set; }
        /// <summary>
        /// Lot Size
        /// </summary>
        [JsonProperty("LotSize")]
        public string LotSize { get; set; }
        /// <summary>
        /// Change
        /// </summary>
        [JsonProperty("Change")]
        public string Change { get; set; }
        /// <summary>
        /// %Change
        /// </summary>
        [JsonProperty("PctChange")]
        public string PctChange { get; set; }
        /// <summary>
        /// Suspension is kept as text exactly as sent; it is not converted to a boolean.
        /// </summary>
        [JsonProperty("Suspension")]
        public string Suspension { get; set; }
        [JsonProperty("Currency")]
        public string Currency { get; set; }
        /// <summary>
        /// The best bid and ask prices and quantities are four separate strings, independent of
        /// BidList and AskList. Nothing here checks that they agree.
        /// </summary>
        [JsonProperty("BidBestPrice")]
        public string BidBestPrice { get; set; }
        [JsonProperty("AskBestPrice")]
        public string AskBestPrice { get; set; }
        [JsonProperty("BidBestQty")]
        public string BidBestQty { get; set; }
        [JsonProperty("AskBestQty")]
        public string AskBestQty { get; set; }
        /// <summary>
        /// The property names reverse the key order: W52High maps to HW52, and W52Low maps to LW52.
        /// </summary>
        [JsonProperty("W52High")]
        public string HW52 { get; set; }
        [JsonProperty("W52Low")]
        public string LW52 { get; set; }
        /// <summary>
        /// The four MA keys map to properties with the same names, each held as a string.
        /// </summary>
        [JsonProperty("MA10")]
        public string MA10 { get; set; }
        [JsonProperty("MA20")]
        public string MA20 { get; set; }
        [JsonProperty("MA50")]
        public string MA50 { get; set; }
        [JsonProperty("MA250")]
        public string MA250 { get; set; }
    }
}
