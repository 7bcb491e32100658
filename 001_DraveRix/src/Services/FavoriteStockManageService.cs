/*
 * Changes favorite instruments at V1 + "flag/instrument_favorite" with the session check on,
 * sending the request model's text. On success it hands the reply's Result, as a string, to the
 * RuntimeData singleton to store.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;

using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Runtime;

namespace DraveRix.Services
{
	public class FavoriteStockManageService : AbsService
	{


		public FavoriteStockManageService (AbsReqModel req, OnRespCallback callback)
			: base (req, callback)
		{

			mvCheckSession = true;

			ServiceActionName = "flag/instrument_favorite";
			mvParameter = V1+ServiceActionName;
		}

		public override string Build ()
		{
			FavoriteStockManageReqModel model = mvRequestModel as FavoriteStockManageReqModel;
			return model.ToString ();
		}

		public override async Task<AbsRespModel> Execute ()
		{
			return await DoSendRequest (ParserMode.Json);
		}

		public override AbsRespModel Extract (MessageArgs msg)
		{
			FavoriteStockManageRespModel model = new FavoriteStockManageRespModel ();

			this.ExtractBy<FavoriteStockManageRespModel>(msg,ref model,"");

			if (model.IsSuccess) {
				// Nothing is saved on failure, so the stored favorites change only after a
				// successful reply.
				String str = model.Result.ToString ();
				//解析  操作成功
				RuntimeData.GetInstance().SaveFavoriteStocksOld(str);
               
			}
				
			return model;
		}
	}





}
