/*
 * One banner entry mapped from JSON: ID, text, title, image, flash, click URL and a display flag,
 * all strings.
 */
using System;
using DraveRix.Common;

using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class BannerModel
    {
        [JsonProperty("id")]
        public String BannerId { get; set; }
        [JsonProperty("text")]
        public String BannerText { get; set; }
        [JsonProperty("title")]
        public String BannerTitle { get; set; }
        [JsonProperty("image")]
        public String ImageUrl { get; set; }
        [JsonProperty("flash")]
        public String Flash { get; set; }
        /// <summary>
        /// ClickUrl comes from "click_url"; the Display flag after it stays the raw Y/N string and
        /// is never a bool.
        /// </summary>
        [JsonProperty("click_url")]
        public String ClickUrl { get; set; }
        /// <summary>
        /// Y/N
        /// </summary>
        [JsonProperty("display")]
        public String Display { get; set; }
    }    
}
