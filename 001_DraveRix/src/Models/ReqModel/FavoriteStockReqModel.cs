using Newtonsoft.Json;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 获取关注股票列表
    /// </summary>
    public class FavoriteStockReqModel : AbsReqModel
    {
        /// <summary>
        /// 携带参数
        /// </summary>
        public string ParName { get; set; }

        /// <summary>
        /// 具体模板，可选项： 
        /// .mobile-draverix：移动端（含图表）
        /// .price-draverix：移动端（只支持价格）
        /// .PC-draverix：PC端
        /// 文件路径为：/config/mobile/{template}/chart/index.html
        /// 默认为：.mobile-draverix
        /// </summary>
        public string Template { get; set; }

        /// <summary>
        /// 类别名，如“WATCHLIST”，所有类别名为：ORDER, WATCHLIST, INDEX, ALERT, HISTORY, OTHER
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }

        public FavoriteStockReqModel()
        {
            Name = ModelName.FavoriteStockReqModel;
        }

        /// <summary>
        /// Only category, template and language are sent; ParName and UserID are not part of the
        /// query. A null Template is sent as an empty template= value rather than the documented
        /// default name.
        /// </summary>
        public override string ToString()
        {
            return "category=" + Category + "&template=" + Template + "&language=" + Language.Name;
        }
    }
}
