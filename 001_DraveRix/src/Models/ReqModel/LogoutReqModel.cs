/*
 * Logout request with no fields of its own; only Name is set, and ToString is inherited.
 */
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 登出接口
    /// </summary>
    public class LogoutReqModel : AbsReqModel
    {
        public LogoutReqModel()
        {
            Name = ModelName.LogoutReqModel;
        }
    }
}
