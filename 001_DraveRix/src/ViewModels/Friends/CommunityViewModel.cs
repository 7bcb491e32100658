/*
 * Backs a community screen with three feed tabs, Latest, Following and Trading Insight, each with
 * its own page index, time cursor, busy, refresh, empty and error flags, and its own bound item
 * list. Refresh and load-more commands check the login, set the tab's busy flag and call
 * LoadCommunity, which sends one feed request tagged with the tab name. RequsetCallBack receives
 * every response, routes feed results by that tag, and clears the busy flag. Trading Insight items
 * are held in a temporary list until a quotes request for their instruments returns, and only then
 * reach the bound list. A like toggle for the current item uses the same callback and its own busy
 * flag.
 */
using System;
using System.Collections.Generic;
using DraveRix.Common;
using DraveRix.Extensions;
using DraveRix.Services;
using DraveRix.Enums.String;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Runtime;
using DraveRix.Utils;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using System.Threading.Tasks;
using DraveRix.ViewModels.Details;

namespace DraveRix.ViewModels.Friends
{
    /// <summary>
    /// Every request sent here passes RequsetCallBack as its callback, so feed, quotes and like
    /// responses all come back through that one override and are told apart by their runtime type.
    /// </summary>
    public class CommunityViewModel : BaseViewModel
    {
        /// <summary>
        /// Page size for every tab. It is sent as the request Size, and the callback uses it to
        /// tell full pages from partial ones: a count that is a multiple of 10 counts as a full
        /// page.
        /// </summary>
        private static int PerPageSize = 10;

        /// <summary>
        /// Starts every tab at page 1 and selects the Latest tab. Only Latest is visible at first;
        /// Following and Trading Insight start hidden.
        /// </summary>
        public CommunityViewModel() : base()
        {
            CurTabSelectedIndex = 0;

            this.LatestCurrentPageIndex = 1;
            this.LatestIsVisible = true;

            this.FollowingCurrentPageIndex = 1;
            this.FollowingIsVisible = false;

            this.TradingInsightCurrentPageIndex = 1;
            this.TradingInsightIsVisible = false;
        }


        #region "Attribute"

        /// <summary>
        /// Backing field for the selected tab; the existing summary gives the index of each tab.
        /// </summary>
        private int _curTabSelectedIndex;
        /// <summary>
        /// 當前選中Tab索引 最新：0   关注：1  交易动态：2
        /// </summary>
        public int CurTabSelectedIndex
        {
            get
            {
                return _curTabSelectedIndex;
            }
            set
            {
                SetProperty(ref _curTabSelectedIndex, value);
            }
        }

        /// <summary>
        /// Set from outside before DLikeCommand runs. DLikeAction reads its CommentId, FeedsType
        /// and Like, and a successful like response writes the new count and flipped Like back onto
        /// this same object.
        /// </summary>
        private CommunityItemModel _curCommunityItemModel;
        /// <summary>
        /// 当前操作点赞数据对象
        /// </summary>
        public CommunityItemModel CurCommunityItemModel
        {
            get { return _curCommunityItemModel; }
            set { SetProperty(ref _curCommunityItemModel, value); }
        }


        /// <summary>
        /// Footer text under the Latest list. It shows the loading label while a request is in
        /// flight, and the callback replaces it with GetFooterText for the list's current count.
        /// </summary>
        private string _latestFooterText;
        public string LatestFooterText
        {
            get { return _latestFooterText; }
            set { SetProperty(ref _latestFooterText, value); }
        }

        /// <summary>
        /// Items shown in the Latest list. A refresh clears it, and OptionItemsAddData appends to
        /// it one feed at a time.
        /// </summary>
        private ObservableRangeCollection<CommunityItemModel> _latestOptionItems = new ObservableRangeCollection<CommunityItemModel>();

        /// <summary>
        /// Counts full pages received, starting at 1. It rises only when the callback sees a
        /// complete page. While it is 1, load-more does nothing, and empty or error states can be
        /// shown only on this page.
        /// </summary>
        public int LatestCurrentPageIndex { get; set; }

        /// <summary>
        /// Time cursor sent as BeforeTime for Latest. A refresh sets it to the current time, and
        /// each page that is added moves it to the CreateDateTime of the last feed in that page.
        /// </summary>
        private string BeforeTimeLatest { get; set; }

        /// <summary>
        /// Visibility of the Latest list; the constructor sets it true so this tab shows first.
        /// </summary>
        private bool _latestIsVisible;
        public bool LatestIsVisible
        {
            get { return _latestIsVisible; }

            set { SetProperty(ref _latestIsVisible, value); }
        }

        /// <summary>
        /// True while a Latest request is in flight. Both Latest commands use its negation as
        /// CanExecute, and the callback clears it when the feed response for this tab arrives,
        /// whether the request succeeded or not.
        /// </summary>
        private bool _isLatestBusy;
        public bool IsLatestBusy
        {
            get { return _isLatestBusy; }
            set { SetProperty(ref _isLatestBusy, value); }
        }

        /// <summary>
        /// True from the start of a pull-to-refresh until the Latest feed response is handled.
        /// </summary>
        private bool _isLatestRefreshing;
        public bool IsLatestRefreshing
        {
            get { return _isLatestRefreshing; }
            set { SetProperty(ref _isLatestRefreshing, value); }
        }

        /// <summary>
        /// Set when the first page comes back empty or failed, so the view can show the empty
        /// notice and button instead of the list.
        /// </summary>
        private bool _isLatestEmpty;
        public bool IsLatestEmpty
        {
            get { return _isLatestEmpty; }
            set { SetProperty(ref _isLatestEmpty, value); }
        }

        /// <summary>
        /// Separates a failed first page (true) from one that succeeded but had no feeds (false).
        /// Both cases also set IsLatestEmpty.
        /// </summary>
        private bool _isLatestError;
        public bool IsLatestError
        {
            get { return _isLatestError; }
            set { SetProperty(ref _isLatestError, value); }
        }


        /// <summary>
        /// Notice shown in the empty state. It is the no-record label, or the server message when
        /// the request fails and a message is given.
        /// </summary>
        private string _emptyLatestNoticeText;
        public string EmptyLatestNoticeText
        {
            get
            {
                return _emptyLatestNoticeText;
            }
            set
            {
                SetProperty(ref _emptyLatestNoticeText, value);
            }
        }

        private string _emptyLatestButtonText;
        public string EmptyLatestButtonText
        {
            get
            {
                return _emptyLatestButtonText;
            }
            set
            {
                SetProperty(ref _emptyLatestButtonText, value);
            }
        }

        /// <summary>
        /// The getter always returns the same instance unless the setter swaps it. The commands and
        /// the callback work on whichever instance is current.
        /// </summary>
        public ObservableRangeCollection<CommunityItemModel> LatestOptionItems
        {
            get { return _latestOptionItems; }
            set
            {
                _latestOptionItems = value;
                OnPropertyChanged("GetLatestAll");
            }
        }

        /// <summary>
        /// Created lazily on first access, so the same Command instance is returned every time.
        /// That matters because ChangeCanExecute has to be raised on the instance the view is bound
        /// to.
        /// </summary>
        Command loadMoreLatest;
        public Command LoadMoreLatest
        {
            get
            {
                return loadMoreLatest ?? (loadMoreLatest = new Command(async () => await ExecuteLoadMoreLatest(), () => { return !IsLatestBusy; }));
            }
        }

        /// <summary>
        /// Fetches the next Latest page using the current BeforeTimeLatest cursor, without clearing
        /// the list. It does nothing when the user is not logged in.
        /// </summary>
        private async Task ExecuteLoadMoreLatest()
        {
            // Page index 1 means no full page has arrived since the last refresh, so there is
            // nothing more to ask for. For example, a first response of 7 feeds leaves the index
            // at 1, and every later load-more returns here until the next refresh.
            if (1 == LatestCurrentPageIndex)
            {
                return;
            }

            if (LoginManager.GetInstance().IsLogin())
            {
                // Makes the bound view re-read CanExecute, which reflects IsLatestBusy, before the
                // busy flag is set below.
                LoadMoreLatest.ChangeCanExecute();

                LatestFooterText = ThemeUtils.GetLabel("LabelLoadingData");

                // A request already in flight for this tab ends the call here, so at most one
                // Latest request is outstanding at a time.
                if (IsLatestBusy)
                {
                    return;
                }

                IsLatestBusy = true;

                // Fire-and-forget: LoadCommunity only sends the request, and the list, footer and
                // busy flag are updated later in RequsetCallBack.
                LoadCommunity("TableLatest");
            }
        }


        /// <summary>
        /// Pull-to-refresh command for Latest. It reloads from the top, and CanExecute is false
        /// while a Latest request is running.
        /// </summary>
        Command loadLatestCommand;
        public Command LoadLatestCommand
        {
            get { return loadLatestCommand ?? (loadLatestCommand = new Command(async () => await ExecuteLoadLatestCommand(), () => { return !IsLatestBusy; })); }
        }

        /// <summary>
        /// Clears the list, resets the page index, the empty flag and the error flag, and moves the
        /// time cursor to now, so the request that follows asks for the newest feeds.
        /// </summary>
        private async Task ExecuteLoadLatestCommand()
        {
            if (LoginManager.GetInstance().IsLogin())
            {

                if (IsLatestBusy)
                {
                    return;
                }

                // Clearing happens before the request is sent, so the list stays empty until the
                // response is added.
                LatestOptionItems.Clear();

                LatestCurrentPageIndex = 1;
                IsLatestEmpty = false;
                IsLatestError = false;

                IsLatestRefreshing = true;

                // Restarts paging from the present time. Without this, a refresh would carry on
                // from the last cursor of the old list.
                BeforeTimeLatest = Utility.Date2TimeSpan(DateTime.Now);

                LoadLatestCommand.ChangeCanExecute();

                LatestFooterText = ThemeUtils.GetLabel("LabelLoadingData");

                // Nothing between the first busy check and this one sets the flag. Setting it just
                // below is what blocks a second refresh or a load-more until the callback clears
                // it.
                if (IsLatestBusy)
                {
                    return;
                }

                IsLatestBusy = true;

                // Same request path as load-more. The difference lies only in the cleared list and
                // the fresh cursor set above.
                LoadCommunity("TableLatest");
            }
        }




        /// <summary>
        /// The Following tab repeats the Latest members one for one: footer, empty and error flags,
        /// list, page index, cursor, busy and refresh flags, and two commands. Its requests are
        /// tagged "TableFollowing".
        /// </summary>
        private string _followingFooterText;
        public string FollowingFooterText
        {
            get { return _followingFooterText; }
            set { SetProperty(ref _followingFooterText, value); }
        }

        private bool _isFollowingEmpty;
        public bool IsFollowingEmpty
        {
            get { return _isFollowingEmpty; }
            set { SetProperty(ref _isFollowingEmpty, value); }
        }

        private bool _isFollowingError;
        public bool IsFollowingError
        {
            get { return _isFollowingError; }
            set { SetProperty(ref _isFollowingError, value); }
        }


        private string _emptyFollowingNoticeText;
        public string EmptyFollowingNoticeText
        {
            get
            {
                return _emptyFollowingNoticeText;
            }
            set
            {
                SetProperty(ref _emptyFollowingNoticeText, value);
            }
        }

        private string _emptyFollowingButtonText;
        public string EmptyFollowingButtonText
        {
            get
            {
                return _emptyFollowingButtonText;
            }
            set
            {
                SetProperty(ref _emptyFollowingButtonText, value);
            }
        }


        private ObservableRangeCollection<CommunityItemModel> _followingOptionItems = new ObservableRangeCollection<CommunityItemModel>();

        /// <summary>
        /// Full-page counter for Following, with the same rules as LatestCurrentPageIndex.
        /// </summary>
        public int FollowingCurrentPageIndex { get; set; }

        /// <summary>
        /// BeforeTime cursor for Following. A refresh sets it to now, and OptionItemsAddData
        /// advances it to the last added feed's create time.
        /// </summary>
        private string BeforeTimeFollowing { get; set; }

        private bool _followingIsVisible;
        public bool FollowingIsVisible
        {
            get { return _followingIsVisible; }

            set { SetProperty(ref _followingIsVisible, value); }
        }

        private bool _isFollowingBusy;
        public bool IsFollowingBusy
        {
            get { return _isFollowingBusy; }
            set { SetProperty(ref _isFollowingBusy, value); }
        }

        private bool _isFollowingRefreshing;
        public bool IsFollowingRefreshing
        {
            get { return _isFollowingRefreshing; }
            set { SetProperty(ref _isFollowingRefreshing, value); }
        }

        /// <summary>
        /// Items shown in the Following list. The callback appends to it through
        /// OptionItemsAddData, and a refresh clears it.
        /// </summary>
        public ObservableRangeCollection<CommunityItemModel> FollowingOptionItems
        {
            get { return _followingOptionItems; }
            set
            {
                _followingOptionItems = value;
                OnPropertyChanged("GetFollowingAll");
            }
        }

        /// <summary>
        /// Load-more command for Following, created once and disabled while IsFollowingBusy is
        /// true.
        /// </summary>
        Command loadMoreFollowing;
        public Command LoadMoreFollowing
        {
            get
            {
                return loadMoreFollowing ?? (loadMoreFollowing = new Command(async () => await ExecuteLoadMoreFollowing(), () => { return !IsFollowingBusy; }));
            }
        }

        /// <summary>
        /// Requests the next Following page. It is a no-op on page 1, when logged out, or while a
        /// Following request is pending.
        /// </summary>
        private async Task ExecuteLoadMoreFollowing()
        {
            if (1 == FollowingCurrentPageIndex)
            {
                return;
            }

            if (LoginManager.GetInstance().IsLogin())
            {
                LoadMoreFollowing.ChangeCanExecute();

                FollowingFooterText = ThemeUtils.GetLabel("LabelLoadingData");

                if (IsFollowingBusy)
                {
                    return;
                }

                IsFollowingBusy = true;

                LoadCommunity("TableFollowing");
            }
        }


        Command loadFollowingCommand;
        public Command LoadFollowingCommand
        {
            get { return loadFollowingCommand ?? (loadFollowingCommand = new Command(async () => await ExecuteLoadFollowingCommand(), () => { return !IsFollowingBusy; })); }
        }

        /// <summary>
        /// Refresh for Following. It resets the list, the page index, both flags and the cursor
        /// before sending, as the Latest refresh does.
        /// </summary>
        private async Task ExecuteLoadFollowingCommand()
        {
            if (LoginManager.GetInstance().IsLogin())
            {

                if (IsFollowingBusy)
                {
                    return;
                }

                FollowingOptionItems.Clear();

                FollowingCurrentPageIndex = 1;
                IsFollowingEmpty = false;
                IsFollowingError = false;

                IsFollowingRefreshing = true;

                BeforeTimeFollowing = Utility.Date2TimeSpan(DateTime.Now);

                LoadFollowingCommand.ChangeCanExecute();

                FollowingFooterText = ThemeUtils.GetLabel("LabelLoadingData");

                if (IsFollowingBusy)
                {
                    return;
                }

                IsFollowingBusy = true;

                LoadCommunity("TableFollowing");
            }
        }


        /// <summary>
        /// The Trading Insight tab has the same members again. Its feeds reach the list only after
        /// their quotes arrive, so several of its steps differ from the other two tabs.
        /// </summary>
        private string _tradingInsightFooterText;
        public string TradingInsightFooterText
        {
            get { return _tradingInsightFooterText; }
            set { SetProperty(ref _tradingInsightFooterText, value); }
        }

        private bool _isTradingInsightEmpty;
        public bool IsTradingInsightEmpty
        {
            get { return _isTradingInsightEmpty; }
            set { SetProperty(ref _isTradingInsightEmpty, value); }
        }

        private bool _isTradingInsightError;
        public bool IsTradingInsightError
        {
            get { return _isTradingInsightError; }
            set { SetProperty(ref _isTradingInsightError, value); }
        }


        private string _emptyTradingInsightNoticeText;
        public string EmptyTradingInsightNoticeText
        {
            get
            {
                return _emptyTradingInsightNoticeText;
            }
            set
            {
                SetProperty(ref _emptyTradingInsightNoticeText, value);
            }
        }

        private string _emptyTradingInsightButtonText;
        public string EmptyTradingInsightButtonText
        {
            get
            {
                return _emptyTradingInsightButtonText;
            }
            set
            {
                SetProperty(ref _emptyTradingInsightButtonText, value);
            }
        }

        /// <summary>
        /// Bound list for Trading Insight. Unlike the other two tabs, OptionItemsAddData does not
        /// fill it directly. Items are staged in TradingOptionItemsTemp and copied here only when a
        /// successful quotes response arrives.
        /// </summary>
        private ObservableRangeCollection<CommunityItemModel> _tradingInsightOptionItems = new ObservableRangeCollection<CommunityItemModel>();

        public int TradingInsightCurrentPageIndex { get; set; }

        /// <summary>
        /// Cursor for Trading Insight. OptionItemsAddData stages the new value in
        /// BeforeTimeTradingTemp, and the quotes branch of the callback copies it here when the
        /// staged items are added.
        /// </summary>
        private string BeforeTimeTradingInsight { get; set; }

        private bool _tradingInsightIsVisible;
        public bool TradingInsightIsVisible
        {
            get { return _tradingInsightIsVisible; }

            set { SetProperty(ref _tradingInsightIsVisible, value); }
        }

        private bool _isTradingInsightBusy;
        public bool IsTradingInsightBusy
        {
            get { return _isTradingInsightBusy; }
            set { SetProperty(ref _isTradingInsightBusy, value); }
        }

        private bool _isTradingInsightRefreshing;
        public bool IsTradingInsightRefreshing
        {
            get { return _isTradingInsightRefreshing; }
            set { SetProperty(ref _isTradingInsightRefreshing, value); }
        }

        /// <summary>
        /// Items already shown for Trading Insight, each carrying quote fields filled in by
        /// UpdateTradingItems.
        /// </summary>
        public ObservableRangeCollection<CommunityItemModel> TradingInsightOptionItems
        {
            get { return _tradingInsightOptionItems; }
            set
            {
                _tradingInsightOptionItems = value;
                OnPropertyChanged("GetTradingInsightAll");
            }
        }

        Command loadMoreTradingInsight;
        public Command LoadMoreTradingInsight
        {
            get
            {
                return loadMoreTradingInsight ?? (loadMoreTradingInsight = new Command(async () => await ExecuteLoadMoreTradingInsight(), () => { return !IsTradingInsightBusy; }));
            }
        }

        /// <summary>
        /// Next page for Trading Insight. The rules match the other tabs, but the list only grows
        /// after the follow-up quotes request succeeds.
        /// </summary>
        private async Task ExecuteLoadMoreTradingInsight()
        {
            if (1 == TradingInsightCurrentPageIndex)
            {
                return;
            }

            if (LoginManager.GetInstance().IsLogin())
            {
                LoadMoreTradingInsight.ChangeCanExecute();

                TradingInsightFooterText = ThemeUtils.GetLabel("LabelLoadingData");

                if (IsTradingInsightBusy)
                {
                    return;
                }

                IsTradingInsightBusy = true;

                LoadCommunity("TableTradingInsight");
            }
        }


        Command loadTradingInsightCommand;
        public Command LoadTradingInsightCommand
        {
            get { return loadTradingInsightCommand ?? (loadTradingInsightCommand = new Command(async () => await ExecuteLoadTradingInsightCommand(), () => { return !IsTradingInsightBusy; })); }
        }

        /// <summary>
        /// Refresh for Trading Insight. It clears the bound list and resets the page index, both
        /// flags and the cursor to now before sending the feed request.
        /// </summary>
        private async Task ExecuteLoadTradingInsightCommand()
        {
            if (LoginManager.GetInstance().IsLogin())
            {

                if (IsTradingInsightBusy)
                {
                    return;
                }

                TradingInsightOptionItems.Clear();

                TradingInsightCurrentPageIndex = 1;
                IsTradingInsightEmpty = false;
                IsTradingInsightError = false;

                IsTradingInsightRefreshing = true;

                // Only the committed cursor is reset here. BeforeTimeTradingTemp keeps whatever an
                // earlier page staged until the quotes branch uses it or the next page overwrites
                // it.
                BeforeTimeTradingInsight = Utility.Date2TimeSpan(DateTime.Now);

                LoadTradingInsightCommand.ChangeCanExecute();

                TradingInsightFooterText = ThemeUtils.GetLabel("LabelLoadingData");

                if (IsTradingInsightBusy)
                {
                    return;
                }

                IsTradingInsightBusy = true;

                LoadCommunity("TableTradingInsight");
            }
        }


        /// <summary>
        /// Builds and sends one feed request for the given tab name. A name other than the three
        /// listed leaves IncludeFeeds, IncludeUserID and BeforeTime unset, but the request is still
        /// sent.
        /// </summary>
        private void LoadCommunity(string pTabName)
        {
            var feedReqModel = new FriendFeedReqModel();

            feedReqModel.LoginID = LoginManager.GetInstance().UserID;
            // Fixed list of user fields requested with each feed; the value is passed through as
            // it stands.
            feedReqModel.UserObject = "id,nick,avatar";
            // Asks for one page of PerPageSize feeds. The callback's full-page checks depend on
            // this same constant.
            feedReqModel.Size = PerPageSize;
            // AfterTime is always "-1". Paging moves only through BeforeTime, which comes from the
            // tab's cursor.
            feedReqModel.AfterTime = "-1";

            // Latest and Following both request post feeds and differ in the IncludeUserID filter.
            // Trading Insight requests the trading type with the Following filter.
            switch (pTabName)
            {
                case "TableLatest":
                    feedReqModel.IncludeFeeds = ReqOrRespArgType.NODE_POSTS.GetStringValue();
                    feedReqModel.IncludeUserID = ReqOrRespArgType.FEEDS_INCLUDE_LATEST.GetStringValue();
                    feedReqModel.BeforeTime = this.BeforeTimeLatest;
                    break;
                case "TableFollowing":
                    feedReqModel.IncludeFeeds = ReqOrRespArgType.NODE_POSTS.GetStringValue();
                    feedReqModel.IncludeUserID = ReqOrRespArgType.FEEDS_INCLUDE_FRIENDS.GetStringValue();
                    feedReqModel.BeforeTime = this.BeforeTimeFollowing;
                    break;
                case "TableTradingInsight":
                    feedReqModel.IncludeFeeds = ReqOrRespArgType.TRADING_BS_INSTRUCTIONS.GetStringValue();
                    feedReqModel.IncludeUserID = ReqOrRespArgType.FEEDS_INCLUDE_FRIENDS.GetStringValue();
                    feedReqModel.BeforeTime = this.BeforeTimeTradingInsight;
                    break;
                default: break;
            }

            // The tab name goes with the request, and the callback reads it back as
            // CommunityTabName on the response to decide which tab's state to update.
            feedReqModel.CommunityTabName = pTabName;
            feedReqModel.ReqMode = Models.ReqModel.AbsReqModel.RequstMode.Get;
            // Sends asynchronously with JSON parsing. The result comes back through
            // RequsetCallBack, not as a return value.
            ServicesDispatcher.GetInstance().SendRequest(feedReqModel, RequsetCallBack, ParserMode.Json);
        }
        #endregion


        #region "点赞操作"

        /// <summary>
        /// Guards the like toggle. Only one like request is in flight at a time, and DLikeCommand's
        /// CanExecute follows this flag.
        /// </summary>
        private bool _isDLikeBusy = false;
        public bool IsDLikeBusy
        {
            get { return _isDLikeBusy; }
            set { SetProperty(ref _isDLikeBusy, value); }
        }

        /// <summary>
        /// Created lazily and reused, so the ChangeCanExecute calls made in ExecuteDLikeCommand and
        /// in the callback reach the bound instance.
        /// </summary>
        private Command _dLikeCommand;
        public Command DLikeCommand
        {
            get
            {
                return _dLikeCommand ?? (_dLikeCommand = new Command(async () => await ExecuteDLikeCommand(), () =>(!IsDLikeBusy)));
            }
        }

        /// <summary>
        /// Acts only when an item has been set in CurCommunityItemModel and that item allows likes.
        /// Otherwise the tap is ignored silently.
        /// </summary>
        private async Task ExecuteDLikeCommand()
        {
            if (CurCommunityItemModel != null && CurCommunityItemModel.LikeEnable)
            {
                DLikeCommand.ChangeCanExecute();
                DLikeAction();
            }
        }


        /// <summary>
        /// DLike操作
        /// </summary>
        private void DLikeAction()
        {
            // A second tap while a like request is pending returns here, so the like state cannot
            // be toggled twice before the first response arrives.
            if (IsDLikeBusy)
            {
                return;
            }

            IsDLikeBusy = true;

            var queryWebSvr = new LikeOrFavoriteReqModel();

            queryWebSvr.CommentID = CurCommunityItemModel.CommentId;
            // Posts use the post-like name, and every other feed type uses the trading like name,
            // so the server is told which kind of item is being liked.
            queryWebSvr.LikeOrFavoriteName = CurCommunityItemModel.FeedsType == ReqOrRespArgType.NODE_POSTS ? ReqOrRespArgType.POSTS_LIKE.GetStringValue() : ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_LIKE.GetStringValue();
            // Asks for the opposite of the current state: liked becomes unliked and unliked
            // becomes liked. The local Like flag changes only after a successful response.
            queryWebSvr.Switch = !CurCommunityItemModel.Like;

            queryWebSvr.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(queryWebSvr, RequsetCallBack, ParserMode.Json);
        }
        #endregion


        /// <summary>
        /// Single handler for every response this view model requests. The feed, quotes and like
        /// branches are independent type checks, so a model goes through only the branch that
        /// matches its type.
        /// </summary>
        protected override void RequsetCallBack(Models.RespModel.AbsRespModel model)
        {
            // The base handler runs first, before any tab or like state here changes.
            base.RequsetCallBack(model);

            if (model is FriendFeedRespModel)
            {
                var feedrespmodel = model as FriendFeedRespModel;

                // On success, each tab works out how much of the response is new by comparing the
                // list's remainder modulo PerPageSize with the response's remainder. This handles
                // a partial page followed by a later page whose feeds overlap it.
                if (feedrespmodel.IsSuccess)
                {
                    switch (feedrespmodel.CommunityTabName)
                    {
                        case "TableLatest":
                            // A null or empty feed list adds nothing. On the first page it instead
                            // switches the tab to its empty state with no error.
                            if (feedrespmodel.FriendFeedsList != null && feedrespmodel.FriendFeedsList.Count > 0)
                            {
                                // existNotFull is the number of items past the last full page.
                                // result is how far the response falls short of a full page, taken
                                // modulo 10.
                                var existCount = LatestOptionItems.Count;
                                var existNotFull = existCount % PerPageSize;
                                var result = feedrespmodel.FriendFeedsList.Count % PerPageSize;

                                // Both remainders zero: the list held only full pages and a full
                                // page came back. For example, 10 existing and 10 received gives
                                // 20 items, and the page index moves from 1 to 2.
                                if (existNotFull == 0 && result == 0)
                                {
                                    OptionItemsAddData("TableLatest", feedrespmodel.FriendFeedsList);
                                    LatestCurrentPageIndex += 1;
                                }
                                else if (existNotFull == 0 && result != 0)
                                {
                                    // Full pages shown and a short page received, for example 10
                                    // existing and 7 received gives 17. The page index is left
                                    // unchanged.
                                    OptionItemsAddData("TableLatest", feedrespmodel.FriendFeedsList);
                                }
                                else if (existNotFull == 0 || existNotFull == result || existNotFull > feedrespmodel.FriendFeedsList.Count)
                                {

                                }
                                else
                                {
                                    // Reached when the list ends with a partial page. The first
                                    // existNotFull feeds are dropped and the rest appended. For
                                    // example, with 17 shown and 10 received, 7 is neither equal
                                    // to 0 nor greater than 10, so 7 are removed, 3 are added for
                                    // 20 in total, and with result 0 the page index rises. The
                                    // branch above ignores responses where existNotFull equals
                                    // result, as in 17 shown and 7 received, or where existNotFull
                                    // exceeds the count received.
                                    feedrespmodel.FriendFeedsList.RemoveRange(0, existNotFull);
                                    OptionItemsAddData("TableLatest", feedrespmodel.FriendFeedsList);

                                    if (result == 0)
                                    {
                                        LatestCurrentPageIndex += 1;
                                    }
                                }
                            }
                            else
                            {
                                // An empty response on a later page leaves the list and its state
                                // untouched. Only an empty first page shows the empty notice.
                                if (this.LatestCurrentPageIndex == 1)
                                {
                                    this.EmptyLatestNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                                    this.EmptyLatestButtonText = ThemeUtils.GetLabel("LabelRefresh");
                                    IsLatestEmpty = true;
                                    IsLatestError = false;
                                }
                            }
                            break;

                        // Following uses the same remainder rules as Latest, applied to
                        // FollowingOptionItems and FollowingCurrentPageIndex.
                        case "TableFollowing":
                            if (feedrespmodel.FriendFeedsList != null && feedrespmodel.FriendFeedsList.Count > 0)
                            {
                                var existCount = FollowingOptionItems.Count;
                                var existNotFull = existCount % PerPageSize;
                                var result = feedrespmodel.FriendFeedsList.Count % PerPageSize;

                                if (existNotFull == 0 && result == 0)
                                {
                                    OptionItemsAddData("TableFollowing", feedrespmodel.FriendFeedsList);
                                    FollowingCurrentPageIndex += 1;
                                }
                                else if (existNotFull == 0 && result != 0)
                                {
                                    OptionItemsAddData("TableFollowing", feedrespmodel.FriendFeedsList);
                                }
                                else if (existNotFull == 0 || existNotFull == result || existNotFull > feedrespmodel.FriendFeedsList.Count)
                                {

                                }
                                else
                                {
                                    feedrespmodel.FriendFeedsList.RemoveRange(0, existNotFull);
                                    OptionItemsAddData("TableFollowing", feedrespmodel.FriendFeedsList);

                                    if (result == 0)
                                    {
                                        FollowingCurrentPageIndex += 1;
                                    }
                                }
                            }
                            else
                            {
                                if (this.FollowingCurrentPageIndex == 1)
                                {
                                    this.EmptyFollowingNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                                    this.EmptyFollowingButtonText = ThemeUtils.GetLabel("LabelRefresh");
                                    IsFollowingEmpty = true;
                                    IsFollowingError = false;
                                }
                            }
                            break;

                        // Same rules as above, but OptionItemsAddData only stages these feeds and
                        // requests quotes. TradingInsightOptionItems.Count therefore does not
                        // include them until the quotes branch adds them.
                        case "TableTradingInsight":
                            if (feedrespmodel.FriendFeedsList != null && feedrespmodel.FriendFeedsList.Count > 0)
                            {
                                var existCount = TradingInsightOptionItems.Count;
                                var existNotFull = existCount % PerPageSize;
                                var result = feedrespmodel.FriendFeedsList.Count % PerPageSize;

                                if (existNotFull == 0 && result == 0)
                                {
                                    OptionItemsAddData("TableTradingInsight", feedrespmodel.FriendFeedsList);
                                    TradingInsightCurrentPageIndex += 1;
                                }
                                else if (existNotFull == 0 && result != 0)
                                {
                                    OptionItemsAddData("TableTradingInsight", feedrespmodel.FriendFeedsList);
                                }
                                else if (existNotFull == 0 || existNotFull == result || existNotFull > feedrespmodel.FriendFeedsList.Count)
                                {

                                }
                                else
                                {
                                    feedrespmodel.FriendFeedsList.RemoveRange(0, existNotFull);
                                    OptionItemsAddData("TableTradingInsight", feedrespmodel.FriendFeedsList);

                                    if (result == 0)
                                    {
                                        TradingInsightCurrentPageIndex += 1;
                                    }
                                }
                            }
                            else
                            {
                                if (this.TradingInsightCurrentPageIndex == 1)
                                {
                                    this.EmptyTradingInsightNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                                    this.EmptyTradingInsightButtonText = ThemeUtils.GetLabel("LabelRefresh");
                                    IsTradingInsightEmpty = true;
                                    IsTradingInsightError = false;
                                }
                            }
                            break;
                        default: break;
                    }
                }
                else
                {
                    // Failure path: the tab shows an error state only if it is still on its first
                    // page. A failed load-more leaves the list already shown as it is.
                    switch (feedrespmodel.CommunityTabName)
                    {
                        case "TableLatest":
                            // An invalid-session failure sets no empty or error state for the tab.
                            // The busy flags are still cleared in the switch below.
                            if (feedrespmodel != null && feedrespmodel.ResponseStatus != ResponseStatus.InvalidSession)
                            {
                                if (this.LatestCurrentPageIndex == 1)
                                {
                                    // Shows the server's message when there is one, and the
                                    // no-record label otherwise. Both the empty and error flags
                                    // are set, so the view can offer the refresh button.
                                    this.EmptyLatestNoticeText = string.IsNullOrEmpty(feedrespmodel.Message) ? ThemeUtils.GetLabel("LabelNoRecord") : model.Message;
                                    this.EmptyLatestButtonText = ThemeUtils.GetLabel("LabelRefresh");
                                    IsLatestEmpty = true;
                                    IsLatestError = true;
                                }
                            }
                            break;

                        case "TableFollowing":
                            if (feedrespmodel != null && feedrespmodel.ResponseStatus != ResponseStatus.InvalidSession)
                            {
                                if (this.FollowingCurrentPageIndex == 1)
                                {
                                    this.EmptyFollowingNoticeText = string.IsNullOrEmpty(feedrespmodel.Message) ? ThemeUtils.GetLabel("LabelNoRecord") : model.Message;
                                    this.EmptyFollowingButtonText = ThemeUtils.GetLabel("LabelRefresh");
                                    IsFollowingEmpty = true;
                                    IsFollowingError = true;
                                }
                            }
                            break;

                        case "TableTradingInsight":
                            if (feedrespmodel != null && feedrespmodel.ResponseStatus != ResponseStatus.InvalidSession)
                            {
                                if (this.TradingInsightCurrentPageIndex == 1)
                                {
                                    this.EmptyTradingInsightNoticeText = string.IsNullOrEmpty(feedrespmodel.Message) ? ThemeUtils.GetLabel("LabelNoRecord") : model.Message;
                                    this.EmptyTradingInsightButtonText = ThemeUtils.GetLabel("LabelRefresh");
                                    IsTradingInsightEmpty = true;
                                    IsTradingInsightError = true;
                                }
                            }
                            break;
                        default: break;
                    }
                }

                // Runs on success and on failure alike. It re-enables the tab's commands and ends
                // the refresh indicator, so that neither stays stuck after a response arrives.
                switch (feedrespmodel.CommunityTabName)
                {
                    case "TableLatest":
                        // The footer is based on the final item count after this response was
                        // handled.
                        LatestFooterText = GetFooterText(LatestOptionItems.Count);

                        IsLatestBusy = false;
                        IsLatestRefreshing = false;

                        LoadLatestCommand.ChangeCanExecute();
                        LoadMoreLatest.ChangeCanExecute();
                        break;
                    case "TableFollowing":
                        FollowingFooterText = GetFooterText(FollowingOptionItems.Count);

                        IsFollowingBusy = false;
                        IsFollowingRefreshing = false;

                        LoadFollowingCommand.ChangeCanExecute();
                        LoadMoreFollowing.ChangeCanExecute();
                        break;
                    case "TableTradingInsight":
                        // On page 1 the Trading Insight footer is left alone, because items on
                        // that page arrive only later through the quotes branch, which sets the
                        // footer itself.
                        if (TradingInsightCurrentPageIndex != 1)
                        {
                            TradingInsightFooterText = GetFooterText(TradingInsightOptionItems.Count);
                        }

                        IsTradingInsightBusy = false;
                        IsTradingInsightRefreshing = false;

                        LoadTradingInsightCommand.ChangeCanExecute();
                        LoadMoreTradingInsight.ChangeCanExecute();
                        break;
                    default: break;
                }
            }


            // Quotes response for the instruments of staged Trading Insight feeds. Every quote is
            // written into the staged items, and then the staged page is committed to the bound
            // list.
            if (model is QuotesRespModel)
            {
                var quotesRespModel = model as QuotesRespModel;

                // A failed or empty quotes response skips all of this. The staged items then stay
                // in TradingOptionItemsTemp and are not shown.
                if (quotesRespModel.IsSuccess && quotesRespModel.Quotes != null && quotesRespModel.Quotes.Count > 0)
                {
                    foreach (var quoteItem in quotesRespModel.Quotes)
                    {
                        var dStockItem = new StockItemModel();
                        // Symbols are formatted to width 5 with Utility.FormatStockCode.
                        // UpdateTradingItems matches the result against each item's
                        // RawInstrumentID, so a quote updates only items whose ID equals this
                        // formatted code.
                        dStockItem.StockID = Utility.FormatStockCode(quoteItem.Symbol, 5);
                        dStockItem.StockName = quoteItem.Desp;
                        // Missing change or percent-change values are shown as " -" instead of
                        // being formatted.
                        dStockItem.ChangeValue = string.IsNullOrWhiteSpace(quoteItem.Change) ? " -" : Utility.FormatPrice(quoteItem.Change);
                        dStockItem.ChangePctValue = string.IsNullOrWhiteSpace(quoteItem.PctChange) ? " -" : Utility.CalculatePercentageString(quoteItem.PctChange,2);
                        dStockItem.StockPriceValue = Utility.FormatPrice(quoteItem.Nominal);

                        UpdateTradingItems(dStockItem);
                    }

                    // Each staged batch is committed at most once, because both temp fields are
                    // set to null after use.
                    if (TradingOptionItemsTemp != null)
                    {
                        // The cursor moves forward only when the staged items actually reach the
                        // list, so a load-more that never commits does not skip those feeds.
                        BeforeTimeTradingInsight = BeforeTimeTradingTemp;

                        foreach (CommunityItemModel item in TradingOptionItemsTemp)
                        {
                            TradingInsightOptionItems.Add(item);
                        }

                        // This is the Trading Insight footer update that covers the first page,
                        // which the feed branch skips.
                        TradingInsightFooterText = GetFooterText(TradingInsightOptionItems.Count);

                        BeforeTimeTradingTemp = null;
                        TradingOptionItemsTemp = null;
                    }
                }
            }


            // Like response: on success the current item takes the server's like count and its
            // Like flag is flipped. Either way the busy flag is cleared and the command
            // re-enabled.
            if (model is LikeOrFavoriteRespModel)
            {
                var likeOrFavoriteRespModel = (LikeOrFavoriteRespModel)model;

                if (likeOrFavoriteRespModel.IsSuccess)
                {
                    // Applies to whatever item is current when the response arrives. If
                    // CurCommunityItemModel changed in the meantime, the new item is the one
                    // updated.
                    if (CurCommunityItemModel != null)
                    {
                        CurCommunityItemModel.DlikeCounts = likeOrFavoriteRespModel.LikeCount;
                        // Flipped locally, to match the Switch value the request sent as the
                        // opposite of the old state.
                        CurCommunityItemModel.Like = !CurCommunityItemModel.Like;
                    }
                }

                IsDLikeBusy = false;

                DLikeCommand.ChangeCanExecute();
            }
        }


        /// <summary>
        /// Cursor for a staged Trading Insight page, waiting until its quotes are applied.
        /// </summary>
        private string BeforeTimeTradingTemp { get; set; }
        /// <summary>
        /// Trading Insight items waiting for quotes. It is non-null only between OptionItemsAddData
        /// staging a page and a successful quotes response committing it.
        /// </summary>
        public List<CommunityItemModel> TradingOptionItemsTemp { get; set; }


        /// <summary>
        /// Turns raw feeds into CommunityItemModel rows for one tab and advances that tab's cursor.
        /// Callers pass a non-empty list, since the last element is read directly.
        /// </summary>
        private void OptionItemsAddData(string pTabName, List<FriendFeedsModel> pFriendFeedsList)
        {
            switch (pTabName)
            {
                case "TableLatest":
                    var tableLatestCount = pFriendFeedsList.Count;
                    // The last feed's create time becomes the next BeforeTime for Latest. For
                    // example, with 10 feeds the value is taken from index 9.
                    BeforeTimeLatest = pFriendFeedsList[tableLatestCount - 1].CreateDateTime;

                    CommunityItemModel communityItemLatest = null;
                    foreach (var item in pFriendFeedsList)
                    {
                        communityItemLatest = new CommunityItemModel();
                        // The feed type string is turned into the enum. It decides below whether
                        // the body comes from Summary or Msg, and later which like name
                        // DLikeAction sends.
                        var feedsType = StringEnums.GetEnum<ReqOrRespArgType>(item.FeedsType);
                        communityItemLatest.FeedsType = feedsType;

                        communityItemLatest.CustomerId = item.CustomerId;
                        communityItemLatest.IconAvatar = item.Avatar;
                        communityItemLatest.NickName = item.Nick;
                        communityItemLatest.CommentId = item.CommentId;
                        communityItemLatest.CreateTimeLong = item.CreateDateTime;
                        communityItemLatest.CommentCreateTime = GetCreateTimeText(item.CreateDateTime);

                        communityItemLatest.CommentTitle = item.Title;
                        communityItemLatest.CommentTitleIsVisible = !string.IsNullOrWhiteSpace(item.Title);
                        // Posts show their summary, and every other feed type shows its message
                        // text.
                        communityItemLatest.CommentSummaryOrMsg = feedsType == ReqOrRespArgType.NODE_POSTS ? item.Summary : item.Msg;
                        communityItemLatest.PicAttaches = item.Attaches;
                        communityItemLatest.PicAttachesVisible = !string.IsNullOrEmpty(item.Attaches);

                        // Flags arrive as strings and are read through Utility.IsBoolean.
                        communityItemLatest.CommentEnable = Utility.IsBoolean(item.CommentEnable);
                        communityItemLatest.CommentsCount = item.CommentsCount;

                        communityItemLatest.FavoriteEnable = Utility.IsBoolean(item.FavoriteEnable);
                        communityItemLatest.Favorite = Utility.IsBoolean(item.Favorite);
                        communityItemLatest.FavoritCounts = item.FavoritCounts;

                        communityItemLatest.LikeEnable = Utility.IsBoolean(item.LikeEnable);
                        communityItemLatest.Like = Utility.IsBoolean(item.Like);
                        communityItemLatest.DlikeCounts = item.DlikeCounts;

                        communityItemLatest.ReportEnabel = Utility.IsBoolean(item.Ugc);

                        // Row layout: the title takes 20 only when a title is present, and the
                        // description is fixed at 60. The info height is therefore 80 with a title
                        // and 60 without.
                        communityItemLatest.CommentTitleHeight = communityItemLatest.CommentTitleIsVisible ? 20 : 0;
                        communityItemLatest.CommentDescriptHeight = 60;
                        communityItemLatest.CommentInfoHeight = communityItemLatest.CommentTitleHeight + communityItemLatest.CommentDescriptHeight;

                        // Widths scale with the app area. For example, with a width of 400 the
                        // right column is 92, and the text column is 400*0.77-23 = 285 when there
                        // is a picture, or 400-20 = 380 without one.
                        communityItemLatest.RightLayoutWidth = App.AppAreaWidth * 0.23;
                        communityItemLatest.TitleAndDescriptLayoutWidth = communityItemLatest.PicAttachesVisible ? (App.AppAreaWidth * 0.77) - 23 : App.AppAreaWidth - 20;

                        // Items are appended to the bound list one at a time as they are built.
                        LatestOptionItems.Add(communityItemLatest);
                    }
                    break;
                case "TableFollowing":
                    var tableFollowingCount = pFriendFeedsList.Count;
                    BeforeTimeFollowing = pFriendFeedsList[tableFollowingCount - 1].CreateDateTime;

                    CommunityItemModel communityItemFollowing = null;
                    foreach (var item in pFriendFeedsList)
                    {
                        communityItemFollowing = new CommunityItemModel();
                        var feedsType = StringEnums.GetEnum<ReqOrRespArgType>(item.FeedsType);
                        communityItemFollowing.FeedsType = feedsType;

                        communityItemFollowing.CustomerId = item.CustomerId;
                        communityItemFollowing.IconAvatar = item.Avatar;
                        communityItemFollowing.NickName = item.Nick;
                        communityItemFollowing.CommentId = item.CommentId;
                        communityItemFollowing.CreateTimeLong = item.CreateDateTime;
                        communityItemFollowing.CommentCreateTime = GetCreateTimeText(item.CreateDateTime);
                        communityItemFollowing.CommentTitle = item.Title;
                        communityItemFollowing.CommentTitleIsVisible = !string.IsNullOrWhiteSpace(item.Title);
                        communityItemFollowing.CommentSummaryOrMsg = feedsType == ReqOrRespArgType.NODE_POSTS ? item.Summary : item.Msg;
                        communityItemFollowing.PicAttaches = item.Attaches;
                        communityItemFollowing.PicAttachesVisible = !string.IsNullOrEmpty(item.Attaches);

                        communityItemFollowing.CommentEnable = Utility.IsBoolean(item.CommentEnable);
                        communityItemFollowing.CommentsCount = item.CommentsCount;

                        communityItemFollowing.FavoriteEnable = Utility.IsBoolean(item.FavoriteEnable);
                        communityItemFollowing.Favorite = Utility.IsBoolean(item.Favorite);
                        communityItemFollowing.FavoritCounts = item.FavoritCounts;

                        communityItemFollowing.LikeEnable = Utility.IsBoolean(item.LikeEnable);
                        communityItemFollowing.Like = Utility.IsBoolean(item.Like);
                        communityItemFollowing.DlikeCounts = item.DlikeCounts;

                        communityItemFollowing.ReportEnabel = Utility.IsBoolean(item.Ugc);

                        communityItemFollowing.CommentTitleHeight = communityItemFollowing.CommentTitleIsVisible ? 20 : 0;
                        communityItemFollowing.CommentDescriptHeight = 60;

                        communityItemFollowing.CommentInfoHeight = communityItemFollowing.CommentTitleHeight + communityItemFollowing.CommentDescriptHeight;

                        communityItemFollowing.RightLayoutWidth = App.AppAreaWidth * 0.23;
                        communityItemFollowing.TitleAndDescriptLayoutWidth = communityItemFollowing.PicAttachesVisible ? (App.AppAreaWidth * 0.77) - 23 : App.AppAreaWidth - 20;

                        FollowingOptionItems.Add(communityItemFollowing);
                    }
                    break;
                case "TableTradingInsight":
                    // A new staging list replaces any earlier one that was never committed. These
                    // items carry no title, attachment or layout fields, unlike the other tabs.
                    TradingOptionItemsTemp = new List<CommunityItemModel>();
                    var tableTradingInsightCount = pFriendFeedsList.Count;
                    // The cursor is staged, not applied. It moves into BeforeTimeTradingInsight
                    // only when the quotes branch commits this page.
                    BeforeTimeTradingTemp = pFriendFeedsList[tableTradingInsightCount - 1].CreateDateTime;

                    CommunityItemModel communityItemTradingInsight = null;
                    // Starts as null. Concatenating null with "," gives ",", so two feeds with IDs
                    // A and B build ",A,B", and TrimStart turns that into "A,B".
                    string instrumentIDs= null;
                    foreach (var item in pFriendFeedsList)
                    {
                        communityItemTradingInsight = new CommunityItemModel();

                        var feedsType = StringEnums.GetEnum<ReqOrRespArgType>(item.FeedsType);
                        communityItemTradingInsight.FeedsType = feedsType;

                        communityItemTradingInsight.CustomerId = item.CustomerId;
                        communityItemTradingInsight.IconAvatar = item.Avatar;
                        communityItemTradingInsight.NickName = item.Nick;
                        communityItemTradingInsight.CommentId = item.CommentId;
                        communityItemTradingInsight.CreateTimeLong = item.CreateDateTime;
                        communityItemTradingInsight.CommentCreateTime = GetCreateTimeText(item.CreateDateTime);

                        communityItemTradingInsight.CommentSummaryOrMsg = feedsType == ReqOrRespArgType.NODE_POSTS ? item.Summary : item.Msg;

                        communityItemTradingInsight.CommentEnable = Utility.IsBoolean(item.CommentEnable);
                        communityItemTradingInsight.CommentsCount = item.CommentsCount;

                        communityItemTradingInsight.FavoriteEnable = Utility.IsBoolean(item.FavoriteEnable);
                        communityItemTradingInsight.Favorite = Utility.IsBoolean(item.Favorite);
                        communityItemTradingInsight.FavoritCounts = item.FavoritCounts;

                        communityItemTradingInsight.LikeEnable = Utility.IsBoolean(item.LikeEnable);
                        communityItemTradingInsight.Like = Utility.IsBoolean(item.Like);
                        communityItemTradingInsight.DlikeCounts = item.DlikeCounts;

                        communityItemTradingInsight.ReportEnabel = Utility.IsBoolean(item.Ugc);

                        // The trade side string is mapped to the Side enum. The raw account and
                        // instrument fields are copied unchanged.
                        communityItemTradingInsight.RawBS = StringEnums.GetEnum<Side>(item.RawBS);
                        communityItemTradingInsight.RawInternalID = item.RawInternalID;
                        communityItemTradingInsight.RawAccountName = item.RawAccountName;

                        communityItemTradingInsight.RawInstrumentID = item.RawInstrumentID;
                        communityItemTradingInsight.RawInstrumentName = item.RawInstrumentName;

                        // Every feed adds its instrument, so a duplicate ID appears in the list
                        // more than once.
                        instrumentIDs += "," + item.RawInstrumentID;

                        TradingOptionItemsTemp.Add(communityItemTradingInsight);
                    }

                    // The quotes request goes out only when at least one instrument was collected.
                    // Without a quotes response, the staged items are not added.
                    if (!string.IsNullOrWhiteSpace(instrumentIDs))
                    {
                        LoadQuotesInfo(instrumentIDs.TrimStart(','));
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Turns a feed create time into display text. A value from today shows the Today label
        /// plus HH:mm, and any other day shows MM-dd HH:mm. Null or empty input gives an empty
        /// string.
        /// </summary>
        public static string GetCreateTimeText(string pCreateDate)
        {
            if (string.IsNullOrEmpty(pCreateDate))
            {
                return String.Empty;
            }

            // The input is converted with Utility.TimeSpan2Date, the same helper family that
            // builds the BeforeTime cursor from DateTime.Now.
            DateTime createDate = Utility.TimeSpan2Date(pCreateDate);

            DateTime nowDate = createDate.Date;
            // Compares calendar dates only, against the device's current local date.
            if (!nowDate.Equals(DateTime.Now.Date))
            {
                return createDate.ToString("MM-dd HH:mm");
            }
            else
            {
                return ThemeUtils.GetLabel("LabelToday") + " " + createDate.ToString("HH:mm");
            }
        }


        /// <summary>
        /// Requests quotes for a comma-separated list of instruments, using the current market, the
        /// current language and a generated token. The response comes back to RequsetCallBack as a
        /// QuotesRespModel.
        /// </summary>
        private void LoadQuotesInfo(string pInstrumentIDs)
        {
            var queryWebSvr = new QuotesReqModel();
            queryWebSvr.MarketID = RuntimeData.GetInstance().GetMarketID();
            queryWebSvr.Language = ThemeUtils.GetCurrentLanguage();
            queryWebSvr.InstrumentID = pInstrumentIDs;
            queryWebSvr.Token = App.svInstance.GenerateWebServicesToken("");
            queryWebSvr.ReqMode = AbsReqModel.RequstMode.Get;

            ServicesDispatcher.GetInstance().SendRequest(queryWebSvr, RequsetCallBack, ParserMode.Json);
        }


        /// <summary>
        /// Copies one quote's price, change and percent onto every staged Trading Insight item with
        /// the same instrument ID. It does nothing when nothing is staged.
        /// </summary>
        private void UpdateTradingItems(StockItemModel lvStockInfo)
        {
            if (TradingOptionItemsTemp != null)
            {
                foreach (CommunityItemModel item in TradingOptionItemsTemp)
                {
                    // An exact string match of the formatted StockID against RawInstrumentID; all
                    // matching items are updated, not just the first.
                    if (lvStockInfo.StockID.Equals(item.RawInstrumentID))
                    {
                        item.StockPriceValue = lvStockInfo.StockPriceValue;
                        item.ChangeValue = lvStockInfo.ChangeValue;
                        item.ChangePctValue = lvStockInfo.ChangePctValue;
                        // The rise or fall colour is chosen from the numeric change value, parsed
                        // back from the formatted text.
                        item.RiseFallColor = ThemeUtils.GetRiseFallColor(Utility.ParseBigDecimal(lvStockInfo.ChangeValue));
                    }
                }
            }
        }
    }
}
