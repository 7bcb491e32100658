/*
 * Backs the page that confirms a stock order before it is sent. The order page fills in the side,
 * code, quantity, price, order type and auction flag, then calls UpdateReferenceAmountText to
 * derive the display texts. Confirm runs ConfirmCommand, which marks the model busy, shows a
 * loading popup and posts an EnterOrderReqModel. The response comes back through RequsetCallBack,
 * which removes the popup, reports the result and clears the busy state so confirm can run again.
 * IsBusy and IsEnable are the shared state that keeps one order in flight at a time.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;

using Xamarin.Forms;

using DraveRix.Common;
using DraveRix.Enums;
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Pages;
using DraveRix.Pages.Trade;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;

namespace DraveRix.ViewModels.Trade
{
    public class OrderConfirmViewModel : BaseViewModel
    {
        public OrderConfirmViewModel()
        {
            // The validity label starts as the day-order label, and nothing in this class changes
            // it afterwards.
            this.OrderValidityText = ThemeUtils.GetLabel("LabelDayOrder");
        }

        private string _accTypeText;
        public string AccTypeText
        {
            get { return _accTypeText; }
            set { SetProperty(ref _accTypeText, value); }
        }

        private string _stockCode;
        public string StockCode
        {
            get { return _stockCode; }
            set { SetProperty(ref _stockCode, value); }
        }

        private string _stockName;
        public string StockName
        {
            get { return _stockName; }
            set { SetProperty(ref _stockName, value); }
        }

        private string _marketText;
        public string MarketText
        {
            get { return _marketText; }
            set { SetProperty(ref _marketText, value); }
        }
			 
        private string _qty;
        public string Qty
        {
            get { return _qty; }
            // Each assignment also reformats QtyText through Utility.FormatQty, so Qty keeps the
            // raw value sent in the request while QtyText is what the page shows.
            set { SetProperty(ref _qty, value); QtyText = Utility.FormatQty (_qty); }
        }

        private string _qtyText;
        public string QtyText
        {
            get { return _qtyText; }
            set { SetProperty(ref _qtyText, value); }
        }

        private bool _isAuctionOrder;
        public bool IsAuctionOrder
        {
            get { return _isAuctionOrder; }
            set { SetProperty(ref _isAuctionOrder, value); }
        }

        private OrderType _orderTypeValue;
        public OrderType OrderTypeValue
        {
            get { return _orderTypeValue; }
            set { SetProperty(ref _orderTypeValue, value); }
        }

        private string _orderTypeValueText;
        public string OrderTypeValueText
        {
            get { return _orderTypeValueText; }
            set { SetProperty(ref _orderTypeValueText, value); }
        }

        private string _price;
        public string Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        private string _priceText;
        public string PriceText
        {
            get { return _priceText; }
            set { SetProperty(ref _priceText, value); }
        }

        private string _referenceAmountText;
        public string ReferenceAmountText
        {
            get { return _referenceAmountText; }
            set { SetProperty(ref _referenceAmountText, value); }
        }

        private bool _noticeLayoutIsVisible;
        public bool NoticeLayoutIsVisible
        {
            get { return _noticeLayoutIsVisible; }
            set { SetProperty(ref _noticeLayoutIsVisible, value); }
        }

        private string _orderValidityText;
        public string OrderValidityText
        {
            get { return _orderValidityText; }
            set { SetProperty(ref _orderValidityText, value); }
        }

        private Side _orderBuySell;
        public Side OrderBuySell
        {
            get { return _orderBuySell; }
            set { SetProperty(ref _orderBuySell, value); }
        }

        private bool isEnable = true;
        public bool IsEnable
        {
            get { return isEnable; }
            set { SetProperty(ref isEnable, value); }
        }

        Command mvConfirmCommand;
        public Command ConfirmCommand
        {
            get { 
                // Created once and cached. Its can-execute test reads IsBusy, and ChangeCanExecute
                // in the callback makes bound controls query it again after the order completes.
                return mvConfirmCommand ?? (mvConfirmCommand = new Command(async () => await ExecuteConfirmCommand(), 
                           () => { 
                    return !IsBusy; 
                }));
            }
        }


        async Task ExecuteConfirmCommand()
        {
            if (IsBusy)
            {
                // A second tap, including one while the popup push is awaited, returns here and
                // does not send a second order.
                return;
            }

            // IsBusy is set before the loading popup is pushed, and the popup is up before the
            // request goes out. DimissLoadingPopup in the callback is what removes it.
            IsBusy = true;
            // IsEnable is cleared alongside IsBusy, and both are restored together at the end of
            // the callback whatever the outcome.
            IsEnable = false;
            await CurrentPage.Navigation.PushPopupAsync(new OrderLoadingPopup());

            // EnterOrderAction returns as soon as the request is handed to the dispatcher, and the
            // result arrives later in RequsetCallBack.
            EnterOrderAction ();
        }

        private  void EnterOrderAction()
        {
            // Builds the order request from the bound properties and passes RequsetCallBack as the
            // response handler.
            EnterOrderReqModel reqModel = new EnterOrderReqModel ();

            reqModel.BS = OrderBuySell.GetStringValue ();
            reqModel.InstrumentID = StockCode;

            // A price is set only for a non-market, non-auction order. For example, a limit order
            // at 1.5 sends Price "1.5", while a market or auction order leaves the request's Price
            // at the model's default.
            if (OrderType.MARKET_ORDER != OrderTypeValue && !IsAuctionOrder)
            {
                reqModel.Price = Price;
            }

            reqModel.Qty = Qty;
            reqModel.OrderType = OrderTypeValue.GetStringValue ();
            reqModel.IsOddLot = "N";

            reqModel.ReqMode = AbsReqModel.RequstMode.Post;


            ServicesDispatcher.GetInstance ().SendRequest (reqModel, RequsetCallBack, ParserMode.Json);
        }

        protected override  async void RequsetCallBack(AbsRespModel model)
        {
            // The base handler runs first for every response. Only EnterOrderRespModel is handled
            // further here, and for any other type this override does nothing more.
            base.RequsetCallBack (model);

            if (model is EnterOrderRespModel)
            {
                // The loading popup is dismissed before any toast or navigation, on success and on
                // failure.
                DimissLoadingPopup ();


                EnterOrderRespModel enterOrderResp = model as EnterOrderRespModel;

                // Success needs both flags: IsSuccess on the response and OrderIsSuccess for the
                // order itself.
                if (enterOrderResp != null && enterOrderResp.IsSuccess && enterOrderResp.OrderIsSuccess)
                {

                    DependencyService.Get<ICrossPlatformServices> ().ToastAlert (ThemeUtils.GetLabel ("LabelOrdersHaveBeenSent"));

                    await CurrentPage.OnPageFinish (false);

                    // Sent once this page is off the stack, so the order page that closes itself
                    // on it is then the top page.
                    BaseMessageModel refreshMessage = new BaseMessageModel (RefreshMessageType.PLACE_ORDER_SUCCESS);
                    CurrentPage.Messenger.Send<BaseMessageModel> (refreshMessage);


                    // After the refresh message, the app switches to index 3 and page code
                    // "700001", passing "600002" as the originating page code in ArgumentInfo.
                    ArgumentInfo argInfo = new ArgumentInfo ();
                    argInfo.OrgPageCode = "600002";

                    App.GetInstance ().SwitchTo (3, false, "700001", argInfo);
                } 
                else
                {
                    // On failure a non-blank ErrorMessage is shown in preference to Message, so
                    // ErrorMessage "" with Message "Rejected" toasts "Rejected". The page stays
                    // open for a retry and is closed only when both texts are blank.
                    if (!string.IsNullOrWhiteSpace (enterOrderResp.ErrorMessage) || !string.IsNullOrWhiteSpace (enterOrderResp.Message))
                    {
                        string message = string.IsNullOrWhiteSpace (enterOrderResp.ErrorMessage) ? enterOrderResp.Message : enterOrderResp.ErrorMessage;
                        if (!string.IsNullOrWhiteSpace (message))
                        {
                            DependencyService.Get<ICrossPlatformServices> ().ToastAlert (message);
                        }
                    }
                    else
                    {
                        await CurrentPage.OnPageFinish ();
                    }
                }


                // Reached after every order response, success or failure, so the command becomes
                // usable again.
                IsBusy = false;
                IsEnable = true;
                ConfirmCommand.ChangeCanExecute ();
            }
        }

        /// <summary>
        /// Derives PriceText, ReferenceAmountText, NoticeLayoutIsVisible and OrderTypeValueText
        /// from the current inputs. It must be called again after Price, Qty, OrderTypeValue or
        /// IsAuctionOrder change, because their setters do not call it. The market-order test comes
        /// first, so a market order with IsAuctionOrder set shows the market-price label.
        /// </summary>
        public void UpdateReferenceAmountText()
        {
            if (OrderType.MARKET_ORDER == OrderTypeValue)
            {
                PriceText = ThemeUtils.GetLabel ("LabelMarketPrice");
                ReferenceAmountText = "--";
                NoticeLayoutIsVisible = false;
            }
            else if (IsAuctionOrder)
            {
                PriceText = ThemeUtils.GetLabel ("LabelAuctionOrder");
                ReferenceAmountText = "--";
                NoticeLayoutIsVisible = false;
            }
            else
            {
                PriceText = Utility.FormatPrice (Price);

                // Worked example: Price "1.5" and Qty "1000" give 1500, which is formatted as
                // "1,500.000" and prefixed with the market's currency label. Price "250" with the
                // same quantity gives 250000, which reaches the 200000 threshold and shows the
                // notice.
                double amount = Utility.ParseDouble (Price) * Utility.ParseInt (Qty);
                string formatAmount = Utility.FormatObject (amount, "###,###,##0.000");
                string currency = ThemeUtils.GetLabel (MarketID.CurrencyLabelID(RuntimeData.GetInstance().GetMarketID()));

                ReferenceAmountText = currency + " " + formatAmount;
                NoticeLayoutIsVisible = (amount >= 200000);
            }

            // Runs after all three branches, so the order-type label is refreshed whichever price
            // text was chosen.
            OrderTypeValueText = ThemeUtils.GetLabel (_orderTypeValue.GetLabelID ());
        }
    }
}
