/*
 * Pages through a client account search of 20 rows per page and appends the results to
 * CustomerItems for an endless-scroll list. Both commands call LoadCustomers, which sends
 * CurrentPageIndex and the keyword last set through SearchKeyWord, guarded by the shared IsBusy
 * flag. RequsetCallBack appends the rows, decides whether to advance the page, sets ScrollPosition
 * and clears the flag. A page that came back short is requested again on the next load, and the
 * callback skips the rows already held from it. An empty or failed first page switches the view to
 * its empty state.
 */
using System.Threading.Tasks;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.RespModel;
using DraveRix.Models.ReqModel;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Runtime;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;
using System.Collections.Generic;
using System;
using DraveRix.Common;

namespace DraveRix.ViewModels.Home
{
    /// <summary>
    /// 更多客户列表
    /// </summary>
    public class MoreCustomerViewModel : BaseViewModel
    {
        /// <summary>
        /// 1-based page sent with the next request. It advances only once a full page of
        /// PerPageSize rows has been taken in.
        /// </summary>
        private int CurrentPageIndex;
        /// <summary>
        /// Sent as the page size, and also used as the modulus that tells full pages from short
        /// ones.
        /// </summary>
        private static int PerPageSize = 20;

        private string _searchKeyWord;

        /// <summary>
        /// Write-only. The next LoadCustomers call reads the stored keyword, so set it before
        /// starting a load.
        /// </summary>
        public string SearchKeyWord
        {
            set { SetProperty(ref _searchKeyWord, value); }
        }

        public MoreCustomerViewModel()
		{
		    CurrentPageIndex = 1;
        }

        private ObservableRangeCollection<CustomerItemModel> _customerItems =
            new ObservableRangeCollection<CustomerItemModel>();

        /// <summary>
        /// 客户数据项
        /// </summary>
	    public ObservableRangeCollection<CustomerItemModel> CustomerItems
        {
	        get { return _customerItems; }
	        set { _customerItems = value; }
	    }

	    private int _scrollPosition;

        /// <summary>
        /// 滚动控件自动定位到指定Item的下标（当前页面加载前的最后一个元素）
        /// </summary>
	    public int ScrollPosition
        {
	        get { return _scrollPosition; }
	        set { SetProperty(ref _scrollPosition, value); }
	    }

	    private string _footerText;

	    /// <summary>
		/// 滑动加载控件文字描述
		/// </summary>
		public string FooterText
        {
            get { return _footerText; }
            set { SetProperty(ref _footerText, value); }
        }

        private Command loadMoreCustomers;

        /// <summary>
        /// 滑动加载更多
        /// </summary>
        public Command LoadMoreCustomers
        {
            get
            {
                return loadMoreCustomers ?? (loadMoreCustomers = new Command(async () => await ExecuteLoadMoreCustomers(),
                           () =>
                           {
                               return !IsBusy;
                           }));
            }
        }

        /// <summary>
        /// There is no end-of-list check: each load-more requests CurrentPageIndex again, and the
        /// callback discards rows of a short page that are already shown.
        /// </summary>
        async Task ExecuteLoadMoreCustomers()
        {
            LoadMoreCustomers.ChangeCanExecute();
            FooterText = ThemeUtils.GetLabel("LabelLoadingData");
            LoadCustomers();
        }

        private Command loadCustomersCommand;

        /// <summary>
        /// 加载推荐客户列表
        /// </summary>
        public Command LoadCustomersCommand
        {
            get
            {
                return loadCustomersCommand ?? (loadCustomersCommand = new Command(async () => await ExecuteLoadCustomersCommand(),
                           () =>
                           {
                               return !IsBusy;
                           }));
            }
        }

        /// <summary>
        /// Full reload. If busy, only the refresh indicator stops; otherwise it clears the items,
        /// resets the scroll position and page to their starting values, and requests the first
        /// page.
        /// </summary>
        async Task ExecuteLoadCustomersCommand()
        {
            if (IsBusy)
            {
                IsRefreshing = false;
                return;
            }
            CustomerItems.Clear();
            IsRefreshing = true;
            LoadCustomersCommand.ChangeCanExecute();
            FooterText = ThemeUtils.GetLabel("LabelLoadingData");
            ScrollPosition = 0;
            CurrentPageIndex = 1;
            LoadCustomers();
        }


        /// <summary>
        /// 发送客户列表请求
        /// </summary>
        private void LoadCustomers()
        {
            // IsBusy is cleared only when a SearchRespModel arrives, so a call made while a search
            // is pending is dropped.
            if(IsBusy)
                return;
            IsBusy = true;
            SearchReqModel searchReqModel = new SearchReqModel();
            searchReqModel.Keywords = _searchKeyWord;
            searchReqModel.Page = CurrentPageIndex;
            searchReqModel.Size = PerPageSize;
            searchReqModel.Realm = ReqOrRespArgType.SEARCH_CLIENT_ACCOUNT.GetStringValue();
            searchReqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(searchReqModel, RequsetCallBack, ParserMode.Json);
        }

        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            // 客户账户搜索
            if (model is SearchRespModel)
            {
                SearchRespModel searchRespModel = model as SearchRespModel;
                if (searchRespModel.IsSuccess)
                {
                    if (searchRespModel.ClientAccountInfo != null && searchRespModel.ClientAccountInfo.ClientAccountInfoList.Count > 0)
                    {
                        // Item count before this response, which becomes the first index of any
                        // new rows. For example, it is 20 when the second page starts.
                        int currentPosition = CustomerItems.Count;
                        // odd counts the rows held from a short last page, and diff counts this
                        // response's rows beyond whole pages. For example, holding 20 and
                        // receiving 20 gives 0 and 0, while holding 27 and receiving 20 gives 7
                        // and 0.
                        int odd = CustomerItems.Count % PerPageSize;
                        int diff = searchRespModel.ClientAccountInfo.ClientAccountInfoList.Count % PerPageSize;
                        if (odd == 0 && diff == 0)
                        {
                            // The held rows end on a page boundary and the response is full, so
                            // all rows are appended and paging moves to the next page.
                            CustomerItemsAddData(searchRespModel.ClientAccountInfo.ClientAccountInfoList);
                            CurrentPageIndex++;
                        }
                        else if (odd == 0 && diff != 0)
                        {
                            // A short page after full ones is appended, but the page number stays,
                            // so the next load asks for the same page again. For example, 20 held
                            // plus 7 received gives 27, still on page 2.
                            CustomerItemsAddData(searchRespModel.ClientAccountInfo.ClientAccountInfoList);
                        }
                        else if (odd != 0 && odd != diff)
                        {
                            // The same page came back while part of it is already held. The first
                            // odd rows are dropped, the rest appended, and the page advances only
                            // if it is now full: for example, 27 held and 20 received removes 7,
                            // appends 13 to reach 40 and moves to page 3. When odd equals diff, no
                            // branch runs and nothing is added.
                            List<ClientAccountDataModel> pClientAccountInfoList = searchRespModel.ClientAccountInfo.ClientAccountInfoList;
                            // Math.Min keeps the removal within the response list when it has
                            // fewer rows than the held remainder; for example, 7 held and 3
                            // received removes all 3 and adds nothing.
                            pClientAccountInfoList.RemoveRange(0, Math.Min(odd, pClientAccountInfoList.Count));
                            CustomerItemsAddData(pClientAccountInfoList);
                            if (diff == 0)
                            {
                                CurrentPageIndex++;
                            }
                        }
                        // Set even when no rows were added.
                        ScrollPosition = currentPosition;
                    }
                    else
                    {
                        // An empty result switches to the empty state only on the first page; on
                        // later pages the list stays as it is.
                        if (CurrentPageIndex == 1)
                        {
                            EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                            EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                            IsEmpty = true;
                            IsError = false;
                        }
                    }
                }
                else
                {
                    // A failure on the first page shows the server's message when there is one,
                    // otherwise the no-record label, and is flagged as an error.
                    if (CurrentPageIndex == 1)
                    {
                        if (searchRespModel != null && !String.IsNullOrEmpty(searchRespModel.Message))
                        {
                            EmptyNoticeText = searchRespModel.Message;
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

                // Runs for every search response, successful or not, so both commands become
                // usable again.
                FooterText = GetFooterText(CustomerItems.Count);
                IsBusy = false;
                IsRefreshing = false;
                LoadCustomersCommand.ChangeCanExecute();
                LoadMoreCustomers.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Maps each client account to a list item with its ID, avatar and nickname, appended in
        /// the order of the response.
        /// </summary>
        private void CustomerItemsAddData(List<ClientAccountDataModel> pClientAccountInfoList)
        {
            CustomerItemModel itemModel = null;
            foreach (ClientAccountDataModel clientAccountDataModel in pClientAccountInfoList)
            {
                itemModel = new CustomerItemModel();
                itemModel.CustomerId = clientAccountDataModel.CustomerID;
                itemModel.CustomerAvatar = clientAccountDataModel.Avatar;
                itemModel.CustomerName = clientAccountDataModel.NickName;

                CustomerItems.Add(itemModel);
            }
        }
    }
}
