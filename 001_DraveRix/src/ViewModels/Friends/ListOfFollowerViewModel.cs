/*
 * Two view models back the follower and following lists of a given user. The follower list loads
 * pages of 20 by page number: a refresh clears the list and asks for page 1, and a load-more asks
 * for CurrentPageIndex. Its callback drops reply entries already shown and advances the page only
 * when the list reaches a whole number of pages. The following list has no paging; each load
 * clears the list and fetches everything in one request. Both send requests through the service
 * dispatcher and handle replies in RequsetCallBack, which also ends the busy and refreshing state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.ViewModels.Details;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Utils;
using DraveRix.Theme;
using DraveRix.Enums.String;
using DraveRix.Runtime;
using static DraveRix.Models.ReqModel.AbsReqModel;


namespace DraveRix.ViewModels.Friends
{
    public class ListOfFollowerViewModel : BaseViewModel
    {
        /// <summary>
        /// Page number the next follower request asks for. It starts at 1 and goes up only after a
        /// reply brings the list to a whole number of pages, so a short last page is requested
        /// again by the next load-more.
        /// </summary>
        public int CurrentPageIndex { get; set; }

        private ObservableRangeCollection<FollowerItemModel> _followersItems = new ObservableRangeCollection<FollowerItemModel>();
        /// <summary>
        /// User whose followers are listed; set once by the constructor and sent with every
        /// request.
        /// </summary>
        private string mvUserID;
        private string _footerText;

        public ListOfFollowerViewModel(string pUserID)
        {
            mvUserID = pUserID;
            CurrentPageIndex = 1;
        }

        public string FooterText
        {
            get { return this._footerText; }
            set
            {
                SetProperty(ref _footerText, value, "FooterText");
            }
        }

        public ObservableRangeCollection<FollowerItemModel> FollowersItems
        {
            get { return _followersItems; }
            set
            {
                this._followersItems = value;
                OnPropertyChanged("GetAll");
            }
        }

        private Command loadMoreFollowers;
        public Command LoadMoreFollowers
        {
            get { return loadMoreFollowers ?? (loadMoreFollowers = new Command(async () => await ExecuteLoadMoreFollowers(), () => { return !IsBusy; })); }
        }

        async Task ExecuteLoadMoreFollowers()
        {
            // Load-more is blocked while on page 1. CurrentPageIndex leaves 1 only after a reply
            // that was a multiple of 20 items, so a first page shorter than that never gets a
            // load-more.
            if (1 == CurrentPageIndex)
                return;

            if (LoginManager.GetInstance().IsLogin())
            {
                LoadMoreFollowers.ChangeCanExecute();
                FooterText = ThemeUtils.GetLabel(TagName.LABEL_LOADING_DATA);
                LoadFollowersAction();
            }
        }

        private Command loadFollowersCommand;
        public Command LoadFollowersCommand
        {
            get { return loadFollowersCommand ?? (loadFollowersCommand = new Command(async () => await ExecuteLoadFollowersCommand(), () => { return !IsBusy; })); }
        }

        async Task ExecuteLoadFollowersCommand()
        {
            // A refresh clears the list and restarts from page 1. The footer is blanked until the
            // response arrives. While a load is in flight the refresh waits for its reply, which
            // also ends the spinner.
            if (IsBusy) { IsRefreshing = true; return; }
            FollowersItems.Clear();
            LoadFollowersCommand.ChangeCanExecute();
            CurrentPageIndex = 1;
            IsRefreshing = true;
            FooterText = string.Empty;
            LoadFollowersAction();
        }

        private static int PerPageSize
        {
            get { return 20; }
        }

        private void LoadFollowersAction()
        {
            // One request at a time: IsBusy is set here and cleared only when a UserFansRespModel
            // reaches the callback.
            if (IsBusy) { return; }
            IsBusy = true;

            UserFansReqModel reqModel = new UserFansReqModel();
            reqModel.UserID = mvUserID;
            reqModel.Size = PerPageSize;
            reqModel.Page = CurrentPageIndex;
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.ReqMode = RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack));
        }

        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is UserFansRespModel)
            {
                UserFansRespModel userFansRespModel = model as UserFansRespModel;
                if (userFansRespModel.IsSuccess)
                {
                    var list = userFansRespModel.FansList;
                    if (list != null && list.Count > 0)
                    {
                        // Worked example: page 1 returns 20 items (mod 0, diuse 0), all are
                        // appended, and the page becomes 2. A load-more returning 7 (mod 0, diuse
                        // 7) is appended and the page stays 2. The next load-more asks for page 2
                        // again. If it now returns 20, mod is 7 and diuse is 0, so the 7 already
                        // shown are dropped, 13 are appended, and the page becomes 3. If it still
                        // returns 7, mod equals diuse and nothing is added.
                        int mod = this.FollowersItems.Count % PerPageSize;
                        int diuse = list.Count % PerPageSize;
                        if (mod == 0 && diuse == 0)
                        {
                            FollowersItemsAddData(list);
                            CurrentPageIndex++;
                        }
                        else if (mod == 0 && diuse != 0)
                        {
                            FollowersItemsAddData(list);
                        }
                        else if (mod != 0 && mod != diuse)
                        {
                            // Drops at most as many items as the server returned.
                            list.RemoveRange(0, Math.Min(mod, list.Count));
                            FollowersItemsAddData(list);
                            if (diuse == 0)
                            {
                                CurrentPageIndex++;
                            }
                        }
                    }
                    else
                    {
                        // Empty replies show the notice only on page 1; on later pages the list is
                        // left as it is.
                        if (CurrentPageIndex == 1)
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
                    // Failures other than InvalidSession show the server message, or the no-record
                    // label when there is none, but only on page 1.
                    if (userFansRespModel != null && userFansRespModel.ResponseStatus != ResponseStatus.InvalidSession)
                    {
                        if (CurrentPageIndex == 1)
                        {
                            if (!string.IsNullOrEmpty(userFansRespModel.Message))
                            {
                                this.EmptyNoticeText = userFansRespModel.Message;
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
                // Runs for every follower reply; with the lines below, it ends the loading state
                // so the command can run again.
                FooterText = GetFooterText(FollowersItems.Count);

                IsRefreshing = false;
                IsBusy = false;
                LoadFollowersCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Copies each fan entry into a list item, appending them in server order.
        /// </summary>
        private void FollowersItemsAddData(List<UserFanModel> pFansList)
        {
            FollowerItemModel model = null;
            foreach (UserFanModel item in pFansList)
            {
                model = new FollowerItemModel();
                model.UserID = item.UserID;
                model.UserAvatar = item.Avatar;
                model.NickName = item.NickName;
                model.UserDesc = item.Desc;
                FollowersItems.Add(model);
            }
        }
    }


    /// <summary>
    /// Following list for one user with no paging: every load replaces the whole list with the
    /// contents of a single reply.
    /// </summary>
    public class ListOfFollowingViewModel : BaseViewModel
    {
        private ObservableRangeCollection<FollowerItemModel> _followingItems = new ObservableRangeCollection<FollowerItemModel>();
        private string mvUserID;
        private string _footerText;

        public ListOfFollowingViewModel(string pUserID)
        {
            mvUserID = pUserID;
        }

        public string FooterText
        {
            get { return this._footerText; }
            set
            {
                SetProperty(ref _footerText, value, "FooterText");
            }
        }

        public ObservableRangeCollection<FollowerItemModel> FollowingItems
        {
            get { return _followingItems; }
            set
            {
                this._followingItems = value;
                OnPropertyChanged("GetAll");
            }
        }

        private Command loadFollowingCommand;
        public Command LoadFollowingCommand
        {
            get { return loadFollowingCommand ?? (loadFollowingCommand = new Command(async () => await ExecuteLoadFollowingCommand(), () => { return !IsBusy; })); }
        }

        async Task ExecuteLoadFollowingCommand()
        {
            // The list is emptied at once; the new items arrive only in the callback.
            FollowingItems.Clear();
            LoadFollowingCommand.ChangeCanExecute();
            IsRefreshing = true;
            FooterText = string.Empty;
            LoadFollowingAction();
        }

        private void LoadFollowingAction()
        {
            if (IsBusy) { return; }
            IsBusy = true;

            UserFollowsReqModel reqModel = new UserFollowsReqModel();
            reqModel.UserID = mvUserID;
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.ReqMode = RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack));
        }

        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is UserFollowsRespModel)
            {
                UserFollowsRespModel userFollowsRespModel = model as UserFollowsRespModel;
                if (userFollowsRespModel.IsSuccess)
                {
                    // On a successful reply with items, each entry is appended and the footer is
                    // set from the new count. A successful empty reply shows the no-record notice
                    // instead and leaves the footer as the refresh blanked it.
                    if (userFollowsRespModel.FollowsList != null && userFollowsRespModel.FollowsList.Count > 0)
                    {
                        FollowerItemModel itemModel = null;
                        foreach (UserFollowModel item in userFollowsRespModel.FollowsList)
                        {
                            itemModel = new FollowerItemModel();
                            itemModel.UserID = item.UserID;
                            itemModel.UserAvatar = item.Avatar;
                            itemModel.NickName = item.NickName;
                            itemModel.UserDesc = item.Desc;
                            FollowingItems.Add(itemModel);
                        }
                        FooterText = GetFooterText(FollowingItems.Count);
                    }
                    else
                    {
                        this.EmptyNoticeText = ThemeUtils.GetLabel(TagName.LABEL_NO_RECORD);
                        this.EmptyButtonText = ThemeUtils.GetLabel(TagName.LABEL_REFRESH);
                        this.IsEmpty = true;
                        this.IsError = false;
                    }
                }
                else
                {
                    // Failures other than InvalidSession show the server message, or the no-record
                    // label when there is none, with the error flag set.
                    if (userFollowsRespModel != null && userFollowsRespModel.ResponseStatus != ResponseStatus.InvalidSession)
                    {
                        if (!string.IsNullOrEmpty(userFollowsRespModel.Message))
                        {
                            this.EmptyNoticeText = userFollowsRespModel.Message;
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
                // Runs for every following reply, so the spinner stops and the command can run
                // again.
                IsRefreshing = false;
                IsBusy = false;
                LoadFollowingCommand.ChangeCanExecute();
            }
        }
    }
}
