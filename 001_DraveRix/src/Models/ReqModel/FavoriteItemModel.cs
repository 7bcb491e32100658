using Newtonsoft.Json;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 观察列表对象数据模型
    /// </summary>
    public class FavoriteItemModel
    {
        /// <summary>
        /// 名称标识
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// 具体存储的股票代码列表, 代码以“,”分隔, 如“00001.HK,02010.HK”
        /// </summary>
        [JsonProperty("items")]
        public string StockCodes { get; set; }
    }
}
