using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Spam report options model.
    /// </summary>
    public class SpamReportOptionsModel
    {
        /// <summary>
        /// SpamReport OptionID.
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Spam Report Option Name.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
