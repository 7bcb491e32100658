/*
 * Fetches news from the separate quote server. The constructor turns off the session check and
 * takes the host from the company property QuoteServiceLocation. Build appends the request model
 * right after "_type=json". Extract deserializes the reply directly with Json.NET, derives a
 * status, and records the requested category.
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

namespace DraveRix.Services
{
	public class NewsService : AbsService
	{
		public NewsService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = false;
			mvCallOtherServer = true;

            OTHERSERVER_LOCATION = App.svInstance.GetCompanyProperty<string>("QuoteServiceLocation");

			ServiceActionName = "getNews";
			mvParameter = ServiceActionName + "?" + "_type=json";
		}

		public override string Build()
		{
			NewsReqModel reqModel = mvRequestModel as NewsReqModel;
			// The request model's text is added straight after "_type=json", with no separator
			// added here.
			mvParameter += reqModel.ToString();
			return "";
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			NewsRespModel mvRespModel = new NewsRespModel();
			// Replaces the instance created on the line above. ExtractBy is not used, so only what
			// Json.NET maps from msg.Message is set.
			mvRespModel = JsonConvert.DeserializeObject<NewsRespModel>(msg.Message);
			mvRespModel.NewsList = ParseToList<NewsModel>(mvRespModel.NewsListObject);

            //接口并没有相应的状态标识，需要单独处理返回的信息
            if (!string.IsNullOrEmpty(mvRespModel.Status))
            {
                // When the reply carries its own Status, Result's text becomes Message. Result
                // must be non-null here, or ToString throws.
                mvRespModel.Message = mvRespModel.Result.ToString();
            }
            else
            {
                // A reply with no Status at all is treated as success.
                mvRespModel.Status = ResponseStatus.Success.GetStringValue();
            }

			NewsReqModel reqModel = mvRequestModel as NewsReqModel;
			// Category is optional; without it, CategoryType keeps its default.
			if(!string.IsNullOrEmpty(reqModel.Category))
			{
				mvRespModel.CategoryType = StringEnums.GetEnum<ReqOrRespArgType>(reqModel.Category);
			}

			return mvRespModel;
		}
	}
}
