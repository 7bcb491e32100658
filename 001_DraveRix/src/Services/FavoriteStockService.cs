/*
 * Fetches a user's watchlist collections at V1 + "flag/{UserID}/collections" with the session
 * check off. It passes the request model as a query string, and on success parses the result into
 * FavoriteStockList.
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
	public class FavoriteStockService : AbsService
	{



		public FavoriteStockService (AbsReqModel req, OnRespCallback callback)
			: base (req, callback)
		{

			mvCheckSession = false;

			ServiceActionName = "collections";
			FavoriteStockReqModel model = req as FavoriteStockReqModel;
			mvParameter = V1 + "flag/" + model.UserID + "/collections";
		}

		public override string Build ()
		{
			mvParameter += "?" + mvRequestModel;
			return "";
		}

		public override async Task<AbsRespModel> Execute ()
		{
			return await DoSendRequest (ParserMode.Json);
		}

		public override AbsRespModel Extract (MessageArgs msg)
		{
			FavoriteStockRespModel model = new FavoriteStockRespModel ();

			this.ExtractBy<FavoriteStockRespModel>(msg,ref model,"");

			if (model.IsSuccess) {
				model.FavoriteStockList = this.ParseToList<WatchlistsModel> (model.Result);

				// The parsed list is always returned on success, but it is written into the shared
				// RuntimeData favorites only while a user is logged in. A logged-out fetch
				// therefore leaves shared state unchanged.
				if (LoginManager.GetInstance ().IsLogin ()) {
					RuntimeData.GetInstance ().SaveFavoriteDic (model.FavoriteStockList);
				}
               
			}

			return model;
		}
	}





}
