/*
 * A region entry: an ID and a name, both read from JSON as text.
 */
using Newtonsoft.Json;


namespace DraveRix.Models.RespModel
{
    public class UserRegionModel
    {
        [JsonProperty("id")]
        public string ID { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
