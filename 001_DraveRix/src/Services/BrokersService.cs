/*
 * Requests the broker list for one customer. The constructor stores a path template, and Build
 * fills in the user ID and appends the request model as a query string. Execute sends it, and
 * Extract turns the JSON Result into BrokerList.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Utils;

namespace DraveRix.Services
{
	public class BrokersService : AbsService
	{
		public BrokersService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			ServiceActionName = "brokers";
			mvParameter = "v1/customer/{0}/brokers";
		}

		public override string Build()
		{
			BrokersReqModel reqModel = mvRequestModel as BrokersReqModel;
			// Formats the template in place, so UserID 42 gives "v1/customer/42/brokers". A second
			// Build call finds no placeholder left but still appends another query.
			mvParameter = string.Format(mvParameter, reqModel.UserID);

			mvParameter += "?" + reqModel.ToString();

			return string.Empty;
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			BrokersRespModel mvRespModel = new BrokersRespModel();
			ExtractBy<BrokersRespModel>(msg, ref mvRespModel);
			mvRespModel.BrokerList = ParseToList<BrokerRespModel>(mvRespModel.Result);
			return mvRespModel;
		}
	}
}
