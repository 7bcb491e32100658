/*
 * Reports speech content at "v1/speech/report", leaving the base class's session setting
 * untouched. Build returns the serialized request model, and Extract maps the reply with no extra
 * handling.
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
	public class ReportService : AbsService
	{
		public ReportService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvParameter = "v1/speech/report";
		}

		public override string Build()
		{
			return mvRequestModel.ToString();
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			ReportRespModel mvRespModel = new ReportRespModel();
			ExtractBy<ReportRespModel>(msg, ref mvRespModel);
			return mvRespModel;
		}
	}
}
