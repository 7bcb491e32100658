/*
 * Updates a customer's details. Build puts the request's UserID into the customer path and returns
 * the request model's string as the payload, and Extract parses the reply into an
 * AmendUserRespModel.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    public class UserAmendService : AbsService
    {
        public UserAmendService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            // This action name is not part of the path; the endpoint is the bare customer
            // resource.
            this.ServiceActionName = "userinfoAment";
            this.mvParameter = "v1/customer/{0}";
        }

        /* Send:  */
        public override string Build()
        {
            var reqObj = this.mvRequestModel as AmendUserReqModel;
            // Replaces the {0} placeholder in place, so after Build the template is gone.
            this.mvParameter = String.Format(this.mvParameter, reqObj.UserID);
            return reqObj.ToString();
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {
            AmendUserRespModel resp = new AmendUserRespModel();
            this.ExtractBy(msg, ref resp);
            return resp;
        }

    }
}
