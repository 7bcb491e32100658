/*
 * Sends a validation request for account binding. The customer id in the path comes from the
 * request model rather than from LoginManager, the request model's text is the body, and the login
 * check keeps its default of true.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Models.RespModel;
using DraveRix.Models.ReqModel;
using DraveRix.Runtime;
using DraveRix.Interface;
using Xamarin.Forms;
using DraveRix.Extensions;
using DraveRix.Enums.String;

namespace DraveRix.Services
{
    /// <summary>
	/// 綁定帳號
	/// </summary>
    public class BindingValidateService : AbsService
    {
        public BindingValidateService(AbsReqModel req, OnRespCallback callback) : base(req,callback)
        {
            // The request must be a BindingValidateReqModel; otherwise model is null and the next
            // lines throw.
            BindingValidateReqModel model = this.mvRequestModel as BindingValidateReqModel;
            this.ServiceActionName = "verifyValidate";
            // This gives for example "v1/customer/{id}/verifyValidate".
            mvParameter = "v1/customer/" + model.UserID + "/"+ this.ServiceActionName;
        }

        public override string Build()
        {
            return this.mvRequestModel.ToString();
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest();
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            // Only the reply envelope and result are mapped; no list is parsed.
            BindingValidateRespModel respModel = new BindingValidateRespModel();
            this.ExtractBy<BindingValidateRespModel>(msg, ref respModel);

            return respModel;
        }
    }
}
