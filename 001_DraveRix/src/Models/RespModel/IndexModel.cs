/*
 * Holds one market index row of the quote server reply; Json.NET maps each PascalCase key onto the
 * string property of the same name, so no value is converted or checked here.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One market index of the index reply. Every value is a string as sent, like the quote fields.
    /// </summary>
    public class IndexModel
    {
        [JsonProperty("ID")]
        public string ID { get; set; }
        [JsonProperty("Symbol")]
        public string Symbol { get; set; }
        [JsonProperty("Desp")]
        public string Desp { get; set; }
        [JsonProperty("Last")]
        public string Last { get; set; }
        [JsonProperty("Open")]
        public string Open { get; set; }
        [JsonProperty("Close")]
        public string Close { get; set; }
        [JsonProperty("PrevClose")]
        public string PrevClose { get; set; }
        [JsonProperty("High")]
        public string High { get; set; }
        [JsonProperty("Low")]
        public string Low { get; set; }
        [JsonProperty("Turnover")]
        public string Turnover { get; set; }
        /// <summary>
        /// Change and PctChange are read as sent and are not computed here from Last and PrevClose.
        /// </summary>
        [JsonProperty("Change")]
        public string Change { get; set; }
        [JsonProperty("PctChange")]
        public string PctChange { get; set; }
    }
}
