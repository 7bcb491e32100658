/*
 * Fetches quotes from the separate quote server, with no session check. Build appends the request
 * model right after "_type=json". Extract deserializes the reply with Json.NET and settles Status,
 * Message and ErrorMessage from whichever fields were filled. It then copies the requested market
 * ID onto the response.
 */
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Utils;
using Newtonsoft.Json;
using DraveRix.Theme;

namespace DraveRix.Services
{
	public class QuotesService : AbsService
	{
		public QuotesService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = false;
			mvCallOtherServer = true;

            OTHERSERVER_LOCATION = App.svInstance.GetCompanyProperty<string>("QuoteServiceLocation");

			ServiceActionName = "getQuote";
			mvParameter = ServiceActionName + "?" + "_type=json";
		}

		public override string Build()
		{
			QuotesReqModel reqModel = mvRequestModel as QuotesReqModel;
			mvParameter += reqModel.ToString();
			return "";
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			QuotesRespModel mvRespModel = new QuotesRespModel();
			// Discards the instance from the line above; all fields come from Json.NET mapping
			// msg.Message.
			mvRespModel = JsonConvert.DeserializeObject<QuotesRespModel>(msg.Message);
            
            //接口并没有相应的状态标识，需要单独处理返回的信息
            if (!string.IsNullOrEmpty(mvRespModel.ErrorCode))
            {
                // A non-empty ErrorCode becomes Status, and the server's ErrorMessage is copied to
                // Message before any relabeling.
                mvRespModel.Status =  mvRespModel.ErrorCode;
                mvRespModel.Message = mvRespModel.ErrorMessage;
	            if (mvRespModel.ResponseStatus == ResponseStatus.InvalidToken)
	            {
		            // For an invalid token only ErrorMessage gets the localized label; Message
		            // keeps the server text.
		            mvRespModel.ErrorMessage = ThemeUtils.GetLabel("InvalidToken");
	            }
            }
            else if (!string.IsNullOrEmpty(mvRespModel.Status))
            {
                // When Status is set but ErrorCode is not, Result's text goes to ErrorMessage.
                // Result must be non-null here.
                mvRespModel.ErrorMessage = mvRespModel.Result.ToString();
            }
            else
            {
                // A reply with neither field is treated as success, and unlike the chart service
                // no raw payload is kept.
                mvRespModel.Status = ResponseStatus.Success.GetStringValue();
            }

            // Any branch that left Message empty falls back to ErrorMessage.
            if (string.IsNullOrEmpty(mvRespModel.Message))
            {
                mvRespModel.Message = mvRespModel.ErrorMessage;
            }
            QuotesReqModel reqModel = mvRequestModel as QuotesReqModel;
            // Copying the request's market ID lets the caller match this reply to the market it
            // asked for.
            mvRespModel.ReqMarketID = reqModel.MarketID;
			return mvRespModel;
		}
	}
}
