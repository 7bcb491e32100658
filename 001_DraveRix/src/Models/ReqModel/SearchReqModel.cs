/*
 * Runs a keyword search with paging. Elastic and Fields are carried for JSON only, since ToString
 * writes just keywords, page, size and realm.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 搜索模型
    /// </summary>
    public class SearchReqModel : AbsReqModel
    {
        /// <summary>
        /// 要搜索的至少两个字符文字
        /// </summary>
        [JsonProperty("keywords")]
        public string Keywords { get; set; }

        /// <summary>
        /// 绑定目标数据库的key，默认是default数据库。
        /// 目前仅支持"stock"
        /// </summary>
        [JsonProperty("realm")]
        public string Realm { get; set; }

        /// <summary>
        /// 绑定的Elasticsearch设置
        /// </summary>
        [JsonProperty("elastic")]
        public string Elastic { get; set; }

        /// <summary>
        /// 绑定服务器端表单类型如node（新闻及库存），user（用户）
        /// </summary>
        [JsonProperty("fields")]
        public string Fields { get; set; }

        /// <summary>
        /// 当前页数
        /// </summary>
        [JsonProperty("page")]
        public int Page { get; set; }

        /// <summary>
        /// 每页最大查询项目数
        /// </summary>
        [JsonProperty("size")]
        public int Size { get; set; }

        public SearchReqModel()
        {
            Name = ModelName.SearchReqModel;
        }

        public override string ToString()
        {
            // Keywords go in unescaped and unchecked for length, and Page and Size are ints, so an
            // unset model yields "keywords=&page=0&size=0&realm=". Example: Keywords "hk", Page 1,
            // Size 20 and Realm "stock" give "keywords=hk&page=1&size=20&realm=stock".
            return "keywords=" + Keywords + "&page=" + Page + "&size=" + Size + "&realm=" + Realm;
        }
    }
}
