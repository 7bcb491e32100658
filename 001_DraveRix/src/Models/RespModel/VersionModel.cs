/*
 * Describes an app release: platform, bundle, version text, download URL, size and checksum.
 */
using Newtonsoft.Json;
using System;

namespace DraveRix.Models.RespModel
{
    public class VersionModel
    {
        [JsonProperty("platform")]
        public string Platform { get; set; }
        [JsonProperty("bundle")]
        public string Bundle { get; set; }
        [JsonProperty("version")]
        public string Version { get; set; }
        /// <summary>
        /// The "build" key is the only integer here. A non-numeric build value fails
        /// deserialization, while every other field accepts any text.
        /// </summary>
        [JsonProperty("build")]
        public int VersionCode { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("size")]
        public string Size { get; set; }
        [JsonProperty("checksum")]
        public string Checksum { get; set; }
    }
}
