/*
 * Drives a feed of friends' posts and trading instructions for a logged-in user, plus like,
 * favorite and report actions on the selected item. Feed pages of 10 are requested with a
 * BeforeTime cursor. A refresh resets the cursor to now and clears the list, a load-more keeps it,
 * and each appended batch moves it to the last item's creation time. Every request goes through
 * the service dispatcher with RequsetCallBack as the reply handler, which switches on the response
 * type to append items, flip like or favorite state, or clear the matching busy flag. The like,
 * favorite and report commands act on CurrentFeeItemModel, which the view must set first.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Utils;
using DraveRix.Theme;
using System.Collections.Generic;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Runtime;
using static DraveRix.Models.ReqModel.AbsReqModel;

namespace DraveRix.ViewModels.Friends
{
    public class FriendFeedViewModel : BaseViewModel
    {
        /// <summary>
        /// True for a pull-to-refresh load and false for a load-more. The callback shows the empty
        /// or error notice only when it is true, so an empty or failed later page leaves the
        /// existing list in view.
        /// </summary>
        public bool IsFirstLoadData { get; set; } = false;
        /// <summary>
        /// Paging cursor sent as the request's BeforeTime. It starts at the current time and is
        /// replaced by the creation time of the last item of each appended batch, so the next page
        /// asks for older entries.
        /// </summary>
        private string BeforeTime { get; set; }

        /// <summary>
        /// The feed item that the like, favorite and report commands work on; those commands do
        /// nothing while it is null.
        /// </summary>
        private FriendFeedItemModel _currentFeeItemModel;
        private ObservableRangeCollection<FriendFeedItemModel> _optionItems = new ObservableRangeCollection<FriendFeedItemModel>();
        private int _scrollPosition;
        private string _footerText;

        public FriendFeedViewModel()
        {
            BeforeTime = Utility.Date2TimeSpan(DateTime.Now);
            OptionItems.Clear();
        }

        public FriendFeedItemModel CurrentFeeItemModel
        {
            get { return _currentFeeItemModel; }
            set
            {
                SetProperty(ref _currentFeeItemModel, value, "CurrentFeeItemModel");
            }
        }

        public ObservableRangeCollection<FriendFeedItemModel> OptionItems
        {
            get { return _optionItems; }
            set
            {
                this._optionItems = value;
                OnPropertyChanged("GetAll");
            }
        }

        public int ScrollPosition
        {
            get { return this._scrollPosition; }
            set
            {
                SetProperty(ref _scrollPosition, value, "ScrollPosition");
            }
        }

        public string FooterText
        {
            get { return this._footerText; }
            set
            {
                SetProperty(ref _footerText, value, "FooterText");
            }
        }

        private Command loadMoreFeeds;
        public Command LoadMoreFeeds
        {
            // Can run only while no feed request is outstanding; the feed branch of the callback
            // clears IsBusy and re-queries this command.
            get { return loadMoreFeeds ?? (loadMoreFeeds = new Command(async () => await ExecuteLoadMoreFeeds(), () => { return !IsBusy; })); }
        }

        /// <summary>
        /// Unlike a refresh, this keeps the current items and BeforeTime, so LoadFeeds asks for the
        /// page after the last appended item. Nothing happens when the user is not logged in.
        /// </summary>
        async Task ExecuteLoadMoreFeeds()
        {
            if (LoginManager.GetInstance().IsLogin())
            {
                LoadMoreFeeds.ChangeCanExecute();
                FooterText = ThemeUtils.GetLabel(TagName.LABEL_LOADING_DATA);
                IsFirstLoadData = false;
                LoadFeeds();
            }
        }

        private Command loadFeedsCommand;
        public Command LoadFeedsCommand
        {
            get { return loadFeedsCommand ?? (loadFeedsCommand = new Command(async () => await ExecuteLoadFeedsCommand(), () => { return !IsBusy; })); }
        }

        async Task ExecuteLoadFeedsCommand()
        {
            if (LoginManager.GetInstance().IsLogin())
            {
                if (IsBusy) { return; }
                // Order matters here: the list is cleared and BeforeTime reset to now before
                // LoadFeeds reads it, so the request starts again from the newest entries.
                // IsFirstLoadData is set so that an empty or failed reply shows the notice.
                OptionItems.Clear();
                IsRefreshing = true;
                BeforeTime = Utility.Date2TimeSpan(DateTime.Now);
                LoadFeedsCommand.ChangeCanExecute();
                FooterText = ThemeUtils.GetLabel(TagName.LABEL_LOADING_DATA);
                ScrollPosition = 0;
                IsFirstLoadData = true;
                LoadFeeds();
            }
        }

        /// <summary>
        /// Page size sent with each feed request, and used by the callback to decide how much of a
        /// reply is new.
        /// </summary>
        private static int PerPageSize
        {
            get { return 10; }
        }

        private void LoadFeeds()
        {
            // Blocks a second request while one is pending; IsBusy is cleared only in the
            // FriendFeedRespModel branch of the callback.
            if (IsBusy) { return; }
            IsBusy = true;

            FriendFeedReqModel reqModel = new FriendFeedReqModel();

            reqModel.LoginID = LoginManager.GetInstance().UserID;
            // Both values are joined with a comma into one string field.
            reqModel.IncludeUserID = ReqOrRespArgType.FEEDS_INCLUDE_FRIENDS.GetStringValue()
                + "," + ReqOrRespArgType.FEEDS_INCLUDE_SESSION.GetStringValue();
            reqModel.UserObject = "id,nick,avatar";
            // Asks for posts and trading instructions; later code treats every feed type that is
            // not NODE_POSTS as the trading kind.
            reqModel.IncludeFeeds = ReqOrRespArgType.NODE_POSTS.GetStringValue()
                + "," + ReqOrRespArgType.TRADING_BS_INSTRUCTIONS.GetStringValue();
            reqModel.Size = PerPageSize;
            reqModel.BeforeTime = BeforeTime;
            reqModel.AfterTime = "-1";
            reqModel.ReqMode = RequstMode.Get;

            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack));
        }

        public bool IsDLikeBusy
        {
            get { return this._isDLikeBusy; }
            set { SetProperty(ref this._isDLikeBusy, value, "IsDLikeBusy"); }
        }

        public bool IsFavoriteBusy
        {
            get { return this._isFavoriteBusy; }
            set { SetProperty(ref this._isFavoriteBusy, value, "IsFavoriteBusy"); }
        }

        private bool _isDLikeBusy;
        private bool _isFavoriteBusy;

        private Command _dLikeCommand;
        public Command DLikeCommand
        {
            // IsDLikeBusy gates this command. It is set before the request and cleared in the like
            // branch of the callback, whether or not the request succeeded.
            get { return _dLikeCommand ?? (_dLikeCommand = new Command(async () => await ExecuteDLikeCommand(), () => { return !IsDLikeBusy; })); }
        }

        async Task ExecuteDLikeCommand()
        {
            // Runs only for a selected item whose LikeEnable is set. The IsDLikeBusy check keeps a
            // second tap from sending another toggle before the reply arrives.
            if (CurrentFeeItemModel != null && CurrentFeeItemModel.LikeEnable)
            {
                DLikeCommand.ChangeCanExecute();
                if (IsDLikeBusy) { return; }
                IsDLikeBusy = true;
                LikeOrFavoriteAction(true);
            }
        }

        private Command _favoriteCommand;
        public Command FavoriteCommand
        {
            get { return _favoriteCommand ?? (_favoriteCommand = new Command(async () => await ExecuteFavoriteCommand(), () => { return !IsFavoriteBusy; })); }
        }

        async Task ExecuteFavoriteCommand()
        {
            if (CurrentFeeItemModel != null && CurrentFeeItemModel.FavoriteEnable)
            {
                FavoriteCommand.ChangeCanExecute();
                if (IsFavoriteBusy) { return; }
                IsFavoriteBusy = true;
                LikeOrFavoriteAction(false);
            }
        }

        /// <summary>
        /// Builds one toggle request for the current item. When pIsDLike is true it picks the like
        /// name, otherwise the favorite name, each in a post or trading-instruction form chosen by
        /// FeedsType. Switch is the inverse of the current state, so a liked item sends false. The
        /// local state is flipped only when the reply succeeds.
        /// </summary>
        private void LikeOrFavoriteAction(bool pIsDLike)
        {
            LikeOrFavoriteReqModel reqModel = new LikeOrFavoriteReqModel();

            reqModel.CommentID = CurrentFeeItemModel.CommentId;
            if (pIsDLike)
            {
                reqModel.LikeOrFavoriteName = (CurrentFeeItemModel.FeedsType == ReqOrRespArgType.NODE_POSTS)
                    ? ReqOrRespArgType.POSTS_LIKE.GetStringValue() : ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_LIKE.GetStringValue();
                reqModel.Switch = !(CurrentFeeItemModel.Like);
            }
            else
            {
                reqModel.LikeOrFavoriteName = (CurrentFeeItemModel.FeedsType == ReqOrRespArgType.NODE_POSTS)
                    ? ReqOrRespArgType.POSTS_FAVORITE.GetStringValue() : ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_FAVORITE.GetStringValue();
                reqModel.Switch = !(CurrentFeeItemModel.Favorite);
            }

            reqModel.ReqMode = RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack));
        }

        public bool IsReportBusy
        {
            get { return this._isReportBusy; }
            set { SetProperty(ref this._isReportBusy, value, "IsReportBusy"); }
        }

        /// <summary>
        /// Sent as the report's SpamValue, so it must be set before ReportCommand runs;
        /// LoadSpamReportListAction requests the options it can take.
        /// </summary>
        public string ReportSpamValue
        {
            get { return this._reportSpamValue; }
            set { SetProperty(ref this._reportSpamValue, value, "ReportSpamValue"); }
        }

        private bool _isReportBusy;
        private string _reportSpamValue;

        private Command _reportCommand;
        public Command ReportCommand
        {
            get { return _reportCommand ?? (_reportCommand = new Command(async () => await ExecuteReportCommand(), () => { return !IsReportBusy; })); }
        }

        async Task ExecuteReportCommand()
        {
            // Requires a selected item with ReportEnabel set, which the mapping takes from the
            // entry's Ugc flag.
            if (CurrentFeeItemModel != null && CurrentFeeItemModel.ReportEnabel)
            {
                ReportCommand.ChangeCanExecute();
                ReportAction();
            }
        }

        private void ReportAction()
        {
            // IsReportBusy stays true until a ReportRespModel reaches the callback; both success
            // and failure clear it.
            if (IsReportBusy) { return; }
            IsReportBusy = true;

            ReportReqModel reqModel = new ReportReqModel();
            // Posts use the post report type; every other feed kind is reported as a comment.
            reqModel.ReportType = (CurrentFeeItemModel.FeedsType == ReqOrRespArgType.NODE_POSTS)
                ? ReqOrRespArgType.POSTS_REPORT_TYPE.GetStringValue() : ReqOrRespArgType.COMMENT_REPORT_TYPE.GetStringValue();
            reqModel.ContentId = CurrentFeeItemModel.CommentId;
            reqModel.SpamValue = ReportSpamValue;
            reqModel.ReqMode = RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack));
        }

        public void LoadSpamReportListAction()
        {
            SpamReportOptionsReqModel reqModel = new SpamReportOptionsReqModel();
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.ReqMode = RequstMode.Get;
            // Passes no callback, unlike the other requests in this class.
            ServicesDispatcher.GetInstance().SendRequest(reqModel, null);
        }

        /// <summary>
        /// Single reply handler for every request this class sends. The branch is picked by the
        /// runtime type of the response; a type matching none of the branches gets only the base
        /// handling.
        /// </summary>
        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);

            if (model is FriendFeedRespModel)
            {
                FriendFeedRespModel friendFeedRespModel = model as FriendFeedRespModel;
                if (friendFeedRespModel.IsSuccess)
                {
                    var list = friendFeedRespModel.FriendFeedsList;
                    if (list != null && list.Count > 0)
                    {
                        // Remembered so that ScrollPosition can point at the index the first newly
                        // appended item takes.
                        var beforeItemsCount = OptionItems.Count;
                        // mod is how far the list is into an incomplete page, and diuse is how far
                        // the reply is. With a whole number of pages shown (mod 0), the reply is
                        // appended as is. Otherwise the first mod entries of the reply are
                        // dropped: with 15 items (mod 5) and a reply of 10 (diuse 0), 5 are
                        // dropped and 5 appended. When mod equals diuse, for example 15 items and
                        // a reply of 5, nothing is appended.
                        int mod = OptionItems.Count % PerPageSize;
                        int diuse = list.Count % PerPageSize;
                        if (mod == 0 && diuse == 0)
                        {
                            OptionItemsAddData(list);
                        }
                        else if (mod == 0 && diuse != 0)
                        {
                            OptionItemsAddData(list);
                        }
                        else if (mod != 0 && mod != diuse && list.Count > mod)
                        {
                            // RemoveRange needs list.Count >= mod, so a list no longer than mod
                            // is not trimmed and nothing is added.
                            list.RemoveRange(0, mod);
                            OptionItemsAddData(list);
                        }
                        // Set even when no item was appended, in which case it is the index just
                        // past the end.
                        ScrollPosition = beforeItemsCount;
                    }
                    else
                    {
                        // An empty reply to a load-more changes nothing but the footer.
                        if (this.IsFirstLoadData)
                        {
                            this.EmptyNoticeText = ThemeUtils.GetLabel(TagName.LABEL_NO_RECORD);
                            this.EmptyButtonText = ThemeUtils.GetLabel(TagName.LABEL_REFRESH);
                            this.IsEmpty = true;
                            this.IsError = false;
                        }
                    }
                }
                else
                {
                    // A failure with InvalidSession status shows no notice here.
                    if (friendFeedRespModel != null && friendFeedRespModel.ResponseStatus != ResponseStatus.InvalidSession)
                    {
                        if (this.IsFirstLoadData)
                        {
                            if (!string.IsNullOrEmpty(friendFeedRespModel.Message))
                            {
                                // model and friendFeedRespModel are the same object, so this is
                                // the reply's own message.
                                this.EmptyNoticeText = model.Message;
                            }
                            else
                            {
                                this.EmptyNoticeText = ThemeUtils.GetLabel(TagName.LABEL_NO_RECORD);
                            }
                            this.EmptyButtonText = ThemeUtils.GetLabel(TagName.LABEL_REFRESH);
                            this.IsEmpty = true;
                            this.IsError = true;
                        }
                    }
                }
                // Runs for every feed reply, success or failure. Together with the lines below, it
                // ends the loading state and re-enables both load commands.
                FooterText = GetFooterText(OptionItems.Count);

                IsBusy = false;
                IsRefreshing = false;
                LoadFeedsCommand.ChangeCanExecute();
                LoadMoreFeeds.ChangeCanExecute();
            }
            else if (model is LikeOrFavoriteRespModel)
            {
                LikeOrFavoriteRespModel likeOrFavoriteRespModel = (LikeOrFavoriteRespModel)model;
                var type = likeOrFavoriteRespModel.LikeOrFavoriteType;

                // The reply's LikeOrFavoriteType picks which busy flag to clear; a type outside
                // these four cases clears neither.
                switch (type)
                {
                    case ReqOrRespArgType.POSTS_LIKE:
                    case ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_LIKE:
                        {
                            if (likeOrFavoriteRespModel.IsSuccess && CurrentFeeItemModel != null)
                            {
                                // The count comes from the server, while the liked state is
                                // flipped locally because the request asked for the inverse.
                                CurrentFeeItemModel.DlikeCounts = likeOrFavoriteRespModel.LikeCount;
                                CurrentFeeItemModel.Like = !CurrentFeeItemModel.Like;
                            }
                            IsDLikeBusy = false;
                            DLikeCommand.ChangeCanExecute();
                            break;
                        }
                    case ReqOrRespArgType.POSTS_FAVORITE:
                    case ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_FAVORITE:
                        {
                            if (likeOrFavoriteRespModel.IsSuccess && CurrentFeeItemModel != null)
                            {
                                CurrentFeeItemModel.Favorite = !CurrentFeeItemModel.Favorite;
                            }
                            IsFavoriteBusy = false;
                            FavoriteCommand.ChangeCanExecute();
                            break;
                        }
                }
            }
            else if (model is ReportRespModel)
            {
                IsReportBusy = false;
                ReportCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Turns raw feed entries into list items and appends them. The list must not be empty,
        /// because BeforeTime is read from its last entry to move the paging cursor. Each caller in
        /// the callback ensures at least one entry remains.
        /// </summary>
        private void OptionItemsAddData(List<FriendFeedsModel> pFriendFeedsList)
        {
            var count = pFriendFeedsList.Count;
            BeforeTime = pFriendFeedsList[count - 1].CreateDateTime;
            FriendFeedItemModel model = null;
            foreach (FriendFeedsModel item in pFriendFeedsList)
            {
                model = new FriendFeedItemModel();
                // The string feed type is turned into the enum; NODE_POSTS items show their
                // Summary and all others show their Msg.
                ReqOrRespArgType feedsType = StringEnums.GetEnum<ReqOrRespArgType>(item.FeedsType);
                model.FeedsType = feedsType;
                model.CustomerId = item.CustomerId;
                model.IconAvatar = item.Avatar;
                model.NickName = item.Nick;
                model.CommentId = item.CommentId;
                model.CreateTimeLong = item.CreateDateTime;
                model.CommentCreateTime = Utility.LongTimeFormat(item.CreateDateTime, "MM-dd HH:mm");
                model.CommentSummaryOrMsg = ((feedsType == ReqOrRespArgType.NODE_POSTS)
                    ? item.Summary : item.Msg);
                model.PicAttaches = item.Attaches;
                // The picture area is shown only when Attaches is a non-empty string.
                model.PicAttachesVisible = !string.IsNullOrEmpty(item.Attaches);
                model.CommentEnable = Utility.IsBoolean(item.CommentEnable);
                model.CommentsCount = item.CommentsCount;
                model.FavoriteEnable = Utility.IsBoolean(item.FavoriteEnable);
                model.Favorite = Utility.IsBoolean(item.Favorite);
                model.FavoritCounts = item.FavoritCounts;
                model.LikeEnable = Utility.IsBoolean(item.LikeEnable);
                model.Like = Utility.IsBoolean(item.Like);
                model.DlikeCounts = item.DlikeCounts;
                // Report availability is driven by the entry's Ugc flag.
                model.ReportEnabel = Utility.IsBoolean(item.Ugc);
                OptionItems.Add(model);
            }
        }
    }
}
