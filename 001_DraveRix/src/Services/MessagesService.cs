/*
 * Fetches a customer's messages. The path is built from the login ID, and Build appends the
 * request model as a query string. Extract parses the Row field into MessagesList and records
 * which message type was asked for.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Utils;
using Xamarin.Forms;

namespace DraveRix.Services
{
	public class MessagesService : AbsService
	{
		public MessagesService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			var myReq = req as MessagesReqModel;
			ServiceActionName = "messages";
			// With LoginID 42 this yields "v1/customer/42/messages"; the action name doubles as
			// the last path segment.
			mvParameter = string.Format("v1/customer/{0}/{1}", myReq.LoginID, ServiceActionName);
		}

		public override string Build()
		{
			// Changes the stored path, so each call adds another query string. Build returns empty
			// because the request model travels only in the query here.
			mvParameter += "?" + mvRequestModel.ToString();
			return string.Empty;
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			MessagesRespModel mvRespModel = new MessagesRespModel();
			ExtractBy<MessagesRespModel>(msg, ref mvRespModel);
			// The list comes from Row here, not from Result as in the other list services.
			List<MessagesModel> data = ParseToList<MessagesModel>(mvRespModel.Row);
            mvRespModel.MessagesList = data;
			MessagesReqModel reqModel = mvRequestModel as MessagesReqModel;
            // Converts reqModel.Type with StringEnums.GetEnum. The request is read again from
            // mvRequestModel, so it must still be a MessagesReqModel when Extract runs.
            mvRespModel.CurrentType = StringEnums.GetEnum<ReqOrRespArgType>(reqModel.Type);
			return mvRespModel;
		}
	}
}
