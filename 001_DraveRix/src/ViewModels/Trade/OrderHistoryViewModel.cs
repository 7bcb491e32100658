/*
 * Loads the user's orders, shows them filtered by an end-user status, and cancels the selected
 * order. A load clears both lists and sends an EnquiryOrderReqModel. In RequsetCallBack, each
 * returned order becomes an OrderHistoryItemModel kept in RespOptionItems, and
 * FilterOrdersByCurrentOrderStatus then copies the matching items into OptionItems, which the page
 * shows. Changing CurrentOrderStatus reruns that filter over the stored items without a new
 * request. Selecting an item enables the cancel and modify buttons from its flags, and a
 * successful cancel triggers a fresh load. Loading and cancelling have separate busy flags, IsBusy
 * and IsCancelBusy, so each guards only its own command.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

using DraveRix.Common;
using DraveRix.Interface;
using DraveRix.Enums;
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels.Details;

namespace DraveRix.ViewModels.Trade
{
    public class OrderHistoryViewModel : BaseViewModel
    {
        public OrderHistoryViewModel()
        {
            TitleText = ThemeUtils.GetLabel ("TitleOrderHistory");
            HeaderBgColor = ThemeUtils.HeaderViewColor ();

            // Assigning through the setter rather than the field disables both buttons from the
            // start.
            CurrentSelectedModel = null;

            // The setter stores the status and its label. RespOptionItems is already created by
            // its field initializer and is still empty here, so no filtering runs yet.
            CurrentOrderStatus = EndUserStatus.Pending;
        }

        public string _titleText;
        public string TitleText
        {
            get { return _titleText; }
            set { SetProperty(ref _titleText , value); }
        }

        public Color _headerBgColor;
        public Color HeaderBgColor
        {
            get { return _headerBgColor; }
            set { SetProperty(ref _headerBgColor, value); }
        }

        private EndUserStatus _currentOrderStatus;
        public EndUserStatus CurrentOrderStatus
        { 
            get { return _currentOrderStatus; }
            set { 
                SetProperty (ref _currentOrderStatus, value);
                // The label follows every new status value.
                CurrentOrderStatusText = ThemeUtils.GetLabel (_currentOrderStatus.GetLabelID ());
            
                //不为空时响应
                if (RespOptionItems.Count > 0)
                {
                    FilterOrdersByCurrentOrderStatus ();  
                }
            }
        }

        private OrderHistoryItemModel _currentSelectedModel;
        public OrderHistoryItemModel CurrentSelectedModel
        {
            get { return _currentSelectedModel; }
            set { 
                SetProperty(ref _currentSelectedModel, value);

                // With no selection both buttons are disabled. Otherwise they mirror the item's
                // IsCancelable and IsModifiable, so the cancel button is enabled only for an item
                // whose flag allows it.
                if (CurrentSelectedModel == null)
                {
                    CancelBtnIsEnable = false;
                    ModifyBtnIsEnable = false;

                    return;
                }

                CancelBtnIsEnable = CurrentSelectedModel.IsCancelable;
                ModifyBtnIsEnable = CurrentSelectedModel.IsModifiable;
            }
        }

        public string _currentOrderStatusText;
        public string CurrentOrderStatusText
        { 
            get { return _currentOrderStatusText; }
            set { SetProperty (ref _currentOrderStatusText, value); }
        }

        private bool _cancelBtnIsEnable;
        public bool CancelBtnIsEnable
        {
            get { return _cancelBtnIsEnable; }
            set { SetProperty(ref _cancelBtnIsEnable, value); }
        }

        private bool _modifyBtnIsEnable;
        public bool ModifyBtnIsEnable
        {
            get { return _modifyBtnIsEnable; }
            set {SetProperty(ref _modifyBtnIsEnable, value); }
        }


        private string _footerText;
        public string FooterText
        {
            get { return _footerText; }
            set { SetProperty(ref _footerText, value); }
        }

        /// <summary>
        /// Holds every order from the last successful enquiry, in response order. It is the source
        /// that FilterOrdersByCurrentOrderStatus reads.
        /// </summary>
        private ObservableRangeCollection<OrderHistoryItemModel> _respOptionItems = new ObservableRangeCollection<OrderHistoryItemModel>();

        public ObservableRangeCollection<OrderHistoryItemModel> RespOptionItems
        {
            get { 
                return _respOptionItems;
            }
            set {
                _respOptionItems = value;
            }
        }

        /// <summary>
        /// The subset of RespOptionItems matching CurrentOrderStatus. It is cleared and refilled in
        /// place rather than replaced.
        /// </summary>
        private ObservableRangeCollection<OrderHistoryItemModel> _optionItems = new ObservableRangeCollection<OrderHistoryItemModel>();

        public ObservableRangeCollection<OrderHistoryItemModel> OptionItems
        {
            get { 
                return _optionItems;
            }
            set {
                _optionItems = value;
            }
        }


        Command loadOrderHistorysCommand;
        public Command LoadOrderHistorysCommand
        {
            get { 
                return loadOrderHistorysCommand ?? (loadOrderHistorysCommand = new Command(async () => await ExecuteLoadOrderHistorysCommand(), 
                           () => { 
                    return !IsBusy; 
                }));
            }
        }

        async Task ExecuteLoadOrderHistorysCommand()
        {
            if (IsBusy)
            {
                return;
            }

            // IsBusy blocks a second load until the enquiry response arrives. IsRefreshing is
            // cleared together with it in the callback.
            IsBusy = true;
            IsRefreshing = true;

            // Both lists and the selection are cleared before the request, so rows and button
            // states from the previous load are gone while it runs. Clearing the selection also
            // disables both buttons.
            RespOptionItems.Clear ();
            OptionItems.Clear ();
            CurrentSelectedModel = null;
            // Re-evaluates the !IsBusy predicate now that IsBusy is true, which disables the
            // command for bound controls.
            LoadOrderHistorysCommand.ChangeCanExecute ();

            // The loading text stays until the callback sets the footer from the filtered count.
            FooterText = ThemeUtils.GetLabel ("LabelLoadingData");

            LoadOrderHistorys ();
        }

        private void LoadOrderHistorys()
        {
            EnquiryOrderReqModel reqModel = new EnquiryOrderReqModel ();
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;

            ServicesDispatcher.GetInstance ().SendRequest (reqModel, RequsetCallBack,ParserMode.Json);
        }

        private bool _isCancelBusy;
        public bool IsCancelBusy
        {
            get { return _isCancelBusy; }
            set { SetProperty(ref _isCancelBusy, value); }
        }

        Command cancelOrderCommand;
        public Command CancelOrderCommand
        {
            get { 
                return cancelOrderCommand ?? (cancelOrderCommand = new Command(async () => await ExecuteCancelOrderCommand(), 
                           () => { 
                    return !IsCancelBusy; 
                }));
            }
        }

        async Task ExecuteCancelOrderCommand()
        {
            if (IsCancelBusy)
            {
                return;
            }

            // Set before the request is built, and cleared in the cancel branch of RequsetCallBack
            // after any response.
            IsCancelBusy = true;

            CancelOrder ();
        }

        private void CancelOrder()
        {
            // Cancels by the selected item's OrderGroupID, not its OrderID, together with the
            // logged-in client's ID. This relies on CurrentSelectedModel being set, which the
            // cancel button's enabled state follows.
            CancelOrderReqModel reqModel = new CancelOrderReqModel ();
            reqModel.ClientID = LoginManager.GetInstance().ClientID;
            reqModel.OrderGroupID = CurrentSelectedModel.OrderGroupID;

            reqModel.ReqMode = AbsReqModel.RequstMode.Post;

            ServicesDispatcher.GetInstance ().SendRequest (reqModel, RequsetCallBack,ParserMode.Json);
        }

        protected override  void RequsetCallBack(AbsRespModel model)
        {
            // One handler serves both requests. The response type decides which branch runs, and
            // the base handler runs first for either.
            base.RequsetCallBack (model);



            if (model is EnquiryOrderRespModel)
            {
                EnquiryOrderRespModel enquiryOrderResp = model as EnquiryOrderRespModel;

                // There are three outcomes. Success with orders fills the lists. Success with no
                // orders shows the no-record state with IsError false. Any other status except
                // InvalidSession shows the error state, using the server message when present. For
                // InvalidSession neither state is set, but the footer and busy flags below are
                // still reset.
                if (enquiryOrderResp != null && enquiryOrderResp.ResponseStatus == ResponseStatus.Success)
                {
                    if (enquiryOrderResp.OrderInfoList != null && enquiryOrderResp.OrderInfoList.Count > 0)
                    {
                        OrderHistoryItemModel item = null;

                        foreach (OrderInfoModel orderInfoModel in enquiryOrderResp.OrderInfoList)
                        {
                            item = new OrderHistoryItemModel ();
                            item.IsSelected = false;
                            item.OrderGroupID = orderInfoModel.OrderGroupID;
                            item.OrderID = orderInfoModel.OrderID;

                            bool isCancelable = Utility.IsBoolean (orderInfoModel.IsCancelable);
                            bool isModifiable = Utility.IsBoolean (orderInfoModel.IsModifiable);
                            item.IsCancelable = isCancelable;
                            item.IsModifiable = isModifiable;
                            // The circle marker shows when the order can be cancelled or modified,
                            // matching the buttons the item enables once selected.
                            if (isCancelable || isModifiable)
                            {
                                item.CircleIsVisible = true;
                            }
                            else
                            {
                                item.CircleIsVisible = false;
                            }

                            item.InstrumentID = orderInfoModel.InstrumentID;

                            Language lang = ThemeUtils.GetCurrentLanguage ();
                            // English and Vietnamese use the instrument's short name, and every
                            // other language uses the Chinese short name.
                            item.InstrumentName = (Language.en_US == lang || Language.vi_VN == lang) ? orderInfoModel.InstrumentShortName : orderInfoModel.InstrumentChineseShortName;

                            item.BuySellSide = StringEnums.GetEnum<Side> (orderInfoModel.BS);

                            item.Qty = Utility.FormatQty (orderInfoModel.Qty);
                            item.Price = Utility.FormatPrice (orderInfoModel.Price);

                            //Fee为： GROSS AMOUNT和NET AMOUNT的差的绝对值
                            if (!string.IsNullOrEmpty (orderInfoModel.NetAmt) && !string.IsNullOrEmpty (orderInfoModel.GrossAmt))
                            {
                                // Worked example: NetAmt "10050" and GrossAmt "10000" give 50,
                                // shown as "50.00". A net of 9950 against the same gross gives
                                // -50, and the absolute value again shows "50.00". If either
                                // amount is empty the fee is "-".
                                double fee = Utility.ParseDouble (orderInfoModel.NetAmt) - Utility.ParseDouble (orderInfoModel.GrossAmt);

                                item.Fee = Utility.FormatObject (System.Math.Abs (fee), "###,###,##0.00");
                            }
                            else
                            {
                                item.Fee = "-";
                            }

                            item.Gross = Utility.FormatObject (orderInfoModel.GrossAmt,"###,###,##0.00");

                            item.FilledQty = Utility.FormatQty (orderInfoModel.FilledQty);

                            OrderStatus orderStatus = StringEnums.GetEnum<OrderStatus> (orderInfoModel.Status);
                            item.OrderStatusValue = orderStatus;

                            item.OrderStatusText = ThemeUtils.GetLabel (orderStatus.GetLabelID ());

                            item.CurMarketID = Enums.Model.MarketID.ValueOf(orderInfoModel.MarketID);
                            item.CurOrderType = StringEnums.GetEnum<Enums.String.OrderType> (orderInfoModel.OrderType);

                            RespOptionItems.Add (item);
                        }


                        // Filtering runs once after the whole list is built, so OptionItems
                        // reflects whatever status was chosen before the load.
                        FilterOrdersByCurrentOrderStatus ();
                        IsEmpty = false;

                    }
                    else
                    {
                        EmptyNoticeText = ThemeUtils.GetLabel ("LabelNoRecord");
                        EmptyButtonText = ThemeUtils.GetLabel ("LabelRefresh");
                        IsEmpty = true;
                        IsError = false;
                    }

                }
                else if (enquiryOrderResp != null && model.ResponseStatus != ResponseStatus.InvalidSession)
                {
                    if (!string.IsNullOrEmpty (enquiryOrderResp.Message))
                    {
                        EmptyNoticeText = model.Message;
                    } 
                    else {
                        EmptyNoticeText = ThemeUtils.GetLabel ("LabelNoRecord");
                    }

                    EmptyButtonText = ThemeUtils.GetLabel ("LabelRefresh");
                    IsEmpty = true;
                    IsError = true;
                }

                // The footer and busy flags are reset after every enquiry response whatever its
                // status, which re-enables the load command.
                FooterText = GetFooterText (OptionItems.Count);
                IsBusy = false;
                IsRefreshing = false;
                LoadOrderHistorysCommand.ChangeCanExecute ();

            }

            if (model is CancelOrderRespModel)
            {

                CancelOrderRespModel cancelOrderResp = model as CancelOrderRespModel;
                if (cancelOrderResp != null && cancelOrderResp.IsSuccess && cancelOrderResp.OrderIsSuccess)
                {
                    DependencyService.Get < ICrossPlatformServices > ().ToastAlert(ThemeUtils.GetLabel("LabelCancelOrderSuccess"));
                    // On success the list is reloaded through the load command, which also clears
                    // the selection. If a load is already running, its IsBusy guard makes this
                    // call return without sending a second request.
                    LoadOrderHistorysCommand.Execute (null);

                } 

                // Reset after every cancel response, including failures, which show no toast here.
                IsCancelBusy = false;
                CancelOrderCommand.ChangeCanExecute ();
            }
        }

        private void FilterOrdersByCurrentOrderStatus()
        {
            // Rebuilds OptionItems from RespOptionItems in response order. Any selection is
            // cleared first, so an item that is filtered out cannot stay selected with its buttons
            // enabled.
            OptionItems.Clear ();

            if (CurrentSelectedModel != null )
            {
                // The item's own IsSelected flag is cleared before the reference is dropped, and
                // the null assignment disables both buttons.
                CurrentSelectedModel.IsSelected = false;
                CurrentSelectedModel = null;
            }

            switch (_currentOrderStatus)
            {
            case EndUserStatus.All:
                foreach (OrderHistoryItemModel model in RespOptionItems)
                {
                    OptionItems.Add (model);
                }

                break;
            default:
                foreach (OrderHistoryItemModel model in RespOptionItems)
                {
                    // For any status other than All, OrderStatusManager decides whether each
                    // item's OrderStatus belongs to the chosen end-user status.
                    if (OrderStatusManager.IsEndUserStatusByOrderStatus (_currentOrderStatus, model.OrderStatusValue))
                    {
                        OptionItems.Add (model);
                    }
                }
                break;
            }
              
            // The footer is derived from the filtered count, not from the full list.
            FooterText = GetFooterText (OptionItems.Count);
        }
    }
}
