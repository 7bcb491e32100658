/*
 * Cancels an order through the order router. The constructor sets a path template, Build fills in
 * the client ID and returns the request model's text, and Extract turns the reply into a
 * CancelOrderRespModel.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;

using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Enums.String;

namespace DraveRix.Services
{
	public class CancelOrderService : AbsService
	{



		public CancelOrderService (AbsReqModel req, OnRespCallback callback)
			: base (req, callback)
		{
			ServiceActionName = "cancel";
			mvParameter = "router/order/{0}/"+ServiceActionName;
		}

		public override string Build ()
		{
			CancelOrderReqModel model = mvRequestModel as CancelOrderReqModel;
			// With ClientID "C7" the template becomes "router/order/C7/cancel". A second call
			// finds no placeholder left, so the path stays unchanged.
			mvParameter = string.Format (mvParameter, model.ClientID);
			return model.ToString ();
		}

		public override async Task<AbsRespModel> Execute ()
		{
			return await DoSendRequest (ParserMode.Json);
		}

		public override AbsRespModel Extract (MessageArgs msg)
		{
			CancelOrderRespModel model = new CancelOrderRespModel ();

			this.ExtractBy<CancelOrderRespModel>(msg,ref model,"cancelOrderResp");
			model.ReasonsList = this.ParseToList<ReasonsModel> (model.ReasonsObject);

			// Message is replaced only when ErrorMessage has text. Otherwise Message keeps what
			// ExtractBy set.
			if (!string.IsNullOrEmpty (model.ErrorMessage)){
				model.Message = model.ErrorMessage;
			}

			return model;
		}
	}





}
