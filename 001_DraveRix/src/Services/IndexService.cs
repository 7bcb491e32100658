/*
 * Fetches index data from a separate quote server, located by the company setting
 * "QuoteServiceLocation", with the session check off. The reply is deserialized directly with
 * Json.NET rather than through ExtractBy, and Status and Message are derived from its error
 * fields.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Theme;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Utils;

namespace DraveRix.Services
{
	public class IndexService : AbsService
	{



		public IndexService (AbsReqModel req, OnRespCallback callback)
			: base (req, callback)
		{
			mvCheckSession = false;
			mvCallOtherServer = true;
			OTHERSERVER_LOCATION = App.svInstance.GetCompanyProperty<string>("QuoteServiceLocation");
			ServiceActionName = "getIndex";
			mvParameter = ServiceActionName+"?_type=json";
		}

		public override string Build ()
		{
			IndexReqModel model = mvRequestModel as IndexReqModel;
			// The model text is joined straight after "?_type=json" with no separator added here.
			mvParameter += model.ToString ();
			return "";
		}



		public async override Task<AbsRespModel> Execute(){
			return await DoSendRequest (ParserMode.Json);
		}

		public override AbsRespModel Extract (MessageArgs msg)
		{
			IndexRespModel model = new IndexRespModel();


			model = JsonConvert.DeserializeObject<IndexRespModel>(msg.Message);

			// A non-empty ErrorCode becomes the Status, and ErrorMessage is copied into Message.
			// For an invalid token, ErrorMessage is then replaced by the localized label, after
			// Message already holds the server text. With no error code, Status is set to Success.
			if (!string.IsNullOrEmpty (model.ErrorCode)) {

				model.Status = model.ErrorCode;
				model.Message = model.ErrorMessage;
				if (model.ResponseStatus == ResponseStatus.InvalidToken) {
					model.ErrorMessage = ThemeUtils.GetLabel (TagName.INVALID_TOKEN);
				}

			} else {
				model.Status = ResponseStatus.Success.GetStringValue ();

			}
			return model;

		}
	}





}
