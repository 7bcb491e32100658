/*
 * Queries the deposit and withdrawal context at V1 + "fund/context/enquiry" with the session check
 * on. It passes the request model as a query string and reads the reply into a
 * DepositWithdrawalEnquiryRespModel.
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
	public class DepositWithdrawalEnquiryService : AbsService
    {
        public DepositWithdrawalEnquiryService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {

            mvCheckSession = true;

            ServiceActionName = "fund/context/enquiry";
            mvParameter = V1 + ServiceActionName;
        }

        public override string Build()
        {
            // With model text "type=1", the path ends in "fund/context/enquiry?type=1". The empty
            // return means there is no body.
            mvParameter += "?" + mvRequestModel;
            return "";
        }

			

        public async override Task<AbsRespModel> Execute()
        {
            return await DoSendRequest(ParserMode.Json);
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            DepositWithdrawalEnquiryRespModel model = new DepositWithdrawalEnquiryRespModel();

            ExtractBy<DepositWithdrawalEnquiryRespModel>(msg, ref model, "");

            return model;
        }
    }
}
