using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One trading message; Datetime is epoch milliseconds as a string.
    /// </summary>
    public class MessagesModel
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("datetime")]
        public string Datetime { get; set; }
    }
}
