/*
 * Drives the home screen by building request models for news, the user's avatar, portfolio totals,
 * banners and market indices, and sending each one through ServicesDispatcher. Every request uses
 * the same RequsetCallBack, which checks the response type and turns it into bindable properties.
 * News is paged through _NewsCurrentPage and guarded by the shared IsBusy flag. User info,
 * portfolios and indices each have their own busy flag, so those requests can overlap with a news
 * load. Each command's CanExecute reads its busy flag, and the callback clears that flag and calls
 * ChangeCanExecute so the command can run again; label texts come from ThemeUtils and are rebuilt
 * by RefreshPageLabelText.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.RespModel;
using DraveRix.Models.ReqModel;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Runtime;
using DraveRix.Utils;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Home
{
    /// <summary>
    /// 首页ViewModel
    /// </summary>
    public class HomePageViewModel : BaseViewModel
    {

        /// <summary>
        /// Height requested for the news list. While pages arrive it is the item count times
        /// NewsListViewRowHeight; if the first page comes back empty it is
        /// NewsListViewDefaultHeight.
        /// </summary>
        private double _newsListViewHeightRequest;

        /// <summary>
        /// Holds every news item loaded since the last full reload. RequsetCallBack appends each
        /// page to it and ExecuteLoadNewsCommand clears it.
        /// </summary>
        private ObservableRangeCollection<NewsItemModel> _newsOptionItems = new ObservableRangeCollection<NewsItemModel>();

        /// <summary>
        /// 当前类型ID
        /// </summary>
        private ReqOrRespArgType _currentCategoryType;

        /// <summary>
        /// Ranges from 0 to 3. RequsetCallBack sets it from the category of each news response, so
        /// the selected tab follows the data that arrived, not the request that was sent.
        /// </summary>
        private int _tabSelectedIndex;

        /// <summary>
        /// 分页
        /// </summary>
        private int _NewsCurrentPage = 1;

        /// <summary>
        /// 滑动加载是否刷新中
        /// </summary>
        private bool _pullIsRefreshing;

        /// <summary>
        /// 文字描述
        /// </summary>
        private string _newsFooterText;

        /// <summary>
        /// 加载数据中
        /// </summary>
        private bool _newsIsRefreshing;

        /// <summary>
        /// Per-row height taken from the theme and multiplied by the item count to size the news
        /// list.
        /// </summary>
        private double NewsListViewRowHeight;
        /// <summary>
        /// Kept at -1, which Xamarin.Forms reads as no explicit height request. It is applied when
        /// the first news page comes back empty.
        /// </summary>
        private double NewsListViewDefaultHeight;

        /// <summary>
        /// Starts the account fields at "-" until a portfolio response fills them, then builds the
        /// localized labels and applies the account colours. Finally it selects the first tab and
        /// the current-news category, which LoadNewsAction later sends as the request category.
        /// </summary>
        public HomePageViewModel()
		{
		    NewsListViewRowHeight = ThemeUtils.ListRowHeightM();
		    NewsListViewDefaultHeight = -1;

		    AccDisplayName = "-";
		    FloatingPL = "-";
            NetEquitySpanText = "-";

            RefreshPageLabelText();

		    ChangeAccRealVirtualTheme();

            TabSelectedIndex = 0;
            CurrentCategoryType = ReqOrRespArgType.NEWS_CATEGORY_CURRENT;

        }

	    public double NewsListViewHeightRequest
	    {
	        get { return _newsListViewHeightRequest; }
	        set { SetProperty(ref _newsListViewHeightRequest, value); }
	    }

        public ReqOrRespArgType CurrentCategoryType
	    {
            get { return _currentCategoryType;}
	        set {SetProperty(ref _currentCategoryType, value); }
	    }

	    public int TabSelectedIndex
	    {
	        get { return _tabSelectedIndex;}
	        set {SetProperty(ref _tabSelectedIndex, value);}
	    }

	    /// <summary>
		/// 滑动加载控件（ListView）是否刷新中
		/// </summary>
		public bool PullIsRefreshing
		{
			get { return _pullIsRefreshing; }
			set { SetProperty(ref _pullIsRefreshing, value); }
		}

        /// <summary>
        /// 滑动加载控件（ListView）文字描述
        /// </summary>
        public string NewsFooterText
        {
            get { return _newsFooterText; }
            set { SetProperty(ref _newsFooterText, value); }
        }

        public bool NewsIsRefreshing
        {
            get { return _newsIsRefreshing; }
            set { SetProperty(ref _newsIsRefreshing, value); }
        }

	    public ObservableRangeCollection<NewsItemModel> NewsOptionItems
	    {
	        get { return _newsOptionItems; }
	        set { _newsOptionItems = value; }
	    }

        /// <summary>
        /// 是否已经加载全部新闻(无更多新闻)
        /// </summary>
        private bool _IsNoMoreNews = false;

        private Command loadMoreNews;

        /// <summary>
        /// 滑动加载更多
        /// </summary>
        public Command LoadMoreNews
        {
            get
            {
                // Built once, on first access. CanExecute is false while the shared IsBusy flag is
                // set, and it is re-evaluated only when ChangeCanExecute is called.
                return loadMoreNews ?? (loadMoreNews = new Command(async () => await ExecuteLoadMoreNews(),
                           () =>
                           {
                               return !IsBusy;
                           }));
            }
        }

        /// <summary>
        /// Load-more handler. It stops once a response has come back empty, until a full reload
        /// resets that flag; otherwise it shows the loading footer and requests the page held in
        /// _NewsCurrentPage.
        /// </summary>
        async Task ExecuteLoadMoreNews()
        {
            if (_IsNoMoreNews)
                return;
            LoadMoreNews.ChangeCanExecute();
            NewsFooterText = ThemeUtils.GetLabel("LabelLoadingData");
            LoadNewsAction();
        }

        private Command loadNewsCommand;

        /// <summary>
        /// 加载新闻列表
        /// </summary>
        public Command LoadNewsCommand
        {
            get
            {
                return loadNewsCommand ?? (loadNewsCommand = new Command(async () => await ExecuteLoadNewsCommand(),
                           () =>
                           {
                               return !IsBusy;
                           }));
            }
        }

        /// <summary>
        /// Full reload. If a request is already in flight, it only stops the refresh indicator;
        /// otherwise it resets paging to page 1, clears the end-of-news flag and requests the first
        /// page.
        /// </summary>
        async Task ExecuteLoadNewsCommand()
        {
            if (IsBusy)
            {
                NewsIsRefreshing = false;
                return;
            }
            // Cleared before the request so that the first page replaces the old items instead of
            // being appended after them.
            NewsOptionItems.Clear();
            NewsIsRefreshing = true;
            _IsNoMoreNews = false;
            _NewsCurrentPage = 1;
            LoadNewsCommand.ChangeCanExecute();
            NewsFooterText = ThemeUtils.GetLabel("LabelLoadingData");
            LoadNewsAction();
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        private void LoadNewsAction()
        {
            // IsBusy is set here and cleared only in the news branch of RequsetCallBack, so at
            // most one news request is pending; a call made while busy is dropped.
            if (IsBusy)
                return;
            IsBusy = true;
            NewsReqModel newsReqModel = new NewsReqModel();
            newsReqModel.Token = App.svInstance.GenerateWebServicesToken(""); 
            // RequsetCallBack increments the page only after a page with items arrives. For
            // example, once pages 1 and 2 have arrived, this sends 3.
            newsReqModel.Page = _NewsCurrentPage;
            newsReqModel.Language = ThemeUtils.GetCurrentLanguage();
            // The category string comes from CurrentCategoryType, and RequsetCallBack maps the
            // category in the response back to TabSelectedIndex.
            newsReqModel.Category = CurrentCategoryType.GetStringValue();
            newsReqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(newsReqModel, RequsetCallBack, ParserMode.Json);
        }

	    private string _accDisplayName;

        /// <summary>
		/// 账户显示名称
		/// </summary>
		public string AccDisplayName
	    {
	        get { return _accDisplayName ; }
	        set { SetProperty(ref _accDisplayName, value); }
	    }

	    /// <summary>
	    /// Logs in from stored account data when the user is not logged in yet. It needs at least
	    /// two entries, with the first two non-empty, and passes them to LoginAction in that order.
	    /// Any exception raised while reading or logging in is caught and discarded.
	    /// </summary>
	    public void AutoLoginAction()
        {
            if (LoginManager.GetInstance().IsLogin())
                return;
            try
            {
                String[] accountInfo = RuntimeData.GetInstance().GetAccountInfo();
                if (accountInfo != null && accountInfo.Length > 1 && !String.IsNullOrEmpty(accountInfo[0]) && !String.IsNullOrEmpty(accountInfo[1]))
                {
                    // The outcome of this login arrives in RequsetCallBack as a LoginRespModel.
                    LoginAction(accountInfo[0], accountInfo[1]);
                }
            }
            catch (Exception)
            {

            }
        }

        private string _personIconSourceUrl;

        public string PersonIconSourceUrl
        {
            get { return _personIconSourceUrl; }
            set { SetProperty(ref _personIconSourceUrl, value); }
        }

        private bool _isLoadUserInfoBusy = false;

        /// <summary>
        /// 标识实时网络是否加载中
        /// </summary>
        public bool IsLoadUserInfoBusy
        {
            get { return _isLoadUserInfoBusy; }
            set { SetProperty(ref _isLoadUserInfoBusy, value); }
        }

        Command _loadUserInfoCommand;

        /// <summary>
        /// 加载用户信息
        /// </summary>
        public Command LoadUserInfoCommand
        {
            get { return _loadUserInfoCommand ?? (_loadUserInfoCommand = new Command(async () => await ExecuteLoadUserInfoCommand(), () => { return !IsLoadUserInfoBusy; })); }
        }

        /// <summary>
        /// Re-evaluates CanExecute, then requests the user's data only when logged in; otherwise it
        /// clears the avatar URL.
        /// </summary>
        async Task ExecuteLoadUserInfoCommand()
        {
            LoadUserInfoCommand.ChangeCanExecute();
            if (LoginManager.GetInstance().IsLogin())
            {
                LoadUserInfoAction();
            }
            else
            {
                PersonIconSourceUrl = "";
            }
        }

        /// <summary>
        /// 发送用户信息查询请求
        /// </summary>
        private void LoadUserInfoAction()
        {
            // Uses its own flag, separate from IsBusy, so a user info request can run while news
            // is loading. RequsetCallBack clears the flag when the GetUserRespModel arrives,
            // whether or not it succeeded.
            if (IsLoadUserInfoBusy)
                return;
            IsLoadUserInfoBusy = true;
            GetUserReqModel getUserReqModel = new GetUserReqModel();
            getUserReqModel.UserID = LoginManager.GetInstance().UserID;
            getUserReqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(getUserReqModel, RequsetCallBack, ParserMode.Json);
        }

	    private string _netEquitySpanText;

        /// <summary>
		/// 净值
		/// </summary>
        public string NetEquitySpanText
        {
            get { return _netEquitySpanText; }
            set { SetProperty(ref _netEquitySpanText, value); }
        }

	    private string _floatingPL;

	    /// <summary>
		/// 浮动盈亏
		/// </summary>
		public string FloatingPL
        {
            get { return _floatingPL; }
            set { SetProperty(ref _floatingPL, value); }
        }

        private bool _isLoadPortfolioBusy = false;

        /// <summary>
        /// 标识实时网络是否加载中
        /// </summary>
        public bool IsLoadPortfoliosBusy
        {
            get { return _isLoadPortfolioBusy; }
            set { SetProperty(ref _isLoadPortfolioBusy, value); }
        }

        Command _loadPortfoliosCommand;

        /// <summary>
        /// 加载持仓明细
        /// </summary>
        public Command LoadPortfoliosCommand
        {
            get { return _loadPortfoliosCommand ?? (_loadPortfoliosCommand = new Command(async () => await ExecuteLoadPortfoliosCommand(), () => { return !IsLoadPortfoliosBusy; })); }
        }

        /// <summary>
        /// Refreshes the account name on every run, but requests holdings only for a logged-in user
        /// whose ClientStatus is Active. Otherwise the totals keep their current text and the busy
        /// flag is left alone.
        /// </summary>
        async Task ExecuteLoadPortfoliosCommand()
        {
            LoadPortfoliosCommand.ChangeCanExecute();
            AccDisplayName = LoginManager.GetInstance().TradingAccDisplayName;
            if (LoginManager.GetInstance().IsLogin() && LoginManager.GetInstance().ClientStatus ==
                Enums.TradingAccStatus.Active)
            {
                LoadPortfoliosAction();
            }
        }

        /// <summary>
        /// 发送持仓明细查询请求
        /// </summary>
        private void LoadPortfoliosAction()
        {
            // Cleared in the PortfoliosRespModel branch of RequsetCallBack, whatever the response
            // status.
            if (IsLoadPortfoliosBusy)
                return;
            IsLoadPortfoliosBusy = true;
            PortfoliosReqModel portfoliosReqModel = new PortfoliosReqModel();
            portfoliosReqModel.UserID = LoginManager.GetInstance().UserID;
            portfoliosReqModel.SubID = LoginManager.GetInstance().TradingAccSubID;
	        portfoliosReqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            portfoliosReqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(portfoliosReqModel, RequsetCallBack, ParserMode.Json);
        }

	    private List<BannerItemModel> _bannersSourceItems;

	    public List<BannerItemModel> BannersSourceItems
	    {
	        get { return _bannersSourceItems; }
	        set { SetProperty(ref _bannersSourceItems, value); }
	    }

        /// <summary>
        /// 发送Banner请求
        /// </summary>
	    public void LoadBannersSourceAction()
        {
            // Banners have no busy flag or command, so each call sends a new request. The response
            // replaces BannersSourceItems only when it carries at least one banner.
            BannerReqModel bannerReqModel = new BannerReqModel();
            bannerReqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(bannerReqModel, RequsetCallBack, ParserMode.Json);
        }

        /// <summary>
        /// Checked in the IndexRespModel branch. When true, the response's data is discarded but
        /// IndexIsBusy is still cleared, so later index requests are not blocked.
        /// </summary>
        private bool _indexTaskIsStop;

        /// <summary>
        /// 跳转页面使index停下
        /// </summary>
	    public bool IndexTaskIsStop
        {
	        get { return _indexTaskIsStop; }
            set { SetProperty(ref _indexTaskIsStop, value); }
        }

	    private string _indexPowerAndTypeText;

        public string IndexPowerAndTypeText
	    {
	        get { return _indexPowerAndTypeText; }
	        set { SetProperty(ref _indexPowerAndTypeText, value); }
	    }

	    /// <summary>
	    /// Update-time text from the last accepted index response, kept so that
	    /// RefreshPageLabelText can rebuild IndexPowerAndTypeText without losing it. It stays empty
	    /// until the first accepted response.
	    /// </summary>
	    private string _indexPowerTimeText = String.Empty;

        private bool _indexIsBusy = false;

        /// <summary>
        /// 标识指数加载
        /// </summary>
        public bool IndexIsBusy
        {
            get { return _indexIsBusy; }
            set { SetProperty(ref _indexIsBusy, value); }
        }

	    private List<IndexModel> _indexDataItems;

        public List<IndexModel> IndexDataItems
	    {
	        get { return _indexDataItems; }
	        set { SetProperty(ref _indexDataItems, value); }
	    }

        Command _loadIndexCommand;

        /// <summary>
        /// 加载指数信息
        /// </summary>
        public Command LoadIndexCommand
        {
            get { return _loadIndexCommand ?? (_loadIndexCommand = new Command(async () => await ExecuteLoadIndexCommand(), () => { return !IndexIsBusy; })); }
        }
        /// <summary>
        /// Re-evaluates CanExecute, then sends the index request unless one is already pending.
        /// </summary>
        async Task ExecuteLoadIndexCommand()
        {
            LoadIndexCommand.ChangeCanExecute();
            LoadIndexAction();
        }
        private void LoadIndexAction()
        {
            if(IndexIsBusy)
                return;
            IndexIsBusy = true;
	        IndexReqModel indexReqModel = new IndexReqModel();
	        indexReqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            indexReqModel.Language = ThemeUtils.GetCurrentLanguage();
            // Fixed, comma-separated list of index IDs, all requested in a single call.
            indexReqModel.IndexID = "HSI,HSCEI,HSCCI,HSF,HSP,HSU,HSC,SPHKG,0105000";
            indexReqModel.Token = App.svInstance.GenerateWebServicesToken("");
            indexReqModel.ReqMode = AbsReqModel.RequstMode.Get;
	        ServicesDispatcher.GetInstance().SendRequest(indexReqModel, RequsetCallBack, ParserMode.Json);
        }

        /// <summary>
        /// Single callback for every request this view model sends. After the base handling, each
        /// branch tests the response type, updates its properties, then clears the matching busy
        /// flag and re-evaluates the related command.
        /// </summary>
        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is NewsRespModel)
	        {
                NewsRespModel newsRespModel = model as NewsRespModel;
	            // Maps each of the four known categories to tabs 0 to 3; any other category leaves
	            // the tab unchanged.
	            switch (newsRespModel.CategoryType)
	            {
		            case ReqOrRespArgType.NEWS_CATEGORY_CURRENT:
                        TabSelectedIndex = 0;
		                break;
		            case ReqOrRespArgType.NEWS_CATEGORY_OUTERDISC:
                        TabSelectedIndex = 1;
		                break;
		            case ReqOrRespArgType.NEWS_CATEGORY_CELEBRITY:
                        TabSelectedIndex = 2;
		                break;
		            case ReqOrRespArgType.NEWS_CATEGORY_GANG:
                        TabSelectedIndex = 3;
		                break;
	            }
	            // A page with items is appended and advances the page counter, while a null or
	            // empty list marks the end of the news.
	            if (newsRespModel.NewsList != null && newsRespModel.NewsList.Count > 0)
                {
                    NewsItemModel itemModel = null;
                    foreach (NewsModel newsModel in newsRespModel.NewsList)
                    {
                        itemModel = new NewsItemModel();
                        itemModel.Source = newsModel.Source;
                        itemModel.Headline = newsModel.Headline;
                        // The time is parsed in the current culture. Text it cannot parse leaves
                        // the default value, so the loop still reaches the busy flags below.
                        DateTime lastUpdate;
                        if (DateTime.TryParse(Convert.ToString(newsModel.LastUpdate), out lastUpdate))
                            itemModel.LastUpdateDateTime = lastUpdate;
                        itemModel.NewsID = newsModel.NewsID;
                        NewsOptionItems.Add(itemModel);
                    }
                    _NewsCurrentPage++;
                    // For example, two pages of 20 items with a row height of 50 give a height
                    // request of 40 × 50 = 2000.
                    NewsListViewHeightRequest = NewsOptionItems.Count*NewsListViewRowHeight;
                }
                else
                {
                    // Blocks load-more until the next full reload. If no page with items has
                    // arrived since the reset, the list height falls back to the default of -1.
                    _IsNoMoreNews = true;
                    NewsFooterText = GetFooterText(NewsOptionItems.Count);
                    if (_NewsCurrentPage == 1)
                        NewsListViewHeightRequest = NewsListViewDefaultHeight;
                }
	            // Cleared on every news response, with or without items, so both news commands
	            // become usable again.
	            IsBusy = false;
                PullIsRefreshing = false;
                NewsIsRefreshing = false;
                LoadNewsCommand.ChangeCanExecute();
                LoadMoreNews.ChangeCanExecute();
	        }
	        if (model is LoginRespModel)
	        {
                LoginRespModel loginRespModel = model as LoginRespModel;
                // On a successful login, this shows the bulletin from the response, updates the
                // account name and runs the follow-up steps. A failed login changes nothing here.
                if(loginRespModel != null && loginRespModel.IsSuccess)
                {
                    DisplayAlertBulletinInfo(loginRespModel.BulletinInfo);
                    AccDisplayName = LoginManager.GetInstance().TradingAccDisplayName;
                    OtherActionAfterLoginSuccess();
                }
            }
	        if (model is GetUserRespModel)
	        {
                GetUserRespModel getUserRespModel = model as GetUserRespModel;
                if (getUserRespModel != null && getUserRespModel.IsSuccess)
                {
                    // Drops every cached copy of the avatar, so an image kept at the same address
                    // is downloaded again rather than shown from cache.
                    CachedImage.InvalidateCache(getUserRespModel.Avatar, FFImageLoading.Cache.CacheType.All, true);
                    PersonIconSourceUrl = Utility.GetUserAvatar(getUserRespModel.Avatar);
                }
                else 
                {
                    PersonIconSourceUrl = "";
                }
	            IsLoadUserInfoBusy = false;
	            LoadUserInfoCommand.ChangeCanExecute();
	        }
	        if (model is PortfoliosRespModel)
	        {
                PortfoliosRespModel portfoliosRespModel = model as PortfoliosRespModel;
                // On success, the totals update only when the wrapped portfolio model is present;
                // on any other status, both fall back to "-".
                if (portfoliosRespModel != null && portfoliosRespModel.ResponseStatus == ResponseStatus.Success)
                {
	                WPortfolioRespModel pWPortfolioRespModel = portfoliosRespModel.DraverixPortfolioResp;
                    if (pWPortfolioRespModel != null)
                    {
                        // The pattern groups thousands and keeps two decimals, so 1234567.8
                        // becomes 1,234,567.80.
                        NetEquitySpanText = Utility.FormatObject(pWPortfolioRespModel.NetEquity, "###,###,##0.00");
                        // An exact zero is shown as a plain "0" instead of going through the
                        // pattern, which would give "0.00".
                        FloatingPL = portfoliosRespModel.FolatPLSum == 0 ? "0" 
                            : Utility.FormatObject(portfoliosRespModel.FolatPLSum, "###,###,##0.00");
                    }
                }
                else
                {
                    FloatingPL = "-";
                    NetEquitySpanText = "-";
                }
	            IsLoadPortfoliosBusy = false;
	            LoadPortfoliosCommand.ChangeCanExecute();
            }
	        if (model is BannerRespModel)
	        {
	            BannerRespModel bannerRespModel = model as BannerRespModel;
	            // Banners are replaced only by a successful, non-empty response; otherwise the
	            // previous banners stay.
	            if (bannerRespModel != null && bannerRespModel.IsSuccess && bannerRespModel.BannerList != null &&
	                bannerRespModel.BannerList.Count > 0)
	            {
	                List<BannerItemModel> bannersSourceItems = new List<BannerItemModel>();
	                BannerItemModel bannerItemModel = null;

	                foreach (var banner in bannerRespModel.BannerList)
	                {
	                    bannerItemModel = new BannerItemModel();

	                    bannerItemModel.BannerId = banner.BannerId;
	                    bannerItemModel.BannerTitle = banner.BannerTitle;
	                    bannerItemModel.SourceUrl = banner.ImageUrl;
	                    bannerItemModel.ClickUrl = banner.ClickUrl;

	                    bannersSourceItems.Add(bannerItemModel);
	                }

	                // The new list is assigned in one step instead of being filled in place,
	                // because List raises no change events of its own.
	                BannersSourceItems = bannersSourceItems;
	            }
            }

	        if (model is IndexRespModel)
	        {
	            // While stopped, the update text and the index items are both left as they were.
	            if (!IndexTaskIsStop)
	            {
	                IndexRespModel indexRespModel = model as IndexRespModel;
	                _indexPowerTimeText = indexRespModel.GetTimeText();
	                IndexPowerAndTypeText = ThemeUtils.GetLabel("LabelPoweredByNotice") + " " +
	                                        ThemeUtils.GetLabel("LabelQuoteDelayedNotice") + " " +
	                                        ThemeUtils.GetLabel("LabelUpdate") + _indexPowerTimeText;
	                // A null or empty list keeps the previous index items.
	                if (indexRespModel.IndexList != null && indexRespModel.IndexList.Count > 0)
	                {
	                    IndexDataItems = indexRespModel.IndexList;
	                }
                }
                // Cleared even when the response was ignored, so the next index request is not
                // blocked.
                IndexIsBusy = false;
                LoadIndexCommand.ChangeCanExecute();
            }
        }

	    private string _floatingPLLabelText;

        /// <summary>
        /// 浮动盈亏名称
        /// </summary>
	    public string FloatingPLLabelText
        {
            get { return _floatingPLLabelText; }
            set { SetProperty(ref _floatingPLLabelText, value); }
        }

	    private string _forumBtnText;

        /// <summary>
        /// 股票论坛按钮文本
        /// </summary>
	    public string ForumBtnText
        {
            get { return _forumBtnText; }
            set { SetProperty(ref _forumBtnText, value); }
        }

	    private string _realTradingLabelText;

        /// <summary>
        /// 现实交易即将啦
        /// </summary>
	    public string RealTradingLabelText
	    {
	        get { return _realTradingLabelText; }
	        set { SetProperty(ref _realTradingLabelText, value); }
	    }

        private string _readyToTradeLabelText;

        /// <summary>
        /// 准备好开始交易股票啦
        /// </summary>
	    public string ReadyToTradeLabelText
        {
	        get { return _readyToTradeLabelText; }
	        set { SetProperty(ref _readyToTradeLabelText, value); }
	    }

	    /// <summary>
	    /// Rebuilds every label text from ThemeUtils at the time of the call. The index notice
	    /// reuses the last stored update time.
	    /// </summary>
	    public void RefreshPageLabelText()
	    {
	        // The currency label key is "CurrencyLabel" plus the market's currency code. For
	        // example, code "HKD" looks up "CurrencyLabelHKD", and the result is wrapped in
	        // parentheses after the floating label.
	        FloatingPLLabelText =
	            ThemeUtils.GetLabel("LabelFloatingPL") + "(" +
	            ThemeUtils.GetLabel(
	                "CurrencyLabel" + RuntimeData.GetInstance().GetMarketID().CurrencyCode) + ")";
            ForumBtnText = ThemeUtils.GetLabel("LabelStockForumArea");
            RealTradingLabelText = ThemeUtils.GetLabel("LabelRealTradingComingSoon");
            ReadyToTradeLabelText = ThemeUtils.GetLabel("LabelGetReadyToTradeStocks");
            IndexPowerAndTypeText = ThemeUtils.GetLabel("LabelPoweredByNotice") + " " +
		                                    ThemeUtils.GetLabel("LabelQuoteDelayedNotice") + " " +
		                                    ThemeUtils.GetLabel("LabelUpdate") + _indexPowerTimeText;
        }

	    private Color _accRealVirtualBgColor;

        /// <summary>
		/// 账户真实虚拟模拟账户的背景颜色
		/// </summary>
	    public Color AccRealVirtualBgColor
	    {
	        get { return _accRealVirtualBgColor; }
	        set { SetProperty(ref _accRealVirtualBgColor, value); }
	    }

	    private Color _accRealVirtualFontColor;

        /// <summary>
		/// 账户真实虚拟模拟账户的字体颜色
		/// </summary>
	    public Color AccRealVirtualFontColor
	    {
	        get { return _accRealVirtualFontColor; }
	        set { SetProperty(ref _accRealVirtualFontColor, value); }
	    }

	    /// <summary>
	    /// Reads both account colours from the current theme; the constructor calls it once.
	    /// </summary>
	    public void ChangeAccRealVirtualTheme()
	    {
	        AccRealVirtualBgColor = ThemeUtils.HeaderViewColor();
	        AccRealVirtualFontColor = ThemeUtils.AccountRealVirtualFontColor;
	    }
    }
}
