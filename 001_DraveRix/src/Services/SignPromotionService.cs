/*
 * Signs a promotion agreement at "v1/customer/sign", with the session check turned on. The path
 * carries no user ID, Build returns the serialized request model, and Extract maps the reply with
 * no extra handling.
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
	public class SignPromotionService : AbsService
	{
		public SignPromotionService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = true;
			mvParameter = "v1/customer/sign";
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
			SignPromotionRespModel mvRespModel = new SignPromotionRespModel();
			ExtractBy<SignPromotionRespModel>(msg, ref mvRespModel);
			return mvRespModel;
		}
	}
}
