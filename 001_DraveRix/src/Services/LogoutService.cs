/*
 * Logs the user out and, once the request completes, clears the cookie, current user and account
 * trade dictionaries held by the login manager and runtime data. Build sends no body, and Extract
 * ignores the server message and always reports success.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;

namespace DraveRix.Services
{
    public class LogoutService : AbsService
    {
        public LogoutService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            this.mvCheckSession = false;
            this.ServiceActionName = "logout";
            this.mvParameter = "v1/user/" + this.ServiceActionName;
        }

        /* Send:  */
        public override string Build()
        {
            return "";
        }

        public override async Task<AbsRespModel> Execute()
        {
            var resp = await this.DoSendRequest(ParserMode.Json);

            // Local state is cleared after the awaited send returns, whatever the response says;
            // if the send throws, these lines are not reached.
            LoginManager.GetInstance().Cookie = null;
            LoginManager.GetInstance().CurrentUser = null;
            RuntimeData.GetInstance().ClearAccountTradeDic();

            return resp;
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {
            LogoutRespModel resp = new LogoutRespModel();
            resp.Status = Enums.String.ResponseStatus.Success.GetStringValue();
            return resp;
        }

    }

}
