/*
 * Sends a single IDs string as the query text "ids=…"; the value is passed through unchanged, so a
 * null IDs gives just "ids=".
 */
using Newtonsoft.Json;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    public class FavoriteStockManageReqModel : AbsReqModel
    {
        /// <summary>
        /// 删除部分股票的ID，ids,idss,idsss
        /// </summary>
        [JsonProperty("ids")]
        public string IDs { get; set; }

        public FavoriteStockManageReqModel()
        {
            Name = ModelName.FavoriteStockManageReqModel;
        }

        public override string ToString()
        {
            return "ids=" + IDs;
        }
    }
}
