/*
 * One watchlist: its ID, name, title, category, edit and delete flags and flagged stocks.
 * FavoriteStockCodes condenses the flagged stocks into a single comma-separated text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DraveRix.Models.RespModel
{
    public class WatchlistsModel
    {
        [JsonProperty("is_default")]
        public string IsDefault;
        [JsonProperty("flaggings")]
        public List<UserFavoriteStockModel> Flaggings;
        /// <summary>
        /// Cache behind FavoriteStockCodes. While it is null or blank, the next read rebuilds it
        /// from Flaggings.
        /// </summary>
        private string _favoriteStockCodes;

        [JsonProperty("fid")]
        public string Fid { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("datetime")]
        public string Datetime { get; set; }
        [JsonProperty("category")]
        public string Category { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("is_title_editable")]
        public string IsEnableEditTitle { get; set; }
        [JsonProperty("is_deletable")]
        public string IsEnableDelete { get; set; }
        public string FavoriteStockCodes
        {
            get
            {
                // The cache is rebuilt on every read while it is blank. A null or empty Flaggings
                // yields "", which is itself blank, so it is rebuilt each time. Once a non-blank
                // value is built, later changes to Flaggings do not refresh it.
                if (string.IsNullOrWhiteSpace(_favoriteStockCodes))
                {
                    var dataValues = new List<string>();
                    if (null != Flaggings && Flaggings.Count > 0)
                    {
                        foreach (var si in Flaggings)
                        {
                            // Each stock becomes "StockID:MarketCode" with both parts trimmed. A
                            // null StockID or MarketCode throws here.
                            dataValues.Add(si.StockID.Trim() + ":" + si.MarketCode.Trim());
                        }
                    }
                    // For example, stocks (" 01 ", "M1") and ("02", "M2") give "01:M1,02:M2".
                    _favoriteStockCodes = string.Join(",", dataValues.ToArray());
                }
                return _favoriteStockCodes;
            }
            set
            {
                // A set value replaces the computed one. Setting null or blank makes the next read
                // rebuild from Flaggings.
                _favoriteStockCodes = value;
            }
        }
    }
}
