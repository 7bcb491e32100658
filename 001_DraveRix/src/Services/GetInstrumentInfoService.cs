/*
 * Looks up one instrument at "router/instrument/{StockCode}", passing the request model as a query
 * string. It reads the reply through "queryInstrumentInfoResp" and turns any error code into an
 * error status.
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
using DraveRix.Extensions;

namespace DraveRix.Services
{
	public class GetInstrumentInfoService : AbsService
	{


		public GetInstrumentInfoService (AbsReqModel req, OnRespCallback callback)
			: base (req, callback)
		{

			ServiceActionName = "getinstrument";
			mvParameter = "router/instrument/{0}";
		}

		public override string Build ()
		{
			InstrumentInfoReqModel model = mvRequestModel as InstrumentInfoReqModel;
			// For StockCode "0005" and model text "lang=en", the path becomes
			// "router/instrument/0005?lang=en". The empty return means there is no body.
			mvParameter = string.Format (mvParameter, model.StockCode)+"?"+ model.ToString();

			return string.Empty;
		}

		public override async Task<AbsRespModel> Execute ()
		{
			return await DoSendRequest (ParserMode.Json);
		}

		public override AbsRespModel Extract (MessageArgs msg)
		{

			InstrumentInfoRespModel model = new InstrumentInfoRespModel ();

			this.ExtractBy<InstrumentInfoRespModel>(msg,ref model,"queryInstrumentInfoResp");
            // Any error code forces Status to the Error string value and blanks Message. Callers
            // then see a failure with no server text.
            if (!string.IsNullOrEmpty(model.ErrorCode))
            {
                model.Message = "";
                model.Status = ResponseStatus.Error.GetStringValue();
            }
            
            return model;
		}
	}





}
