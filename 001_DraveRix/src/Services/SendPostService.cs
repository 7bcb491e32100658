/*
 * Creates a post at "v1/content/" using the serialized request model that Build returns. The
 * session setting stays at the base default, and Extract maps the reply plainly.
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
	public class SendPostService : AbsService
	{
		public SendPostService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvParameter = "v1/content/";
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
			SendPostRespModel mvRespModel = new SendPostRespModel();
			ExtractBy<SendPostRespModel>(msg, ref mvRespModel);
			return mvRespModel;
		}
	}
}
