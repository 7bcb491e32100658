/*
 * Loads the region list without a session check, from V1 plus "customer/regions/ds". Build appends
 * the request model as a query string. A successful Extract parses Result into RegionList and
 * saves it in RuntimeData.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Utils;

namespace DraveRix.Services
{
	public class RegionService : AbsService
	{
		public RegionService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = false;
			ServiceActionName = "customer/regions/ds";
			mvParameter = V1 + ServiceActionName;
		}

		public override string Build()
		{
			mvParameter += "?" + mvRequestModel.ToString();
			return "";
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			RegionRespModel mvRespModel = new RegionRespModel();
			ExtractBy<RegionRespModel>(msg, ref mvRespModel);
			// On failure, RegionList stays unset and RuntimeData keeps whatever regions it already
			// held.
			if(mvRespModel.IsSuccess)
			{
				mvRespModel.RegionList = ParseToList<UserRegionModel>(mvRespModel.Result);
				RuntimeData.GetInstance().SaveRegions(mvRespModel.RegionList);
			}
			return mvRespModel;
		}
	}
}
