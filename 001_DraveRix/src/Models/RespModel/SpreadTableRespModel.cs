/*
 * One spread table row: a table code, a price range and a spread, all held as text.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraveRix.Models.RespModel
{
    public class SpreadTableModel
    {
        [JsonProperty("tableCode")]
        public string TableCode { get; set; }
        [JsonProperty("fromPrice")]
        public string FromPrice { get; set; }
        [JsonProperty("toPrice")]
        public string ToPrice { get; set; }
        [JsonProperty("spread")]
        public string spread { get; set; }
    }

    public class SpreadTableRespModel : OrderRespModel
    {
        /// <summary>
        /// The JSON "spreadTableList" value is typed as object, so Json.NET keeps it as a raw
        /// token. SpreadTableList is a separate typed list with no JSON key of its own.
        /// </summary>
        [JsonProperty("spreadTableList")]
        public object SpreadTableObj { get; set; }
        public List<SpreadTableModel> SpreadTableList { get; set; }

        public SpreadTableRespModel()
        {
            Name = ModelName.SpreadTableRespModel;
        }
    }
}
