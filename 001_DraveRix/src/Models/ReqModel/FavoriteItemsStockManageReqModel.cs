/*
 * Carries a watchlist update. PathParameter and WatchlistNameAndCodes sit on the request object,
 * while the body text comes from ReqDataModel, which serializes itself, with its list of
 * FavoriteItemModel entries, to compact JSON. ToString hands back that JSON rather than a query
 * string, so ReqDataModel must be set before it is called.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 修改观察列表的模型, body: {"return": [1|0], "data": [{"name": "xxxx", "title": "yyyy", "items": "zzzz"}, ...]}
    /// </summary>
    public class FavoriteItemsStockManageReqModel : AbsReqModel
    {
        /// <summary>
        /// 路径参数
        /// </summary>
        public string PathParameter { get; set; }

        /// <summary>
        /// watchlist_name1:stock_id,stock_id;watchlist_name2:stock_id
        /// </summary>
        public string WatchlistNameAndCodes { get; set; }

        /// <summary>
        /// 提交的数据模型
        /// </summary>
        public FavoriteReqDataModel ReqDataModel { get; set; }

        public FavoriteItemsStockManageReqModel()
        {
            Name = ModelName.FavoriteItemsStockManageReqModel;
        }

        public override string ToString()
        {
            return ReqDataModel.GetJsonText();
        }
    }

    public class FavoriteReqDataModel
    {
        /// <summary>
        /// 0: 不用返回结果，更新完成后不返回数据体
        /// 1: 需要返回结果，若不设置，默认为1，即更新完成后返回数据体
        /// </summary>
        [JsonProperty("return")]
        public string IsReturnCodes { get; set; }

        /// <summary>
        /// 观察列表数据集合
        /// </summary>
        [JsonProperty("data")]
        public List<FavoriteItemModel> Datas { get; set; }

        public string GetJsonText()
        {
            var setting = new JsonSerializerSettings();
            //是否忽略空值
            setting.NullValueHandling = NullValueHandling.Ignore;
            // With NullValueHandling.Ignore, a null IsReturnCodes drops the "return" key instead
            // of writing null, and a null Datas drops "data"; Formatting.None keeps the JSON on
            // one line.
            return JsonConvert.SerializeObject(this, Formatting.None, setting);
        }
    }
}
