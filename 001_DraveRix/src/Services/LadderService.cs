/*
 * Loads a ladder at V1 + "customer/{UserID}/ladder" with the session check off, passing the
 * request model as a query string. It parses the rows into LadderList and echoes the requested
 * duration and order back as enum values.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;

using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Models;
using DraveRix.Common;
using System.Linq;
using DraveRix.Enums.String;

namespace DraveRix.Services
{
    public class LadderService : AbsService
    {


        public LadderService(AbsReqModel req, OnRespCallback callback)
            :base(req, callback)
        {
            LadderReqModel model = req as LadderReqModel;

            mvCheckSession = false;

            ServiceActionName = "ladder";
			mvParameter = V1 + "customer/" + model.UserID + "/"+ServiceActionName;
        }

        public override string Build()
        {
			// Appending means a second Build call would add another "?" part. The empty return
			// sends no body text.
			mvParameter += "?"+mvRequestModel;
			return "";
        }

			

        public async override Task<AbsRespModel> Execute()
        {
            return await DoSendRequest(ParserMode.Json);
        }

        public override AbsRespModel Extract(MessageArgs msg)
        {
            LadderRespModel model = new LadderRespModel();

			ExtractBy<LadderRespModel>(msg,ref model,"");

			var ladderList = this.ParseToList<UserLadderModel>(model.Row);

			model.LadderList = ladderList;

			// Duration and Order come from the request, not the reply, so the response reports
			// what was asked for. Each string is mapped to a ReqOrRespArgType through
			// StringEnums.GetEnum.
			LadderReqModel mvModel = mvRequestModel as LadderReqModel;

			model.Duration = StringEnums.GetEnum<ReqOrRespArgType> (mvModel.Duration);

			model.CurrentOrder = StringEnums.GetEnum<ReqOrRespArgType> (mvModel.Order);
			
			return model;
        }
    }
}
