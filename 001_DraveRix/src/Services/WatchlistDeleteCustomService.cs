/*
 * Sends a request to delete a custom watchlist, naming it in the URL path, and parses the JSON
 * reply into WatchlistDeleteCustomRespModel.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    public class WatchlistDeleteCustomService : AbsService
    {
        public WatchlistDeleteCustomService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            this.ServiceActionName = "flag";
            // req must be a WatchlistDeleteCustomReqModel; any other type makes the as-cast yield
            // null, and the next line then throws NullReferenceException. For a watchlist named
            // Tech the path is V1 + "flag/Tech".
            var lvRequetModel = req as WatchlistDeleteCustomReqModel;
            this.mvParameter = V1 + (ServiceActionName)+"/"+lvRequetModel.WatchlistName;
        }

        public override string Build()
        {
            // Moves the request model's text into the query string after "?" and returns an empty
            // payload. Each call appends again, so call it once per instance.
            this.mvParameter = this.mvParameter+"?"+this.mvRequestModel.ToString();
            return string.Empty;
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            var lvCommand = new WatchlistDeleteCustomRespModel();
            ExtractBy<WatchlistDeleteCustomRespModel>(msg, ref lvCommand);
            return lvCommand;
        }
    }
}
