/*
 * Banner list response. The raw "rows" value arrives untyped in Row, "count" arrives as a string,
 * and BannerList carries no JSON key.
 */
using System;
using System.Collections.Generic;
using DraveRix.Common;

using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class BannerRespModel : AbsRespModel
    {
        [JsonProperty("rows")]
        public object Row;

        [JsonProperty("count")]
        public String Count { get; set; }

        public List<BannerModel> BannerList { get; set; }

        public BannerRespModel()
        {
            Name = ModelName.BannerRespModel;
        }
    }
}
