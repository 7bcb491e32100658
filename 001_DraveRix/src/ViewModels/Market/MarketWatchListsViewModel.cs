/*
 * Drives a market watchlist page. It fetches a predefined watchlist, splits its code string into
 * groups by market, requests quotes for each group and fills WatchlistOptionItems for the view.
 * LoadPreDefineWatchlistCommand starts the chain. Its response sets WatchlistOptionItemsTitle and
 * FavoriteStocks and then runs LoadWatchlistCommand. Both kinds of request go through
 * ServicesDispatcher and return to the single RequsetCallBack override, which branches on the
 * response type. The busy flags gate each command's CanExecute and are cleared in the callback,
 * while the empty and error flags choose which state the view shows.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using DraveRix.Common;
using DraveRix.Enums.Model;
using DraveRix.ViewModels.Details;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;

namespace DraveRix.ViewModels.Market
{
    public class MarketWatchListsViewModel : BaseViewModel
    {
        /// <summary>
        /// Maps a market key to the instrument IDs listed for that market. It is rebuilt from
        /// scratch every time FavoriteStocks is assigned, and LoadListDataAction sends one quote
        /// request per key.
        /// </summary>
        private Dictionary<String,List<String>> FavoriteStocksDic = new Dictionary<String, List<String>>();

        private String _watchlistOptionItemsTitle;
        public String WatchlistOptionItemsTitle
        {
            get { return _watchlistOptionItemsTitle; }
            set { SetProperty(ref _watchlistOptionItemsTitle, value, "WatchlistOptionItemsTitle"); }
        }

        private String _favoriteStocks;
        /// <summary>
        /// Holds comma-separated "id:market" pairs. The setter parses them into FavoriteStocksDic
        /// and keeps the order of IDs within each market.
        /// </summary>
        public String FavoriteStocks
        {
            get { return _favoriteStocks; }
            set
            {
                SetProperty(ref _favoriteStocks, value, "FavoriteStocks");
                // Clearing first means that assigning an empty or blank string leaves the
                // dictionary empty, which is how the predefined load resets it.
                FavoriteStocksDic.Clear();
                if (!String.IsNullOrWhiteSpace(_favoriteStocks))
                {
                    List<string> spFatoritStocks = new List<string>(_favoriteStocks.Split(','));
                    if (spFatoritStocks.Count > 0)
                    {
                        foreach (String stock in spFatoritStocks)
                        {
                            // Example: "101:M1,102:M1,201:M2" yields M1 → [101, 102] and M2 →
                            // [201]. The market is the part after the colon, so each pair is
                            // expected to contain one. A repeated pair adds its ID to the list
                            // twice.
                            String[] spStock = stock.Split(':');
                            String id = spStock[0];
                            String market = spStock[1];
                            if (FavoriteStocksDic.ContainsKey(market))
                            {
                                FavoriteStocksDic[market].Add(id);
                            }
                            else
                            {
                                List<String> entry = new List<string>();
                                entry.Add(id);
                                FavoriteStocksDic.Add(market, entry);
                            }
                        }
                    }
                }
            }
        }

        // load Watchlists options
        private WatchlistsCategory _curWatchlistsCategory;
        /// <summary>
        /// Changing the category clears both the empty flag and the error flag, so the view drops
        /// the previous category's state before a new result arrives.
        /// </summary>
        public WatchlistsCategory CurWatchlistsCategory
        {
            get { return _curWatchlistsCategory; }
            set
            {
                SetProperty(ref _curWatchlistsCategory, value, "CurWatchlistsCategory");
                WatchlistIsEmpty = false;
                WatchlistIsError = false;
            }
        }

        private String _powerNoticeText;
        public String PowerNoticeText
        {
            get { return _powerNoticeText; }
            set { SetProperty(ref _powerNoticeText, value, "PowerNoticeText"); }
        }

        private Boolean _watchlistIsEmpty;
        public Boolean WatchlistIsEmpty
        {
            get { return _watchlistIsEmpty; }
            set { SetProperty(ref _watchlistIsEmpty, value, "WatchlistIsEmpty"); }
        }

        private Boolean _watchlistIsError;
        public Boolean WatchlistIsError
        {
            get { return _watchlistIsError; }
            set { SetProperty(ref _watchlistIsError, value, "WatchlistIsError"); }
        }

        private String _watchlistErrorText;
        public String WatchlistErrorText
        {
            get { return _watchlistErrorText; }
            set { SetProperty(ref _watchlistErrorText, value, "WatchlistErrorText"); }
        }

        private String _watchlistFooterText;
        public String WatchlistFooterText
        {
            get { return _watchlistFooterText; }
            set { SetProperty(ref _watchlistFooterText, value, "WatchlistFooterText"); }
        }

        /// <summary>
        /// Guards the quote load. LoadWatchlistCommand's CanExecute is the negation of this flag,
        /// and every quote response sets it back to false.
        /// </summary>
        private Boolean _watchlistIsBusy;
        public Boolean WatchlistIsBusy
        {
            get { return _watchlistIsBusy; }
            set { SetProperty(ref _watchlistIsBusy, value, "WatchlistIsBusy"); }
        }

        private Boolean _watchlistIsRefreshing;
        public Boolean WatchlistIsRefreshing
        {
            get { return _watchlistIsRefreshing; }
            set { SetProperty(ref _watchlistIsRefreshing, value, "WatchlistIsRefreshing"); }
        }

        /// <summary>
        /// The setter raises no change notification. Loads therefore clear and refill this one
        /// collection instead of replacing it.
        /// </summary>
        private ObservableRangeCollection<StockItemModel> _watchlistOptionItems = new ObservableRangeCollection<StockItemModel>();
        public ObservableRangeCollection<StockItemModel> WatchlistOptionItems
        {
            get { return _watchlistOptionItems; }
            set { _watchlistOptionItems = value; }
        }

        private Command _loadWatchlistCommand;
		/// <summary>
		/// Created lazily once. CanExecute returns false while WatchlistIsBusy is set.
		/// </summary>
		public Command LoadWatchlistCommand
        {
			get {
                return _loadWatchlistCommand ??
                    (_loadWatchlistCommand = new Command(async () => await ExecuteLoadWatchlistCommand(),
                            () => { return !WatchlistIsBusy; }));
            }
        }

        private async Task ExecuteLoadWatchlistCommand()
        {
            // Resets the visible state before anything else: rows are cleared, refreshing is
            // shown, the empty and error states are hidden, and the footer shows the loading
            // label.
            LoadWatchlistCommand.ChangeCanExecute();
            WatchlistOptionItems.Clear();
            WatchlistIsRefreshing = true;
            WatchlistIsEmpty = false;
            WatchlistIsError = false;
            WatchlistFooterText = ThemeUtils.GetLabel(TagName.LABEL_LOADING_DATA);

            //avoid empty result content
            if (!String.IsNullOrWhiteSpace(FavoriteStocks))
            {
                // RequsetCallBack calls Execute(null) directly, so this test also stops a second
                // load from starting while WatchlistIsBusy is still set.
                if (WatchlistIsBusy)
                    return;
                WatchlistIsBusy = true;
                LoadListDataAction();
            }
            else
            {
                // A blank FavoriteStocks sends no request, so the no-data footer and the
                // refreshing flag are set here rather than in the callback.
                WatchlistFooterText = ThemeUtils.GetLabel(TagName.LABEL_NO_DATA);
                WatchlistIsRefreshing = false;
            }
        }

        private void LoadListDataAction()
        {
            // Each market key becomes a separate request. With two markets, two quote responses
            // arrive and each appends its rows to the same collection.
            if (FavoriteStocksDic.Keys.Count > 0)
            {
                foreach (string key in FavoriteStocksDic.Keys)
                {
                    // Example: M1 → [101, 102] is sent as market "M1" with InstrumentID "101,102".
                    string join = string.Join(",", FavoriteStocksDic[key].ToArray());
                    SendRequest(key, join);
                }
            }
        }

        private void SendRequest(String pMarketID, string pFavoritestStocks)
        {
            QuotesReqModel watchListModel = new QuotesReqModel();
            // The dictionary key string is converted to a MarketID here. The response's
            // ReqMarketID later supplies the MarketCode shown on each row.
            watchListModel.MarketID = MarketID.ValueOf(pMarketID);
            watchListModel.Language = ThemeUtils.GetCurrentLanguage();
            watchListModel.InstrumentID = pFavoritestStocks;
            watchListModel.Token = App.svInstance.GenerateWebServicesToken("");
            watchListModel.ReqMode = AbsReqModel.RequstMode.Get;

            ServicesDispatcher.GetInstance().SendRequest(watchListModel, this.RequsetCallBack, ParserMode.Json);
        }

        private Boolean _preDefineWatchlistIsBusy;
        /// <summary>
        /// Plays the same role as WatchlistIsBusy, but for the predefined-list request and its
        /// command.
        /// </summary>
        public Boolean PreDefineWatchlistIsBusy
        {
            get { return _preDefineWatchlistIsBusy; }
            set { SetProperty(ref _preDefineWatchlistIsBusy, value, "PreDefineWatchlistIsBusy"); }
        }

        private Command _loadPreDefineWatchlistCommand;
        public Command LoadPreDefineWatchlistCommand
        {
            get
            {
                return _loadPreDefineWatchlistCommand ??
                    (_loadPreDefineWatchlistCommand = new Command(async () => await ExecuteLoadPreDefineWatchlistCommand(),
                            () => { return !PreDefineWatchlistIsBusy; }));
            }
        }
        private async Task ExecuteLoadPreDefineWatchlistCommand()
        {
            LoadPreDefineWatchlistCommand.ChangeCanExecute();
            // Emptying FavoriteStocks also clears FavoriteStocksDic, so no market groups from an
            // earlier list carry over into the next quote load.
            FavoriteStocks = String.Empty;
            if (PreDefineWatchlistIsBusy)
                return;
            PreDefineWatchlistIsBusy = true;
            WatchlistIsRefreshing = true;
            LoadPreDefineWatchlistAction();
        }

        /// <summary>
        /// Requests the logged-in user's watchlist under the watchlist template and the predefined
        /// category. The answer comes back to RequsetCallBack as a FavoriteStockRespModel.
        /// </summary>
        private void LoadPreDefineWatchlistAction()
        {
            FavoriteStockReqModel watchListModel = new FavoriteStockReqModel();
            watchListModel.Language = ThemeUtils.GetCurrentLanguage();
            watchListModel.Template = ReqOrRespArgType.WATCHLIST_TEMPLATE.GetStringValue();
            watchListModel.UserID = Runtime.LoginManager.GetInstance().UserID;
            watchListModel.Category = ReqOrRespArgType.WATCHLIST_CATEGORY_P.GetStringValue();
            watchListModel.ReqMode = AbsReqModel.RequstMode.Get;

            ServicesDispatcher.GetInstance().SendRequest(watchListModel, this.RequsetCallBack, ParserMode.Json);
        }

        /// <summary>
        /// Stores one named watchlist with the given code string through a Put request. No callback
        /// is passed, so nothing in this class reacts to the result.
        /// </summary>
        public void SaveFavoriteStocksAction(String pWatchlistName,String pWatchlistCodes)
        {
            List<FavoriteItemModel> favoriteitems = new List<FavoriteItemModel>();
            FavoriteItemModel fiteam = new FavoriteItemModel();
            fiteam.Name = pWatchlistName;
            fiteam.StockCodes = pWatchlistCodes;
            favoriteitems.Add(fiteam);

            FavoriteReqDataModel dataModel = new FavoriteReqDataModel();
            dataModel.IsReturnCodes = "Y";
            dataModel.Datas = favoriteitems;
            FavoriteItemsStockManageReqModel watchListModel = new FavoriteItemsStockManageReqModel();
            watchListModel.PathParameter = ReqOrRespArgType.WATCHLIST_TEMPLATE.GetStringValue();
            watchListModel.ReqDataModel = dataModel;
            watchListModel.ReqMode = AbsReqModel.RequstMode.Put;

            ServicesDispatcher.GetInstance().SendRequest(watchListModel, null, ParserMode.Json);
        }

		/// <summary>
		/// Shared handler for both request kinds. Each of the two blocks below tests for one
		/// response type and ends by clearing its own busy flag and re-evaluating its command.
		/// </summary>
		protected override void RequsetCallBack(AbsRespModel model)
        {
            if(model is QuotesRespModel)
            {
                QuotesRespModel tempResp = model as QuotesRespModel;
                if(tempResp != null && tempResp.IsSuccess)
                {
                    // Each quote becomes one StockItemModel. A blank Change or PctChange shows "
                    // -" instead of a formatted value, and both the rise/fall colour and the arrow
                    // image are derived from Change.
                    if (tempResp.Quotes != null && tempResp.Quotes.Count > 0)
                    {
                        StockItemModel item = null;
                        foreach (QuoteRespModel stock in tempResp.Quotes)
                        {
                            item = new StockItemModel();
                            item.RiseFallColor = ThemeUtils.GetRiseFallColor(Utility.ParseBigDecimal(stock.Change));

                            item.MarketCode = tempResp.ReqMarketID.MarketCode;
                            item.StockID = Utility.FormatStockCode(stock.Symbol, 5);
                            item.StockName = stock.Desp;
                            item.ChangeValue = String.IsNullOrWhiteSpace(stock.Change) ? " -" : Utility.FormatPrice(stock.Change);
                            item.ChangeImageSouce = ThemeUtils.SetArrowImage(stock.Change);
                            item.ChangePctValue = String.IsNullOrWhiteSpace(stock.PctChange) ? " -" : Utility.CalculatePercentageString(stock.PctChange, 2);
                            item.StockPriceValue = Utility.FormatPrice(stock.Nominal);

                            WatchlistOptionItems.Add(item);
                        }
                        // The footer is computed from the total row count. After several market
                        // responses, that count includes rows added by earlier responses.
                        WatchlistFooterText = GetFooterText(WatchlistOptionItems.Count);
                    }
                    else
                    {
                        // An empty successful result is handled by category. A custom list shows
                        // the empty state, while a predefined list shows the no-record label as an
                        // error.
                        switch (CurWatchlistsCategory)
                        {
                            case WatchlistsCategory.CustomWatchlists:
                                WatchlistErrorText = String.Empty;
                                WatchlistIsEmpty = true;
                                WatchlistIsError = false;
                                break;
                            case WatchlistsCategory.PreDefineWatchlists:
                                WatchlistErrorText = ThemeUtils.GetLabel(TagName.LABEL_NO_RECORD);
                                WatchlistIsEmpty = false;
                                WatchlistIsError = true;
                                break;
                        }
                    }
                }
                else
                {
                    // An invalid-session failure leaves the empty and error flags untouched. Any
                    // other failure shows the response's ErrorMessage as an error.
                    if(tempResp != null &&  tempResp.ResponseStatus != ResponseStatus.InvalidSession)
                    {
                        WatchlistErrorText = tempResp.ErrorMessage;
                        WatchlistIsEmpty = false;
                        WatchlistIsError = true;
                    }
                }
                // Runs for every quote response, whether it succeeded or failed, so the busy flag
                // and the command's availability are always restored.
                WatchlistIsRefreshing = false;
                WatchlistIsBusy = false;
                LoadWatchlistCommand.ChangeCanExecute();
            }

            if (model is FavoriteStockRespModel)
            {
                FavoriteStockRespModel tempResp = model as FavoriteStockRespModel;
                if (tempResp != null && tempResp.IsSuccess)
                {
                    if (tempResp.FavoriteStockList != null && tempResp.FavoriteStockList.Count > 0)
                    {
                        // Only the first returned watchlist is used. Its title and codes feed the
                        // quote load that follows.
                        WatchlistsModel picItem = tempResp.FavoriteStockList[0];
                        WatchlistOptionItemsTitle = picItem.Title;
                        // Setting FavoriteStocks rebuilds FavoriteStocksDic, which must happen
                        // before LoadWatchlistCommand reads it.
                        FavoriteStocks = picItem.FavoriteStockCodes;
                        LoadWatchlistCommand.Execute(null);
                    }
                }
                WatchlistIsRefreshing = false;
                // Cleared whether or not a list came back, and the command is then re-evaluated so
                // it can be run again.
                PreDefineWatchlistIsBusy = false;
                LoadPreDefineWatchlistCommand.ChangeCanExecute();
            }
		}

        // load language pack

        private String _headerStackLabelText;
        public String HeaderStackLabelText
        {
            get { return _headerStackLabelText; }
            set { SetProperty(ref _headerStackLabelText, value, "HeaderStackLabelText"); }
        }
        private String _headerLastLabelText;
        public String HeaderLastLabelText
        {
            get { return _headerLastLabelText; }
            set { SetProperty(ref _headerLastLabelText, value, "HeaderLastLabelText"); }
        }

        private String _headerChangePctLabelText;
        public String HeaderChangePctLabelText
        {
            get { return _headerChangePctLabelText; }
            set { SetProperty(ref _headerChangePctLabelText, value, "HeaderChangePctLabelText"); }
        }

        /// <summary>
        /// Rebuilds the page title, the column headers and the notice from ThemeUtils labels. The
        /// constructor calls it so the bindings have text before any data loads.
        /// </summary>
        public void RefreshPageLabelText()
        {
            Title = ThemeUtils.GetLabel(TagName.TITLE_MARKETS);

            HeaderStackLabelText = ThemeUtils.GetLabel(TagName.LABEL_STOCK);
            HeaderLastLabelText = ThemeUtils.GetLabel(TagName.LABEL_LAST_PRICE);
            HeaderChangePctLabelText = ThemeUtils.GetLabel(TagName.LABEL_CHANGE_PCT_PRICE);

            // The notice is two labels joined by a single space.
            PowerNoticeText = ThemeUtils.GetLabel(TagName.LABEL_POWERED_BY_NOTICE) + " " + ThemeUtils.GetLabel(TagName.LABEL_QUOTE_DELAYED_NOTICE);
        }

        /**************************************
         *    The body of page life cycle     *
         **************************************/

        public MarketWatchListsViewModel()
        {
            RefreshPageLabelText();
        }
	}
}
