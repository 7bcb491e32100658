/*
 * Loads the spam report options without a session check, from V1 plus "speech/spam_options/ds".
 * Build appends the request model as a query string. A successful Extract parses Result, sorts it
 * and caches it in RuntimeData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Utils;

namespace DraveRix.Services
{
	public class SpamReportOptionsService : AbsService
	{
		public SpamReportOptionsService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = false;
			ServiceActionName = "speech/spam_options/ds";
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
			SpamReportOptionsRespModel mvRespModel = new SpamReportOptionsRespModel();
			ExtractBy<SpamReportOptionsRespModel>(msg, ref mvRespModel);
			// A failed reply leaves SpamReportOptionList unset and the cached options unchanged.
			if (mvRespModel.IsSuccess)
			{
				List<SpamReportOptionsModel> data = ParseToList<SpamReportOptionsModel>(mvRespModel.Result);
				// Sorts ascending by ID, and the sorted list is what gets cached. OrderBy is
				// stable, so options with equal IDs keep the server's order.
				mvRespModel.SpamReportOptionList = data.OrderBy(s => s.ID).ToList();
				RuntimeData.GetInstance().SaveSpamReports(mvRespModel.SpamReportOptionList);
			}
			return mvRespModel;
		}
	}
}
