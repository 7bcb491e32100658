/*
 * Holds only UserID; with no ToString override here, the query text comes from whatever
 * AbsReqModel provides, not from this model.
 */
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 获取用户信息列表
    /// </summary>
    public class GetUserReqModel : AbsReqModel
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }

        public GetUserReqModel()
        {
            Name = ModelName.GetUserReqModel;
        }
    }
}
