/*
 * Loads one competition's details with the session check off. The path comes from CompetitionID,
 * Build adds neither a query nor body text, and Extract reads the reply into a
 * CompetitionInfoRespModel.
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
	public class CompetitionInfoService : AbsService
    {
        public CompetitionInfoService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            CompetitionInfoReqModel model = req as CompetitionInfoReqModel;

            ServiceActionName = "activity";
            mvCheckSession = false;
            mvParameter = V1 + ServiceActionName + "/" + model.CompetitionID;
        }

        public override string Build()
        {
            // Everything the request needs is already in the path set by the constructor. For
            // example, ID "9" gives V1 + "activity/9".
            return string.Empty;
        }

        public async override Task<AbsRespModel> Execute()
        {
            return await DoSendRequest(ParserMode.Json);
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            CompetitionInfoRespModel model = new CompetitionInfoRespModel();

			ExtractBy<CompetitionInfoRespModel>(msg, ref model, "");

			return model;
        }
    }
}
