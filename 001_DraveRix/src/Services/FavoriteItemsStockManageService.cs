/*
 * Manages a watchlist under V1 + "flag/{PathParameter}" with the session check on, sending the
 * request model's text. On success it parses the returned watchlists and pushes each one into the
 * shared RuntimeData singleton, so other code reading it sees the updated lists.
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
	public class FavoriteItemsStockManageService : AbsService
	{


		public FavoriteItemsStockManageService (AbsReqModel req, OnRespCallback callback)
			: base (req, callback)
		{

			mvCheckSession = true;

			ServiceActionName = "managewatchlist";
			mvParameter = V1 + "flag/{0}";
		}

		public override string Build ()
		{

			FavoriteItemsStockManageReqModel model = mvRequestModel as FavoriteItemsStockManageReqModel;
			// With PathParameter "list1" the path becomes V1 + "flag/list1".
			mvParameter = string.Format (mvParameter, model.PathParameter);

			return model.ToString ();
		}

		public override async Task<AbsRespModel> Execute ()
		{
			return await DoSendRequest (ParserMode.Json, ParserMode.Json);
		}

		public override AbsRespModel Extract (MessageArgs msg)
		{
			FavoriteItemsStockManageRespModel model = new FavoriteItemsStockManageRespModel ();

			this.ExtractBy<FavoriteItemsStockManageRespModel>(msg,ref model,"");

			if (model.IsSuccess) {
				// Parsing happens only on success. On failure FavoriteStockList keeps its default
				// and RuntimeData is not touched.
				model.FavoriteStockList = this.ParseToList<FavoriteItemsStockModel> (model.Result);

				// A null or empty list skips the update, so RuntimeData keeps its previous
				// watchlists. Each entry is passed by Name, Title and stock codes.
				if (model.FavoriteStockList != null && model.FavoriteStockList.Count > 0) {
					foreach (FavoriteItemsStockModel watchListModel in model.FavoriteStockList) {
						RuntimeData.GetInstance ().UpdateCustomWatchlistsDic (watchListModel.Name, watchListModel.Title, watchListModel.FavoriteStockCodes);
					}
				}
			}
				
			return model;
		}
	}





}
