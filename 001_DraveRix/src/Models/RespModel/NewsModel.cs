using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One row of the news list. LastUpdate is read with Convert.ToDateTime, so it must be a date
    /// text such as "2024-05-02 15:59:58".
    /// </summary>
    public class NewsModel
    {
        [JsonProperty("NewsID")]
        public string NewsID { get; set; }
        [JsonProperty("Headline")]
        public string Headline { get; set; }
        [JsonProperty("Source")]
        public string Source { get; set; }
        [JsonProperty("LastUpdate")]
        public string LastUpdate { get; set; }
    }
}
