using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Base of the quote server replies (quote, quotes, chart, index). These replies carry no
    /// envelope; errorCode and errorMessage map onto the base ErrorCode and ErrorMessage.
    /// </summary>
    public class MarketRespModel : AbsRespModel
    {
        /// <summary>
        /// Time of the quote data as sent, for example "2024-05-02 15:59:58".
        /// </summary>
        [JsonProperty("UpdateTime")]
        public string UpdateTime { get; set; }

        /// <summary>
        /// The text shown after the "updated" label; an empty string when no time was sent.
        /// </summary>
        public string GetTimeText()
        {
            return UpdateTime ?? string.Empty;
        }
    }
}
