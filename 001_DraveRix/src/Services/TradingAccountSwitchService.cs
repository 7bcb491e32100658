/*
 * Switches the active trading account by sending the request model's string to the
 * TradingAccount/switch path under the V1 prefix. It returns the reply parsed by ExtractBy into a
 * TradingAccountSwitchRespModel.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    public class TradingAccountSwitchService : AbsService
    {
        public TradingAccountSwitchService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            this.ServiceActionName = "TradingAccount";
            // Shares the TradingAccount action name with the account list service and adds /switch
            // to reach a separate endpoint.
            this.mvParameter = V1 + this.ServiceActionName + "/switch";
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
            TradingAccountSwitchRespModel resp = new TradingAccountSwitchRespModel();
            this.ExtractBy(msg, ref resp);

            return resp;
        }
    }
}
