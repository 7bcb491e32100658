/*
 * Lists a customer's games with the session check off. The constructor stores a path template,
 * Build fills in LoginID and appends the request model as a query string, and Extract parses the
 * rows into CompetitionsList.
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
    public class CompetitionsService : AbsService
    {
        

		public CompetitionsService (AbsReqModel req, OnRespCallback callback) : base (req, callback)
        {

            
            ServiceActionName = "games";
            mvCheckSession = false;
			mvParameter = V1+ "customer/{0}/games";
        }

        public override string Build()
        {
			CompetitionsReqModel model = mvRequestModel as CompetitionsReqModel;

			// For LoginID "42" and model text "page=1", mvParameter becomes V1 +
			// "customer/42/games?page=1". The empty return means there is no body text.
			mvParameter = string.Format (mvParameter, model.LoginID) + "?" + model.ToString ();
            return string.Empty;
        }
            
		public override async Task<AbsRespModel> Execute(){
			return await DoSendRequest (ParserMode.Json);
		}
			
		public override AbsRespModel Extract (MessageArgs msg)
		{
			CompetitionsRespModel model = new CompetitionsRespModel ();

			ExtractBy<CompetitionsRespModel>(msg,ref model,"");

			var competitionsModelList = this.ParseToList<CompetitionsModel>(model.Row);

			model.CompetitionsList = competitionsModelList;

            return model;
        }
    }
}
