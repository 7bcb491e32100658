/*
 * Drives a forum screen whose list holds one forum post followed by its paged comments. A first
 * load requests the post detail. Its response sets ForumId, caches the post in _forumModelInfo and
 * triggers the comment request, and later reloads reuse that cached post. Every request goes
 * through ServicesDispatcher with RequsetCallBack as the single callback, which branches on the
 * response type. Three flags gate the work, each cleared in its matching callback branch:
 * IsForumBusy for the post, the inherited IsBusy for comments, and IsCommentBusy for posting a
 * comment.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums;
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

namespace DraveRix.ViewModels.Home
{
    public class ForumPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Sent as CommentSize and used as the modulus when merging pages, so the merge arithmetic
        /// in RequsetCallBack assumes a full page holds exactly this many comments.
        /// </summary>
        private static int PerPageSize = 10;

        #region -- Constructor --
        public ForumPageViewModel()
        {
            // With no cached post, the first LoadForumCommand fetches the post from the network
            // instead of reusing a copy.
            _forumModelInfo = null;
        }
        #endregion

        #region -- Private helpers --
        private string _forumId;
        private bool _isCommentBusy;
        private string _commentEntryText;
        private bool _isForumBusy;
        #endregion

        #region -- Public properties --

        /// <summary>
        /// Forum Id
        /// <summary>
        public string ForumId
        {
            set
            {
                SetProperty(ref _forumId, value);
            }
            get
            {
                return _forumId;
            }
        }

        /// <summary>
        /// Wether busy status for comment
        /// </summary>
        public bool IsCommentBusy
        {
            set
            {
                SetProperty(ref _isCommentBusy, value);
            }
            get
            {
                return _isCommentBusy;
            }
        }

        /// <summary>
        /// Text for comment
        /// </summary>
        public string CommentEntryText
        {
            set
            {
                SetProperty(ref _commentEntryText, value);
            }
            get
            {
                return _commentEntryText;
            }
        }

        /// <summary>
        /// Load Current Page Index
        /// </summary>
        public int CurrentPageIndex { get; set; }

        /// <summary>
        /// Forum model info from HomePage
        /// </summary>
        private PostDetailItemModel _forumModelInfo
        {
            // Set only in the post-detail branch of RequsetCallBack; once set, later reloads
            // re-add this item and skip the post request.
            get;
            set;
        }

        /// <summary>
        /// Wether busy status for forum content
        /// </summary>
        public bool IsForumBusy
        {
            set
            {
                SetProperty(ref _isForumBusy, value);
            }
            get
            {
                return _isForumBusy;
            }
        }
        #endregion

        #region -- Public Commands --
        Command loadForumCommand;
        public Command LoadForumCommand
        {
            // Disabled while IsForumBusy is set; the bound control only re-reads this when
            // ChangeCanExecute is called, here on start and in the post-detail callback branch.
            get { return loadForumCommand ?? (loadForumCommand = new Command(async () => await ExecuteLoadForumCommand(), () => { return !_isForumBusy; })); }
        }

        /// <summary>
        /// Execute Load forum
        /// <summary>
        async Task ExecuteLoadForumCommand()
        {
            // While comments are loading, a refresh is dismissed without clearing the list, so the
            // pending response still merges into the items it was sized against.
            if (IsBusy)
            {
                IsRefreshing = false;
                return;
            }
            // The list is rebuilt with the post item at index 0, and paging restarts from page 1.
            OptionItems.Clear();
            CurrentPageIndex = 1;
            ScrollPosition = 0;
            LoadForumCommand.ChangeCanExecute();
            FooterText = "";
            // The network is used only while no post has been cached. Otherwise the cached post is
            // re-added and only comments are re-requested, which is how the reload after posting a
            // comment refreshes the list.
            if (_forumModelInfo == null)
                LoadForumAction();
            else
            {
                OptionItems.Add(_forumModelInfo);
                LoadCommentsCommand.Execute(null);
            }
        }
        #endregion

        #region -- Private Helpers --

        /// <summary>
        /// load forum data from network
        /// <summary>
        void LoadForumAction()
        {
            // Prevents overlapping post requests; IsForumBusy is cleared in the post-detail branch
            // of RequsetCallBack whether or not the request succeeded.
            if (IsForumBusy)
                return;

            IsForumBusy = true;
            IsRefreshing = true;

            PostDetailReqModel reqModel = new PostDetailReqModel();
            // The post id is not known yet, so the request uses the fixed argument value for the
            // home forum; the real id comes back as PostId.
            reqModel.Nid = ReqOrRespArgType.HOME_FORUM.GetStringValue();
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            reqModel.IncludeLikes = "N";
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack, ParserMode.Json);
        }
        #endregion

        #region -- OptionItems --
        private ObservableRangeCollection<PostDetailItemModel> _optionItems = new ObservableRangeCollection<PostDetailItemModel>();
        public ObservableRangeCollection<PostDetailItemModel> OptionItems
        {
            set
            {
                _optionItems = value;
                // Replacing the collection raises change notification under the name "GetAll"; the
                // code shown changes items in place with Clear and Add instead.
                this.OnPropertyChanged("GetAll");
            }
            get
            {
                return _optionItems;
            }
        }
        #endregion

        #region -- Properties --
        /// <summary>
        /// Set to the list count before new comments are appended, which is the index of the first
        /// new row.
        /// </summary>
        private int _scrollPosition;
        public int ScrollPosition
        {
            set
            {
                SetProperty(ref _scrollPosition, value);
            }
            get
            {
                return _scrollPosition;
            }
        }

        private string _footerText;
        public string FooterText
        {
            set
            {
                SetProperty(ref _footerText, value);
            }
            get
            {
                return _footerText;
            }
        }
        #endregion

        #region -- Load More Command --
        Command loadMoreCommentsCommand;
        public Command LoadMoreCommentsCommand
        {
            get { return loadMoreCommentsCommand ?? (loadMoreCommentsCommand = new Command(async () => await ExecuteLoadMoreCommentsCommand(), () => { return !IsBusy; })); }
        }

        async Task ExecuteLoadMoreCommentsCommand()
        {
            // Unlike LoadCommentsCommand, this keeps CurrentPageIndex, so it requests whatever
            // page the callback left it on: the next page after a full one, or the same partial
            // page again.
            LoadMoreCommentsCommand.ChangeCanExecute();
            FooterText = ThemeUtils.GetLabel("LabelLoadingData");
            LoadAllCommentsAction();
        }
        #endregion

        #region -- Load Command --
        Command loadCommentsCommand;
        public Command LoadCommentsCommand
        {
            get { return loadCommentsCommand ?? (loadCommentsCommand = new Command(async () => await ExecuteLoadCommentsCommand(), () => { return !IsBusy; })); }
        }

        async Task ExecuteLoadCommentsCommand()
        {
            LoadCommentsCommand.ChangeCanExecute();
            CurrentPageIndex = 1;
            ScrollPosition = 0;
            LoadAllCommentsAction();
        }

        void LoadAllCommentsAction()
        {
            // The inherited IsBusy serializes comment requests and is cleared in the comment
            // branch of RequsetCallBack, even for failed or empty responses.
            if (IsBusy)
                return;
            IsBusy = true;

            AllCommentReqModel reqModel = new AllCommentReqModel();
            reqModel.CommentType = ReqOrRespArgType.NODE_POSTS;
            // ForumId must already be set by the post-detail response, since the comment request
            // is keyed by it.
            reqModel.Nid = ForumId;
            reqModel.CommentPage = CurrentPageIndex;
            reqModel.CommentSize = PerPageSize;
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack, ParserMode.Json);
        }
        #endregion

        #region -- CommentForForumCommand --
        Command _commentForForumCommand;
        public Command CommentForForumCommand
        {
            get { return _commentForForumCommand ?? (_commentForForumCommand = new Command(async () => await ExecuteCommentForForumCommand(), () => { return !IsCommentBusy; })); }
        }

        async Task ExecuteCommentForForumCommand()
        {
            CommentForForumCommand.ChangeCanExecute();
            CommentForForumAction();
        }

        void CommentForForumAction()
        {
            // IsCommentBusy is cleared in the comment-post branch of RequsetCallBack whether or
            // not posting succeeded.
            if (IsCommentBusy)
                return;

            IsCommentBusy = true;

            CommentForPostReqModel reqModel = new CommentForPostReqModel();
            reqModel.Nid = ForumId;
            reqModel.CommentBody = CommentEntryText;
            reqModel.CommentType = ReqOrRespArgType.NODE_POSTS;
            reqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack, ParserMode.Json);
        }
        #endregion

        #region -- Request CallBack --
        protected override void RequsetCallBack(AbsRespModel model)
        {
            // The base handler runs first, before any response-specific branch.
            base.RequsetCallBack(model);
            /// forum date
            if (model is PostDetailRespModel)
            {
                PostDetailRespModel forumDetailModel = model as PostDetailRespModel;
                if (forumDetailModel.IsSuccess)
                {
                    // ForumId is assigned before LoadCommentsCommand.Execute below, because the
                    // comment request reads it.
                    ForumId = forumDetailModel.PostId;
                    _forumModelInfo = new PostDetailItemModel();
                    _forumModelInfo.InfoType = PostDetailItemModel.PostDetailType.PostsType;
                    _forumModelInfo.CommentId = forumDetailModel.PostId;
                    // Author, avatar and counts stay empty for the post row; InfoType PostsType
                    // distinguishes it from comment rows.
                    _forumModelInfo.IconAvatar = "";
                    _forumModelInfo.NickName = "";
                    _forumModelInfo.CommentTime = Utility.LongTimeFormat(forumDetailModel.PostTime, "yyyy-MM-dd HH:mm");
                    _forumModelInfo.CommentCount = "";
                    _forumModelInfo.LikeCount = "";
                    _forumModelInfo.FeedsType = ReqOrRespArgType.NODE_POSTS;
                    _forumModelInfo.PostsOrCommentText = forumDetailModel.PostBody;
                    _forumModelInfo.PostPicAttaches = forumDetailModel.PostAttaches;
                    // Added as the only item in the list that ExecuteLoadForumCommand cleared; the
                    // comment merge below counts this single leading item out.
                    OptionItems.Add(_forumModelInfo);
                    LoadCommentsCommand.Execute(null);
                }
                // Cleared on failure too, so the post load can be retried.
                IsForumBusy = false;
                IsRefreshing = false;
                LoadForumCommand.ChangeCanExecute();
            }
            if (model is AllCommentRespModel)
            {
                AllCommentRespModel allCommentRespModel = model as AllCommentRespModel;
                if (allCommentRespModel.IsSuccess && allCommentRespModel.AllCommentList != null && allCommentRespModel.AllCommentList.Count > 0)
                {
                    var scrollCount = OptionItems.Count == 1 ? 0 : OptionItems.Count; //设置下滑位置

                    // orginCount is how many comments of the current partly filled page are
                    // already shown, excluding the post row; newCount is the remainder of the
                    // returned page. With 10 per page and 14 comments shown, orginCount is 4; if
                    // page 2 returns 7, newCount is 7.
                    var orginCount = (OptionItems.Count - 1) % PerPageSize; //原有的条数
                    var newCount = allCommentRespModel.AllCommentList.Count % PerPageSize; //新增加的条数

                    // The previous page is complete and a full page was returned, so all 10 are
                    // appended and the next request moves on to the following page.
                    if (orginCount == 0 && newCount == 0)
                    {
                        OptionItemsAddData(allCommentRespModel.AllCommentList);
                        CurrentPageIndex++;
                    }
                    else if (orginCount == 0 && newCount != 0)
                    {
                        // The previous page is complete but a partial page came back, so it is
                        // appended and CurrentPageIndex is kept; loading more re-requests this
                        // page to pick up later comments.
                        OptionItemsAddData(allCommentRespModel.AllCommentList);
                    }
                    else if (orginCount != 0 && orginCount < allCommentRespModel.AllCommentList.Count)
                    {
                        // The current page was already partly shown, so its first orginCount
                        // comments are skipped as duplicates. The page advances only if the
                        // returned page is now full. If the page returns no more than orginCount
                        // comments, nothing is appended.
                        var tempList = allCommentRespModel.AllCommentList;
                        // tempList is the response's own list, so this removes items from the
                        // response itself.
                        tempList.RemoveRange(0, orginCount);
                        OptionItemsAddData(tempList);
                        if (newCount == 0)
                        {
                            CurrentPageIndex++;
                        }
                    }

                    ScrollPosition = scrollCount; //设置滚动条所在位置
                }


                // Still on page 1 with only the post row means no comments were listed.
                if (CurrentPageIndex == 1 && OptionItems.Count == 1)
                {
                    FooterText = ThemeUtils.GetLabel("LabelNoRecord");
                }
                else
                {
                    // GetFooterText receives the comment count, excluding the post row.
                    FooterText = GetFooterText(OptionItems.Count - 1);
                }

                // Reset for every comment response, including failures and empty pages, so both
                // comment commands become usable again.
                IsBusy = false;
                IsRefreshing = false;
                LoadCommentsCommand.ChangeCanExecute();
                LoadMoreCommentsCommand.ChangeCanExecute();
            }
            if (model is CommentForPostRespModel)
            {
                CommentForPostRespModel commentForPostModel = model as CommentForPostRespModel;
                if (commentForPostModel.IsSuccess)
                {
                    // After a successful post, the server message is toasted and the entry is
                    // cleared. The whole list then reloads through LoadForumCommand, which reuses
                    // the cached post and fetches comments from page 1.
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(commentForPostModel.Message);
                    CommentEntryText = string.Empty;
                    LoadForumCommand.Execute(null);
                }

                // Cleared on failure too, so the comment can be resent.
                IsCommentBusy = false;
                CommentForForumCommand.ChangeCanExecute();
            }
        }

        private void OptionItemsAddData(List<AllCommentModel> pCommentList)
        {
            PostDetailItemModel dataItem = null;
            foreach (var comment in pCommentList)
            {
                // Each comment becomes a CommentType row appended after the existing rows, one Add
                // per comment.
                dataItem = new PostDetailItemModel();
                dataItem.InfoType = PostDetailItemModel.PostDetailType.CommentType;
                dataItem.CommentId = comment.CID;
                dataItem.IconAvatar = comment.AccountAvatar;
                dataItem.NickName = comment.AccountNick;
                // The raw creation time is kept alongside the formatted string.
                dataItem.CreateTimeLong = comment.CreateTime;
                dataItem.CommentTime = Utility.LongTimeFormat(comment.CreateTime, "yyyy-MM-dd HH:mm");
                dataItem.PostsOrCommentText = comment.Content;
                dataItem.CommentIsDLike = Utility.IsBoolean(comment.IsDLike);
                dataItem.LikeCount = comment.DlikeCounts;
                dataItem.FeedsType = ReqOrRespArgType.NODE_POSTS;
                OptionItems.Add(dataItem);
            }
        }
        #endregion
    }
}
