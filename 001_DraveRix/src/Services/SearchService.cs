/*
 * Runs a system search at "search/system", without the "v1/" prefix the other services use. Build
 * appends the request model as a query string. Extract parses the nested client-account and
 * instrument data into typed lists.
 */
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Utils;

namespace DraveRix.Services
{
	public class SearchService : AbsService
	{
		public SearchService(AbsReqModel req, OnRespCallback callback) : base(req, callback)
		{
			mvCheckSession = false;
			ServiceActionName = "search";
			mvParameter = ServiceActionName + "/system";
		}

		public override string Build()
		{
			mvParameter += "?" + mvRequestModel.ToString();
			return "";
		}

		public override async Task<AbsRespModel> Execute()
		{
			return await DoSendRequest(ParserMode.Json);
		}

		public override AbsRespModel Extract(MessageArgs msg)
		{
			SearchRespModel mvRespModel = new SearchRespModel();
			ExtractBy<SearchRespModel>(msg, ref mvRespModel);

			ClientAccountInfoModel clientAccountInfo = mvRespModel.ClientAccountInfo;
			// Either section may be missing from a reply; a null section is skipped and stays
			// null.
			if(null != clientAccountInfo)
			{
				clientAccountInfo.ClientAccountInfoList = ParseToList<ClientAccountDataModel>(clientAccountInfo.Data);
			}
	
			InstrumentInfoModel instrumentInfo = mvRespModel.InstrumentInfo;
			if(null != instrumentInfo)
			{
				// This section's raw list is read from the lowercase data field.
				instrumentInfo.InstrumentInfoList = ParseToList<InstrumentDataModel>(instrumentInfo.data);
			}

			return mvRespModel;
		}
	}
}
