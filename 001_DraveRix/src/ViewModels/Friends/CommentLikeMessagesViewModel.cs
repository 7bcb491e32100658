/*
 * Backs a three-tab screen that shows comment messages, like messages and bulletins in lists a
 * view binds to. Refresh and load-more commands set a per-tab busy flag, reset or keep the page
 * index, and send a request through the services dispatcher. Every response comes back through the
 * single RequsetCallBack override, which branches on the response type. Comments and likes are
 * fetched PerPageSize items per page, and the page index moves on only once the list ends on a
 * full page, so a short page is asked for again and its already-shown items are trimmed. The
 * callback clears the busy flag, selects the matching tab and re-evaluates the command can-execute
 * states.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using DraveRix.ViewModels;
using DraveRix.Common;
using DraveRix.ViewModels.Details;
using DraveRix.Theme;
using DraveRix.Enums.String;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Models;
using DraveRix.Extensions;
using DraveRix.Utils;

namespace DraveRix.ViewModels.Friends
{
    /// <summary>
    /// Comment like messages view model.
    /// </summary>
    public class CommentLikeMessagesViewModel : BaseViewModel
    {
        /// <summary>
        /// Sent as Size in every comment and like request. The callback also uses it as a modulus
        /// to tell whether a list ends exactly on a page boundary.
        /// </summary>
        private static int PerPageSize = 20;

        /// <summary>
        /// Starts on the comments tab (index 0) with only the comments list visible. Both page
        /// indices start at 1, the first page the server is asked for.
        /// </summary>
        public CommentLikeMessagesViewModel()
        {
            TabSelectedIndex = 0;
            CommentsCurrentPageIndex = 1;
            CommentsIsVisible = true;
            LikesCurrentPageIndex = 1;
            LikesIsVisible = false;
            BulletinsIsVisible = false;
        }

        int _tabSelectedIndex;

        /// <summary>
        /// Set to 0 for comments, 1 for likes and 2 for bulletins, and only by the callback once a
        /// response of that type has arrived.
        /// </summary>
        public int TabSelectedIndex
        {
            get { return _tabSelectedIndex; }
            set { SetProperty(ref _tabSelectedIndex, value, nameof(TabSelectedIndex)); }
        }

        /// <summary>
        /// Set by LoadCommentLikeMessageAction just before a comment request is sent and cleared in
        /// the callback. While it is true, a second comment request is refused and both comment
        /// commands report that they cannot execute.
        /// </summary>
        bool _isCommentsBusy;

        public bool IsCommentsBusy
        {
            get { return _isCommentsBusy; }
            set { SetProperty(ref _isCommentsBusy, value, nameof(IsCommentsBusy)); }
        }

        /// <summary>
        /// Drives the pull-to-refresh indicator. The refresh command turns it on, and it is turned
        /// off in the callback or when a refresh is refused because a request is still pending.
        /// </summary>
        bool _isCommentsRefreshing;

        public bool IsCommentsRefreshing
        {
            get { return _isCommentsRefreshing; }
            set { SetProperty(ref _isCommentsRefreshing, value, nameof(IsCommentsRefreshing)); }
        }

        /// <summary>
        /// One-based page number sent with the next comment request. A refresh resets it to 1, and
        /// UpdateCurrentPage raises it only after a full page is in the list. It is a plain
        /// auto-property and raises no change notification.
        /// </summary>
        public int CommentsCurrentPageIndex { get; set; }

        bool _commentsIsVisible;

        public bool CommentsIsVisible
        {
            get { return _commentsIsVisible; }
            set { SetProperty(ref _commentsIsVisible, value, nameof(CommentsIsVisible)); }
        }

        /// <summary>
        /// Likes counterpart of IsCommentsBusy: it guards like requests and gates both like
        /// commands.
        /// </summary>
        bool _isLikesBusy;

        public bool IsLikesBusy
        {
            get { return _isLikesBusy; }
            set { SetProperty(ref _isLikesBusy, value, nameof(IsLikesBusy)); }
        }

        /// <summary>
        /// Likes counterpart of IsCommentsRefreshing.
        /// </summary>
        bool _isLikesRefreshing;

        public bool IsLikesRefreshing
        {
            get { return _isLikesRefreshing; }
            set { SetProperty(ref _isLikesRefreshing, value, nameof(IsLikesRefreshing)); }
        }


        /// <summary>
        /// Likes counterpart of CommentsCurrentPageIndex, with the same rules for reset and
        /// advance.
        /// </summary>
        public int LikesCurrentPageIndex { get; set; }


        bool _likesIsVisible;

        public bool LikesIsVisible
        {
            get { return _likesIsVisible; }
            set { SetProperty(ref _likesIsVisible, value, nameof(LikesIsVisible)); }
        }

        /// <summary>
        /// The _comment option items.
        /// </summary>
        ObservableRangeCollection<CommentLikeMessagesItemModel> _commentOptionItems = new ObservableRangeCollection<CommentLikeMessagesItemModel>();

        /// <summary>
        /// Gets or sets the comment option items.
        /// </summary>
        /// <value>The comment option items.</value>
        public ObservableRangeCollection<CommentLikeMessagesItemModel> CommentOptionItems
        {
            get
            {
                return _commentOptionItems;
            }
            set
            {
                _commentOptionItems = value;
                OnPropertyChanged("GetCommentsAll");
            }
        }

        /// <summary>
        /// Index the view scrolls to. A refresh sets it to 0, and the callback sets it to the item
        /// count from before new items were added. For example, with 20 items held and 20 more
        /// added it becomes 20, the first new item.
        /// </summary>
        int _commentsScrollPosition;

        public int CommentsScrollPosition
        {
            get { return _commentsScrollPosition; }
            set { SetProperty(ref _commentsScrollPosition, value, nameof(CommentsScrollPosition)); }
        }

        /// <summary>
        /// Shows the loading label while a request is pending. The callback then replaces it with
        /// the base GetFooterText result for the list's item count.
        /// </summary>
        string _commentsFooterText;

        public string CommentsFooterText
        {
            get { return _commentsFooterText; }
            set { SetProperty(ref _commentsFooterText, value, nameof(CommentsFooterText)); }
        }

        Command loadMoreComments;

        /// <summary>
        /// Fetches the next page without clearing the list. It can execute only while no comment
        /// request is pending.
        /// </summary>
        public Command LoadMoreComments
        {
            get
            {
                return loadMoreComments ??
                    (loadMoreComments = new Command(async () => await ExecuteLoadMoreComments(),
                        () => { return !IsCommentsBusy; }));
            }
        }

        /// <summary>
        /// Keeps the list and the page index as they are. After a short page, the same page is
        /// therefore requested again and the callback trims the duplicates. The method returns once
        /// the request is sent, and the items arrive later in RequsetCallBack.
        /// </summary>
        async System.Threading.Tasks.Task ExecuteLoadMoreComments()
        {
            LoadMoreComments.ChangeCanExecute();
            CommentsFooterText = ThemeUtils.GetLabel("LabelLoadingData");
            LoadCommentLikeMessageAction(ReqOrRespArgType.COMMENT_MESSAGES);
        }

        Command loadCommentsCommand;

        /// <summary>
        /// Full refresh of the comments tab. It shares its can-execute rule with LoadMoreComments.
        /// </summary>
        public Command LoadCommentsCommand
        {
            get
            {
                return loadCommentsCommand ?? (loadCommentsCommand = new Command(async () => await ExecuteLoadCommentsCommand(),
                                                                             () => { return !IsCommentsBusy; }));
            }
        }

        /// <summary>
        /// If a comment request is pending, it only stops the refresh indicator and returns.
        /// Otherwise it clears the list, resets the page to 1 and the scroll position to 0, shows
        /// only the comments list, and requests page 1.
        /// </summary>
        async System.Threading.Tasks.Task ExecuteLoadCommentsCommand()
        {
            if (IsCommentsBusy)
            {
                IsCommentsRefreshing = false;
                return;
            }
            // Start Clear data. Prevent empty data to be loaded.  
            CommentOptionItems.Clear();
            // IsEmpty is the base-class flag that the likes tab also uses. Resetting it here hides
            // any empty view until the response decides again.
            IsEmpty = false;
            // End Clear data.

            IsCommentsRefreshing = true;
            CommentsCurrentPageIndex = 1;
            CommentsIsVisible = true;
            LikesIsVisible = false;
            BulletinsIsVisible = false;
            LoadCommentsCommand.ChangeCanExecute();

            CommentsScrollPosition = 0;
            CommentsFooterText = ThemeUtils.GetLabel("LabelLoadingData");
            LoadCommentLikeMessageAction(ReqOrRespArgType.COMMENT_MESSAGES);
        }

        /// <summary>
        /// The _like option items.
        /// </summary>
        ObservableRangeCollection<CommentLikeMessagesItemModel> _likeOptionItems = new ObservableRangeCollection<CommentLikeMessagesItemModel>();

        /// <summary>
        /// Gets or sets the like option items.
        /// </summary>
        /// <value>The like option items.</value>
        public ObservableRangeCollection<CommentLikeMessagesItemModel> LikeOptionItems
        {
            get
            {
                return _likeOptionItems;
            }
            set
            {
                _likeOptionItems = value;
                OnPropertyChanged("GetLikesAll");
            }
        }

        int _likesScrollPosition;

        public int LikesScrollPosition
        {
            get { return _likesScrollPosition; }
            set { SetProperty(ref _likesScrollPosition, value, nameof(LikesScrollPosition)); }
        }

        string _likesFooterText;

        public string LikesFooterText
        {
            get { return _likesFooterText; }
            set { SetProperty(ref _likesFooterText, value, nameof(LikesFooterText)); }
        }

        Command loadMoreLikes;

        /// <summary>
        /// Likes counterpart of LoadMoreComments, gated by IsLikesBusy.
        /// </summary>
        public Command LoadMoreLikes
        {
            get
            {
                return loadMoreLikes ??
                    (loadMoreLikes = new Command(async () => await ExecuteLoadMoreLikes(),
                        () => { return !IsLikesBusy; }));
            }
        }

        /// <summary>
        /// Likes counterpart of ExecuteLoadMoreComments. The page sent is whatever
        /// LikesCurrentPageIndex the last callback left.
        /// </summary>
        async System.Threading.Tasks.Task ExecuteLoadMoreLikes()
        {
            LoadMoreLikes.ChangeCanExecute();
            LikesFooterText = ThemeUtils.GetLabel("LabelLoadingData");
            LoadCommentLikeMessageAction(ReqOrRespArgType.LIKE_MESSAGES);
        }

        Command loadLikesCommand;

        /// <summary>
        /// Full refresh of the likes tab.
        /// </summary>
        public Command LoadLikesCommand
        {
            get
            {
                return loadLikesCommand ?? (loadLikesCommand = new Command(async () => await ExecuteLoadLikesCommand(),
                                                                           () => { return !IsLikesBusy; }));
            }
        }

        /// <summary>
        /// Likes counterpart of ExecuteLoadCommentsCommand: it clears the like list, resets the
        /// page and scroll position, shows only the likes list and requests page 1.
        /// </summary>
        async System.Threading.Tasks.Task ExecuteLoadLikesCommand()
        {
            if (IsLikesBusy)
            {
                IsLikesRefreshing = false;
                return;
            }
            // Start Clear data. Prevent empty data to be loaded.  
            LikeOptionItems.Clear();
            IsEmpty = false;
            // End Clear data.

            IsLikesRefreshing = true;
            LikesCurrentPageIndex = 1;
            CommentsIsVisible = false;
            LikesIsVisible = true;
            BulletinsIsVisible = false;
            LoadLikesCommand.ChangeCanExecute();

            LikesScrollPosition = 0;
            LikesFooterText = ThemeUtils.GetLabel("LabelLoadingData");
            LoadCommentLikeMessageAction(ReqOrRespArgType.LIKE_MESSAGES);
        }


        /// <summary>
        /// Loads next load comment messages action.
        /// </summary>
        void LoadCommentLikeMessageAction(ReqOrRespArgType pType)
        {
            // Each tab has its own busy flag, so a comment request and a like request can be
            // pending at the same time. A second request for the same tab returns here without
            // sending anything. Any type other than COMMENT_MESSAGES is handled as likes.
            if (pType == ReqOrRespArgType.COMMENT_MESSAGES)
            {
                if (IsCommentsBusy)
                {
                    return;
                }
                IsCommentsBusy = true;
            }
            else
            {
                if (IsLikesBusy)
                {
                    return;
                }
                IsLikesBusy = true;
            }

            // The request carries the logged-in user ID and sub-account from LoginManager, the
            // type's string value as MessageType, that tab's current page and PerPageSize. For
            // example, a load-more on the comments tab at page 3 asks for items 41 to 60.
            var _reqModel = new CommentLikeMessagesReqModel();
            _reqModel.LoginID = LoginManager.GetInstance().UserID;
            _reqModel.SubID = LoginManager.GetInstance().TradingAccSubID;
            _reqModel.MessageType = pType.GetStringValue();
            _reqModel.Page = pType == ReqOrRespArgType.COMMENT_MESSAGES ? CommentsCurrentPageIndex : LikesCurrentPageIndex;
            _reqModel.Size = PerPageSize;
            _reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            // The busy flag set above is cleared only when the response reaches RequsetCallBack.
            ServicesDispatcher.GetInstance().SendRequest(_reqModel, RequsetCallBack, ParserMode.Json);
        }

        /// <summary>
        /// The _bulletin option items.
        /// </summary>
        ObservableRangeCollection<BulletinItemModel> _bulletinOptionItems = new ObservableRangeCollection<BulletinItemModel>();

        /// <summary>
        /// Gets or sets the bulletin option items.
        /// </summary>
        /// <value>The bulletin option items.</value>
        public ObservableRangeCollection<BulletinItemModel> BulletinOptionItems
        {
            get
            {
                return _bulletinOptionItems;
            }
            set
            {
                _bulletinOptionItems = value;
                OnPropertyChanged("GetBulletinOptionItems");
            }
        }

        /// <summary>
        /// Bulletins use these flags for their empty and error state, not the base IsEmpty and
        /// IsError used by comments and likes.
        /// </summary>
        bool _bulletinsIsEmpty;

        public bool BulletinsIsEmpty
        {
            get { return _bulletinsIsEmpty; }
            set { SetProperty(ref _bulletinsIsEmpty, value, nameof(BulletinsIsEmpty)); }
        }

        bool _bulletinsIsError;

        public bool BulletinsIsError
        {
            get { return _bulletinsIsError; }
            set { SetProperty(ref _bulletinsIsError, value, nameof(BulletinsIsError)); }
        }

        string _bulletinFooterText;

        public string BulletinFooterText
        {
            get { return _bulletinFooterText; }
            set { SetProperty(ref _bulletinFooterText, value, nameof(BulletinFooterText)); }
        }

        /// <summary>
        /// Set when a bulletin request is sent and cleared in the callback. It gates
        /// LoadBulletinsCommand.
        /// </summary>
        bool _isBulletinsBusy;

        public bool IsBulletinsBusy
        {
            get { return _isBulletinsBusy; }
            set { SetProperty(ref _isBulletinsBusy, value, nameof(IsBulletinsBusy)); }
        }

        bool _isBulletinRefreshing;

        public bool IsBulletinRefreshing
        {
            get { return _isBulletinRefreshing; }
            set { SetProperty(ref _isBulletinRefreshing, value, nameof(IsBulletinRefreshing)); }
        }


        bool _bulletinsIsVisible;

        public bool BulletinsIsVisible
        {
            get { return _bulletinsIsVisible; }
            set { SetProperty(ref _bulletinsIsVisible, value, nameof(BulletinsIsVisible)); }
        }

        Command _loadBulletinsCommand;

        public Command LoadBulletinsCommand
        {
            get
            {
                return _loadBulletinsCommand ?? (_loadBulletinsCommand = new Command(async () => await ExecuteLoadBulletinsCommand(),
                                                                                 () => { return !IsBulletinsBusy; }));
            }
        }

        /// <summary>
        /// Clears the bulletin list and shows only the bulletin tab, then asks LoadBulletinsAction
        /// for the data. That call sends nothing if a bulletin request is already pending.
        /// Bulletins come back in a single request with no page or size.
        /// </summary>
        async System.Threading.Tasks.Task ExecuteLoadBulletinsCommand()
        {
            BulletinOptionItems.Clear();
            BulletinsIsEmpty = false;

            IsBulletinRefreshing = true;

            CommentsIsVisible = false;
            LikesIsVisible = false;
            BulletinsIsVisible = true;
            LoadBulletinsCommand.ChangeCanExecute();

            BulletinFooterText = ThemeUtils.GetLabel("LabelLoadingData");
            LoadBulletinsAction();
        }

        void LoadBulletinsAction()
        {
            if (IsBulletinsBusy)
            {
                return;
            }
            IsBulletinsBusy = true;
            // Only the request mode is set. Unlike the comment and like request, no login ID, page
            // or size is attached.
            var reqModel = new BulletinsReqModel();
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack, ParserMode.Json);
        }

        /// <summary>
        /// Handles the responses of all three request types. It calls the base handler first and
        /// then branches on the runtime type of the model.
        /// </summary>
        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            bool isRequestAPI = model is CommentLikeMessagesRespModel;
            if (isRequestAPI)
            {
                var _msgRespModel = model as CommentLikeMessagesRespModel;
                // The list to update is chosen by the response's CurrentType, not by the tab
                // currently shown.
                var _messageTabType = _msgRespModel.CurrentType;

                if (_msgRespModel.IsSuccess)
                {
                    // Counts taken before anything is added, so the scroll position below can
                    // point at the first new item.
                    var _tmpCommentOptionItemsCount = CommentOptionItems.Count;
                    var _tmpLikeOptionItemsCount = LikeOptionItems.Count;

                    var _tmpMessagesList = _msgRespModel.MessagesList;
                    if (_tmpMessagesList != null && _tmpMessagesList.Count > 0)
                    {
                        // How many items of the last, unfinished page the list already holds. For
                        // example, 47 comments give 7, and 40 give 0 because the list ends on a
                        // page boundary.
                        var _currOptionItemsCount = _messageTabType == ReqOrRespArgType.COMMENT_MESSAGES ? CommentOptionItems.Count % PerPageSize
                                                                                           : LikeOptionItems.Count % PerPageSize;
                        // Zero when the server returned a full page of 20; otherwise the size of
                        // the short page.
                        var _reqCount = _tmpMessagesList.Count % PerPageSize;

                        // The list is on a boundary and a full page arrived. All items are added
                        // and the page advances, for example 40 held plus 20 returned gives 60
                        // items and page 3 becomes 4.
                        if (_currOptionItemsCount == 0 && _reqCount == 0)
                        {
                            OptionItemsAddData(_messageTabType, _tmpMessagesList);
                            UpdateCurrentPage(_messageTabType);
                        }
                        else if (_currOptionItemsCount == 0 && _reqCount != 0)
                        {
                            // The list is on a boundary but a short page arrived. For example,
                            // with 40 held and 7 returned, all 7 are added and the page stays at
                            // 3, so the next load-more asks for page 3 again.
                            OptionItemsAddData(_messageTabType, _tmpMessagesList);
                        }
                        else if (_currOptionItemsCount != 0 && _currOptionItemsCount != _reqCount)
                        {
                            // If the server returns fewer items than the list already holds for
                            // this page, all of them are dropped; the condition above lets that
                            // case through when the counts differ.
                            _tmpMessagesList.RemoveRange(0, Math.Min(_currOptionItemsCount, _tmpMessagesList.Count));
                            // The list already holds part of this page, so that many leading items
                            // are skipped. With 7 held, a reply of 12 adds 5 and keeps the page,
                            // and a full reply of 20 adds 13 and advances the page. When the held
                            // remainder equals the returned count, no branch runs, nothing is
                            // added and the page index stays.
                            OptionItemsAddData(_messageTabType, _tmpMessagesList);
                            if (_reqCount == 0)
                            {
                                UpdateCurrentPage(_messageTabType);
                            }
                        }

                        // Scrolls to the first item added by this response, using the count
                        // captured before adding.
                        if (_messageTabType == ReqOrRespArgType.COMMENT_MESSAGES)
                        {
                            CommentsScrollPosition = _tmpCommentOptionItemsCount;
                        }
                        else
                        {
                            LikesScrollPosition = _tmpLikeOptionItemsCount;
                        }
                    }
                    else
                    {
                        // The call succeeded but returned no items. The empty view is shown only
                        // while that tab's page index is still 1. On later pages the existing list
                        // stays and only the footer changes below.
                        switch (_messageTabType)
                        {
                            case ReqOrRespArgType.COMMENT_MESSAGES:
                                {
                                    if (CommentsCurrentPageIndex == 1)
                                    {
                                        EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                                        EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                                        // IsError false marks this as "no records", as opposed to
                                        // a failed call.
                                        IsEmpty = true;
                                        IsError = false;
                                    }
                                }
                                break;
                            case ReqOrRespArgType.LIKE_MESSAGES:
                                {
                                    if (LikesCurrentPageIndex == 1)
                                    {
                                        EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                                        EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                                        IsEmpty = true;
                                        IsError = false;
                                    }
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // An invalid-session response sets no empty or error view here; it has already
                    // gone through base.RequsetCallBack.
                    bool _isInvalidSession = _msgRespModel == null ? false : _msgRespModel.ResponseStatus == ResponseStatus.InvalidSession;
                    if (!_isInvalidSession)
                    {
                        switch (_messageTabType)
                        {
                            case ReqOrRespArgType.COMMENT_MESSAGES:
                                {
                                    if (CommentsCurrentPageIndex == 1)
                                    {
                                        // Shows the failure view only while the tab is still on
                                        // page 1. A failed load-more leaves the existing items in
                                        // place.
                                        SetEmptyViewData(_msgRespModel);
                                    }
                                }
                                break;
                            case ReqOrRespArgType.LIKE_MESSAGES:
                                {
                                    if (LikesCurrentPageIndex == 1)
                                    {
                                        SetEmptyViewData(_msgRespModel);
                                    }
                                }
                                break;
                        }
                    }
                }

                // Runs for both success and failure. It sets the footer, clears the busy and
                // refresh flags, selects the tab matching the response type and re-evaluates both
                // commands, which can execute again now that the flag is false.
                switch (_messageTabType)
                {
                    case ReqOrRespArgType.COMMENT_MESSAGES:
                        {
                            CommentsFooterText = GetFooterText(CommentOptionItems.Count);
                            IsCommentsBusy = false;
                            IsCommentsRefreshing = false;

                            // Because the tab follows the response type, a comment response that
                            // arrives after the user moved to another tab switches the view back
                            // to comments.
                            TabSelectedIndex = 0;
                            CommentsIsVisible = true;
                            LikesIsVisible = false;
                            BulletinsIsVisible = false;

                            LoadCommentsCommand.ChangeCanExecute();
                            LoadMoreComments.ChangeCanExecute();
                        }
                        break;
                    case ReqOrRespArgType.LIKE_MESSAGES:
                        {
                            LikesFooterText = GetFooterText(LikeOptionItems.Count);
                            IsLikesBusy = false;
                            IsLikesRefreshing = false;

                            TabSelectedIndex = 1;
                            CommentsIsVisible = false;
                            LikesIsVisible = true;
                            BulletinsIsVisible = false;
                            LoadLikesCommand.ChangeCanExecute();
                            LoadMoreLikes.ChangeCanExecute();
                        }
                        break;
                }
            }

            // Bulletin responses are appended to BulletinOptionItems, which the refresh command
            // cleared before sending.
            if (model is BulletinsRespModel)
            {
                var resp = model as BulletinsRespModel;
                if (resp != null && resp.IsSuccess)
                {
                    if (resp.BulletinList != null && resp.BulletinList.Count > 0)
                    {
                        BulletinItemModel vertical = null;
                        foreach (var item in resp.BulletinList)
                        {
                            // Each bulletin is converted to a new item. Read goes through
                            // Utility.IsBoolean and the timestamp is formatted by
                            // Utility.LongTimeFormat with the "yyyy-MM-dd" pattern.
                            vertical = new BulletinItemModel();
                            vertical.BulletinID = item.BulletinID;
                            vertical.Title = item.Title;
                            vertical.Body = item.Body;
                            vertical.IsRead = Utility.IsBoolean(item.Read);
                            vertical.Timestamp = Utility.LongTimeFormat(item.Timestamp, "yyyy-MM-dd");
                            BulletinOptionItems.Add(vertical);
                        }
                    }
                    else
                    {
                        // Shares EmptyNoticeText and EmptyButtonText with the other tabs but sets
                        // the bulletin-specific empty flags, with the error flag off.
                        EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                        EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                        BulletinsIsEmpty = true;
                        BulletinsIsError = false;
                    }
                }
                else
                {
                    // On failure other than an invalid session, it shows the server's message when
                    // there is one, otherwise the no-record label, and sets the bulletin error
                    // flag.
                    bool isInvalidSession = resp == null ? false : resp.ResponseStatus == ResponseStatus.InvalidSession;
                    if(!isInvalidSession)
                    {
                        if (resp != null && !string.IsNullOrEmpty(resp.Message))
                        {
                            EmptyNoticeText = resp.Message;
                        }
                        else
                        {
                            EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                        }
                        EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                        BulletinsIsEmpty = true;
                        BulletinsIsError = true;
                    }
                }

                // Always runs for a bulletin response. It updates the footer, clears the bulletin
                // flags, selects tab 2 and re-enables the bulletin command.
                BulletinFooterText = GetFooterText(BulletinOptionItems.Count);
                IsBulletinRefreshing = false;
                IsBulletinsBusy = false;

                TabSelectedIndex = 2;
                CommentsIsVisible = false;
                LikesIsVisible = false;
                BulletinsIsVisible = true;
                LoadBulletinsCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Options the items add data.
        /// </summary>
        void OptionItemsAddData(ReqOrRespArgType pMessageTabType, List<CommentLikeMessagesModel> pMessagesList)
        {
            // Maps each server message to a new item and appends it, one Add per item. ActionType
            // and MessageType are parsed from strings with StringEnums.GetEnum. Comment items take
            // MessageDisplay as Message, while like items leave Message unset. Any type other than
            // comments or likes adds nothing.
            CommentLikeMessagesItemModel _tmpCommentOptionItemsCount = null;
            switch (pMessageTabType)
            {
                case ReqOrRespArgType.COMMENT_MESSAGES:
                    {
                        foreach (var item in pMessagesList)
                        {
                            _tmpCommentOptionItemsCount = new CommentLikeMessagesItemModel();

                            _tmpCommentOptionItemsCount.NickName = item.Nick;
                            _tmpCommentOptionItemsCount.ActionType = StringEnums.GetEnum<ReqOrRespArgType>(item.ActionType);
                            _tmpCommentOptionItemsCount.MessageType = StringEnums.GetEnum<ReqOrRespArgType>(item.MessageType);
                            _tmpCommentOptionItemsCount.Message = item.MessageDisplay;
                            _tmpCommentOptionItemsCount.TargetDisplay = item.TargetDisplay;

                            CommentOptionItems.Add(_tmpCommentOptionItemsCount);
                        }
                    }
                    break;
                case ReqOrRespArgType.LIKE_MESSAGES:
                    {
                        foreach (var item in pMessagesList)
                        {
                            _tmpCommentOptionItemsCount = new CommentLikeMessagesItemModel();

                            _tmpCommentOptionItemsCount.NickName = item.Nick;
                            _tmpCommentOptionItemsCount.ActionType = StringEnums.GetEnum<ReqOrRespArgType>(item.ActionType);
                            _tmpCommentOptionItemsCount.MessageType = StringEnums.GetEnum<ReqOrRespArgType>(item.MessageType);
                            _tmpCommentOptionItemsCount.TargetDisplay = item.TargetDisplay;

                            LikeOptionItems.Add(_tmpCommentOptionItemsCount);
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Updates the current page.
        /// </summary>
        void UpdateCurrentPage(ReqOrRespArgType pMessageTabType)
        {
            // Moves the tab's page index forward by one. The callback calls this only when the
            // list has just reached a full-page boundary.
            switch (pMessageTabType)
            {
                case ReqOrRespArgType.COMMENT_MESSAGES:
                    {
                        CommentsCurrentPageIndex = CommentsCurrentPageIndex + 1;
                    }
                    break;
                case ReqOrRespArgType.LIKE_MESSAGES:
                    {
                        LikesCurrentPageIndex = LikesCurrentPageIndex + 1;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the empty view data.
        /// </summary>
        void SetEmptyViewData(CommentLikeMessagesRespModel pRespModel)
        {
            // Failure view for comments and likes. It prefers the server's message over the
            // no-record label and sets IsError so the view can show an error, not just "no
            // records".
            if (pRespModel != null && !string.IsNullOrEmpty(pRespModel.Message))
            {
                EmptyNoticeText = pRespModel.Message;
            }
            else
            {
                EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
            }

            EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
            IsEmpty = true;
            IsError = true;
        }
    }
}
