/*
 * Requests a captcha at V1 + "user/captcha" with the session check off. It sends the request
 * model's text and reads the reply into a CaptchaRespModel.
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
	public class CaptchaServices : AbsService
	{
		
		public CaptchaServices (AbsReqModel req, OnRespCallback callback) : base (req, callback)
		{

			mvCheckSession = false;

			ServiceActionName = "captcha";
			mvParameter = V1 + "user/" + ServiceActionName;
		}
			
		public override string Build ()
		{
			return mvRequestModel.ToString();
		}

		public override async Task<AbsRespModel> Execute(){
			return await DoSendRequest (ParserMode.Json);
		}

		public override AbsRespModel Extract (MessageArgs msg)
		{
			CaptchaRespModel model = new CaptchaRespModel ();

			// This service passes an empty third argument, while the order services pass names
			// such as "cancelOrderResp".
			this.ExtractBy<CaptchaRespModel>(msg,ref model,"");

			return model;
		}
	}
}
