/*
 * Joins a competition by sending the request model's text to V1 +
 * "activity/{CompetitionID}/participate" with the session check on. It reads the reply into a
 * JoinCompetitionRespModel.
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
	public class JoinCompetitionService : AbsService
    {
        public JoinCompetitionService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
        {
            mvCheckSession = true;
            // req must be a JoinCompetitionReqModel, or the as-cast gives null and reading
            // CompetitionID throws. For example, ID "9" gives V1 + "activity/9/participate".
            JoinCompetitionReqModel model = req as JoinCompetitionReqModel;

            ServiceActionName = "participate";
            mvParameter = V1 + "activity" + "/" + model.CompetitionID + "/" + ServiceActionName;
        }

        public override string Build()
        {
			return mvRequestModel.ToString();
        }

            
        public async override Task<AbsRespModel> Execute()
        {
            return await DoSendRequest(ParserMode.Json);
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            JoinCompetitionRespModel model = new JoinCompetitionRespModel();

            ExtractBy<JoinCompetitionRespModel>(msg, ref model, "");

			return model;
        }
    }
}
