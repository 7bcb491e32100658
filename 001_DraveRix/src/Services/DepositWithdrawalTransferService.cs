/*
 * Submits a fund transfer to V1 + "fund/transfer" with the session check on, sending the request
 * model's text. On success it copies the reply's Result into ResultMessage as text.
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
	public class DepositWithdrawalTransferService : AbsService
    {
        public DepositWithdrawalTransferService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            mvCheckSession = true;

            ServiceActionName = "fund/transfer";
            mvParameter = V1 + ServiceActionName;
        }

        public override string Build()
        {
            // mvRequestModel must be a DepositWithdrawalTransferReqModel. Otherwise the as-cast
            // gives null and ToString throws.
            DepositWithdrawalTransferReqModel model = mvRequestModel as DepositWithdrawalTransferReqModel;
            return model.ToString();
        }



        public async override Task<AbsRespModel> Execute()
        {
            return await DoSendRequest(ParserMode.Json);
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            DepositWithdrawalTransferRespModel model = new DepositWithdrawalTransferRespModel();

            ExtractBy<DepositWithdrawalTransferRespModel>(msg, ref model, "");

            // ResultMessage is filled only on success and keeps its default on failure. Callers
            // must check IsSuccess before reading it.
            if (model.IsSuccess)
            {
                model.ResultMessage = model.Result.ToString();
            }

            return model;
        }
    }
}
