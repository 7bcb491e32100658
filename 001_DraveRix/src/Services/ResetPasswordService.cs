/*
 * Resets a password through "v1/customer/resetPassword" with no session check. The path carries no
 * user ID, so the serialized request model returned by Build is the only per-request data. Extract
 * maps the reply plainly.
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
	public class ResetPasswordService : AbsService
	{
		public ResetPasswordService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = false;
			ServiceActionName = "resetPassword";
			mvParameter = "v1/customer/" + ServiceActionName;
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
			ResetPasswordRespModel mvRespModel = new ResetPasswordRespModel();
			ExtractBy<ResetPasswordRespModel>(msg, ref mvRespModel);
			return mvRespModel;
		}
	}
}
