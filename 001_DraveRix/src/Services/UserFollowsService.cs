/*
 * Fetches the users a given user follows from a path built in the constructor, with no body and no
 * query string. It parses the Result field into FollowsList.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    public class UserFollowsService : AbsService
    {
        public UserFollowsService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            var reqModel = req as UserFollowsReqModel;
            this.ServiceActionName = "follows";
            // The request must be a UserFollowsReqModel with UserID set when the service is
            // created; Build adds nothing to this path.
            this.mvParameter = "v1/customer/" + reqModel.UserID + "/" + this.ServiceActionName;
        }

        /* Send:  */
        public override string Build()
        {
            // Nothing is sent beyond the path.
            return "";
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {
            var resp = new UserFollowsRespModel();
            this.ExtractBy(msg, ref resp);

            resp.FollowsList = this.ParseToList<UserFollowModel>(resp.Result);

            return resp;
        }
    }
}
