/*
 * Starts password recovery at V1 + "customer/forgetPassword" with the session check off. It sends
 * the request model's text and reads the reply into a ForgetPasswordRespModel.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;

using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Models;
using DraveRix.Common;

namespace DraveRix.Services
{
	public class ForgetPasswordService : AbsService
	{
		
		public ForgetPasswordService (AbsReqModel req, OnRespCallback callback) : base (req, callback)
		{

			mvCheckSession = false;

			ServiceActionName = "forgetPassword";
			mvParameter = V1 + "customer/" + ServiceActionName;
		}
			
		public override string Build ()
		{
			// No user ID appears in this path, unlike the password-change path. The path is the
			// same for every request and only the body text differs.
			return mvRequestModel.ToString();
		}

		public override async Task<AbsRespModel> Execute(){
			return await DoSendRequest (ParserMode.Json);
		}

		public override AbsRespModel Extract (MessageArgs msg)
		{
			ForgetPasswordRespModel model = new ForgetPasswordRespModel ();

			this.ExtractBy<ForgetPasswordRespModel>(msg,ref model,"");

			return model;
		}
	}
}
