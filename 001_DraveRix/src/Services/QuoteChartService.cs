/*
 * Fetches chart data for a quote from the separate quote server, with no session check. Build
 * appends the request model right after "_type=json". Extract deserializes the reply with Json.NET
 * and settles Status, Message and ErrorMessage from whichever fields the reply filled. It keeps
 * the raw JSON as ChartData on success and records the requested period.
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
	public class QuoteChartService : AbsService
	{
		public QuoteChartService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = false;
			mvCallOtherServer = true;

            OTHERSERVER_LOCATION = App.svInstance.GetCompanyProperty<string>("QuoteServiceLocation");

			ServiceActionName = "getQuote";
			mvParameter = ServiceActionName + "?" + "_type=json";
		}

		public override string Build()
		{
			QuoteChartReqModel reqModel = mvRequestModel as QuoteChartReqModel;
			mvParameter += reqModel.ToString();
			return "";
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			QuoteChartRespModel mvRespModel = new QuoteChartRespModel();

			// The instance created above is discarded, and every field comes from Json.NET mapping
			// msg.Message.
			mvRespModel = JsonConvert.DeserializeObject<QuoteChartRespModel>(msg.Message);

            //接口并没有相应的状态标识，需要单独处理返回的信息
            if (!string.IsNullOrEmpty(mvRespModel.ErrorCode))
            {
                // The ResponseStatus check below runs only after Status has been replaced with the
                // error code.
                mvRespModel.Status =  mvRespModel.ErrorCode;
                mvRespModel.Message = mvRespModel.ErrorMessage;
	            if (mvRespModel.ResponseStatus == ResponseStatus.InvalidToken)
	            {
		            // Message already holds the server's ErrorMessage. After this line, Message
		            // keeps the server text while ErrorMessage carries the localized InvalidToken
		            // label.
		            mvRespModel.ErrorMessage = ThemeUtils.GetLabel("InvalidToken");
	            }
            }
            else if (!string.IsNullOrEmpty(mvRespModel.Status))
            {
                // A Status without an ErrorCode puts Result's text in ErrorMessage, and the block
                // below copies it into Message if Message is empty. Result must be non-null here.
                mvRespModel.ErrorMessage = mvRespModel.Result.ToString();
            }
            else
            {
                mvRespModel.Status = ResponseStatus.Success.GetStringValue();
                // Only the exact text {"data":[]} counts as no data and gives null. The same empty
                // array with spaces or extra fields is kept as a string.
                mvRespModel.ChartData = msg.Message.Equals("{\"data\":[]}") ? null : msg.Message;
            }

            // Fills Message from ErrorMessage in any branch that left it empty; on success both
            // may stay empty.
            if (string.IsNullOrEmpty(mvRespModel.Message))
            {
                mvRespModel.Message = mvRespModel.ErrorMessage;
            }

			QuoteChartReqModel reqModel = mvRequestModel as QuoteChartReqModel;
            // Period is converted on every reply, whether it succeeded or not.
            mvRespModel.CurPeriodType = StringEnums.GetEnum<ReqOrRespArgType>(reqModel.Period);

			return mvRespModel;
		}
	}
}
