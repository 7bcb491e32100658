/*
 * One message entry with type and action strings, time, target ID and display text, user UUID,
 * nickname and message text. The "msg" key fills MessageDisplay.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class CommentLikeMessagesModel
    {
        [JsonProperty("type")]
        public string MessageType { get; set; }

        [JsonProperty("action")]
        public string ActionType { get; set; }

        [JsonProperty("datetime")]
        public string Datetime { get; set; }

        [JsonProperty("target_id")]
        public string TargetId { get; set; }

        [JsonProperty("target_display")]
        public string TargetDisplay { get; set; }

        [JsonProperty("uuid")]
        public string UuId { get; set; }

        [JsonProperty("nick")]
        public string Nick { get; set; }

        [JsonProperty("msg")]
        public string MessageDisplay { get; set; }

    }
}
