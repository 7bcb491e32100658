/*
 * Backs a portfolio screen for the logged-in trading account. It shows the user profile, a
 * portfolio summary with legend rows and a positions list, and two paged message lists (histories
 * and instructions). Each command sends a request through ServicesDispatcher with RequsetCallBack
 * as its callback. The callback branches on the response type, fills the bound properties and
 * collections, clears that request's busy flag and re-evaluates the matching commands. Each
 * request kind has its own busy flag, so a second request of the same kind is dropped while one is
 * pending. The message page indexes advance only when a full page has been received.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Extensions;
using DraveRix.Enums.String;
using DraveRix.Enums.Model;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Runtime;
using DraveRix.Interface;
using DraveRix.Utils;
using DraveRix.Controls;
using DraveRix.ViewModels.Details;
using DraveRix.Theme;
using FFImageLoading.Forms;

namespace DraveRix.ViewModels.Portfolio
{
    /// <summary>
    /// Bindable state for the portfolio screen. The user ID and sub-account ID are read once at
    /// construction and used by every request this class sends.
    /// </summary>
    public class MyPortfolioViewModel : BaseViewModel
    {
        /// <summary>
        /// Captured from LoginManager in the constructor and never refreshed. When either is blank,
        /// the load methods return without sending anything.
        /// </summary>
        private string _userID;
        private string _subID;

        private Color _headerLayoutBgColor;
        private Color _personInfoTextColor;
        private Color _personInfoGridBgColor;
		private bool _infoRightLayoutIsVisible;
		private bool _refreshLayoutIsRefreshing;

		private string _accDisplayName;

		private GetUserRespModel _curUserRespModel;
		private string _userNickName;
		private string _userIconAvatar;
		private string _userDesc;
		private string _followsCount;
		private string _fansCount;
		private string _watchlistCount;
		private string _postCount;
		private bool _userIsSubscribe;
		private bool _followBtnIsVisible;
		private string _followBtnText;

		private string _grossProfitPct;
		private Color _grossProfitPctTextColor;
		private string _dailyReturnPct;
		private Color _dailyReturnPctTextColor;
		private string _monthlyReturnPct;
		private Color _monthlyReturnPctTextColor;
		private string _netEquity;
		private string _floatingPLSum;
		private Color _floatingPLSumTextColor;
		private string _grossProfitRanking;
		private Color _grossProfitRankingTextColor;
		private bool _tabPortfolioIsVisible;
		/// <summary>
		/// These collections are cleared and refilled in place by the callback rather than
		/// replaced, so views bound to them receive item-level change notifications.
		/// </summary>
		private ObservableRangeCollection<PortfolioChartItemModel> _portfolioChartItems = new ObservableRangeCollection <PortfolioChartItemModel>();
		private bool _tabPositionsIsVisible;
		private ObservableRangeCollection<PositionsItemModel> _positionsItems = new ObservableRangeCollection<PositionsItemModel>();
		private bool _tabHistoryIsVisible;

		private bool _tabInstructionsIsVisible;

		/// <summary>
		/// Reads account details from LoginManager. The right-hand info layout is shown only when
		/// the account category parses to VirtualAccount. Theme colours are applied through the
		/// notifying setters.
		/// </summary>
		public MyPortfolioViewModel()
        {
            _userID = LoginManager.GetInstance().UserID;
            _subID = LoginManager.GetInstance().TradingAccSubID;
			AccDisplayName = LoginManager.GetInstance().TradingAccDisplayName;
			AccountCategory accCategory = StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory);
			InfoRightLayoutIsVisible = accCategory == AccountCategory.VirtualAccount;

            HeaderLayoutBgColor = ThemeUtils.HeaderViewColor();
            PersonInfoTextColor = ThemeUtils.AccountRealVirtualFontColor;
            PersonInfoGridBgColor = ThemeUtils.PortfolioGridBackgrounColor;
            
			
			// The Portfolio tab starts visible and the other three start hidden. The backing
			// fields are written directly, so no change notification is raised for these initial
			// values.
			this._tabPortfolioIsVisible    = true;
			this._tabPositionsIsVisible    = false;
			this._tabHistoryIsVisible      = false;
			this._tabInstructionsIsVisible = false;
        }

        public Color HeaderLayoutBgColor
        {
            get
            {
                return _headerLayoutBgColor;
            }

            set
            {
                SetProperty(ref _headerLayoutBgColor, value);
            }
        }

        public Color PersonInfoTextColor
        {
            get
            {
                return _personInfoTextColor;
            }

            set
            {
                SetProperty(ref _personInfoTextColor, value);
            }
        }

        public Color PersonInfoGridBgColor
        {
            get
            {
                return _personInfoGridBgColor;
            }

            set
            {
                SetProperty(ref _personInfoGridBgColor, value);
            }
        }

		public bool InfoRightLayoutIsVisible
		{
			get
			{
				return _infoRightLayoutIsVisible;
			}

			set
			{
				SetProperty(ref _infoRightLayoutIsVisible, value);
			}
		}

		/// <summary>
		/// Cleared by both the user-info branch and the portfolio branch of RequsetCallBack,
		/// whether the response succeeded or not.
		/// </summary>
		public bool RefreshLayoutIsRefreshing
		{
			get
			{
				return _refreshLayoutIsRefreshing;
			}

			set
			{
				SetProperty(ref _refreshLayoutIsRefreshing, value);
			}
		}

		public string AccDisplayName
		{
			get
			{
				return _accDisplayName;
			}
			set
			{
				SetProperty(ref _accDisplayName, value);
			}
		}

		public GetUserRespModel CurUserRespModel
		{
			get
			{
				return _curUserRespModel;
			}
			set
			{
				SetProperty(ref _curUserRespModel, value);
			}
		}

		public string UserNickName
		{
			get
			{
				return _userNickName;
			}

			set
			{
				SetProperty(ref _userNickName, value);
			}
		}

		public string UserIconAvatar
		{
			get
			{
				return _userIconAvatar;
			}

			set
			{
				SetProperty(ref _userIconAvatar, value);
			}
		}

		public string UserDesc
		{
			get
			{
				return _userDesc;
			}

			set
			{
				SetProperty(ref _userDesc, value);
			}
		}

		public string FollowsCount
		{
			get
			{
				return _followsCount;
			}

			set
			{
				SetProperty(ref _followsCount, value);
			}
		}

		public string FansCount
		{
			get
			{
				return _fansCount;
			}

			set
			{
				SetProperty(ref _fansCount, value);
			}
		}

		public string WatchlistCount
		{
			get
			{
				return _watchlistCount;
			}

			set
			{
				SetProperty(ref _watchlistCount, value);
			}
		}

		public string PostCount
		{
			get
			{
				return _postCount;
			}

			set
			{
				SetProperty(ref _postCount, value);
			}
		}

		/// <summary>
		/// Changing the subscription state also picks the follow button label, "LabelFollowing1"
		/// when subscribed and "LabelFollow" otherwise. The label is reassigned even when
		/// SetProperty finds the value unchanged.
		/// </summary>
		public bool UserIsSubscribe
		{
			get
			{
				return _userIsSubscribe;
			}

			set
			{
				SetProperty(ref _userIsSubscribe, value);
                FollowBtnText = _userIsSubscribe ? ThemeUtils.GetLabel("LabelFollowing1") : ThemeUtils.GetLabel("LabelFollow");
            }
        }

		public bool FollowBtnIsVisible
		{
			get
			{
				return _followBtnIsVisible;
			}

			set
			{
				SetProperty(ref _followBtnIsVisible, value);
			}
		}

		public string FollowBtnText
		{
			get
			{
				return _followBtnText;
			}

			set
			{
				SetProperty(ref _followBtnText, value);
			}
		}

		public string GrossProfitPct
		{
			get
			{
				return _grossProfitPct;
			}

			set
			{
				SetProperty(ref _grossProfitPct, value);
			}
		}

		public Color GrossProfitPctTextColor
		{
			get
			{
				return _grossProfitPctTextColor;
			}

			set
			{
				SetProperty(ref _grossProfitPctTextColor, value);
			}
		}

		public string DailyReturnPct
		{
			get
			{
				return _dailyReturnPct;
			}

			set
			{
				SetProperty(ref _dailyReturnPct, value);
			}
		}

		public Color DailyReturnPctTextColor
		{
			get
			{
				return _dailyReturnPctTextColor;
			}

			set
			{
				SetProperty(ref _dailyReturnPctTextColor, value);
			}
		}

		public string MonthlyReturnPct
		{
			get
			{
				return _monthlyReturnPct;
			}

			set
			{
				SetProperty(ref _monthlyReturnPct, value);
			}
		}

		public Color MonthlyReturnPctTextColor
		{
			get
			{
				return _monthlyReturnPctTextColor;
			}

			set
			{
				SetProperty(ref _monthlyReturnPctTextColor, value);
			}
		}

		public string NetEquity
		{
			get
			{
				return _netEquity;
			}

			set
			{
				SetProperty(ref _netEquity, value);
			}
		}

		public string FloatingPLSum
		{
			get
			{
				return _floatingPLSum;
			}

			set
			{
				SetProperty(ref _floatingPLSum, value);
			}
		}

		public Color FloatingPLSumTextColor
		{
			get
			{
				return _floatingPLSumTextColor;
			}

			set
			{
				SetProperty(ref _floatingPLSumTextColor, value);
			}
		}

		public string GrossProfitRanking
		{
			get
			{
				return _grossProfitRanking;
			}

			set
			{
				SetProperty(ref _grossProfitRanking, value);
			}
		}

		public Color GrossProfitRankingTextColor
		{
			get
			{
				return _grossProfitRankingTextColor;
			}

			set
			{
				SetProperty(ref _grossProfitRankingTextColor, value);
			}
		}

		public bool TabPortfolioIsVisible
		{
			get
			{
				return _tabPortfolioIsVisible;
			}

			set
			{
				SetProperty(ref _tabPortfolioIsVisible, value);
			}
		}

		/// <summary>
		/// The first element, when present, is a summary row with IsFirstItem set. The following
		/// elements are legend rows holding up to two chart entries each.
		/// </summary>
		public ObservableRangeCollection <PortfolioChartItemModel> PortfolioChartItems
		{
			get
			{
                return _portfolioChartItems;
			}

			set
			{
				_portfolioChartItems = value;
			}
		}

		public bool TabPositionsIsVisible
		{
			get
			{
				return _tabPositionsIsVisible;
			}

			set
			{
				SetProperty(ref _tabPositionsIsVisible, value);
			}
		}

		public ObservableRangeCollection<PositionsItemModel> PositionsItems
		{
			get
			{
				return _positionsItems;
			}

			set
			{
				_positionsItems = value;
			}
		}

		public bool TabHistoryIsVisible
		{
			get
			{
				return _tabHistoryIsVisible;
			}

			set
			{
				SetProperty(ref _tabHistoryIsVisible, value);
			}
		}

		/// <summary>
		/// One-based number of the next histories page to request. It is reset to 1 on refresh and
		/// incremented only after a response that completes a full page.
		/// </summary>
		private int HistorysCurrentPageIndex { get; set; }

		private ObservableRangeCollection<MessageItemModel> _historysItems = new ObservableRangeCollection<MessageItemModel>();
		public ObservableRangeCollection<MessageItemModel> HistorysItems
		{
			get
			{
				return _historysItems;
			}

			set
			{
				_historysItems = value;
			}
		}

		public bool TabInstructionsIsVisible
		{
			get
			{
				return _tabInstructionsIsVisible;
			}

			set
			{
				SetProperty(ref _tabInstructionsIsVisible, value);
			}
		}

		/// <summary>
		/// One-based number of the next instructions page to request, following the same reset and
		/// increment rules as the histories index.
		/// </summary>
		private int InstructionsCurrentPageIndex { get; set; }

		private ObservableRangeCollection<MessageItemModel> _instructionsItems = new ObservableRangeCollection<MessageItemModel>();
		public ObservableRangeCollection<MessageItemModel> InstructionsItems
		{
			get
			{
				return _instructionsItems;
			}

			set
			{
				_instructionsItems = value;
			}
		}

		private bool _userInfoIsBusy;

		public bool UserInfoIsBusy
		{
			get
			{
				return _userInfoIsBusy;
			}

			set
			{
				SetProperty(ref _userInfoIsBusy, value);
			}
		}

		private Command loadUserInfoCommand;
		public Command LoadUserInfoCommand
		{
			get
			{
				// Created lazily once. The command can execute only while no user-info request is
				// pending, and UserInfoIsBusy is cleared in RequsetCallBack.
				return loadUserInfoCommand ?? (loadUserInfoCommand = new Command(async () => await ExecuteLoadUserInfoCommand(), () => { return !UserInfoIsBusy; }));
			}
		}

		/// <summary>
		/// Returns without a request when there is no user ID. Otherwise it drops the previous
		/// profile model before asking the server for a new one.
		/// </summary>
		private async Task ExecuteLoadUserInfoCommand()
		{
			LoadUserInfoCommand.ChangeCanExecute();
			if (string.IsNullOrWhiteSpace(_userID))
			{
				return;
			}
			CurUserRespModel = null;
			LoadUserInfoAction();
		}

		/// <summary>
		/// The busy check stops overlapping profile requests. The flag set here is cleared only
		/// when a GetUserRespModel reaches RequsetCallBack, and the result arrives only through
		/// that callback.
		/// </summary>
		private void LoadUserInfoAction()
		{
			if (UserInfoIsBusy)
			{
				return;
			}
			UserInfoIsBusy = true;

			GetUserReqModel req = new GetUserReqModel();
			req.UserID = _userID;
			req.ReqMode = AbsReqModel.RequstMode.Get;
			ServicesDispatcher.GetInstance().SendRequest(req, new OnRespCallback(RequsetCallBack), ParserMode.Json);
		}

		private Command loadPortfoliosCommand;

		public Command LoadPortfoliosCommand
		{
			get
			{
				// Unlike the other commands, this one is gated on the base class IsBusy flag,
				// which only the portfolio request sets and clears here.
				return loadPortfoliosCommand ?? (loadPortfoliosCommand = new Command(async () => await ExecuteLoadPortfoliosCommand(), () => { return !IsBusy; }));
			}
		}

		/// <summary>
		/// Both lists are emptied before the ID check, so the screen is cleared even when no
		/// request can be sent.
		/// </summary>
		private async Task ExecuteLoadPortfoliosCommand()
		{
			PortfolioChartItems.Clear();
			PositionsItems.Clear();

			LoadPortfoliosCommand.ChangeCanExecute();
			if (string.IsNullOrWhiteSpace(_userID) || string.IsNullOrWhiteSpace(_subID))
			{
				return;
			}
			LoadPortfoliosAction();
		}

		/// <summary>
		/// The request also carries the market ID from RuntimeData. IsBusy stays set until a
		/// PortfoliosRespModel is handled in RequsetCallBack.
		/// </summary>
		private void LoadPortfoliosAction()
		{
			if (IsBusy)
			{
				return;
			}
			IsBusy = true;

			PortfoliosReqModel req = new PortfoliosReqModel();
			req.UserID = _userID;
			req.SubID = _subID;
			req.MarketID = RuntimeData.GetInstance().GetMarketID();
			req.ReqMode = AbsReqModel.RequstMode.Get;
			ServicesDispatcher.GetInstance().SendRequest(req, new OnRespCallback(RequsetCallBack), ParserMode.Json);
		}

		private bool _historysIsBusy;

		public bool HistorysIsBusy
		{
			get
			{
				return _historysIsBusy;
			}

			set
			{
				SetProperty(ref _historysIsBusy, value);
			}
		}

		private bool _historysIsRefreshing;

		public bool HistorysIsRefreshing
		{
			get
			{
				return _historysIsRefreshing;
			}

			set
			{
				SetProperty(ref _historysIsRefreshing, value);
			}
		}

		private int _historysScrollPosition;

		public int HistorysScrollPosition
		{
			get
			{
				return _historysScrollPosition;
			}

			set
			{
				SetProperty(ref _historysScrollPosition, value);
			}
		}


		private string _historysFooterText;

		public string HistorysFooterText
		{
			get
			{
				return _historysFooterText;
			}

			set
			{
				SetProperty(ref _historysFooterText, value);
			}
		}

		private Command loadMoreHistorys;

		public Command LoadMoreHistorys
		{
			get
			{
				return loadMoreHistorys ?? (loadMoreHistorys = new Command(async () => await ExecuteLoadMoreHistorys(), () => { return !HistorysIsBusy; }));
			}
		}

		/// <summary>
		/// Requests the page at HistorysCurrentPageIndex without clearing the list. If the last
		/// page came back partial, the index was not advanced, so the same page is asked for again
		/// and the callback drops the rows already shown.
		/// </summary>
		private async Task ExecuteLoadMoreHistorys()
		{
			LoadMoreHistorys.ChangeCanExecute();
			LoadHistorysOrInstructionsAction(ReqOrRespArgType.FILLED_INSTRUCTIONS);
		}

		private Command loadHistorysCommand;

		public Command LoadHistorysCommand
		{
			get
			{
				return loadHistorysCommand ?? (loadHistorysCommand = new Command(async () => await ExecuteLoadHistorysCommand(), () => { return !HistorysIsBusy; }));
			}
		}

		/// <summary>
		/// Pull-to-refresh for histories. If a request is pending, it only stops the spinner.
		/// Otherwise it clears the list, restarts from page 1 and scrolls to the top.
		/// </summary>
		private async Task ExecuteLoadHistorysCommand()
		{
			if (HistorysIsBusy)
			{
				HistorysIsRefreshing = false;
				return;
			}
			HistorysItems.Clear();
			HistorysCurrentPageIndex = 1;
			LoadHistorysCommand.ChangeCanExecute();
			HistorysScrollPosition = 0;
			// The spinner is turned on only when the IDs are present. Without them no request is
			// sent, and nothing would ever turn it off.
			HistorysIsRefreshing = !string.IsNullOrWhiteSpace(_userID) && !string.IsNullOrWhiteSpace(_subID);
			LoadHistorysOrInstructionsAction(ReqOrRespArgType.FILLED_INSTRUCTIONS);
		}

		private bool _instructionsIsBusy;

		public bool InstructionsIsBusy
		{
			get
			{
				return _instructionsIsBusy;
			}

			set
			{
				SetProperty(ref _instructionsIsBusy, value);
			}
		}

		private bool _instructionsIsRefreshing;

		public bool InstructionsIsRefreshing
		{
			get
			{
				return _instructionsIsRefreshing;
			}

			set
			{
				SetProperty(ref _instructionsIsRefreshing, value);
			}
		}

		private int _instructionsScrollPosition;

		public int InstructionsScrollPosition
		{
			get
			{
				return _instructionsScrollPosition;
			}

			set
			{
				SetProperty(ref _instructionsScrollPosition, value);
			}
		}


		private string _instructionsFooterText;

		public string InstructionsFooterText
		{
			get
			{
				return _instructionsFooterText;
			}

			set
			{
				SetProperty(ref _instructionsFooterText, value);
			}
		}

		private Command loadMoreInstructions;

		public Command LoadMoreInstructions
		{
			get
			{
				return loadMoreInstructions ?? (loadMoreInstructions = new Command(async () => await ExecuteLoadMoreInstructions(), () => { return !InstructionsIsBusy; }));
			}
		}

		/// <summary>
		/// Requests the next instructions page, following the same partial-page rules as
		/// ExecuteLoadMoreHistorys.
		/// </summary>
		private async Task ExecuteLoadMoreInstructions()
		{
			LoadMoreInstructions.ChangeCanExecute();
			LoadHistorysOrInstructionsAction(ReqOrRespArgType.TRADING_BS_INSTRUCTIONS);
		}

		private Command loadInstructionsCommand;

		public Command LoadInstructionsCommand
		{
			get
			{
				return loadInstructionsCommand ?? (loadInstructionsCommand = new Command(async () => await ExecuteLoadInstructionsCommand(), () => { return !InstructionsIsBusy; }));
			}
		}

		/// <summary>
		/// Pull-to-refresh for instructions, mirroring ExecuteLoadHistorysCommand with the
		/// instructions list, page index, flags and scroll position.
		/// </summary>
		private async Task ExecuteLoadInstructionsCommand()
		{
			if (InstructionsIsBusy)
			{
				InstructionsIsRefreshing = false;
				return;
			}
			InstructionsItems.Clear();
			InstructionsCurrentPageIndex = 1;
			LoadInstructionsCommand.ChangeCanExecute();
			InstructionsScrollPosition = 0;
			InstructionsIsRefreshing = !string.IsNullOrWhiteSpace(_userID) && !string.IsNullOrWhiteSpace(_subID);
			LoadHistorysOrInstructionsAction(ReqOrRespArgType.TRADING_BS_INSTRUCTIONS);
		}

		/// <summary>
		/// Shared loader for both message tabs. The type decides which busy flag, footer and page
		/// index are used, and the same type is sent as the request's Type string. Nothing happens
		/// when either ID is blank, and a tab that already has a request pending is skipped.
		/// </summary>
		private void LoadHistorysOrInstructionsAction(ReqOrRespArgType pType)
		{
			if (!(string.IsNullOrWhiteSpace(_userID) || string.IsNullOrWhiteSpace(_subID)))
			{
				if (pType == ReqOrRespArgType.FILLED_INSTRUCTIONS)
				{
					if (HistorysIsBusy)
					{
						return;
					}
					HistorysIsBusy = true;
					HistorysFooterText = ThemeUtils.GetLabel("LabelLoadingData");
				}
				else
				{
					if (InstructionsIsBusy)
					{
						return;
					}
					InstructionsIsBusy = true;
					InstructionsFooterText = ThemeUtils.GetLabel("LabelLoadingData");
				}

				MessagesReqModel req = new MessagesReqModel();
				req.LoginID = _userID;
				req.SubID = _subID;
				req.Type = pType.GetStringValue();
				// The page number comes from the tab's own index, and the size is always
				// PerPageSize. The callback's duplicate trimming relies on both of these.
				req.Page = pType == ReqOrRespArgType.FILLED_INSTRUCTIONS ? HistorysCurrentPageIndex : InstructionsCurrentPageIndex;
				req.Size = PerPageSize;
				req.ReqMode = AbsReqModel.RequstMode.Get;
				ServicesDispatcher.GetInstance().SendRequest(req, new OnRespCallback(RequsetCallBack), ParserMode.Json);
			}
		}

		/// <summary>
		/// Single callback for every request this view model sends, split by the runtime type of
		/// the response. Each branch clears its own busy flag and re-evaluates its commands after
		/// both success and failure, so the next request can go out. A failure message, if any, is
		/// shown as a toast.
		/// </summary>
		protected override void RequsetCallBack(AbsRespModel model)
		{
			if (model is GetUserRespModel)
			{
				GetUserRespModel resp = (model as GetUserRespModel);
				if (resp.IsSuccess)
				{
					CurUserRespModel = resp;
					UserNickName = resp.NickName;
					// Drops every cached copy of the avatar image for this URL, so a changed
					// avatar at the same address is downloaded again instead of being served from
					// cache.
					FFImageLoading.Forms.CachedImage.InvalidateCache(resp.Avatar, FFImageLoading.Cache.CacheType.All, true);
					UserIconAvatar = Utility.GetUserAvatar(resp.Avatar);

					// An empty description is shown as "-" after the localized "Description:"
					// prefix.
					UserDesc = ThemeUtils.GetLabel("LabelDescription") + ":" + (string.IsNullOrEmpty(resp.Desc) ? "-" : resp.Desc);
					FollowsCount = resp.FollowsCount;
					FansCount = resp.FansCount;
					WatchlistCount = resp.WatchlistCount;
					PostCount = resp.PostCount;
					UserIsSubscribe = Utility.IsBoolean(resp.Subscribe);
				}
				else if (resp != null && !string.IsNullOrEmpty(resp.Message))
				{
					DependencyService.Get<ICrossPlatformServices>().ToastAlert(resp.Message);
				}

				RefreshLayoutIsRefreshing = false;
				UserInfoIsBusy = false;
				LoadUserInfoCommand.ChangeCanExecute();
			}
			else if (model is PortfoliosRespModel)
			{
				PortfolioChartItems.Clear();
				PositionsItems.Clear();

				PortfoliosRespModel resp = (PortfoliosRespModel)model;
				if (resp.IsSuccess)
				{
					WPortfolioRespModel portfolioModel = resp.DraverixPortfolioResp;
					// A zero sum is shown as "0". Any other value gets group separators and two
					// decimals; for example, 1234567.5 becomes "1,234,567.50". The colour comes
					// from GetGrossProfitColor applied to the parsed value.
					FloatingPLSum = resp.FolatPLSum == 0 ? "0" : Utility.FormatObject(resp.FolatPLSum, "###,###,##0.00");
					FloatingPLSumTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(resp.FolatPLSum));
					if (portfolioModel != null)
					{
						// A missing percentage is shown as "-", but its colour is still computed
						// from the parsed value.
						GrossProfitPct = portfolioModel.GrossProfitPercentage == null ? "-" : Utility.CalculatePercentageString(portfolioModel.GrossProfitPercentage, 2);
						DailyReturnPct = portfolioModel.DailyReturnPercentage == null ? "-" : Utility.CalculatePercentageString(portfolioModel.DailyReturnPercentage, 2);
						MonthlyReturnPct = portfolioModel.MonthlyReturnPercentage == null ? "-" : Utility.CalculatePercentageString(portfolioModel.MonthlyReturnPercentage, 2);
						GrossProfitPctTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(portfolioModel.GrossProfitPercentage));
						DailyReturnPctTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(portfolioModel.DailyReturnPercentage));
						MonthlyReturnPctTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(portfolioModel.MonthlyReturnPercentage));
						NetEquity = Utility.FormatObject(portfolioModel.NetEquity, "###,###,##0.00");
					}
					GrossProfitRanking = ThemeUtils.GetLabel("LabelOutperform2") + " " + resp.GPR;
					// The "%" is removed before parsing so the colour is chosen from the number
					// alone; for example, "12.5%" is parsed as 12.5.
					GrossProfitRankingTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(resp.GPR.Replace("%", "")));

					//build portfolio chart items data
					List<DonutChartItemModel> tChartItems = resp.IndustrialItems;
					// Chart rows are built only when there is at least one industrial item, so an
					// empty or null list leaves PortfolioChartItems empty.
					if (tChartItems != null && tChartItems.Count > 0)
					{
						PortfolioChartItemModel balanceModel = null;

						//first row data
						balanceModel = new PortfolioChartItemModel();
						balanceModel.IsFirstItem = true;

						Language currentLanguage = ThemeUtils.GetCurrentLanguage();
						// English and Vietnamese use the instrument's short name. Every other
						// language uses the Chinese short name.
						string mostProfitableStockName = (Language.en_US == currentLanguage || Language.vi_VN == currentLanguage) ? portfolioModel.MostProfitableInstrumentShortName : portfolioModel.MostProfitableInstrumentChineseShortName;
						balanceModel.MostProfitableStockText = String.Format(ThemeUtils.GetLabel("LabelMostProfitableStock"), mostProfitableStockName);
						balanceModel.NoticeText = ThemeUtils.GetLabel("LabelPoweredByNotice") + " | " + ThemeUtils.GetLabel("LabelQuoteDelayedNotice");

						// The whole item list is wrapped as a single series, and the summary row
						// draws it as one donut chart.
						var tChartDatas = new List<List<DonutChartItemModel>>();
						tChartDatas.Add(tChartItems);
						balanceModel.ChartDatas = tChartDatas;

						PortfolioChartItems.Add(balanceModel);
						//chart data
						int tRepeatCount = (tChartItems.Count % 2 == 0) ? tChartItems.Count / 2 : (1 + tChartItems.Count) / 2;
						for (int i = 0; i < tRepeatCount; i++)
						{
							balanceModel = new PortfolioChartItemModel();
							balanceModel.IsFirstItem = false;

							// Row i takes item 2i on the left and item 2i+1 on the right. With 5
							// items, the rows hold items (0,1), (2,3) and (4).
							DonutChartItemModel tLeftBalanceModel = tChartItems[2 * i];
							int[] tLeftColorRGB = tLeftBalanceModel.ColorRgb;
							if (tLeftColorRGB != null)
							{
								// ColorRgb is read as red, green and blue at indexes 0 to 2. A
								// null array leaves the field's default colour.
								balanceModel.LeftFieldColor = Color.FromRgb(tLeftColorRGB[0], tLeftColorRGB[1], tLeftColorRGB[2]);
							}
							balanceModel.LeftFieldDesc = tLeftBalanceModel.FieldDesc;

							// The right side is filled in every row except the last row when the
							// item count is odd. That row's right-hand fields keep their defaults.
							if (tChartItems.Count % 2 == 0 || i != (tRepeatCount - 1))
							{
								DonutChartItemModel tRightBalanceModel = tChartItems[(2 * i) + 1];
								int[] tRightColorRGB = tRightBalanceModel.ColorRgb;
								if (tRightColorRGB != null)
								{
									balanceModel.RightFieldColor = Color.FromRgb(tRightColorRGB[0], tRightColorRGB[1], tRightColorRGB[2]);
								}
								balanceModel.RightFieldDesc = tRightBalanceModel.FieldDesc;
							}
							
							PortfolioChartItems.Add(balanceModel);
						}
					}
					//build portfolio instrument items data
					PositionsItemModel instrumentModel = null;
					if (resp.InstrumentItems != null)
					{
						foreach (PortfolioInfoModel item in resp.InstrumentItems)
						{
							string tIndustrialType = item.IndustrialType;
							instrumentModel = new PositionsItemModel();
							instrumentModel.IndustrialType = tIndustrialType;
							instrumentModel.InstrumentID = item.InstrumentID;
							int[] tColorRGB = item.ColorRgb;
							if (tColorRGB != null)
							{
								instrumentModel.FieldColor = Color.FromRgb(tColorRGB[0], tColorRGB[1], tColorRGB[2]);
							}
							// Instrument names follow the same language rule as the most
							// profitable stock name above.
							Language currentLanguage = ThemeUtils.GetCurrentLanguage();
							string tTempName = (Language.en_US == currentLanguage || Language.vi_VN == currentLanguage) ? item.InstrumentShortName : item.InstrumentChineseShortName;
							instrumentModel.InstrumentIDAndName = item.InstrumentID + " " + tTempName;
							// Entries whose IndustrialType is "-1" get no P/L value, quantity or
							// P/L colour, and their average cost has two decimals. All other
							// entries show average cost with three decimals.
							if (!"-1".Equals(tIndustrialType))
							{
								instrumentModel.PLValue = item.Percent + "%";
								instrumentModel.QtyValue = Utility.FormatQty(item.Qty);

								Color plValueColor = ThemeUtils.GetRiseFallColor(Utility.ParseBigDecimal(item.Percent));
								instrumentModel.AvgValue = Utility.FormatObject(item.TotalAverageCost, "###,###,##0.000");
								instrumentModel.PLValueColor = plValueColor;
							}
							else
							{
								instrumentModel.AvgValue = Utility.FormatObject(item.TotalAverageCost, "###,###,##0.00");
							}
							// PercentValue is scaled by 100 before formatting; for example, 0.25
							// is passed as 25.
							instrumentModel.WeightingPct = Utility.CalculatePercentageString(item.PercentValue * 100f, 2);

							PositionsItems.Add(instrumentModel);
						}
					}
				}
				else if (resp != null && !string.IsNullOrEmpty(resp.Message))
				{
					DependencyService.Get<ICrossPlatformServices>().ToastAlert(resp.Message);
				}

				IsBusy = false;
				RefreshLayoutIsRefreshing = false;
				LoadPortfoliosCommand.ChangeCanExecute();
			}
			else if (model is MessagesRespModel)
			{
				// The response carries the tab type it was requested for, and that type routes the
				// rows, page index and footer to the matching list.
				MessagesRespModel resp = (MessagesRespModel)model;
				ReqOrRespArgType tMessageTabType = resp.CurrentType;
				if (resp.IsSuccess)
				{
					// Counts taken before appending become the new scroll position, so the list
					// lands on the first newly added row. After a refresh this is 0.
					int tHistorysBeginCount = HistorysItems.Count;
					int tInstructionsBeginCount = InstructionsItems.Count;
					List<MessagesModel> tMessagesList = resp.MessagesList;
					if (tMessagesList != null && tMessagesList.Count > 0)
					{
						int tHisOrInsBeginCount;
						if (tMessageTabType == ReqOrRespArgType.FILLED_INSTRUCTIONS)
						{
							// Remainder of the rows already shown divided by the page size. Zero
							// means every page loaded so far was full.
							tHisOrInsBeginCount = HistorysItems.Count % PerPageSize;
						}
						else
						{
							tHisOrInsBeginCount = InstructionsItems.Count % PerPageSize;
						}
						// Remainder of the response size divided by the page size. Zero means the
						// response holds a full page.
						int tCurSize = tMessagesList.Count % PerPageSize;
						// Example with page size 20. With 20 rows shown and 20 received, all 20
						// are appended and the index advances. With 20 shown and 7 received, the 7
						// are appended but the index stays, so the next load re-requests that
						// page.
						if (tHisOrInsBeginCount == 0 && tCurSize == 0)
						{ //both full data
							HisOrInsOptionItemsAddData(tMessageTabType, tMessagesList);
							UpdateHisOrInsCurrentPageIndex(tMessageTabType);
						}
						else if (tHisOrInsBeginCount == 0 && tCurSize != 0)
						{ //cache full data, current not full data
							HisOrInsOptionItemsAddData(tMessageTabType, tMessagesList);
						}
						else if (tHisOrInsBeginCount != 0 && tHisOrInsBeginCount != tCurSize)
						{ //cache not full data, response contain duplicate data
							// With 27 rows shown (remainder 7) and 12 received, the first 7 are
							// the rows already displayed and are removed, leaving 5 to append.
							// Math.Min keeps RemoveRange within the list when fewer rows came back
							// than were removed.
							tMessagesList.RemoveRange(0, Math.Min(tHisOrInsBeginCount, tMessagesList.Count));
							HisOrInsOptionItemsAddData(tMessageTabType, tMessagesList);
							// After trimming, a full page (for example 20 received with 27 shown)
							// completes that page, so the index advances. When the remainders are
							// equal, no case matches and nothing is appended.
							if (tCurSize == 0)
							{ //current is full data
								UpdateHisOrInsCurrentPageIndex(tMessageTabType);
							}
						}
						if (tMessageTabType == ReqOrRespArgType.TRADING_BS_INSTRUCTIONS)
						{
							InstructionsScrollPosition = tInstructionsBeginCount;
						}
						else if (tMessageTabType == ReqOrRespArgType.FILLED_INSTRUCTIONS)
						{
							HistorysScrollPosition = tHistorysBeginCount;
						}
					}
				}
				else if (resp != null && !string.IsNullOrEmpty(resp.Message))
				{
					DependencyService.Get<ICrossPlatformServices>().ToastAlert(resp.Message);
				}

				// "LabelNoRecord" is shown only when the first page is still current and the list
				// is empty. Otherwise the footer text is built from the current item count.
				if (tMessageTabType == ReqOrRespArgType.FILLED_INSTRUCTIONS)
				{
					if (HistorysCurrentPageIndex == 1 && HistorysItems.Count == 0)
					{
						HistorysFooterText = ThemeUtils.GetLabel("LabelNoRecord");
					}
					else
					{
						HistorysFooterText = GetFooterText(HistorysItems.Count);
					}
					// Both history commands test HistorysIsBusy, so both are re-evaluated once the
					// flag is cleared.
					HistorysIsBusy = false;
					HistorysIsRefreshing = false;
					LoadHistorysCommand.ChangeCanExecute();
					LoadMoreHistorys.ChangeCanExecute();
				}
				else if (tMessageTabType == ReqOrRespArgType.TRADING_BS_INSTRUCTIONS)
				{
					// Same footer rule as histories, applied to the instructions list and its page
					// index.
					if (InstructionsCurrentPageIndex == 1 && InstructionsItems.Count == 0)
					{
						InstructionsFooterText = ThemeUtils.GetLabel("LabelNoRecord");
					}
					else
					{
						InstructionsFooterText = GetFooterText(InstructionsItems.Count);
					}
					// Both instruction commands test InstructionsIsBusy, so both are re-evaluated
					// once the flag is cleared.
					InstructionsIsBusy = false;
					InstructionsIsRefreshing = false;
					LoadInstructionsCommand.ChangeCanExecute();
					LoadMoreInstructions.ChangeCanExecute();
				}
			}
		}

		/// <summary>
		/// Turns each message into a list row with its time formatted as "yyyy-MM-dd HH:mm", then
		/// appends it to the list for the given tab in response order.
		/// </summary>
		private void HisOrInsOptionItemsAddData(ReqOrRespArgType pMessageTabType, List<MessagesModel> pMessagesList)
		{
			MessageItemModel tItemModel = null;
			foreach (MessagesModel item in pMessagesList)
			{
				tItemModel = new MessageItemModel();
				tItemModel.Message = item.Message;
				tItemModel.DateTime = Utility.LongTimeFormat(item.Datetime, "yyyy-MM-dd HH:mm");
				if (pMessageTabType == ReqOrRespArgType.TRADING_BS_INSTRUCTIONS)
				{
					InstructionsItems.Add(tItemModel);
				}
				else if (pMessageTabType == ReqOrRespArgType.FILLED_INSTRUCTIONS)
				{
					HistorysItems.Add(tItemModel);
				}
			}
		}

		/// <summary>
		/// Moves the given tab to its next page. It is called only after a response that completes
		/// a full page.
		/// </summary>
		private void UpdateHisOrInsCurrentPageIndex(ReqOrRespArgType pMessageTabType)
		{
			if (pMessageTabType == ReqOrRespArgType.TRADING_BS_INSTRUCTIONS)
			{
				InstructionsCurrentPageIndex++;
			}
			else if (pMessageTabType == ReqOrRespArgType.FILLED_INSTRUCTIONS)
			{
				HistorysCurrentPageIndex++;
			}
		}

		/// <summary>
		/// Used both as the requested page size and in the full-page remainder arithmetic in
		/// RequsetCallBack, so a change here affects both.
		/// </summary>
		private static int PerPageSize = 20;
	}
}
