/*
 * Keeps the post as row 0 of OptionItems and appends comment rows behind it as pages arrive.
 * LoadPostCommand resets the list and sends a detail request and a comments request;
 * LoadMoreCommand sends only the comments request. Every reply, including those of the comment,
 * like and favourite requests, comes back to RequsetCallBack, which branches on the reply type.
 * IsBusy guards comment loading, while separate flags guard the detail, comment, like and
 * favourite requests, so these can run beside one another. Detail text, counts and flags are
 * written into the same mvPostItemModel object the opening page passed in.
 */
using System.Collections.Generic;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Friends
{
    /// <summary>
    /// One post (or trading instruction) followed by its comments, PerPageSize at a time, with a
    /// comment box and like/favourite for the post. Changes to the post's counts and flags are
    /// collected in MessageDic, which the page sends to the list pages when it closes.
    /// </summary>
    public class PostDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Page size of the comment requests; the paging in RequsetCallBack counts the post, the
        /// first row of OptionItems, out.
        /// </summary>
        private static int PerPageSize = 10;

        #region fields
        /// <summary>
        /// The post as the opening page passed it; it is the first row and is updated in place.
        /// </summary>
        private PostDetailItemModel mvPostItemModel;
        /// <summary>
        /// Set while the detail request is out. A reload during that time still asks for comments,
        /// but it does not ask for the detail again.
        /// </summary>
        private bool mvIsPostBusy;
        /// <summary>
        /// Set from sending a comment until its reply, success or not. It is also what
        /// CommentForPostCommand's CanExecute reads.
        /// </summary>
        private bool mvIsCommentBusy;
        /// <summary>
        /// Like and favourite each have their own flag. One can be sent while the other is pending,
        /// but a second like waits for the first like's reply.
        /// </summary>
        private bool mvIsDLikeBusy;
        private bool mvIsFavoriteBusy;
        private string mvCommentEntryText;
        private int mvScrollPosition;
        private string mvFooterText;
        private ImageSource mvDLikeImageSource;
        private ImageSource mvFavoriteImageSource;
        /// <summary>
        /// Once LoadPostAction has run, row 0 is the post and comment rows follow in the order the
        /// pages were received.
        /// </summary>
        private ObservableRangeCollection<PostDetailItemModel> mvOptionItems = new ObservableRangeCollection<PostDetailItemModel>();
        private Command mvLoadPostCommand;
        private Command mvLoadMoreCommand;
        private Command mvCommentForPostCommand;
        private Command mvDLikeCommand;
        private Command mvFavoriteCommand;
        #endregion

        /// <summary>
        /// A null post leaves both icons unset, and every action below then returns at once.
        /// </summary>
        public PostDetailViewModel(PostDetailItemModel pPostItemModel)
        {
            mvPostItemModel = pPostItemModel;
            if (mvPostItemModel != null)
            {
                UpdateBarImages();
            }
        }

        #region properties
        public string CommentEntryText
        {
            get { return mvCommentEntryText; }
            set { SetProperty(ref mvCommentEntryText, value); }
        }

        /// <summary>
        /// 1-based comment page asked for next; it moves on only after a full page has come back.
        /// </summary>
        public int CurrentPageIndex { get; private set; }

        /// <summary>
        /// Keys CommentCount, DlikeCounts, Like and Favorite, as the receivers of
        /// UPDATE_POST_INFOS read them; flags are "Y" or "N".
        /// </summary>
        public Dictionary<string, string> MessageDic { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Set to true whenever MessageDic gets an entry. Nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool IsNeedUpdateMsgDic { get; set; }

        public ObservableRangeCollection<PostDetailItemModel> OptionItems
        {
            get { return mvOptionItems; }
        }

        /// <summary>
        /// Row for the view to scroll to: 0 on reload, or the index of the first newly added
        /// comment row.
        /// </summary>
        public int ScrollPosition
        {
            get { return mvScrollPosition; }
            set { SetProperty(ref mvScrollPosition, value); }
        }

        public string FooterText
        {
            get { return mvFooterText; }
            set { SetProperty(ref mvFooterText, value); }
        }

        public ImageSource DLikeImageSource
        {
            get { return mvDLikeImageSource; }
            set { SetProperty(ref mvDLikeImageSource, value); }
        }

        public ImageSource FavoriteImageSource
        {
            get { return mvFavoriteImageSource; }
            set { SetProperty(ref mvFavoriteImageSource, value); }
        }
        #endregion

        #region load
        public Command LoadPostCommand
        {
            // CanExecute reads IsBusy, so ChangeCanExecute has to be called on both load commands
            // whenever IsBusy changes, as LoadCommentsAction and the comments reply do.
            get { return mvLoadPostCommand ?? (mvLoadPostCommand = new Command(LoadPostAction, () => { return !IsBusy; })); }
        }

        public Command LoadMoreCommand
        {
            get { return mvLoadMoreCommand ?? (mvLoadMoreCommand = new Command(LoadMoreAction, () => { return !IsBusy; })); }
        }

        /// <summary>
        /// Starts over from the post alone at comment page 1, refreshes the post from the server
        /// and asks for the first comments.
        /// </summary>
        void LoadPostAction()
        {
            if (mvPostItemModel == null || IsBusy)
            {
                return;
            }
            // Clearing the list and re-adding the post drops every shown comment, so paging starts
            // again from page 1 with no rows counted as shown.
            OptionItems.Clear();
            OptionItems.Add(mvPostItemModel);
            CurrentPageIndex = 1;
            ScrollPosition = 0;
            // IsRefreshing is cleared only in the comments branch of RequsetCallBack, not by the
            // detail reply.
            IsRefreshing = true;
            FooterText = ThemeUtils.GetLabel(TagName.LABEL_LOADING_DATA);

            if (!mvIsPostBusy)
            {
                mvIsPostBusy = true;
                var lvReqModel = new PostDetailReqModel();
                // The same Nid, CommentType and MessageType, taken from the post, identify it in
                // the detail, comments and new-comment requests.
                lvReqModel.Nid = mvPostItemModel.CommentId;
                lvReqModel.CommentType = mvPostItemModel.FeedsType;
                lvReqModel.MessageType = mvPostItemModel.FeedsType.GetStringValue();
                // The likers' rows are not read (PostDLikesModel has no fields), so none are asked for.
                lvReqModel.IncludeLikes = "N";
                lvReqModel.ReqMode = AbsReqModel.RequstMode.Get;
                ServicesDispatcher.GetInstance().SendRequest(lvReqModel, RequsetCallBack, ParserMode.Json);
            }
            // Comments are asked for without waiting for the detail. The two replies may arrive in
            // either order, because their branches write different fields.
            LoadCommentsAction();
        }

        void LoadMoreAction()
        {
            if (mvPostItemModel == null || IsBusy)
            {
                return;
            }
            // CurrentPageIndex is kept as it is, so this asks for the page after the last full
            // one, or asks again for a page that came back short.
            FooterText = ThemeUtils.GetLabel(TagName.LABEL_LOADING_DATA);
            LoadCommentsAction();
        }

        void LoadCommentsAction()
        {
            // IsBusy is cleared only in the AllCommentRespModel branch, whether that reply
            // succeeded or not.
            IsBusy = true;
            LoadPostCommand.ChangeCanExecute();
            LoadMoreCommand.ChangeCanExecute();

            var lvReqModel = new AllCommentReqModel();
            lvReqModel.Nid = mvPostItemModel.CommentId;
            lvReqModel.CommentType = mvPostItemModel.FeedsType;
            lvReqModel.MessageType = mvPostItemModel.FeedsType.GetStringValue();
            // The page index is 1-based and counts pages of PerPageSize comments; the post row is
            // not counted.
            lvReqModel.CommentPage = CurrentPageIndex;
            lvReqModel.CommentSize = PerPageSize;
            lvReqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(lvReqModel, RequsetCallBack, ParserMode.Json);
        }
        #endregion

        #region comment, like, favourite
        public Command CommentForPostCommand
        {
            get { return mvCommentForPostCommand ?? (mvCommentForPostCommand = new Command(CommentForPostAction, () => { return !mvIsCommentBusy; })); }
        }

        void CommentForPostAction()
        {
            if (mvPostItemModel == null || mvIsCommentBusy)
            {
                return;
            }
            // The flag stays set until the CommentForPostRespModel reply, so a second tap cannot
            // send the same text twice.
            mvIsCommentBusy = true;
            CommentForPostCommand.ChangeCanExecute();

            var lvReqModel = new CommentForPostReqModel();
            lvReqModel.Nid = mvPostItemModel.CommentId;
            lvReqModel.CommentBody = CommentEntryText;
            lvReqModel.CommentType = mvPostItemModel.FeedsType;
            lvReqModel.MessageType = mvPostItemModel.FeedsType.GetStringValue();
            lvReqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(lvReqModel, RequsetCallBack, ParserMode.Json);
        }

        public Command DLikeCommand
        {
            get { return mvDLikeCommand ?? (mvDLikeCommand = new Command(DLikeAction, () => { return !mvIsDLikeBusy; })); }
        }

        void DLikeAction()
        {
            if (mvPostItemModel == null || mvIsDLikeBusy)
            {
                return;
            }
            // The busy flag is set before the request is built. It is cleared in the like case of
            // RequsetCallBack.
            mvIsDLikeBusy = true;
            DLikeCommand.ChangeCanExecute();
            LikeOrFavoriteAction(true);
        }

        public Command FavoriteCommand
        {
            get { return mvFavoriteCommand ?? (mvFavoriteCommand = new Command(FavoriteAction, () => { return !mvIsFavoriteBusy; })); }
        }

        void FavoriteAction()
        {
            if (mvPostItemModel == null || mvIsFavoriteBusy)
            {
                return;
            }
            mvIsFavoriteBusy = true;
            FavoriteCommand.ChangeCanExecute();
            LikeOrFavoriteAction(false);
        }

        /// <summary>
        /// Switch asks for the opposite of the post's current state, so one command sets and
        /// clears; any type other than NODE_POSTS is a trading instruction.
        /// </summary>
        void LikeOrFavoriteAction(bool pIsDLike)
        {
            var lvIsPost = mvPostItemModel.FeedsType == ReqOrRespArgType.NODE_POSTS;
            var lvReqModel = new LikeOrFavoriteReqModel();
            lvReqModel.CommentID = mvPostItemModel.CommentId;
            if (pIsDLike)
            {
                lvReqModel.LikeOrFavoriteName = (lvIsPost ? ReqOrRespArgType.POSTS_LIKE : ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_LIKE).GetStringValue();
                // Example: if Like is false, Switch is sent as true. Like flips only when the
                // reply succeeds, so after a failure the next tap sends the same Switch again.
                lvReqModel.Switch = !mvPostItemModel.Like;
            }
            else
            {
                lvReqModel.LikeOrFavoriteName = (lvIsPost ? ReqOrRespArgType.POSTS_FAVORITE : ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_FAVORITE).GetStringValue();
                lvReqModel.Switch = !mvPostItemModel.Favorite;
            }
            lvReqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(lvReqModel, RequsetCallBack, ParserMode.Json);
        }
        #endregion

        /// <summary>
        /// Each branch tests one reply type. Each branch clears its request's busy flag even on
        /// failure, so a failed request does not leave its command disabled.
        /// </summary>
        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is PostDetailRespModel)
            {
                var lvResp = (PostDetailRespModel)model;
                // The detail has the full text where the list only had a summary.
                if (lvResp.IsSuccess)
                {
                    // Null or empty fields keep the values from the list, so a partial reply does
                    // not blank the post.
                    if (!string.IsNullOrEmpty(lvResp.PostBody))
                    {
                        mvPostItemModel.PostsOrCommentText = lvResp.PostBody;
                    }
                    if (lvResp.PostAttaches != null)
                    {
                        mvPostItemModel.PostPicAttaches = lvResp.PostAttaches;
                    }
                    if (!string.IsNullOrEmpty(lvResp.PostTime))
                    {
                        // The time is formatted the same way as each comment's time in
                        // OptionItemsAddData.
                        mvPostItemModel.CommentTime = Utility.LongTimeFormat(lvResp.PostTime, "yyyy-MM-dd HH:mm");
                    }
                }
                // This flag is cleared even on failure, so the next LoadPostAction asks for the
                // detail again.
                mvIsPostBusy = false;
            }
            if (model is AllCommentRespModel)
            {
                var lvResp = (AllCommentRespModel)model;
                if (lvResp.IsSuccess)
                {
                    var lvList = lvResp.AllCommentList;
                    // Comments of the current page already shown; a page that was short before is
                    // asked for again, and its rows already shown are dropped.
                    var lvShown = (OptionItems.Count - 1) % PerPageSize;
                    // A reply with no more rows than are already shown adds nothing and leaves
                    // ScrollPosition unchanged.
                    if (lvList != null && lvList.Count > lvShown)
                    {
                        // After the first page the view scrolls to the top. Later it scrolls to
                        // the first new row, whose index equals the row count before adding.
                        var lvScroll = OptionItems.Count == 1 ? 0 : OptionItems.Count;
                        // Fullness is measured before RemoveRange, because the server's page size
                        // includes rows that are already shown.
                        var lvIsFullPage = lvList.Count >= PerPageSize;
                        lvList.RemoveRange(0, lvShown);
                        OptionItemsAddData(lvList);
                        if (lvIsFullPage)
                        {
                            // Only a full page moves the index on, so a short last page is asked
                            // for again by the next load-more.
                            CurrentPageIndex++;
                        }
                        ScrollPosition = lvScroll;
                    }
                    // The total from the server is the post's comment count.
                    if (!string.IsNullOrEmpty(lvResp.Count) && lvResp.Count != mvPostItemModel.CommentCount)
                    {
                        // The entry is written only when the count differs, so an unchanged total
                        // does not set IsNeedUpdateMsgDic.
                        mvPostItemModel.CommentCount = lvResp.Count;
                        MessageDic["CommentCount"] = lvResp.Count;
                        IsNeedUpdateMsgDic = true;
                    }
                }
                // This runs on failure too and replaces the loading label. With only the post row
                // left, the footer shows the no-record label.
                FooterText = OptionItems.Count == 1 ? ThemeUtils.GetLabel(TagName.LABEL_NO_RECORD) : GetFooterText(OptionItems.Count - 1);
                // Clearing IsBusy and re-evaluating both commands here, success or not, is what
                // enables loading again.
                IsBusy = false;
                IsRefreshing = false;
                LoadPostCommand.ChangeCanExecute();
                LoadMoreCommand.ChangeCanExecute();
            }
            if (model is CommentForPostRespModel)
            {
                if (model.IsSuccess)
                {
                    // The service put the localized success label into Message.
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(model.Message);
                    // The text is cleared only on success, so a failed comment stays in the box
                    // and can be sent again.
                    CommentEntryText = string.Empty;
                    // Reloads from page 1; the reply's total updates the comment count.
                    LoadPostAction();
                }
                // Cleared whether the comment succeeded or not. On success, LoadPostAction above
                // has already started a fresh load.
                mvIsCommentBusy = false;
                CommentForPostCommand.ChangeCanExecute();
            }
            if (model is LikeOrFavoriteRespModel)
            {
                var lvResp = (LikeOrFavoriteRespModel)model;
                // The case is chosen by the reply's LikeOrFavoriteType, not by which busy flag is
                // set.
                switch (lvResp.LikeOrFavoriteType)
                {
                    case ReqOrRespArgType.POSTS_LIKE:
                    case ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_LIKE:
                        if (lvResp.IsSuccess)
                        {
                            // The count comes from the server; the flag is flipped to match the
                            // Switch that was sent.
                            mvPostItemModel.LikeCount = lvResp.LikeCount;
                            mvPostItemModel.Like = !mvPostItemModel.Like;
                            // Both keys are overwritten on each success, so after several taps
                            // MessageDic holds only the latest count and flag.
                            MessageDic["DlikeCounts"] = lvResp.LikeCount;
                            MessageDic["Like"] = mvPostItemModel.Like ? "Y" : "N";
                            IsNeedUpdateMsgDic = true;
                            UpdateBarImages();
                        }
                        mvIsDLikeBusy = false;
                        DLikeCommand.ChangeCanExecute();
                        break;
                    case ReqOrRespArgType.POSTS_FAVORITE:
                    case ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_FAVORITE:
                        if (lvResp.IsSuccess)
                        {
                            // For a favourite only the flag changes; no count is read from this
                            // reply.
                            mvPostItemModel.Favorite = !mvPostItemModel.Favorite;
                            MessageDic["Favorite"] = mvPostItemModel.Favorite ? "Y" : "N";
                            IsNeedUpdateMsgDic = true;
                            UpdateBarImages();
                        }
                        mvIsFavoriteBusy = false;
                        FavoriteCommand.ChangeCanExecute();
                        break;
                    // Any other type leaves both the like and favourite busy flags as they were.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The like and favourite icons of the bottom bar follow the post's flags.
        /// </summary>
        void UpdateBarImages()
        {
            // Called from the constructor and after each successful like or favourite, so the
            // icons show the flags as they stand at that point.
            DLikeImageSource = ThemeUtils.GetImageSource(mvPostItemModel.Like ? TagName.RSC_LIKE_BLUEHIT : TagName.RSC_LIKE_ICON);
            FavoriteImageSource = ThemeUtils.GetImageSource(mvPostItemModel.Favorite ? TagName.RSC_FEED_POST_FAV_HIT : TagName.RSC_FEED_POST_FAV);
        }

        /// <summary>
        /// Each comment becomes a CommentType row carrying the post's FeedsType and is appended
        /// after the shown rows. Rows are added one at a time, so the view is told of each addition
        /// separately.
        /// </summary>
        void OptionItemsAddData(List<AllCommentModel> pCommentList)
        {
            PostDetailItemModel lvItem = null;
            foreach (var lvComment in pCommentList)
            {
                lvItem = new PostDetailItemModel();
                lvItem.InfoType = PostDetailItemModel.PostDetailType.CommentType;
                lvItem.CommentId = lvComment.CID;
                lvItem.IconAvatar = lvComment.AccountAvatar;
                lvItem.NickName = lvComment.AccountNick;
                lvItem.CreateTimeLong = lvComment.CreateTime;
                lvItem.CommentTime = Utility.LongTimeFormat(lvComment.CreateTime, "yyyy-MM-dd HH:mm");
                lvItem.PostsOrCommentText = lvComment.Content;
                lvItem.CommentIsDLike = Utility.IsBoolean(lvComment.IsDLike);
                lvItem.LikeCount = lvComment.DlikeCounts;
                lvItem.FeedsType = mvPostItemModel.FeedsType;
                OptionItems.Add(lvItem);
            }
        }
    }
}
