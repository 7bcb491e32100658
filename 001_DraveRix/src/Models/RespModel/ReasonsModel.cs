/*
 * One reason entry: action, message ID and reason text. It is a plain JSON shape with no response
 * base class.
 */
using Newtonsoft.Json;
using System;
using DraveRix.Extensions;

namespace DraveRix.Models.RespModel
{
    public class ReasonsModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }
        [JsonProperty("messageID")]
        public string MessageID { get; set; }
        [JsonProperty("reason")]
        public string Reason { get; set; }
    }
}
