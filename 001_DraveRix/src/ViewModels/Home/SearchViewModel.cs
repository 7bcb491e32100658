/*
 * Runs one keyword search that returns both instruments and client accounts, and shows a short
 * preview of each in two bindable lists. SearchCommand checks the keyword. SearchAction then sets
 * IsBusy, clears both lists and sends a single page-1 request covering both realms.
 * RequsetCallBack fills the lists, sizes the instrument list view to its rows and sets the More/No
 * visibility flags before releasing IsBusy. The instrument preview is capped by InstrumentCount,
 * and the request size is the larger preview size, so one reply can serve both lists.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels.Details;

namespace DraveRix.ViewModels.Home
{
    public class SearchViewModel : BaseViewModel
    {
        /// <summary>
        /// Maximum instruments listed in the preview; it also feeds RequestSize.
        /// </summary>
        public int InstrumentCount
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Preview size for client accounts; together with InstrumentCount 3 it gives RequestSize
        /// 5.
        /// </summary>
        public int CustomerCount
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Set once in the constructor to the larger preview size, max(3, 5) = 5, so a single page
        /// of the reply can cover both lists.
        /// </summary>
        private int RequestSize;

        /// <summary>
        /// Auto-property bound from the view, and read only when the command runs.
        /// </summary>
        public string SearchKeyWord
        {
            get;set;
        }

        private bool _pullIsRefreshing;

        private bool _instrumentLayoutIsVisible;

        private double _instrumentListViewHeightRequest;

        private bool _moreInstrumentIsVisible;

        private bool _noInstrumentIsVisible;

        private bool _customerLayoutIsVisible;

        private bool _moreCustomerIsVisible;

        private bool _noCustomerIsVisible;

        /// <summary>
        /// Fixed at construction from the theme, then multiplied by the row count to size the
        /// instrument list view.
        /// </summary>
        public double InstruemtnRowHeight
        {
            get;
        }

        private ObservableRangeCollection<InstrumentItemModel> _instrumentItems = new ObservableRangeCollection<InstrumentItemModel>();

        private ObservableRangeCollection<CustomerItemModel> _customerItems = new ObservableRangeCollection<CustomerItemModel>();


        public SearchViewModel()
        {
            // Both result layouts stay hidden until the first reply arrives.
            PullIsRefreshing = false;
            InstrumentLayoutIsVisible = false;
            CustomerLayoutIsVisible = false;
            RequestSize = (InstrumentCount > CustomerCount) ? InstrumentCount : CustomerCount;
            InstruemtnRowHeight = ThemeUtils.ListRowHeightN();
        }

        public bool PullIsRefreshing
        {
            get
            {
                return _pullIsRefreshing;
            }

            set
            {
                SetProperty(ref _pullIsRefreshing, value);
            }
        }

        public bool InstrumentLayoutIsVisible
        {
            get
            {
                return _instrumentLayoutIsVisible;
            }
            set
            {
                SetProperty(ref _instrumentLayoutIsVisible, value);
            }
        }

        /// <summary>
        /// Cleared and refilled in place, and the setter raises no notification, unlike
        /// CustomerItems, which gets a new instance per reply.
        /// </summary>
        public ObservableRangeCollection<InstrumentItemModel> InstrumentItems
        {
            get { return _instrumentItems; }
            set
            {
                _instrumentItems = value;
            }
        }

        public double InstrumentListViewHeightRequest
        {
            get
            {
                return _instrumentListViewHeightRequest;
            }
            set
            {
                SetProperty(ref _instrumentListViewHeightRequest, value);
            }
        }

        public bool MoreInstrumentIsVisible
        {
            get
            {
                return _moreInstrumentIsVisible;
            }
            set
            {
                SetProperty(ref _moreInstrumentIsVisible, value);
            }
        }

        public bool NoInstrumentIsVisible
        {
            get
            {
                return _noInstrumentIsVisible;
            }
            set
            {
                SetProperty(ref _noInstrumentIsVisible, value);
            }
        }

        public bool CustomerLayoutIsVisible
        {
            get
            {
                return _customerLayoutIsVisible;
            }

            set
            {
                SetProperty(ref _customerLayoutIsVisible, value);
            }
        }

        public ObservableRangeCollection<CustomerItemModel> CustomerItems
        {
            get
            {
                return _customerItems;
            }

            // SetProperty notifies the view because the callback swaps in a new collection instead
            // of filling this one.
            set
            {
                SetProperty(ref _customerItems, value);
            }
        }

        public bool MoreCustomerIsVisible
        {
            get
            {
                return _moreCustomerIsVisible;
            }

            set
            {
                SetProperty(ref _moreCustomerIsVisible, value);
            }
        }

        public bool NoCustomerIsVisible
        {
            get
            {
                return _noCustomerIsVisible;
            }

            set
            {
                SetProperty(ref _noCustomerIsVisible, value);
            }
        }

        /// <summary>
        /// 工具栏搜索命令
        /// </summary>
        private Command searchCommand;
        public Command SearchCommand
        {
            get
            {
                // Built once on first access; it is disabled while IsBusy is true and re-evaluated
                // after each reply.
                return searchCommand ??
                       (searchCommand = new Command(async () => await ExecuteSearchCommand(), () =>
                       {
                           return !IsBusy;
                       }));
            }
        }


        private async Task ExecuteSearchCommand()
        {
            // Re-evaluates can-execute before any work; it is raised again when the reply is
            // handled.
            SearchCommand.ChangeCanExecute();
            if (String.IsNullOrEmpty(SearchKeyWord))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelKeywordsEmptyMsg"));
                // Stops the pull-to-refresh spinner, since no request will follow to end it.
                PullIsRefreshing = false;
            }
            else
            {
                SearchAction();
            }
        }

        private void SearchAction()
        {
            // A search already in flight takes precedence; this one is dropped without touching
            // the lists.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            PullIsRefreshing = true;

            // The lists are emptied before the request, so a failed reply leaves both empty rather
            // than showing the previous results.
            InstrumentItems.Clear();
            CustomerItems.Clear();


            SearchReqModel req = new SearchReqModel();
            req.Keywords = SearchKeyWord;
            req.Page = 1;
            req.Size = RequestSize;
            // Both realm names, joined by a comma, ask for instruments and client accounts in one
            // request.
            req.Realm = ReqOrRespArgType.SEARCH_INSTRUMENT.GetStringValue() + "," + ReqOrRespArgType.SEARCH_CLIENT_ACCOUNT.GetStringValue();
            req.ReqMode = DraveRix.Models.ReqModel.AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(req, RequsetCallBack, DraveRix.Models.ParserMode.Json);
        }

        protected override void RequsetCallBack(DraveRix.Models.RespModel.AbsRespModel model)
        {
            // Other reply types are ignored, which leaves IsBusy and the spinner unchanged.
            if (model is SearchRespModel)
            {
                base.RequsetCallBack(model);
                SearchRespModel respModel = (SearchRespModel)model;
                if (respModel!=null && respModel.IsSuccess)
                {
                    if (respModel.InstrumentInfo != null && respModel.InstrumentInfo.InstrumentInfoList != null && respModel.InstrumentInfo.InstrumentInfoList.Count > 0)
                    {
                        InstrumentItemModel _instrumentItemModel = null;
                        foreach (InstrumentDataModel instrumentDataModel in respModel.InstrumentInfo.InstrumentInfoList)
                        {
                            // Entries with an empty InstrumentID are skipped and do not count
                            // toward the limit; the loop stops once InstrumentCount rows are
                            // listed.
                            if (!string.IsNullOrEmpty(instrumentDataModel.InstrumentID)){
                                if (InstrumentItems.Count >= InstrumentCount)
                                {
                                    break;
                                }
                                _instrumentItemModel = new InstrumentItemModel();
                                _instrumentItemModel.MarketCode = instrumentDataModel.MarketID;
                                _instrumentItemModel.Product = StringEnums.GetEnum<ProductType>(instrumentDataModel.ProductType);
                                _instrumentItemModel.InstrumentCode = instrumentDataModel.InstrumentID;
                                _instrumentItemModel.InstrumentName = instrumentDataModel.InstrumentName;
                                _instrumentItemModel.IsFavorite = Utility.CheckStrIsExistedInStrs(instrumentDataModel.InstrumentID + ":" + instrumentDataModel.MarketID, RuntimeData.GetInstance().GetFavoriteStocks());
                                InstrumentItems.Add(_instrumentItemModel);
                            }
                        }
                        // Adds one extra unit per row; for example a row height of 50 with 3 rows
                        // requests 50 * 3 + 3 = 153.
                        InstrumentListViewHeightRequest = (InstruemtnRowHeight * InstrumentItems.Count) + InstrumentItems.Count;
                        // If every entry lacked an ID the list stays empty, so the no-instrument
                        // notice shows instead of More.
                        MoreInstrumentIsVisible = (InstrumentItems.Count > 0) ? true : false;
                        NoInstrumentIsVisible = (InstrumentItems.Count > 0) ? false : true;
                    }
                    else
                    {
                        // Collapses the list view to zero height when the reply holds no
                        // instruments.
                        InstrumentListViewHeightRequest = 0;
                        MoreInstrumentIsVisible = false;
                        NoInstrumentIsVisible = true;
                    }

                    if (respModel.ClientAccountInfo != null && respModel.ClientAccountInfo.ClientAccountInfoList != null && respModel.ClientAccountInfo.ClientAccountInfoList.Count > 0)
                    {
                        // Rows are built in a fresh collection that replaces CustomerItems
                        // afterwards, so the view receives one property change.
                        ObservableRangeCollection<CustomerItemModel> _customerItemsNew = new ObservableRangeCollection<CustomerItemModel>();
                        CustomerItemModel _customerItemModel = null;
                        foreach (ClientAccountDataModel clientAccountDataModel in respModel.ClientAccountInfo.ClientAccountInfoList)
                        {
                            if (CustomerItems.Count >= CustomerCount)
                            {
                                break;
                            }
                            _customerItemModel = new CustomerItemModel();
                            // Only the id, avatar and nickname of each account are mapped.
                            _customerItemModel.CustomerId = clientAccountDataModel.CustomerID;
                            _customerItemModel.CustomerAvatar = clientAccountDataModel.Avatar;
                            _customerItemModel.CustomerName = clientAccountDataModel.NickName;
                            _customerItemsNew.Add(_customerItemModel);
                        }
                        CustomerItems = _customerItemsNew;

                        MoreCustomerIsVisible = true;
                        NoCustomerIsVisible = false;
                    }
                    else
                    {
                        MoreCustomerIsVisible = false;
                        NoCustomerIsVisible = true;
                    }

                }
                // Layouts are shown and busy state released after every SearchRespModel reply. On
                // failure both lists stay empty and the More/No flags keep their earlier values.
                InstrumentLayoutIsVisible = true;
                CustomerLayoutIsVisible = true;
                PullIsRefreshing = false;
                IsBusy = false;
                // Re-enables the search command now that IsBusy is false.
                SearchCommand.ChangeCanExecute();
            }
        }
    }
}
