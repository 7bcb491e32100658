/*
 * Sends a request to add a custom watchlist entry as JSON and parses the reply into
 * WatchlistAddCustomRespModel.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    public class WatchlistAddCustomService : AbsService
    {
        public WatchlistAddCustomService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            // The request path is the V1 prefix followed by "flag", and Build returns the request
            // model's text as the payload.
            this.ServiceActionName = "flag";
            this.mvParameter = V1 + (ServiceActionName);
        }

        public override string Build()
        {
            return this.mvRequestModel.ToString();
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            var lvCommand = new WatchlistAddCustomRespModel();
            ExtractBy<WatchlistAddCustomRespModel>(msg, ref lvCommand);
            return lvCommand;
        }
    }
}
