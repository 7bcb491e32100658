/*
 * Loads a page named by the request at V1 + "page/{name}" with the session check off. It passes
 * the request model as a query string and reads the reply into a DisclaimerRespModel.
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
	public class DisclaimerService : AbsService
    {
        public DisclaimerService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
			// The direct cast throws InvalidCastException for any other request type. The model's
			// ServiceActionName becomes both this service's action name and the last path segment.
			DisclaimerReqModel model = (DisclaimerReqModel)req;
            mvCheckSession = false;

			ServiceActionName = model.ServiceActionName;
			mvParameter = V1+"page/" + ServiceActionName;
        }

        public override string Build()
        {
            mvParameter += "?" + mvRequestModel;
            return "";
        }

			

        public async override Task<AbsRespModel> Execute()
        {
            return await DoSendRequest(ParserMode.Json);
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
			DisclaimerRespModel model = new DisclaimerRespModel();

            ExtractBy<DisclaimerRespModel>(msg, ref model, "");

            return model;
        }
    }
}
