/*
 * Lists the portfolios a user follows, with the session check turned on. The path is
 * "v1/portfolio/{UserID}/follows", and Build appends the request model as a query string. Extract
 * parses Result into SubscriptionList.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Utils;

namespace DraveRix.Services
{
	public class PortfolioSubscriptionService : AbsService
	{
		public PortfolioSubscriptionService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = true;
			PortfolioSubscriptionReqModel reqModel = req as PortfolioSubscriptionReqModel;
			mvParameter = "v1/portfolio/" + reqModel.UserID + "/follows";
		}

		public override string Build()
		{
			// Build changes mvParameter itself and returns empty, so it has to run once per
			// instance. A second call appends a second "?..." segment.
			mvParameter += "?" + mvRequestModel.ToString();
			return "";
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			PortfolioSubscriptionRespModel mvRespModel = new PortfolioSubscriptionRespModel();
			ExtractBy<PortfolioSubscriptionRespModel>(msg, ref mvRespModel);
			List<PortfolioSubscriptionModel> data = ParseToList<PortfolioSubscriptionModel>(mvRespModel.Result);
            mvRespModel.SubscriptionList = data;
			return mvRespModel;
		}
	}
}
