/*
 * Drives a page that shows another user's profile and one of their trading accounts: profile
 * details, portfolio chart and legend rows, holdings, paged history and instruction messages, and
 * follow and subscribe toggles. Setting UserID starts the chain: it requests the user's trading
 * accounts, and the account response picks the default account, sets SubID and runs the portfolio
 * load. Every request goes through ServicesDispatcher with RequsetCallBack as its callback, and
 * that one method branches on the response type to fill properties and collections. Each load has
 * its own busy flag, which is set before sending and cleared in the callback, and the callback
 * then calls ChangeCanExecute on the matching commands. The history and instruction lists share
 * one paging scheme built on PerPageSize.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using DraveRix.Enums;
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.Extensions;
using DraveRix.Runtime;
using DraveRix.Interface;
using DraveRix.ViewModels.Details;
using FFImageLoading.Forms;
using FFImageLoading.Cache;

namespace DraveRix.ViewModels.Portfolio
{
    /// <summary>
    /// Most properties notify bindings through SetProperty. The collection properties and
    /// PortfolioPopAccInfos have plain setters, so swapping those objects would not notify the
    /// view; the code clears and refills the existing instances instead.
    /// </summary>
    public class UserPortfolioViewModel : BaseViewModel
    {
        private string _userID;
        public string UserID
        {
            get { return _userID; }
            set 
            {
                // Assigning a user resets the page for that user. The follow and subscribe
                // controls show only when the viewed user differs from the logged-in user, the
                // subscribe button is hidden until a successful portfolio response in
                // RequsetCallBack shows it again, and the account list is requested again. These
                // lines run on every assignment, even when the value is unchanged.
                SetProperty(ref _userID, value); 
                FollowAndSubscribeIsVisible = !LoginManager.GetInstance().UserID.Equals(_userID);
                SubscribeButtonIsVisible = false;
                LoadTradingAccountInfos();//获取修改交易账户列表 
            }
        }

        private string _transitiveSubID;//用来标记当前正在查看的交易账户，用来单独处理收藏或取消收藏成功后消息的回调处理
        public string TransitiveSubID
        {
            get { return _transitiveSubID; }
            set { SetProperty(ref _transitiveSubID, value); }
        }

        private string _subID;//对应获取“交易账户列表”响应体中的“交易账户号”
        /// <summary>
        /// Empty until the account response selects an account. The portfolio, history and
        /// instruction loads send nothing while it is empty, and the account handler treats empty
        /// as the first load.
        /// </summary>
        public string SubID
        {
            get { return _subID; }
            set { SetProperty(ref _subID, value); }
        }

        private Color _headerLayoutBgColor;
        public Color HeaderLayoutBgColor
        {
            get { return _headerLayoutBgColor; }
            set { SetProperty(ref _headerLayoutBgColor, value); }
        }

        private Color _personInfoTextColor;
        public Color PersonInfoTextColor
        {
            get { return _personInfoTextColor; }
            set { SetProperty(ref _personInfoTextColor, value); }
        }

        private Color _personInfoGridBgColor;
        public Color PersonInfoGridBgColor
        {
            get { return _personInfoGridBgColor; }
            set { SetProperty(ref _personInfoGridBgColor, value); }
        }

        private bool _infoRightLayoutIsVisible;
        public bool InfoRightLayoutIsVisible
        {
            get { return _infoRightLayoutIsVisible; }
            set { SetProperty(ref _infoRightLayoutIsVisible, value); }
        }

        private bool _refreshLayoutIsRefreshing;
        public bool RefreshLayoutIsRefreshing
        {
            get { return _refreshLayoutIsRefreshing; }
            set { SetProperty(ref _refreshLayoutIsRefreshing, value); }
        }

        private PortfolioPopAccModel _portfolioPopAccInfos = new PortfolioPopAccModel();
        /// <summary>
        /// Holds the account list and the selected account for the account picker.
        /// LoadTradingAccountInfos clears the list in place and the account response appends to it.
        /// </summary>
        public PortfolioPopAccModel PortfolioPopAccInfos
        {
            get { return _portfolioPopAccInfos; }
            set { _portfolioPopAccInfos = value; }
        }

        private string _accDisplayName;//交易账户名称
        public string AccDisplayName
        {
            get { return _accDisplayName; }
            set { SetProperty(ref _accDisplayName, value); }
        }

        private bool _pullUpDownImageIsVisible;//是否展示下拉更多”V“字
        public bool PullUpDownImageIsVisible
        {
            get { return _pullUpDownImageIsVisible; }
            set { SetProperty(ref _pullUpDownImageIsVisible, value); }
        }

        private GetUserRespModel _curUserRespModel;//获取个人资料 响应体
        /// <summary>
        /// Set to null by ExecuteLoadUserInfoCommand before a reload, so it stays null until a
        /// successful profile response arrives.
        /// </summary>
        public GetUserRespModel CurUserRespModel
        {
            get { return _curUserRespModel; }
            set { SetProperty(ref _curUserRespModel, value); }
        }

        private string _userNickName;
        public string UserNickName
        {
            get { return _userNickName; }
            set { SetProperty(ref _userNickName, value); }
        }

        private string _userIconAvatar;
        public string UserIconAvatar
        {
            get { return _userIconAvatar; }
            set { SetProperty(ref _userIconAvatar, value); }
        }

        private string _userDesc;
        public string UserDesc
        {
            get { return _userDesc; }
            set { SetProperty(ref _userDesc, value); }
        }

        private string _followsCount;
        public string FollowsCount
        {
            get { return _followsCount; }
            set { SetProperty(ref _followsCount, value); }
        }

        private string _fansCount;
        public string FansCount
        {
            get { return _fansCount; }
            set { SetProperty(ref _fansCount, value); }
        }

        private string _watchlistCount;
        public string WatchlistCount
        {
            get { return _watchlistCount; }
            set { SetProperty(ref _watchlistCount, value); }
        }

        private string _postCount;
        public string PostCount
        {
            get { return _postCount; }
            set { SetProperty(ref _postCount, value); }
        }

        private bool _userIsFollow;
        public bool UserIsFollow
        {
            get { return _userIsFollow; }
            // Keeps the follow button label in step with the flag; the follow response flips this
            // flag, which relabels the button.
            set 
            { 
                SetProperty(ref _userIsFollow, value);
                FollowBtnText = _userIsFollow ? ThemeUtils.GetLabel("LabelFollowing1") : ThemeUtils.GetLabel("LabelFollow");
            }
        }

        private bool _followAndSubscribeIsVisible;
        public bool FollowAndSubscribeIsVisible
        {
            get { return _followAndSubscribeIsVisible; }
            set { SetProperty(ref _followAndSubscribeIsVisible, value); }
        }

        private string _followBtnText;
        public string FollowBtnText
        {
            get { return _followBtnText; }
            set { SetProperty(ref _followBtnText, value); }
        }

        private string _subscribeCount;
        public string SubscribeCount
        {
            get { return _subscribeCount; }
            set { SetProperty(ref _subscribeCount, value); }
        }

        private bool _subscribeButtonIsVisible;
        public bool SubscribeButtonIsVisible
        {
            get { return _subscribeButtonIsVisible; }
            set { SetProperty(ref _subscribeButtonIsVisible, value); }
        }

        private bool _portfolioIsSubscribe;
        public bool PortfolioIsSubscribe
        {
            get { return _portfolioIsSubscribe; }
            // One flag drives four appearance properties of the subscribe button (image, drawable
            // selector, label and text colour), so they cannot drift apart. Set this flag rather
            // than those four properties.
            set 
            { 
                SetProperty(ref _portfolioIsSubscribe, value);
                SubscribeBtnImageFile = _portfolioIsSubscribe ? "subscribe_n" : "subscribe";
                SubscribeBtnDrawableSelector = _portfolioIsSubscribe ? "subscribe_n_selector" : "subscribe_selector";
                SubscribeBtnText = _portfolioIsSubscribe ? ThemeUtils.GetLabel("LabelSubscribed") : ThemeUtils.GetLabel("LabelSubscribe");
                SubscribeBtnTextColor = _portfolioIsSubscribe ? ThemeUtils.GetColorByRscId("theme_font_color") : Color.White;
            }
        }

        private string _subscribeBtnText;
        public string SubscribeBtnText
        {
            get { return _subscribeBtnText; }
            set { SetProperty(ref _subscribeBtnText, value); }
        }

        private Color _subscribeBtnTextColor;
        public Color SubscribeBtnTextColor
        {
            get { return _subscribeBtnTextColor; }
            set { SetProperty(ref _subscribeBtnTextColor, value); }
        }

        private string _subscribeBtnImageFile;
        public string SubscribeBtnImageFile
        {
            get { return _subscribeBtnImageFile; }
            set { SetProperty(ref _subscribeBtnImageFile, value); }
        }

        private string _subscribeBtnDrawableSelector;
        public string SubscribeBtnDrawableSelector
        {
            get { return _subscribeBtnDrawableSelector; }
            set { SetProperty(ref _subscribeBtnDrawableSelector, value); }
        }

        private string _floatingPLSum;
        public string FloatingPLSum
        {
            get { return _floatingPLSum; }
            set { SetProperty(ref _floatingPLSum, value); }
        }

        private Color _floatingPLSumTextColor;
        public Color FloatingPLSumTextColor
        {
            get { return _floatingPLSumTextColor; }
            set { SetProperty(ref _floatingPLSumTextColor, value); }
        }

        private string _grossProfitPct;
        public string GrossProfitPct
        {
            get { return _grossProfitPct; }
            set { SetProperty(ref _grossProfitPct, value); }
        }

        private Color _grossProfitPctTextColor;
        public Color GrossProfitPctTextColor
        {
            get { return _grossProfitPctTextColor; }
            set { SetProperty(ref _grossProfitPctTextColor, value); }
        }

        private string _dailyReturnPct;
        public string DailyReturnPct
        {
            get { return _dailyReturnPct; }
            set { SetProperty(ref _dailyReturnPct, value); }
        }

        private Color _dailyReturnPctTextColor;
        public Color DailyReturnPctTextColor
        {
            get { return _dailyReturnPctTextColor; }
            set { SetProperty(ref _dailyReturnPctTextColor, value); }
        }

        private string _monthlyReturnPct;
        public string MonthlyReturnPct
        {
            get { return _monthlyReturnPct; }
            set { SetProperty(ref _monthlyReturnPct, value); }
        }

        private Color _monthlyReturnPctTextColor;
        public Color MonthlyReturnPctTextColor
        {
            get { return _monthlyReturnPctTextColor; }
            set { SetProperty(ref _monthlyReturnPctTextColor, value); }
        }

        private string _netEquity;
        public string NetEquity
        {
            get { return _netEquity; }
            set { SetProperty(ref _netEquity, value); }
        }

        private string _grossProfitRanking;
        public string GrossProfitRanking
        {
            get { return _grossProfitRanking; }
            set { SetProperty(ref _grossProfitRanking, value); }
        }

        private Color _grossProfitRankingTextColor;
        public Color GrossProfitRankingTextColor
        {
            get { return _grossProfitRankingTextColor; }
            set { SetProperty(ref _grossProfitRankingTextColor, value); }
        }


        private bool _tabPortfolioIsVisible;
        public bool TabPortfolioIsVisible
        {
            get { return _tabPortfolioIsVisible; }
            set { SetProperty(ref _tabPortfolioIsVisible, value); }
        }

        private ObservableRangeCollection<PortfolioChartItemModel> _portfolioChartItems = new ObservableRangeCollection<PortfolioChartItemModel>();
        /// <summary>
        /// Rows of the portfolio tab: a header row carrying the donut chart data, followed by
        /// legend rows that each hold up to two industry categories. Built in RequsetCallBack.
        /// </summary>
        public ObservableRangeCollection<PortfolioChartItemModel> PortfolioChartItems
        {
            get { return _portfolioChartItems; }
            set { _portfolioChartItems = value; }
        }

        private bool _tabPositionsIsVisible;
        public bool TabPositionsIsVisible
        {
            get { return _tabPositionsIsVisible; }
            set { SetProperty(ref _tabPositionsIsVisible, value); }
        }

        private ObservableRangeCollection<PositionsItemModel> _positionsItems = new ObservableRangeCollection<PositionsItemModel>();
        /// <summary>
        /// One row per instrument in the portfolio response.
        /// </summary>
        public ObservableRangeCollection<PositionsItemModel> PositionsItems
        {
            get { return _positionsItems; }
            set { _positionsItems = value; }
        }

        private bool _tabHistoryIsVisible;
        public bool TabHistoryIsVisible
        {
            get { return _tabHistoryIsVisible; }
            set { SetProperty(ref _tabHistoryIsVisible, value); }
        }

        /// <summary>
        /// Page number sent with the next history request. A refresh resets it to 1, and it
        /// advances only when a response leaves the list holding a whole number of pages.
        /// </summary>
        private int HistorysCurrentPageIndex { get; set; }
        private ObservableRangeCollection<MessageItemModel> _historysItems = new ObservableRangeCollection<MessageItemModel>();
        public ObservableRangeCollection<MessageItemModel> HistorysItems
        {
            get { return _historysItems; }
            set { _historysItems = value; }
        }

        private bool _tabInstructionsIsVisible;
        public bool TabInstructionsIsVisible
        {
            get { return _tabInstructionsIsVisible; }
            set { SetProperty(ref _tabInstructionsIsVisible, value); }
        }

        /// <summary>
        /// Same role as HistorysCurrentPageIndex, for the instruction list.
        /// </summary>
        private int InstructionsCurrentPageIndex { get; set; }
        private ObservableRangeCollection<MessageItemModel> _instructionsItems = new ObservableRangeCollection<MessageItemModel>();
        public ObservableRangeCollection<MessageItemModel> InstructionsItems
        {
            get { return _instructionsItems; }
            set { _instructionsItems = value; }
        }

        /// <summary>
        /// The tab flags are written to their backing fields, so no change notification fires
        /// during construction; the other three tabs start hidden.
        /// </summary>
        public UserPortfolioViewModel()
		{
            HeaderLayoutBgColor = ThemeUtils.HeaderViewColor();
            PersonInfoTextColor = ThemeUtils.AccountRealVirtualFontColor;
            PersonInfoGridBgColor = ThemeUtils.PortfolioGridBackgrounColor;

            _tabPortfolioIsVisible = true;//默认显示‘投资组合’tab
            _tabPositionsIsVisible = false;
            _tabHistoryIsVisible = false;
            _tabInstructionsIsVisible = false;
		}

        /// <summary>
        /// Requests the viewed user's accounts with details. The list is cleared here, when the
        /// request is sent, and not when the response arrives; the response handler only appends to
        /// it.
        /// </summary>
        private void LoadTradingAccountInfos()
        {
            _portfolioPopAccInfos.AccountList.Clear();//填充账户列表前先清空

            TradingAccountReqModel reqModel = new TradingAccountReqModel();
            reqModel.Category = EnumExtensions.GetStringValue(ReqOrRespArgType.ACCOUNT_CATEGORY_B);
            reqModel.IncludeDetails = "Y";
            reqModel.UserID = _userID;
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }

        #region 个人账户信息区
        private bool _userInfoIsBusy;
        public bool UserInfoIsBusy
        {
            get { return _userInfoIsBusy; }
            set { SetProperty(ref _userInfoIsBusy, value); }
        }

        Command loadUserInfoCommand;
        public Command LoadUserInfoCommand
        {
            get
            {
                // CanExecute reads UserInfoIsBusy. The GetUserRespModel branch of the callback
                // clears that flag and calls ChangeCanExecute, which makes the command available
                // again.
                return loadUserInfoCommand ?? (loadUserInfoCommand = new Command(async () => await ExecuteLoadUserInfoCommand(), () =>
                {
                    return !UserInfoIsBusy;
                }));
            }
        }

        /// <summary>
        /// Does nothing without a user ID. Otherwise the old profile response is dropped before the
        /// new request goes out.
        /// </summary>
        async Task ExecuteLoadUserInfoCommand()
        {
            LoadUserInfoCommand.ChangeCanExecute();

            if (string.IsNullOrWhiteSpace(_userID))
            {
                return;
            }

            CurUserRespModel = null;//清空原个人账户信息实体

            LoadUserInfoAction();//加载个人信息
        }

        /// <summary>
        /// The busy flag stops a second profile request while one is pending. The flag is cleared
        /// only in the GetUserRespModel branch of RequsetCallBack, whether or not that response
        /// succeeded.
        /// </summary>
        private void LoadUserInfoAction()
        {
            if (UserInfoIsBusy)
                return;
            UserInfoIsBusy = true;

            GetUserReqModel reqModel = new GetUserReqModel();
            reqModel.UserID = _userID;
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }
        #endregion


        #region 获取投资组合信息
        Command loadPortfoliosCommand;
        public Command LoadPortfoliosCommand
        {
            get
            {
                // Uses the base IsBusy flag. In this class only the portfolio request sets and
                // clears it.
                return loadPortfoliosCommand ?? (loadPortfoliosCommand = new Command(async () => await ExecuteLoadPortfoliosCommand(), () =>
                {
                    return !IsBusy;
                }));
            }
        }

        /// <summary>
        /// Both portfolio collections are emptied before the ID check. When either ID is missing,
        /// the tabs show nothing rather than the data of a previous account.
        /// </summary>
        async Task ExecuteLoadPortfoliosCommand()
        {
            PortfolioChartItems.Clear();//填充数据前清空原集合
            PositionsItems.Clear();

            LoadPortfoliosCommand.ChangeCanExecute();

            if (string.IsNullOrWhiteSpace(_userID) || string.IsNullOrWhiteSpace(_subID))
            {
                return;
            }

            LoadPortfoliosAction();//获取投资组合信息
        }

        /// <summary>
        /// The market ID is read from RuntimeData when the request is sent. IsBusy stays set until
        /// the PortfoliosRespModel branch of the callback clears it.
        /// </summary>
        private void LoadPortfoliosAction()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            PortfoliosReqModel reqModel = new PortfoliosReqModel();
            reqModel.UserID = _userID;
            reqModel.SubID = _subID;
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }
        #endregion


        #region 加载历史交易信息列表
        private bool _historysIsBusy;
        public bool HistorysIsBusy
        {
            get { return _historysIsBusy; }
            set { SetProperty(ref _historysIsBusy, value); }
        }

        private bool _historysIsRefreshing;
        public bool HistorysIsRefreshing
        {
            get { return _historysIsRefreshing; }
            set { SetProperty(ref _historysIsRefreshing, value); }
        }

        private int _historysScrollPosition;
        public int HistorysScrollPosition
        {
            get { return _historysScrollPosition; }
            set { SetProperty(ref _historysScrollPosition, value); }
        }

        private string _historysFooterText;
        public string HistorysFooterText
        {
            get { return _historysFooterText; }
            set { SetProperty(ref _historysFooterText, value); }
        }

        Command loadMoreHistorys;
        public Command LoadMoreHistorys
        {
            get
            {
                return loadMoreHistorys ?? (loadMoreHistorys = new Command(async () => await ExecuteLoadMoreHistorys(), () =>
                {
                    return !HistorysIsBusy;
                }));
            }
        }

        /// <summary>
        /// Load-more path. Unlike ExecuteLoadHistorysCommand, it neither clears the list nor resets
        /// the page index, so it asks for HistorysCurrentPageIndex as earlier responses left it.
        /// </summary>
        async Task ExecuteLoadMoreHistorys()
        {
            LoadMoreHistorys.ChangeCanExecute();

            LoadHistorysOrInstructionsAction(ReqOrRespArgType.FILLED_INSTRUCTIONS);
        }

        Command loadHistorysCommand;
        public Command LoadHistorysCommand
        {
            get
            {
                return loadHistorysCommand ?? (loadHistorysCommand = new Command(async () => await ExecuteLoadHistorysCommand(), () =>
                {
                    return !HistorysIsBusy;
                }));
            }
        }

        /// <summary>
        /// Refresh path. While a history request is pending, it only stops the refresh indicator.
        /// Otherwise it clears the list and resets the page to 1 and the scroll position to 0. It
        /// keeps the indicator on only when both IDs are present, because without them
        /// LoadHistorysOrInstructionsAction sends nothing and no callback would turn the indicator
        /// off.
        /// </summary>
        async Task ExecuteLoadHistorysCommand()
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
            HistorysIsRefreshing = !string.IsNullOrEmpty(_userID) && !string.IsNullOrEmpty(_subID);

            LoadHistorysOrInstructionsAction(ReqOrRespArgType.FILLED_INSTRUCTIONS);
        }
        #endregion

        #region 加载交易指令信息列表
        private bool _instructionsIsBusy;
        public bool InstructionsIsBusy
        {
            get { return _instructionsIsBusy; }
            set { SetProperty(ref _instructionsIsBusy, value); }
        }

        private bool _instructionsIsRefreshing;
        public bool InstructionsIsRefreshing
        {
            get { return _instructionsIsRefreshing; }
            set { SetProperty(ref _instructionsIsRefreshing, value); }
        }

        private int _instructionsScrollPosition;
        public int InstructionsScrollPosition
        {
            get { return _instructionsScrollPosition; }
            set { SetProperty(ref _instructionsScrollPosition, value); }
        }

        private string _instructionsFooterText;
        public string InstructionsFooterText
        {
            get { return _instructionsFooterText; }
            set { SetProperty(ref _instructionsFooterText, value); }
        }

        Command loadMoreInstructions;
        public Command LoadMoreInstructions
        {
            get
            {
                return loadMoreInstructions ?? (loadMoreInstructions = new Command(async () => await ExecuteLoadMoreInstructions(), () =>
                {
                    return !InstructionsIsBusy;
                }));
            }
        }

        /// <summary>
        /// Load-more path for instructions: no clearing and no page reset, so it continues from
        /// InstructionsCurrentPageIndex.
        /// </summary>
        async Task ExecuteLoadMoreInstructions()
        {
            LoadMoreInstructions.ChangeCanExecute();

            LoadHistorysOrInstructionsAction(ReqOrRespArgType.TRADING_BS_INSTRUCTIONS);
        }

        Command loadInstructionsCommand;
        public Command LoadInstructionsCommand
        {
            get
            {
                return loadInstructionsCommand ?? (loadInstructionsCommand = new Command(async () => await ExecuteLoadInstructionsCommand(), () =>
                {
                    return !InstructionsIsBusy;
                }));
            }
        }

        /// <summary>
        /// Same refresh steps as ExecuteLoadHistorysCommand, applied to the instruction list, its
        /// page index and its flags.
        /// </summary>
        async Task ExecuteLoadInstructionsCommand()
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
            InstructionsIsRefreshing = !string.IsNullOrEmpty(_userID) && !string.IsNullOrEmpty(_subID);

            LoadHistorysOrInstructionsAction(ReqOrRespArgType.TRADING_BS_INSTRUCTIONS);
        }

        /// <summary>
        /// Shared sender for both message lists. pType picks the busy flag, the footer text and the
        /// page index, and it is also sent as the request Type; the callback routes the response by
        /// its CurrentType. Without both IDs nothing is sent and no flag is touched.
        /// </summary>
        private void LoadHistorysOrInstructionsAction(ReqOrRespArgType pType)
        {
            if (!string.IsNullOrEmpty(_userID) && !string.IsNullOrEmpty(_subID))
            {
                // Any pType other than FILLED_INSTRUCTIONS is handled here as the instruction
                // list.
                if (pType == ReqOrRespArgType.FILLED_INSTRUCTIONS)
                {
                    if (HistorysIsBusy)
                        return;
                    HistorysIsBusy = true;

                    HistorysFooterText = ThemeUtils.GetLabel("LabelLoadingData");//“履历”的加载进度提示
                }
                else
                {
                    if (InstructionsIsBusy)
                        return;
                    InstructionsIsBusy = true;

                    InstructionsFooterText = ThemeUtils.GetLabel("LabelLoadingData");//“指令”的加载进度提示
                }

                MessagesReqModel reqModel = new MessagesReqModel();
                reqModel.LoginID = _userID;
                reqModel.SubID = _subID;
                reqModel.Type = EnumExtensions.GetStringValue(pType);
                reqModel.Page = pType == ReqOrRespArgType.FILLED_INSTRUCTIONS ? HistorysCurrentPageIndex : InstructionsCurrentPageIndex;
                // The callback's remainder arithmetic divides by this same PerPageSize, so it
                // relies on the server returning pages of exactly this size.
                reqModel.Size = PerPageSize;
                reqModel.ReqMode = AbsReqModel.RequstMode.Get;
                ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
            }
        }

        #endregion


        #region 关注&收藏投资人&投资组合

        /// <summary>
        /// Separate flags let a follow request and a portfolio subscribe request be pending at the
        /// same time.
        /// </summary>
        private bool _isFollowBusy;
        public bool IsFollowBusy
        {
            get { return _isFollowBusy; }
            set { SetProperty(ref _isFollowBusy, value); }
        }

        private bool _isSubscribeBusy;
        public bool IsSubscribeBusy
        {
            get { return _isSubscribeBusy; }
            set { SetProperty(ref _isSubscribeBusy, value); }
        }

        Command _followCommand;
        public Command FollowCommand
        {
            get
            {
                return _followCommand ?? (_followCommand = new Command(async () => await ExecuteFollowCommand(), () =>
                {
                    return !IsFollowBusy;
                }));
            }
        }

        /// <summary>
        /// The busy check stops a second follow request while one is pending. IsFollowBusy is
        /// cleared in the SUBSCRIBE_CLIENT_MAIN branch of the callback.
        /// </summary>
        async Task ExecuteFollowCommand()
        {
            FollowCommand.ChangeCanExecute();

            if (IsFollowBusy)
                return;
            IsFollowBusy = true;

            FollowOrSubscribeAction(false);
        }

        Command _subscribeCommand;
        public Command SubscribeCommand
        {
            get
            {
                return _subscribeCommand ?? (_subscribeCommand = new Command(async () => await ExecuteSubscribeCommand(), () =>
                {
                    return !IsSubscribeBusy;
                }));
            }
        }

        /// <summary>
        /// Same guard as ExecuteFollowCommand. IsSubscribeBusy is cleared in the
        /// SUBSCRIBE_CLIENT_TRADING_PORTFOLIO branch of the callback.
        /// </summary>
        async Task ExecuteSubscribeCommand()
        {
            SubscribeCommand.ChangeCanExecute();

            if (IsSubscribeBusy)
                return;
            IsSubscribeBusy = true;

            FollowOrSubscribeAction(true);
        }

        /// <summary>
        /// One request type serves both actions. A portfolio subscribe targets SubID and a user
        /// follow targets UserID, and the request carries the current state (PortfolioIsSubscribe
        /// or UserIsFollow) as IsSubscribe. Local state is not changed here: RequsetCallBack
        /// inverts it only on a successful response, so a failed request leaves the button as it
        /// was.
        /// </summary>
        private void FollowOrSubscribeAction(bool pIsSubscribePortfolio)
        {
            SubscribeReqModel reqModel = new SubscribeReqModel();
            reqModel.Type = pIsSubscribePortfolio ? EnumExtensions.GetStringValue(ReqOrRespArgType.SUBSCRIBE_CLIENT_TRADING_PORTFOLIO) : EnumExtensions.GetStringValue(ReqOrRespArgType.SUBSCRIBE_CLIENT_MAIN);
            reqModel.IsSubscribe = pIsSubscribePortfolio ? PortfolioIsSubscribe : UserIsFollow;
            // The acting user is the logged-in user, not the viewed UserID.
            reqModel.UserID = LoginManager.GetInstance().UserID;
            reqModel.FollowID = pIsSubscribePortfolio ? SubID : UserID;
            reqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }
        #endregion



        /// <summary>
        /// Single handler for every request this class sends. Each block tests the response's
        /// runtime type. Every block that tracks a busy flag clears it and re-evaluates its
        /// commands whether or not the request succeeded; the trading account block has no busy
        /// flag.
        /// </summary>
        protected override void RequsetCallBack(AbsRespModel model)
		{
            if (model is GetUserRespModel)
            {
                var resp = model as GetUserRespModel;
                // On failure only a non-empty server message is shown, and the profile properties
                // keep their previous values.
                if (resp.IsSuccess)
                {
                    CurUserRespModel = resp;
                    UserNickName = resp.NickName;
                    CachedImage.InvalidateCache(resp.Avatar, CacheType.All, true);//头像做了本地缓存，需要先执行失效清除操作!重要!
                    UserIconAvatar = Utility.GetUserAvatar(resp.Avatar);
                    // An empty description shows as a dash after the label.
                    UserDesc = ThemeUtils.GetLabel("LabelDescription") + ":" + (string.IsNullOrEmpty(resp.Desc) ? "-" : resp.Desc);
                    FollowsCount = resp.FollowsCount;
                    FansCount = resp.FansCount;
                    WatchlistCount = resp.WatchlistCount;
                    PostCount = resp.PostCount;
                    // The profile's Subscribe value becomes the follow state, and setting
                    // UserIsFollow also relabels the follow button.
                    UserIsFollow = Utility.IsBoolean(resp.Subscribe);
                }
                else if (resp != null && !string.IsNullOrEmpty(resp.Message))
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(resp.Message);
                }
                // These run on success and on failure, so the pull-to-refresh indicator and the
                // command recover even when the request fails.
                UserInfoIsBusy = false;
                RefreshLayoutIsRefreshing = false;
                LoadUserInfoCommand.ChangeCanExecute();
            }

            if (model is DraveRix.Models.RespModel.PortfoliosRespModel)
            {
                // Cleared again on arrival, even though the command cleared them before sending,
                // so rows from two responses are never merged; the last response to arrive wins.
                PortfolioChartItems.Clear();//填充数据前清空原集合
                PositionsItems.Clear();

                DraveRix.Models.RespModel.PortfoliosRespModel respModel = (DraveRix.Models.RespModel.PortfoliosRespModel)model;
                if (respModel.IsSuccess)
                {
                    SubscribeCount = respModel.SubscribeCount;//订阅数量
                    PortfolioIsSubscribe = Utility.IsBoolean(respModel.PortfolioIsSubscribe);//是否订阅了该投资组合
                    SubscribeButtonIsVisible = true;

                    WPortfolioRespModel itemModel = respModel.DraverixPortfolioResp;
                    // A zero floating P/L shows as plain "0" without going through the formatter,
                    // and its colour comes from the same value.
                    FloatingPLSum = respModel.FolatPLSum == 0 ? "0" : Utility.FormatObject(respModel.FolatPLSum, "###,###,##0.00");//浮动盈亏/未实现盈亏
                    FloatingPLSumTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(respModel.FolatPLSum));
                    // The return percentages and net equity are filled only when the response
                    // carries the portfolio block. A missing percentage shows as a dash, and its
                    // colour is still derived from the same value.
                    if(itemModel != null)
                    {
                        GrossProfitPct = itemModel.GrossProfitPercentage == null ? "-" : Utility.CalculatePercentageString(itemModel.GrossProfitPercentage, 2);//总毛收益率
                        DailyReturnPct = itemModel.DailyReturnPercentage == null ? "-" : Utility.CalculatePercentageString(itemModel.DailyReturnPercentage, 2);//当日回报率
                        MonthlyReturnPct = itemModel.MonthlyReturnPercentage == null ? "-" : Utility.CalculatePercentageString(itemModel.MonthlyReturnPercentage, 2);//月回报率
                        GrossProfitPctTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(itemModel.GrossProfitPercentage));
                        DailyReturnPctTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(itemModel.DailyReturnPercentage));
                        MonthlyReturnPctTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(itemModel.MonthlyReturnPercentage));
                        NetEquity = Utility.FormatObject(itemModel.NetEquity, "###,###,##0.00");//净权益
                    }
                    GrossProfitRanking = ThemeUtils.GetLabel("LabelOutperform2") + " " + respModel.GPR;//盈利能力排行
                    // GPR is percentage text; the % sign is stripped before parsing for the
                    // colour, so "85%" is parsed as "85".
                    GrossProfitRankingTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(respModel.GPR.Replace("%", "")));

                    //表‘投资组合’数据填充
                    //1.列表项‘投资组合:’Tab
                    List<DonutChartItemModel> industrialItems = respModel.IndustrialItems;
                    // The portfolio tab is built only when industry items exist. It gets a header
                    // row with the most profitable instrument, the notices and the full item list
                    // as chart data, followed by the legend rows.
                    if (industrialItems != null && industrialItems.Count > 0)
                    {
                        PortfolioChartItemModel childItem = null;
                        childItem = new PortfolioChartItemModel();
                        childItem.IsFirstItem = true;
                        Language lang = ThemeUtils.GetCurrentLanguage();
                        // English and Vietnamese use the short instrument name, and every other
                        // language uses the Chinese short name; the positions loop below makes the
                        // same choice.
                        string miSecId = (Language.en_US == lang || Language.vi_VN == lang) ? itemModel.MostProfitableInstrumentShortName : itemModel.MostProfitableInstrumentChineseShortName;
                        childItem.MostProfitableStockText = string.Format(ThemeUtils.GetLabel("LabelMostProfitableStock"), miSecId);
                        childItem.NoticeText = ThemeUtils.GetLabel("LabelPoweredByNotice") + " | " + ThemeUtils.GetLabel("LabelQuoteDelayedNotice");
                        // ChartDatas is a list of series, and here a single series holding all
                        // industry items is passed.
                        List<List<DonutChartItemModel>> chartDatas = new List<List<DonutChartItemModel>>();
                        chartDatas.Add(industrialItems);
                        childItem.ChartDatas = chartDatas;
                        PortfolioChartItems.Add(childItem);

                        //饼图列表项
                        //下面是用标签展示图形标签的代码
                        int listItemCount = industrialItems.Count % 2 == 0 ? industrialItems.Count / 2 : (industrialItems.Count + 1) / 2;
                        // listItemCount is the number of legend rows, which is half the item count
                        // rounded up. Row i shows item 2i on the left and item 2i+1 on the right.
                        // With 5 items there are 3 rows: (0,1), (2,3) and item 4 alone.
                        for (int i = 0; i < listItemCount; i++)
                        {
                            childItem = new PortfolioChartItemModel();
                            childItem.IsFirstItem = false;
                            //1.1列表项左边项
                            DonutChartItemModel leftItem = industrialItems[2 * i];
                            int[] colorRgb1 = leftItem.ColorRgb;
                            // Items without an RGB triple keep the default colour. The triple is
                            // read as red, green and blue in that order.
                            if (colorRgb1 != null)
                            {
                                childItem.LeftFieldColor = Color.FromRgb(colorRgb1[0], colorRgb1[1], colorRgb1[2]);
                            }
                            childItem.LeftFieldDesc = leftItem.FieldDesc;//行业分类名称
                            //1.2列表项右边项
                            if (industrialItems.Count % 2 == 0 || i != listItemCount - 1)
                            {
                                // The right slot is skipped only on the last row of an odd count,
                                // where index 2i+1 would be past the end; with 5 items, row 2
                                // would need index 5.
                                DonutChartItemModel rightItem = industrialItems[2 * i + 1];
                                int[] colorRgb2 = rightItem.ColorRgb;
                                if (colorRgb2 != null)
                                {
                                    childItem.RightFieldColor = Color.FromRgb(colorRgb2[0], colorRgb2[1], colorRgb2[2]);
                                }
                                childItem.RightFieldDesc = rightItem.FieldDesc;//行业分类名称
                            }
                            PortfolioChartItems.Add(childItem);
                        }
                    }


                    //表‘持仓’数据填充
                    PositionsItemModel positionsItem = null;
                    // Each instrument becomes one positions row, and a null list leaves the tab
                    // empty.
                    if (respModel.InstrumentItems != null)
                    {
                        foreach (PortfolioInfoModel pModel in respModel.InstrumentItems)
                        {
                            string industrialType = pModel.IndustrialType;
                            positionsItem = new PositionsItemModel();
                            positionsItem.IndustrialType = industrialType;
                            positionsItem.InstrumentID = pModel.InstrumentID;//标的证券表头点击跳转到详情页需要
                            int[] colorRgb = pModel.ColorRgb;
                            if (colorRgb != null)
                            {
                                positionsItem.FieldColor = Color.FromRgb(colorRgb[0], colorRgb[1], colorRgb[2]);
                            }
                            Language lang = ThemeUtils.GetCurrentLanguage();
                            string miSecId = (Language.en_US == lang || Language.vi_VN == lang) ? pModel.InstrumentShortName : pModel.InstrumentChineseShortName;
                            positionsItem.InstrumentIDAndName = pModel.InstrumentID + " " + miSecId;
                            // Rows whose IndustrialType is "-1" get only an average cost with two
                            // decimals. All other rows also get the P/L percent with its rise or
                            // fall colour, the formatted quantity and an average cost with three
                            // decimals.
                            if (!"-1".Equals(industrialType))
                            {
                                positionsItem.PLValue = pModel.Percent + "%";
                                positionsItem.QtyValue = Utility.FormatQty(pModel.Qty);
                                Color plValueColor = ThemeUtils.GetRiseFallColor(Utility.ParseBigDecimal(pModel.Percent));
                                positionsItem.AvgValue = Utility.FormatObject(pModel.TotalAverageCost, "###,###,##0.000");
                                positionsItem.PLValueColor = plValueColor;
                            }
                            else
                            {
                                positionsItem.AvgValue = Utility.FormatObject(pModel.TotalAverageCost, "###,###,##0.00");
                            }
                            // PercentValue is multiplied by 100 before formatting, so 0.125 is
                            // passed as 12.5.
                            positionsItem.WeightingPct = Utility.CalculatePercentageString(pModel.PercentValue * 100f, 2);
                            PositionsItems.Add(positionsItem);
                        }
                    }

                }
                else if (respModel != null && !string.IsNullOrEmpty(respModel.Message))
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(respModel.Message);
                }
                // Runs whatever the outcome, so IsBusy is released and LoadPortfoliosCommand
                // becomes executable again.
                RefreshLayoutIsRefreshing = false;
                IsBusy = false;
                LoadPortfoliosCommand.ChangeCanExecute();
            }

            if (model is MessagesRespModel)
            {
                MessagesRespModel respModel = (MessagesRespModel)model;
                // CurrentType tells which list this response belongs to. It is read before the
                // success check because the footer and busy-flag cleanup below need it on failure
                // too.
                ReqOrRespArgType messageTabType = respModel.CurrentType;//当前响应体的消息类型，‘历史’还是‘交易指令’
                if (respModel.IsSuccess)
                {
                    // These counts are taken before anything is appended, so the scroll positions
                    // set below point at the first newly added row.
                    int curHistorysNumber = HistorysItems.Count;
                    int curInstructionsNumber = InstructionsItems.Count;

                    List<MessagesModel> messagesList = respModel.MessagesList;
                    if (messagesList != null && messagesList.Count > 0)
                    {
                        // The branches below merge a page into a list whose last page may be
                        // partial. cachedPageOptionDataCount is the number of rows of the current
                        // page the list already shows, and theTradingRecordsCount is the number of
                        // rows the response holds beyond whole pages. Because the page index
                        // advances only after a full page, a partial page is requested again on
                        // the next load, and the rows already shown are dropped from the repeat.
                        int cachedPageOptionDataCount = 0;
                        if (messageTabType == ReqOrRespArgType.FILLED_INSTRUCTIONS)
                        {
                            cachedPageOptionDataCount = HistorysItems.Count % PerPageSize;
                        }
                        else
                        {
                            cachedPageOptionDataCount = InstructionsItems.Count % PerPageSize;
                        }
                        int theTradingRecordsCount = messagesList.Count % PerPageSize;
                        // Both remainders are zero: a full page has arrived after whole pages. For
                        // example, 20 rows with page index 2 plus 20 received gives 40 rows, and
                        // page 3 is requested next.
                        if (cachedPageOptionDataCount == 0 && theTradingRecordsCount == 0)
                        {
                            //如果新获取的响应集合对象在页面集成最后一条数据的时候是新的记录则需要添加新数据
                            HisOrInsOptionItemsAddData(messageTabType, messagesList);
                            // Only this branch and the full-repeat case below advance the index.
                            // When an empty list receives a short page, for example 7 rows, the
                            // rows are appended by the next branch but the index stays put, so the
                            // next load asks for the same page again.
                            UpdateHisOrInsCurrentPageIndex(messageTabType);
                        }
                        else if (cachedPageOptionDataCount == 0 && theTradingRecordsCount != 0)
                        {
                            //如果新获取的响应的数据条数，只有一页还不满PerPageSize条
                            HisOrInsOptionItemsAddData(messageTabType, messagesList);
                        }
                        else if (cachedPageOptionDataCount != 0 && cachedPageOptionDataCount != theTradingRecordsCount)
                        {
                            //如果新接收到的响应数据中交易记录数量不满上次缓存的最后一页时
                            messagesList.RemoveRange(0, Math.Min(cachedPageOptionDataCount, messagesList.Count));
                            // The cached partial page was requested again, and its first
                            // cachedPageOptionDataCount rows are already shown, so they are
                            // removed and only the rest is appended. For example, 25 rows shown (5
                            // of them on page 2) and 8 received: 5 are dropped and 3 added, giving
                            // 28. Math.Min keeps RemoveRange in range when fewer rows arrive than
                            // are cached. When the two remainders are equal, no branch runs and
                            // nothing is added; for example, 25 shown and 5 received.
                            HisOrInsOptionItemsAddData(messageTabType, messagesList);
                            // A full repeat page leaves the list on a page boundary. For example,
                            // 25 shown and 20 received drops 5 and adds 15 for 40 rows, and the
                            // index moves to the next page.
                            if (theTradingRecordsCount == 0)
                            {
                                //响应集合的数量刚好为上次的请求数量时
                                UpdateHisOrInsCurrentPageIndex(messageTabType);
                            }
                        }
                        // Scroll positions are set only when rows arrived, using the pre-append
                        // counts.
                        if (messageTabType == ReqOrRespArgType.TRADING_BS_INSTRUCTIONS)
                        {
                            InstructionsScrollPosition = curInstructionsNumber;
                        }
                        else if (messageTabType == ReqOrRespArgType.FILLED_INSTRUCTIONS)
                        {
                            HistorysScrollPosition = curHistorysNumber;
                        }
                    }
                }
                else if (respModel != null && !string.IsNullOrEmpty(respModel.Message))
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(respModel.Message);
                }

                // Footer and flag cleanup run on success and on failure, keyed on CurrentType.
                if (messageTabType == ReqOrRespArgType.TRADING_BS_INSTRUCTIONS)
                {
                    if (InstructionsCurrentPageIndex == 1 && InstructionsItems.Count == 0)//如果初始加载没有数据
                    {
                        InstructionsFooterText = ThemeUtils.GetLabel("LabelNoRecord");
                    }
                    else
                    {
                        InstructionsFooterText = GetFooterText(InstructionsItems.Count);
                    }
                    // The refresh command and the load-more command share this busy flag, so both
                    // are re-evaluated.
                    InstructionsIsBusy = false;
                    InstructionsIsRefreshing = false;
                    LoadInstructionsCommand.ChangeCanExecute();
                    LoadMoreInstructions.ChangeCanExecute();
                }
                else if (messageTabType == ReqOrRespArgType.FILLED_INSTRUCTIONS)
                {
                    if (HistorysCurrentPageIndex == 1 && HistorysItems.Count == 0)//如果初始加载没有数据
                    {
                        HistorysFooterText = ThemeUtils.GetLabel("LabelNoRecord");
                    }
                    else
                    {
                        HistorysFooterText = GetFooterText(HistorysItems.Count);
                    }
                    HistorysIsBusy = false;
                    HistorysIsRefreshing = false;
                    LoadHistorysCommand.ChangeCanExecute();
                    LoadMoreHistorys.ChangeCanExecute();
                }
            }

            if (model is TradingAccountRespModel)
            {
                TradingAccountRespModel resp1 = model as TradingAccountRespModel;
                // A failed or empty response leaves the account list empty, because it was cleared
                // when the request went out, and no portfolio load starts.
                if (resp1.IsSuccess && resp1.AccountList != null && resp1.AccountList.Count > 0)
                {
                    TradingAccountItem childItem = null;
                    foreach (TradingAccountModel itemModel in resp1.AccountList)
                    {
                        childItem = new TradingAccountItem();
                        bool isDefault = Utility.IsBoolean(itemModel.IsDefault);
                        childItem.IsDefault = isDefault;
                        childItem.IsSelectVisible = isDefault;//默认是否展示被选中打钩
                        childItem.InternalID = itemModel.InternalID;
                        var category = StringEnums.GetEnum<AccountCategory>(itemModel.Category);
                        childItem.Category = category;
                        childItem.DisplayName = itemModel.DisplayName;

                        // While SubID is empty, the first default account is selected and its
                        // portfolio is loaded. Setting SubID makes _subID non-empty, so later
                        // items, even another default one, go through the comparison branch
                        // instead. When the list is reloaded after a selection, the chosen account
                        // is kept by matching InternalID.
                        if (string.IsNullOrWhiteSpace(_subID))//第一次加载时以此选择__服务器返回的默认状态下的第一个交易账户数据
                        {
                            if (isDefault)
                            {
                                InfoRightLayoutIsVisible = AccountCategory.VirtualAccount == category;
                                AccDisplayName = itemModel.DisplayName;
                                PullUpDownImageIsVisible = true;
                                _portfolioPopAccInfos.SelectAccItemModel = childItem;

                                SubID = itemModel.InternalID;
                                // The portfolio load is chained from here, so on a first load it
                                // runs only after the account list arrives and only if some
                                // account is marked default.
                                LoadPortfoliosCommand.Execute(null);
                            }
                        }
                        else if (_subID.Equals(itemModel.InternalID))
                        {
                            InfoRightLayoutIsVisible = AccountCategory.VirtualAccount == category;

                            // When an account is already chosen, the tick follows that account
                            // rather than the server default.
                            childItem.IsSelectVisible = true;
                            AccDisplayName = itemModel.DisplayName;
                            PullUpDownImageIsVisible = true;
                            _portfolioPopAccInfos.SelectAccItemModel = childItem;
                        }
                        else
                        {
                            // Clears the tick copied from IsDefault, so once an account is chosen,
                            // other accounts show no tick even when marked default.
                            childItem.IsSelectVisible = false;
                        }
                        _portfolioPopAccInfos.AccountList.Add(childItem);
                    }
                }
            }

            if (model is SubscribeRespModel)
            {
                SubscribeRespModel subscribeRespModel = model as SubscribeRespModel;
                // SubscribeType tells which of the two toggles this response answers.
                ReqOrRespArgType type = subscribeRespModel.SubscribeType;
                switch (type)
                {
                    case ReqOrRespArgType.SUBSCRIBE_CLIENT_MAIN://‘关注or取消关注’-个人信息
                        {
                            if (subscribeRespModel.ResponseStatus == ResponseStatus.Success)
                            {
                                // The state is flipped locally rather than read from the response,
                                // and FansCount is replaced with the response's value.
                                UserIsFollow = !UserIsFollow;
                                FansCount = subscribeRespModel.FansCount;
                            }
                            IsFollowBusy = false;
                            FollowCommand.ChangeCanExecute();
                        }
                        break;
                    case ReqOrRespArgType.SUBSCRIBE_CLIENT_TRADING_PORTFOLIO://‘关注or取消关注’——交易账户
                        {
                            if (subscribeRespModel.ResponseStatus == ResponseStatus.Success)
                            {
                                PortfolioIsSubscribe = !PortfolioIsSubscribe;
                                // For a portfolio subscribe, the response's FansCount field fills
                                // SubscribeCount.
                                SubscribeCount = subscribeRespModel.FansCount;
                                if (SubID.Equals(TransitiveSubID))//判断是否是当前正在查看的交易账户
                                {
                                    //发送Messenger给当前页面
                                    BaseMessageModel messageBaseModel = new BaseMessageModel(RefreshMessageType.PORTFOLIO_SUBSCRIBE);
                                    // The message carries the state after the flip.
                                    messageBaseModel.IsSubscribe = PortfolioIsSubscribe;
                                    CurrentPage.Messenger.Send(messageBaseModel);
                                }
                            }
                            // Released on failure too, so the button can be pressed again.
                            IsSubscribeBusy = false;
                            SubscribeCommand.ChangeCanExecute();
                        }
                        break;
                    default:
                        break;
                }
            }
		}


        /// <summary>
        /// Turns each message into a row holding its text and a formatted time, and appends it in
        /// response order to the list chosen by pMessageTabType; any other type appends nothing.
        /// </summary>
        private void HisOrInsOptionItemsAddData(ReqOrRespArgType pMessageTabType, List<MessagesModel> pMessagesList)
        {
            MessageItemModel childItem = null;
            foreach (MessagesModel item in pMessagesList)
            {
                childItem = new MessageItemModel();
                childItem.Message = item.Message;
                childItem.DateTime = Utility.LongTimeFormat(item.Datetime, "yyyy-MM-dd HH:mm");

                if (pMessageTabType == ReqOrRespArgType.TRADING_BS_INSTRUCTIONS)
                {
                    InstructionsItems.Add(childItem);
                }
                else if (pMessageTabType == ReqOrRespArgType.FILLED_INSTRUCTIONS)
                {
                    HistorysItems.Add(childItem);
                }
            }
        }

        /// <summary>
        /// Advances the page index of the list named by the type. RequsetCallBack calls it only
        /// when a response has brought that list to a whole number of pages.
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
        /// Static, so every instance shares it. It is both the request size and the divisor in the
        /// paging arithmetic, so changing it changes both together.
        /// </summary>
        static int PerPageSize = 20;
	}
}
