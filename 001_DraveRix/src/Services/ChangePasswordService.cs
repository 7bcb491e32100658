/*
 * Changes a customer's password. The path is built once in the constructor from the user ID, Build
 * returns the request model's text, and Extract reads the reply into a ChangePasswordRespModel.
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
	public class ChangePasswordService : AbsService
    {

		public ChangePasswordService (AbsReqModel req, OnRespCallback callback)
			: base (req, callback)
        {
			// req must be a ChangePasswordReqModel. Any other type makes the as-cast give null,
			// and reading UserID then throws.
			ChangePasswordReqModel model = req as ChangePasswordReqModel;

            ServiceActionName = "changePassword";
			// For user "42" the path is V1 followed by "customer/42/changePassword".
			mvParameter = V1+"customer/"+model.UserID+"/"+ ServiceActionName;
        }

        public override string Build()
        {
			return mvRequestModel.ToString();
        }
			
		public async override Task<AbsRespModel> Execute(){
			return await DoSendRequest (ParserMode.Json);
		}

		public override AbsRespModel Extract (MessageArgs msg)
		{
			ChangePasswordRespModel model = new ChangePasswordRespModel ();

			this.ExtractBy<ChangePasswordRespModel>(msg,ref model,"");

			return model;
		}
	}
}
