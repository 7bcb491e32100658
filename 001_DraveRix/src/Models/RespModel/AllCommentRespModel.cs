/*
 * Response for a comment listing. Count comes from "count", the raw "rows" value lands untyped in
 * Row, and AllCommentList has no JSON key of its own.
 */
using System;
using System.Collections.Generic;
using DraveRix.Common;

using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class AllCommentRespModel : AbsRespModel
    {
        [JsonProperty("rows")]
        public object Row;

        /// <summary>
        /// 所有評論數
        /// </summary>
        [JsonProperty("count")]
        public String Count { get; set; }

        /// <summary>
        /// 所有評論列表
        /// </summary>
        public List<AllCommentModel> AllCommentList { get; set; }

        public AllCommentRespModel()
        {
            Name = ModelName.AllCommentRespModel;
        }
    }
}
