/*
 * Places an order at "router/order" by sending the request model's text. It reads the reply
 * through "enterOrderResp" and parses the fee and reason entries into FeesList and ReasonsList.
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
	public class EnterOrderService : AbsService
	{

		
		
		public EnterOrderService (AbsReqModel req, OnRespCallback callback)
			: base (req, callback)
		{

			ServiceActionName = "enterorder";
			mvParameter = "router/order";
		}


        public override string Build()
        {
            return mvRequestModel.ToString();
        }
        
		public override async Task<AbsRespModel> Execute(){
			return await DoSendRequest (ParserMode.Json);
		}

		public override AbsRespModel Extract (MessageArgs msg)
		{
			EnterOrderRespModel model = new EnterOrderRespModel ();

			this.ExtractBy<EnterOrderRespModel>(msg,ref model,"enterOrderResp");

			// Unlike the cancel and enquiry services, no error text is copied into Message here.
			// Message stays as ExtractBy set it.
			model.FeesList = this.ParseToList<FeesModel> (model.FeesObject);

			model.ReasonsList = this.ParseToList<ReasonsModel> (model.ReasonsObject);

			return model;
		}
	}





}
