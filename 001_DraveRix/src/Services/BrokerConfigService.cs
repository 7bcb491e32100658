/*
 * Fetches one broker's configuration. The constructor sets a path with a "{0}" placeholder, Build
 * fills it with the broker id and sends no body, and Extract maps the reply into a
 * BrokerConfigRespModel.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Common;
using DraveRix.Models.RespModel;
using DraveRix.Theme;

namespace DraveRix.Services
{
    public class BrokerConfigService : AbsService
    {
        public BrokerConfigService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        { 
            this.mvCheckSession = true;
            this.ServiceActionName = "broker";
            // This gives "v1/broker/{0}/config"; the placeholder stays until Build runs.
            mvParameter = V1 + this.ServiceActionName + "/{0}/config";
        }
        public override string Build()
        {
            BrokerConfigReqModel model = this.mvRequestModel as BrokerConfigReqModel;
            // With BrokerID 7, the path becomes "v1/broker/7/config"; the request must be a
            // BrokerConfigReqModel.
            this.mvParameter = string.Format(mvParameter, model.BrokerID);
            return string.Empty;
        }

        public override async Task<AbsRespModel> Execute()
        {
            return await this.DoSendRequest();
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            BrokerConfigRespModel respModel = new BrokerConfigRespModel();
            this.ExtractBy<BrokerConfigRespModel>(msg, ref respModel);

            return respModel;
        }
    }
}
