/*
 * Registers the device for a user at "v1/customer/{UserID}/registerDevice", with the session check
 * turned on. Build returns the serialized request model, and Extract maps the reply with no extra
 * handling.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Utils;
using Xamarin.Forms;

namespace DraveRix.Services
{
	public class RegisterDeviceService : AbsService
	{
		public RegisterDeviceService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = true;
			ServiceActionName = "registerDevice";
			// Direct cast, so a request of another type throws InvalidCastException instead of
			// giving null.
			RegisterDeviceReqModel reqModel = (RegisterDeviceReqModel)req;
			mvParameter = "v1/customer/" + reqModel.UserID + "/" + ServiceActionName;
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
			RegisterDeviceRespModel mvRespModel = new RegisterDeviceRespModel();
			ExtractBy<RegisterDeviceRespModel>(msg, ref mvRespModel);
			return mvRespModel;
		}
	}
}
