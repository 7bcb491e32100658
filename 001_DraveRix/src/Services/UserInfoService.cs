/*
 * Fetches a customer's profile, choosing the endpoint by whether the requested user is the
 * logged-in one. It parses the reply into a GetUserRespModel with no further processing.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;

namespace DraveRix.Services
{
    public class UserInfoService : AbsService
    {
        public UserInfoService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            var reqModel = req as GetUserReqModel;
            this.ServiceActionName = "userinfo";
            this.mvParameter = "v1/customer/" + reqModel.UserID;

            // 如果查询的不是当前用户信息,那么无需checkSession
            if (!LoginManager.GetInstance().UserID.Equals(reqModel.UserID))
            {
                // For another user the path becomes v1/customer/{id}/info and is sent with the
                // session check off. For the current user it stays v1/customer/{id} and keeps the
                // base class's session setting. The comparison is ordinal, so IDs that differ only
                // in case count as another user.
                this.mvCheckSession = false;
                this.mvParameter += "/info";
            }

        }

        /* Send:  */
        public override string Build()
        {
            // No body or query; the user ID is already in the path.
            return "";
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {

            GetUserRespModel resp = new GetUserRespModel();
            this.ExtractBy(msg, ref resp);
            return resp;
        }

    }
}
