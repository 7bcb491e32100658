/*
 * Loads instrument search results for a keyword page by page and appends them to a bindable list.
 * Both commands need a non-empty keyword and lead into LoadInstruments, which sets IsBusy and
 * sends a paged Get request. The reply goes to RequsetCallBack, which clears IsBusy and refreshes
 * both commands. The refresh command clears the list and restarts at page 1, while load-more
 * reuses CurrentPageIndex. CurrentPageIndex advances only when a reply fills a 20-item page, so a
 * partial page is requested again and its already-shown leading rows are dropped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Interface;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Runtime;
using DraveRix.Enums.String;
using DraveRix.ViewModels.Details;
using DraveRix.Utils;
using DraveRix.Extensions;

namespace DraveRix.ViewModels.Home
{
    public class MoreInstrumentViewModel : BaseViewModel
    {
        /// <summary>
        /// Sent as req.Size, and also the modulus the callback uses to decide whether the pages
        /// received so far were complete.
        /// </summary>
        private static int PerPageSize = 20;

        //当前请求的页索引
        private int CurrentPageIndex;

        /// <summary>
        /// 股票编号或股票名称等关键字
        /// </summary>
        private string _searchKeyWord;
        /// <summary>
        /// Only a setter is exposed; the commands and the request read the backing field directly.
        /// </summary>
        public string SearchKeyWord
        {
            set
            {
                SetProperty(ref _searchKeyWord, value);
            }
        }

        /// <summary>
        /// 设置ListView初始化显示的Item索引Index
        /// </summary>
        private int _scrollPosition;

        /// <summary>
        /// ListView的FooterText
        /// </summary>
        private string _footerText;

        /// <summary>
        /// Filled with Add and emptied with Clear rather than replaced, and the setter raises no
        /// notification, so the view depends on the collection's own change events.
        /// </summary>
        private ObservableRangeCollection<InstrumentItemModel> _instrumentItems = new ObservableRangeCollection<InstrumentItemModel>();

        public ObservableRangeCollection<InstrumentItemModel> InstrumentItems
        {
            get { return _instrumentItems; }
            set
            {
                _instrumentItems = value;
            }
        }

        /// <summary>
        /// Set to 0 on refresh, and after each reply with data to the item count before appending,
        /// which is the index of the first new row.
        /// </summary>
        public int ScrollPosition
        {
            get
            {
                return _scrollPosition;
            }

            set
            {
                SetProperty(ref _scrollPosition, value);
            }
        }

        public string FooterText
        {
            get
            {
                return _footerText;
            }

            set
            {
                SetProperty(ref _footerText, value);
            }
        }


        public MoreInstrumentViewModel()
        {
            // Paging is 1-based, so the first request asks for page 1.
            CurrentPageIndex = 1;
        }


        /// <summary>
        /// 加载更多数据区域的加载命令
        /// </summary>
        private Command loadMoreInstruments;
        public Command LoadMoreInstruments
        {
            get
            {
                // Created on first access; can-execute is false while IsBusy is set, and
                // RequsetCallBack calls ChangeCanExecute when a reply ends.
                return loadMoreInstruments ??
                       (loadMoreInstruments = new Command(async () => await ExecuteLoadMoreInstruments(), () =>
                       {
                           return !IsBusy;
                       }));
            }
        }


        /// <summary>
        /// 工具栏加载数据命令
        /// </summary>
        private Command loadInstrumentsCommand;
        public Command LoadInstrumentsCommand
        {
            get
            {
                return loadInstrumentsCommand ??
                       (loadInstrumentsCommand = new Command(async () => await ExecuteLoadInstrumentsCommand(), () =>
                       {
                           return !IsBusy;
                       }));
            }
        }



        private async Task ExecuteLoadMoreInstruments()
        {
            // Without a keyword only a toast is shown and no request is sent.
            if (String.IsNullOrEmpty(_searchKeyWord))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelKeywordsEmptyMsg"));
                return;
            }
            LoadMoreInstruments.ChangeCanExecute();

            FooterText = ThemeUtils.GetLabel("LabelLoadingData");
            // Requests CurrentPageIndex unchanged, so after a partial page the same page is
            // fetched again and the callback trims the rows already shown.
            LoadInstruments();
        }

        private async Task ExecuteLoadInstrumentsCommand()
        {
            if (String.IsNullOrEmpty(_searchKeyWord))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelKeywordsEmptyMsg"));
                return;
            }
            // A load is already running, so only the pull-to-refresh indicator is reset and the
            // running request keeps its results.
            if (IsBusy)
            {
                IsRefreshing = false;
                return;
            }
            // The list must be empty for the callback's modulus arithmetic to treat the reply as
            // page 1 from its first row.
            InstrumentItems.Clear();

            IsRefreshing = true;
            LoadInstrumentsCommand.ChangeCanExecute();

            FooterText = ThemeUtils.GetLabel("LabelLoadingData");
            ScrollPosition = 0;

            CurrentPageIndex = 1;
            LoadInstruments();
        }

        private void LoadInstruments()
        {
            // Stops overlapping requests; in this class IsBusy is cleared only in RequsetCallBack
            // after a SearchRespModel reply.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            SearchReqModel req = new SearchReqModel();
            req.Keywords = _searchKeyWord;
            req.Page = CurrentPageIndex;
            req.Size = PerPageSize;
            req.Realm = ReqOrRespArgType.SEARCH_INSTRUMENT.GetStringValue();
            req.ReqMode = DraveRix.Models.ReqModel.AbsReqModel.RequstMode.Get;
            // The reply is parsed as JSON and handed to RequsetCallBack.
            ServicesDispatcher.GetInstance().SendRequest(req, RequsetCallBack, DraveRix.Models.ParserMode.Json);
        }

        protected override void RequsetCallBack(DraveRix.Models.RespModel.AbsRespModel model)
        {
            // Replies of other types are ignored, and busy and refresh state stay as they are.
            if (model is SearchRespModel)
            {
                base.RequsetCallBack(model);
                SearchRespModel respModel = model as SearchRespModel;
                if (respModel.IsSuccess)
                {
                    if (respModel.InstrumentInfo != null && respModel.InstrumentInfo.InstrumentInfoList.Count > 0)
                    {
                        IsEmpty = false;
                        IsError = false;
                        // Count before appending; it becomes ScrollPosition so the view lands on
                        // the first new row.
                        int position = InstrumentItems.Count;

                        //公式包含了某些整数除法  
                        int currentDataSize = (InstrumentItems.Count % PerPageSize); //当前已经获取的数据个数%20  
                        int remainder = (respModel.InstrumentInfo.InstrumentInfoList.Count % PerPageSize);//最新请求的数据%20  
                        // Worked cases with 20 per page: 0 shown and 20 received adds all rows and
                        // moves to page 2. 20 shown and 7 received adds all but stays on page 2.
                        // 27 shown and page 2 returning 20 drops the first 7, adds 13 and moves to
                        // page 3. 27 shown and the same 7 received again matches no branch, so
                        // nothing is added.
                        if (currentDataSize == 0 && remainder == 0)
                        {
                            InstrumentItemsAddData(respModel.InstrumentInfo.InstrumentInfoList);
                            CurrentPageIndex++;
                        }
                        else if (currentDataSize == 0 && remainder != 0)
                        {
                            InstrumentItemsAddData(respModel.InstrumentInfo.InstrumentInfoList);
                        }
                        else if (currentDataSize != 0 && currentDataSize != remainder)
                        {
                            List<InstrumentDataModel> models = respModel.InstrumentInfo.InstrumentInfoList;
                            // RemoveRange changes the reply's own list, and Math.Min stops it from
                            // throwing when the reply is shorter than the rows already held.
                            models.RemoveRange(0, Math.Min(currentDataSize, models.Count)); //去掉已经有的重复数据  
                            InstrumentItemsAddData(models);
                            if (remainder == 0)  //说明这是该页的最后一个数据了  
                            {
                                CurrentPageIndex++;
                            }
                        }
                        ScrollPosition = position;
                    }else if (CurrentPageIndex == 1)
                    {
                        EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                        EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                        IsEmpty = true;
                        IsError = false;
                    }
                }else if(CurrentPageIndex == 1)
                {
                    // A failed reply on page 1 shows the server message, or the no-record label if
                    // there is none, and flags an error. Failures on later pages only update the
                    // footer.
                    if (respModel != null && !string.IsNullOrEmpty(respModel.Message))
                    {
                        EmptyNoticeText = respModel.Message;
                    }else
                    {
                        EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                    }
                    
                    EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");                    
                    IsEmpty = true;
                    IsError = true;
                }
                // The footer is derived from the total count after appending.
                FooterText = GetFooterText(InstrumentItems.Count);
                // Busy, refresh and command state are released after every SearchRespModel reply,
                // whether it succeeded or failed.
                IsBusy = false;

                IsRefreshing = false;
                LoadInstrumentsCommand.ChangeCanExecute();
                LoadMoreInstruments.ChangeCanExecute();

            }
        }

        private void InstrumentItemsAddData(List<InstrumentDataModel> pInstrumentInfoList)
        {
            InstrumentItemModel _instrumentItemModel = null;
            foreach (InstrumentDataModel instrumentDataModel in pInstrumentInfoList)
            {
                _instrumentItemModel = new InstrumentItemModel();
                _instrumentItemModel.MarketCode = instrumentDataModel.MarketID;
                // ProductType arrives as a string and is mapped to the enum through its string
                // values.
                _instrumentItemModel.Product = StringEnums.GetEnum<ProductType>(instrumentDataModel.ProductType);
                _instrumentItemModel.InstrumentCode = instrumentDataModel.InstrumentID;
                _instrumentItemModel.InstrumentName = instrumentDataModel.InstrumentName;
                // Favourite state is matched on the key InstrumentID, a colon, then MarketID,
                // against the runtime's favourite list.
                _instrumentItemModel.IsFavorite = Utility.CheckStrIsExistedInStrs(instrumentDataModel.InstrumentID + ":" + instrumentDataModel.MarketID, RuntimeData.GetInstance().GetFavoriteStocks());
                InstrumentItems.Add(_instrumentItemModel);
            }
        }
    }
}
