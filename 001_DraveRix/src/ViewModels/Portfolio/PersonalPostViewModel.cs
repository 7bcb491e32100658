/*
 * Backs a user's post page: a profile header, a paged list of posts, and a like toggle on the
 * selected post. Each of the three flows has its own busy flag: _isUserInfoBusy for the user info,
 * IsBusy for posts and IsDLikeBusy for likes. Each flag is set before a request goes to the shared
 * dispatcher and cleared in the overridden callback, which branches on the response type. Refresh
 * clears the list and restarts at page 1. Load-more requests the current page index, which the
 * callback advances only once a full page has been taken.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DraveRix.Models;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Models.ReqModel;
using DraveRix.Enums.String;
using DraveRix.Common;
using DraveRix.Utils;
using DraveRix.ViewModels.Details;
using DraveRix.Extensions;
using DraveRix.Theme;
using DraveRix.Interface;

using Xamarin.Forms;
namespace DraveRix.ViewModels.Portfolio
{
    public class PersonalPostViewModel:BaseViewModel
    {
        private string mvUserID;
        ObservableRangeCollection<CustomerPostsItemModel> _postsItems = new ObservableRangeCollection<CustomerPostsItemModel> ();
        CustomerPostsItemModel _currentPostsItemModel ;
        string _userNickName;
        string _userIconAvatar ;
        bool _loadingActVisible;
        bool _isUserInfoBusy;
        Command loadUserInfoCommand;
        /// <summary>
        /// Page size sent with every posts request; the callback also uses it as the modulus that
        /// tells full pages from partial ones.
        /// </summary>
        private static int PerPageSize = 20;
        /// <summary>
        /// One-based page to request next; refresh sets it to 1, and only the callback advances it,
        /// once a full page has been appended, so a partial last page is requested again by the
        /// next load-more.
        /// </summary>
        private int PostsCurrentPageIndex { get; set;}
        int _postsScrollPosition = 0;

        public PersonalPostViewModel(string pUserID)
        {
            mvUserID = pUserID;
        }

        public CustomerPostsItemModel CurrentPostsItemModel
        {
            get { return _currentPostsItemModel; }
            set { SetProperty (ref _currentPostsItemModel, value); }
        }
        public int PostsScrollPosition
        {
            get { return _postsScrollPosition; }
            set { SetProperty (ref _postsScrollPosition, value); }
        }
        public string UserNickName
        {
            get { return _userNickName; }
            set { SetProperty (ref _userNickName, value); }
        }
        public string UserIconAvatar
        {
            get { return _userIconAvatar;}
            set { SetProperty (ref _userIconAvatar, value); }
        }

        public ObservableRangeCollection<CustomerPostsItemModel> PostsItems {
            get { return _postsItems; }
            set {
                _postsItems = value;
            }
        }

        public bool LoadingActVisible
        {
            get { return _loadingActVisible; }
            set { SetProperty (ref _loadingActVisible, value); }
        }

        public bool IsUserInfoBusy
        {
            get{ return _isUserInfoBusy;}
            set { SetProperty (ref _isUserInfoBusy, value); }
        }

        public Command LoadUserInfoCommand
        {
            // Enabled while no user-info request is pending; the callback clears the flag and
            // re-checks this.
            get { return loadUserInfoCommand ?? (loadUserInfoCommand = new Command(async () => await ExecuteLoadUserInfoCommand(), () => {
					return !_isUserInfoBusy;
				})); }
        }

        async Task ExecuteLoadUserInfoCommand()
        {
            LoadUserInfoCommand.ChangeCanExecute();
            LoadUserInfoAction();
        }

        private void LoadUserInfoAction()
        {
            // One user-info request at a time; the flag is cleared when the response arrives.
            if (this._isUserInfoBusy)
            {
                return;
            }
            _isUserInfoBusy = true;

            GetUserReqModel model = new GetUserReqModel();
            model.UserID = mvUserID;
            model.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(model, RequsetCallBack, ParserMode.Json);
        }

        string _postsFooterText;

        public string PostsFooterText
        {
            get {
                return _postsFooterText;
            }
            set { SetProperty (ref _postsFooterText, value);}
        }

        Command loadMorePosts;

        public Command LoadMorePosts {
            get { 
                // Load-more and refresh share IsBusy, so neither one can start while a posts
                // request is pending.
                return loadMorePosts ?? (loadMorePosts = new Command (async () => await ExecuteLoadMorePosts (), () => {
                    return !IsBusy;
                })); 
            }
        }

        /// <summary>
        /// Keeps the existing items and page index, so the request fetches PostsCurrentPageIndex
        /// exactly as the last reply left it.
        /// </summary>
        async Task ExecuteLoadMorePosts()
        {
            LoadMorePosts.ChangeCanExecute ();
            PostsFooterText = ThemeUtils.GetLabel("LabelLoadingData");
            LoadPostsAction ();
        }

        Command loadPostsCommand;

        public Command LoadPostsCommand {
            get { 
                return loadPostsCommand ?? (loadPostsCommand = new Command (async () => await ExecuteLoadPostsCommand(), () => {
                    return !IsBusy;
                })); 
            }
        }

        async Task ExecuteLoadPostsCommand()
        {
            // Refresh resets the list, page and scroll position before the request, so the reply
            // is appended to an empty list starting from page 1.
            PostsItems.Clear ();
            IsRefreshing = true;
            PostsCurrentPageIndex = 1;
            LoadPostsCommand.ChangeCanExecute ();

            PostsScrollPosition = 0;
            PostsFooterText = ThemeUtils.GetLabel("LabelLoadingData");
            LoadPostsAction ();
        }


        private void LoadPostsAction()
        {
            if (IsBusy){
                return;
            }
             IsBusy = true;

            CustomerPostsReqModel reqModel = new CustomerPostsReqModel ();
            // The posts are requested by the viewed user's ID, sent as LoginID.
            reqModel.LoginID = mvUserID;
            reqModel.IncludeComments = EnumExtensions.GetStringValue (ReqOrRespArgType.POST_INCLUDE_COMMENTS);
            reqModel.Page = PostsCurrentPageIndex;
            reqModel.Size = PerPageSize;
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest (reqModel, RequsetCallBack, ParserMode.Json);

        }

        bool _isDLikeBusy = false;

        public bool IsDLikeBusy {
            get { return _isDLikeBusy; }
            set {
                SetProperty (ref _isDLikeBusy, value);
            }
        }

        Command dLikeCommand;

        public Command DLikeCommand {
            get { 
                return dLikeCommand ?? (dLikeCommand = new Command (async () => await ExecuteDLikeCommand(), () => {
                    return !IsDLikeBusy;
                })); 
            }
        }

        async Task ExecuteDLikeCommand()
        {
            // With no selected post there is nothing to like, so the command does nothing.
            if (CurrentPostsItemModel == null) {
                return;
            }
            DLikeCommand.ChangeCanExecute ();
            DLikeAction ();
        }

        private void DLikeAction()
        {
            if (IsDLikeBusy) {
                return;
            }
             IsDLikeBusy = true;

            LikeOrFavoriteReqModel reqModel = new LikeOrFavoriteReqModel ();
            reqModel.LikeOrFavoriteName = EnumExtensions.GetStringValue (ReqOrRespArgType.POSTS_LIKE);
            reqModel.CommentID = CurrentPostsItemModel.CommentId;
            // Asks the server for the opposite of the current state; the local IsLike is flipped
            // only after a successful reply.
            reqModel.Switch = !CurrentPostsItemModel.IsLike;
            reqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest (reqModel, RequsetCallBack, ParserMode.Json);
        }
        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack (model);
            if (model is GetUserRespModel) {

                var result = model as GetUserRespModel;
                if (result.IsSuccess) {
                    UserNickName = result.NickName;
                    UserIconAvatar = result.Avatar;
                    // The loading indicator is hidden only on success, but the busy flag is
                    // cleared either way, so a failed load can be run again.
                    LoadingActVisible = false;
                }
                IsUserInfoBusy = false;
                LoadUserInfoCommand.ChangeCanExecute ();
            }
            if (model is CustomerPostsRespModel)
            {
                var result = (CustomerPostsRespModel) model;
                if (result.IsSuccess) 
                {
                    // Saved before appending, so the scroll position set below points at the first
                    // newly added row.
                    int originPostsItemsCount = PostsItems.Count;
                    var tempRows = result.CustomerPostsList;
                    // 判断是否有数据
                    if(tempRows != null && tempRows.Count>0){

                        // Remainders against the page size tell full pages from partial ones. With
                        // 27 items shown (page 1 plus 7 from page 2), tPostsItemLen is 7.
                        int tPostsItemLen = PostsItems.Count % PerPageSize;
                        int tempPostsRowsLen = tempRows.Count % PerPageSize;

                        // Full list and full reply: append all and move to the next page; for
                        // example 20 shown plus 20 returned gives 40, and the index goes from 2 to
                        // 3.
                        if (tPostsItemLen == 0 && tempPostsRowsLen == 0)
                        {
                            PostsItemsAddData (tempRows);
                            PostsCurrentPageIndex++;
                        }else if (tPostsItemLen == 0 && tempPostsRowsLen != 0)
                        {
                            PostsItemsAddData(tempRows);
                        }else if (tPostsItemLen != 0 && tPostsItemLen != tempPostsRowsLen)
                        {
                            tempRows.RemoveRange(0, Math.Min(tPostsItemLen, tempRows.Count));
                            PostsItemsAddData(tempRows);
                            if (tempPostsRowsLen == 0) { PostsCurrentPageIndex++; }
                        }
						// Scrolls to the index where the newly appended rows begin.
						PostsScrollPosition = originPostsItemsCount;

                    }else if(result != null && !string.IsNullOrEmpty(result.Message)){
                        DependencyService.Get<ICrossPlatformServices>().ToastAlert (result.Message);
                    }

                    IsBusy = false;
                    IsRefreshing = false;
                    // "No record" appears only when the very first page came back empty.
                    if (PostsCurrentPageIndex == 1 && PostsItems.Count == 0) {
                        PostsFooterText = ThemeUtils.GetLabel("LabelNoRecord");
                    }else{
                        PostsFooterText = GetFooterText (PostsItems.Count);
                    }
                    LoadPostsCommand.ChangeCanExecute ();
                    LoadMorePosts.ChangeCanExecute ();
                }
                else
                {
                    // On a failed posts reply only the flags are cleared, so both commands are
                    // enabled again; the list and page index are kept.
                    IsBusy = false;
                    IsRefreshing = false;
                    LoadPostsCommand.ChangeCanExecute ();
                    LoadMorePosts.ChangeCanExecute ();
                }
            }

            if (model is LikeOrFavoriteRespModel) {
                var result = (LikeOrFavoriteRespModel)model;
                if (result.IsSuccess) {
                    // The like count is taken from the server rather than adjusted locally.
                    CurrentPostsItemModel.LikeCount = result.LikeCount;
                    CurrentPostsItemModel.IsLike = !CurrentPostsItemModel.IsLike;
                }
                IsDLikeBusy = false;
                DLikeCommand.ChangeCanExecute ();
            }
        }


        /// <summary>
        /// Converts server post records into list items and adds them one at a time to the bound
        /// collection.
        /// </summary>
        void PostsItemsAddData(List<CustomerPostsModel> pPostsList)
        {
            CustomerPostsItemModel model = null;
            foreach (var item in pPostsList) {

                model = new CustomerPostsItemModel ();
                model.CommentId = item.Nid;
                model.CreateTimeLong = item.CreatedDate;
                // The raw timestamp is kept in CreateTimeLong, and this formatted copy is used for
                // display.
                model.PostsCreateDateTime = Utility.LongTimeFormat (item.CreatedDate, "yyyy-MM-dd HH:mm");
                model.PostsSummary = item.Summary;
                model.PicAttaches = item.Attaches;
                model.IsLike = Utility.IsBoolean (item.IsLike);
                model.LikeCount = item.DlikeCounts;
                model.CommentsCount = item.CommentsCount;
                model.Favorite = Utility.IsBoolean (item.Favorite);

                PostsItems.Add (model);
            }
        }

    }
}
