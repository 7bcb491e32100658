/*
 * Binds an account for the logged-in customer. The path is built at construction from
 * LoginManager's user id, and the request model's text is sent as the body; Extract only maps the
 * reply envelope into a BindingAccountRespModel.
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
    public class BindingAccountServices:AbsService
    {
        public BindingAccountServices(AbsReqModel req, OnRespCallback callback) : base(req,callback)
        {
            this.mvCheckSession = true;
            this.ServiceActionName = "bind";
            // The id is read when the object is constructed, giving for example
            // "v1/customer/{id}/bind".
            mvParameter = "v1/customer/" + LoginManager.GetInstance().UserID + "/"+ this.ServiceActionName;
        }

        public override string Build()
        {
            // The body is sent as form content unless ReqMode maps to GET, in which case Send
            // drops it.
            return this.mvRequestModel.ToString();
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest();
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            BindingAccountRespModel respModel = new BindingAccountRespModel();
            this.ExtractBy<BindingAccountRespModel>(msg, ref respModel);

            return respModel;
        }
    }
}
