/*
 * Handles both subscribing and unsubscribing through one class. The request's IsSubscribe flag
 * chooses which path template the constructor stores, and Build fills it with the user ID and
 * type. Extract maps the request's type string back to a ReqOrRespArgType and, on success, reads
 * the fan count from Result.
 */
using System;
using System.Threading.Tasks;

using DraveRix.Enums.String;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.Services
{
    public class SubscribeService : AbsService
    {
        //注意：Subscribe服务，Unsubscribe复用，见构造函数
        public SubscribeService(AbsReqModel req, Common.OnRespCallback callback)
            : base(req, callback)
        {
            // ServiceActionName holds only the shared path prefix here, not an action word.
            this.ServiceActionName = "v1/customer/";

            if (((SubscribeReqModel)req).IsSubscribe)
            {
                //订阅类型
                this.mvParameter = this.ServiceActionName + "{0}/unsubscribe/{1}";

            }
            else
            {
                this.mvParameter = this.ServiceActionName + "{0}/subscribe/{1}";
            }
        }

        /* Send:  */
        public override string Build()
        {
            SubscribeReqModel reqObj = this.mvRequestModel as SubscribeReqModel;
            // {0} takes the user ID and {1} the type.
            this.mvParameter = String.Format(this.mvParameter, reqObj.UserID, reqObj.Type);
            return reqObj.ToString();
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest(ParserMode.Json);
        }

        /* Receive:  */
        public override AbsRespModel Extract(MessageArgs msg)
        {
            SubscribeRespModel resp = new SubscribeRespModel();
            this.ExtractBy(msg, ref resp);
            // The type is read from the request, not the reply, so SubscribeType is set even when
            // the call fails.
            resp.SubscribeType = Enums.String.StringEnums.GetEnum<ReqOrRespArgType>(((SubscribeReqModel)this.mvRequestModel).Type);

            if (resp.IsSuccess)
            {
                // Success clears Message, so no server text is shown after a successful change.
                resp.FansCount = resp.Result.ToString();
                resp.Message = "";
            }
            return resp;
        }

    }
}
