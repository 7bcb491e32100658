/*
 * Holds a market reply's list of index entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraveRix.Models.RespModel
{
    public class IndexRespModel : MarketRespModel
    {
        /// <summary>
        /// Filled from the JSON key "List"; stays null if the key is absent.
        /// </summary>
        [JsonProperty("List")]
        public List<IndexModel> IndexList { get; set; }
    }
}
