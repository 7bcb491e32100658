/*
 * Lists the trading accounts. The constructor builds the path from the V1 prefix and
 * TradingAccount, Build appends the request as a query string and sends no body, and Extract
 * parses the Result field into AccountList.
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
    public class TradingAccountService : AbsService
    {
        public TradingAccountService(AbsReqModel req, OnRespCallback callback)
            : base(req, callback)
        {
            this.ServiceActionName = "TradingAccount";
            this.mvParameter = V1 + this.ServiceActionName;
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
            TradingAccountRespModel resp = new TradingAccountRespModel();
            this.ExtractBy(msg, ref resp);
            //解析列表
            var list = this.ParseToList<TradingAccountModel>(resp.Result);

            resp.AccountList = list;
            return resp;
        }

    }
}
