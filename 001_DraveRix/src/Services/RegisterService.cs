/*
 * Sends a registration request with the session check off, using the request model's string as the
 * payload. It parses the reply into a RegisterRespModel through ExtractBy with no further
 * processing.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    public class RegisterService : AbsService
    {
        public RegisterService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            this.mvCheckSession = false;
            this.ServiceActionName = "register";
            this.mvParameter = "v1/user/" + this.ServiceActionName;
        }

        /* Send:  */
        public override string Build()
        {
            return this.mvRequestModel.ToString();
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {
            RegisterRespModel resp = new RegisterRespModel();
            // Nothing is cached here, unlike login; the caller gets the parsed response as it is.
            this.ExtractBy(msg, ref resp);
            return resp;
        }
    }

}
