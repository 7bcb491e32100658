/*
 * Asks the server for a binding verification code at "v1/customer/{UserID}/verifyActivate". Build
 * returns the serialized request model, and Extract maps the reply with no extra handling.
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
	public class ObtainBindingVerifyCodeService : AbsService
	{
		public ObtainBindingVerifyCodeService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			// Reads mvRequestModel instead of req. base(req, callback) runs before this body, so
			// the field already holds whatever the base constructor assigned.
			ObtainBindingVerifyCodeReqModel reqModel = mvRequestModel as ObtainBindingVerifyCodeReqModel;
			ServiceActionName = "verifyActivate";
			mvParameter = "v1/customer/" + reqModel.UserID + "/" + ServiceActionName;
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
			ObtainBindingVerifyCodeRespModel mvRespModel = new ObtainBindingVerifyCodeRespModel();
			ExtractBy<ObtainBindingVerifyCodeRespModel>(msg, ref mvRespModel);
			return mvRespModel;
		}
	}
}
