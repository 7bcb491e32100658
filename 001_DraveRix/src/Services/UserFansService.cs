/*
 * Fetches the fans of a given user. The path with the user ID is fixed in the constructor, Build
 * adds the request as a query string, and Extract parses the Row field into FansList.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    public class UserFansService : AbsService
    {
        public UserFansService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            var reqModel = req as UserFansReqModel;
            this.ServiceActionName = "fans";
            // The user ID is read at construction, so the request must be a UserFansReqModel with
            // UserID set before the service is created.
            this.mvParameter = "v1/customer/" + reqModel.UserID + "/" + this.ServiceActionName;

        }

        /* Send:  */
        public override string Build()
        {
            this.mvParameter = this.mvParameter + "?" + this.mvRequestModel.ToString();
            return "";
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {
            var resp = new UserFansRespModel();
            this.ExtractBy(msg, ref resp);

            // Fans come from Row, whereas the follows service reads Result.
            resp.FansList = this.ParseToList<UserFanModel>(resp.Row);

            return resp;
        }
    }
}
