/*
 * Renews a customer's trading status at "v1/customer/{UserID}/renew", with the session check
 * turned on and nothing returned from Build. On success, Extract stores the returned ClientID in
 * the LoginManager singleton.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Utils;

namespace DraveRix.Services
{
	public class RenewTradingStatusService : AbsService
	{
		public RenewTradingStatusService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = true;
			ServiceActionName = "renew";
			RenewTradingStatusReqModel reqModel = (RenewTradingStatusReqModel)req;
			mvParameter = "v1/customer/" + reqModel.UserID + "/" + ServiceActionName;
		}

		public override string Build()
		{
			return "";
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			RenewTradingStatusRespModel mvRespModel = new RenewTradingStatusRespModel();
			ExtractBy<RenewTradingStatusRespModel>(msg, ref mvRespModel);
			// Only a Success status updates LoginManager, and any other status leaves the current
			// ClientID untouched. On success the returned ClientID is written as is, even when it
			// is null.
			if(mvRespModel.ResponseStatus == Enums.String.ResponseStatus.Success)
			{
				LoginManager.GetInstance().ClientID = mvRespModel.ClientID;
			}
			return mvRespModel;
		}
	}
}
