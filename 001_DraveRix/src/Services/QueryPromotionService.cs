/*
 * Queries a customer's promotion agreement. The path puts PromotionID in the customer slot, and
 * Build adds nothing. On success, Extract saves the result to shared user settings under
 * "IsAgreePrompt".
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Utils;
using Xamarin.Forms;

namespace DraveRix.Services
{
	public class QueryPromotionService : AbsService
	{
		public QueryPromotionService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			QueryPromotionReqModel reqModel = req as QueryPromotionReqModel;
			mvCheckSession = true;
			ServiceActionName = "agreement";
			// PromotionID 5 gives "v1/customer/5/agreement".
			mvParameter = "v1/customer/" + reqModel.PromotionID + "/" + ServiceActionName;
		}

		public override string Build()
		{
			return "";
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			QueryPromotionRespModel mvRespModel = new QueryPromotionRespModel();
			ExtractBy<QueryPromotionRespModel>(msg, ref mvRespModel);
			// Only a successful reply is saved, so a failure leaves any earlier stored value in
			// place. Result is stored as its ToString text.
			if (mvRespModel.IsSuccess)
            {
                ICrossPlatformServices crossPlatformService = DependencyService.Get<ICrossPlatformServices>();
                crossPlatformService.SaveUserShared("IsAgreePrompt", mvRespModel.Result.ToString());
			}
			return mvRespModel;
		}
	}
}
