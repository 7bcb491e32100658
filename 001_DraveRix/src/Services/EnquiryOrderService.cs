/*
 * Queries order information at "router/order" with no body text. It reads the reply through
 * "queryOrderInfoResp", parses the order entries into OrderInfoList, and copies any error text
 * into Message.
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
	public class EnquiryOrderService : AbsService
	{


		public EnquiryOrderService (AbsReqModel req, OnRespCallback callback)
			: base (req, callback)
		{

			ServiceActionName = "enterorder";
			mvParameter = "router/order";
		}

		public override string Build ()
		{
			
			return string.Empty;
		}

		public override async Task<AbsRespModel> Execute ()
		{
			return await DoSendRequest (ParserMode.Json);
		}

		public override AbsRespModel Extract (MessageArgs msg)
		{


			EnquiryOrderRespModel model = new EnquiryOrderRespModel ();

			this.ExtractBy<EnquiryOrderRespModel>(msg,ref model,"queryOrderInfoResp");
			// The order entries come from orderInfoObj, which ExtractBy fills on the line above.
			// That call must therefore come first.
			model.OrderInfoList = this.ParseToList<OrderInfoModel>(model.orderInfoObj);


			// Message is replaced only when ErrorMessage has text. Otherwise whatever ExtractBy
			// put there stays.
			if (!string.IsNullOrEmpty (model.ErrorMessage)){
				model.Message = model.ErrorMessage;
			}
			return model;
		}
	}





}
