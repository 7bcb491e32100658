/*
 * Sends an order modification for the client whose ID is filled into the path, and parses the
 * reply found under the modifyOrderResp key into a ModifyOrderRespModel with a typed reasons list.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    public class ModidfyOrderService : AbsService
    {
        public ModidfyOrderService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            this.ServiceActionName = "modify";
            // The {0} placeholder stays in mvParameter until Build replaces it with the request's
            // ClientID.
            this.mvParameter = "router/order/{0}/" + this.ServiceActionName;
        }

        /* Send:  */
        public override string Build()
        {
            var reqObj = this.mvRequestModel as ModifyOrderReqModel;
            this.mvParameter = String.Format(this.mvParameter, reqObj.ClientID);
            return reqObj.ToString();
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {
            var resp = new ModifyOrderRespModel();
            this.ExtractBy(msg, ref resp, "modifyOrderResp");
            // ReasonsObject holds the raw reasons data; ParseToList turns it into typed
            // ReasonsModel items.
            resp.ReasonsList = this.ParseToList<ReasonsModel>(resp.ReasonsObject);

            // A non-empty server error message replaces Message, so callers that show Message see
            // the error text.
            if (!string.IsNullOrEmpty(resp.ErrorMessage))
                resp.Message = resp.ErrorMessage;

            return resp;
        }

    }
}
