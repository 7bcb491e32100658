/*
 * Looks up one promotion by PromotionID, which serves as "id" both in JSON and in the query text;
 * a null PromotionID gives "id=".
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 查询众推赛信息接口模型
    /// </summary>
    public class QueryPromotionReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string PromotionID { get; set; }

        public QueryPromotionReqModel()
        {
            Name = ModelName.QueryPromotionReqModel;
        }

        public override string ToString()
        {
            return "id=" + PromotionID;
        }
    }
}
