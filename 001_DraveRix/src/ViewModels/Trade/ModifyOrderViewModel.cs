/*
 * Holds the editable fields of an existing order and submits a modify request for it. Setting
 * StockCode immediately sends an instrument-info request and a quote request, whose responses fill
 * SpreadTableCode and LotSizeInt through the shared RequsetCallBack override. ConfirmCommand shows
 * a loading popup and then posts a ModifyOrderReqModel built from OrderGroupID, Price and Qty. The
 * ModifyOrderRespModel branch dismisses the popup, reports the outcome in a toast, closes the page
 * on success, and restores IsBusy and IsEnable. Only the modify response clears the busy state;
 * the two lookup responses never touch it.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Pages.Trade;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using Xamarin.Forms;
using DraveRix.Enums.String;

namespace DraveRix.ViewModels.Trade
{
    public class ModifyOrderViewModel : BaseViewModel
    {
        private string _accTypeText;
        public string AccTypeText
        {
            get { return _accTypeText; }
            set { SetProperty(ref _accTypeText, value); }
        }

        private string _marketText;
        public string MarketText
        {
            get { return _marketText; }
            set { SetProperty(ref _marketText, value); }
        }

        private string _stockCode;
        public string StockCode
        {
            get { return _stockCode; }
            // Every assignment fires both lookups, even when the value is unchanged, because the
            // calls are not conditioned on SetProperty's result. There is no busy guard here, so
            // with several responses in flight, whichever arrives last sets the field.
            set
            {
                SetProperty(ref _stockCode, value);

                LoadSpreadTableCode();
                LoadLotSizeAction();
            }
        }

        private string _stockName;
        public string StockName
        {
            get { return _stockName; }
            set { SetProperty(ref _stockName, value); }
        }

        private Enums.String.OrderType _orderTypeValue;
        /// <summary>
        /// 订单状态类型
        /// </summary>
        public Enums.String.OrderType OrderTypeValue
        {
            get { return _orderTypeValue; }
            // Market orders lock the price field, and every other order type allows it to be
            // edited. The display text is looked up from the enum's label ID on every set.
            set
            {
                SetProperty(ref _orderTypeValue, value);

                if (Enums.String.OrderType.MARKET_ORDER == _orderTypeValue)
                {
                    PriceIsAllowModify = false;
                }
                else
                {
                    PriceIsAllowModify = true;
                }

                OrderTypeValueText = ThemeUtils.GetLabel(_orderTypeValue.GetLabelID());
            }
        }

        private string _orderTypeValueText;
        /// <summary>
        /// 订单状态类型 文本
        /// </summary>
        public string OrderTypeValueText
        {
            get { return _orderTypeValueText; }
            set { SetProperty(ref _orderTypeValueText, value); }
        }

        private string _orderValidityText;
        /// <summary>
        /// 订单有效期类型
        /// </summary>
        public string OrderValidityText
        {
            get { return _orderValidityText; }
            set { SetProperty(ref _orderValidityText, value); }
        }

        private string _qty;
        public string Qty
        {
            get { return _qty; }
            set
            {
                SetProperty(ref _qty, value);
            }
        }

        private string _price;
        public string Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        //订单回报唯一标识符
        private string _orderID;
        public string OrderID
        {
            get { return _orderID; }
            set { SetProperty(ref _orderID, value); }
        }

        private string _orderGroupID;
        public string OrderGroupID
        {
            get { return _orderGroupID; }
            set { SetProperty(ref _orderGroupID, value); }
        }

        public ModifyOrderViewModel()
        {
            //Init
            OrderValidityText = ThemeUtils.GetLabel("LabelDayOrder"); //交易系统Default：Type缺省为当日有效

            // The account label is computed once here from the login state at construction. A
            // logged-in category mapping to RealAccount is labelled real, any other category
            // virtual, and a logged-out state shows "--".
            bool isLogin = LoginManager.GetInstance().IsLogin();
            if (isLogin)
            {
                //交易账号类型
                Enums.String.AccountCategory tradeAccCatEnum = Enums.String.StringEnums.
                                    GetEnum<Enums.String.AccountCategory>(LoginManager.GetInstance().TradingAccCategory);
                AccTypeText = (tradeAccCatEnum == Enums.String.AccountCategory.RealAccount) ? ThemeUtils.GetLabel("LabelRealAccount") : ThemeUtils.GetLabel("LabelVirtualAccount");
            }
            else
            {
                AccTypeText = "--";
            }
        }

        private bool _priceIsAllowModify;
        public bool PriceIsAllowModify
        {
            get { return _priceIsAllowModify; }
            set { SetProperty(ref _priceIsAllowModify, value); }
        }

        private bool _qtyIsAllowModify;
        public bool QtyIsAllowModify
        {
            get { return _qtyIsAllowModify; }
            set { SetProperty(ref _qtyIsAllowModify, value); }
        }

        /// <summary>
        /// Starts true. ExecuteConfirmCommand sets it false while a modify request is outstanding,
        /// and the modify response sets it back.
        /// </summary>
        private bool isEnable = true;
        /// <summary>
        /// 是否可操作
        /// </summary>
        public bool IsEnable
        {
            get { return isEnable; }
            set { SetProperty(ref isEnable, value); }
        }

        private string _refAmountValue;
        public string RefAmountValue
        {
            get { return _refAmountValue; }
            set
            {   
                SetProperty(ref _refAmountValue, value);
            }
        }

        /// <summary>
        /// SpreadTableCode
        /// </summary>
        private string _spreadTableCode;
        public string SpreadTableCode
        {
            get { return _spreadTableCode; }
            set { SetProperty(ref _spreadTableCode, value); }
        }

        /// <summary>
        /// 发送请求获取股票信息
        /// </summary>
        private void LoadSpreadTableCode()
        {
            // The instrument-info and quote requests share RequsetCallBack, and the response type
            // alone tells the callback which field to update.
            InstrumentInfoReqModel reqModel = new InstrumentInfoReqModel();
            reqModel.StockCode = StockCode;
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack);
        }

        /// <summary>
        /// 股票的手数
        /// </summary>
        private int _lotSizeInt;
        public int LotSizeInt
        {
            get { return _lotSizeInt; }
            set { SetProperty(ref _lotSizeInt, value); }
        }

        /// <summary>
        /// 发送请求获取报价信息
        /// </summary>
        private void LoadLotSizeAction()
        {            
            // Only LotSize is read from the quote response, and a failed quote leaves LotSizeInt
            // at its previous value.
            QuoteReqModel reqModel = new QuoteReqModel();
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.InstrumentID = StockCode;
            reqModel.Token = App.svInstance.GenerateWebServicesToken("");
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack);
        }

        Command mvConfirmCommand;
        /// <summary>
        /// Gets the confirm command.
        /// </summary>
        /// <value>The confirm command.</value>
        public Command ConfirmCommand
        {
            get
            {
                // The command is created once and its CanExecute reads IsBusy. ChangeCanExecute is
                // called only after the modify response, not when IsBusy is raised.
                return mvConfirmCommand ?? (mvConfirmCommand = new Command(async () => await ExecuteConfirmCommand(), () =>
                {
                    return !IsBusy;
                }));
            }
        }

        /// <summary>
        /// Executes the confirm command.
        /// </summary>
        private async Task ExecuteConfirmCommand()
        {
            if (IsBusy)
            {
                return;
            }

            // IsBusy is set before the popup push is awaited, so a tap during it returns above.
            // The popup is shown before the request is sent, and the response branch always
            // dismisses it, whether the modify succeeded or failed.
            IsBusy = true;
            IsEnable = false;
            await CurrentPage.Navigation.PushPopupAsync(new OrderLoadingPopup());

            ModifyOrderAction();            
        }

        /// <summary>
        /// Modify Order Action
        /// </summary>
        private void ModifyOrderAction()
        {
            ModifyOrderReqModel reqModel = new ModifyOrderReqModel();
            reqModel.ClientID = LoginManager.GetInstance().ClientID;
            reqModel.OrderGroupID = OrderGroupID;
            // Occurrences of the separator returned by Utility.CurNumberBreakSign are stripped
            // from the displayed price and quantity before sending. If that sign is a comma,
            // "12,000" goes out as "12000". Price and Qty must hold values before confirming,
            // since Replace is called on them directly.
            reqModel.NewPrice = Price.Replace(Utility.CurNumberBreakSign(), "");
            reqModel.NewQuantity = Qty.Replace(Utility.CurNumberBreakSign(), "");
            reqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack);
        }

        /// <summary>
        /// The method is async void so the modify branch can await closing the page; the two lookup
        /// branches await nothing.
        /// </summary>
        protected override async void RequsetCallBack(Models.RespModel.AbsRespModel model)
        {
            base.RequsetCallBack(model);

            if (model is Models.RespModel.InstrumentInfoRespModel)
            {
                Models.RespModel.InstrumentInfoRespModel respModel = model as Models.RespModel.InstrumentInfoRespModel;
                if (respModel != null && respModel.ResponseStatus == ResponseStatus.Success)
                {
                    SpreadTableCode = respModel.SpreadTableCode;
                }
            }
            else if (model is Models.RespModel.QuoteRespModel)
            {
                Models.RespModel.QuoteRespModel respModel = model as Models.RespModel.QuoteRespModel;
                if (respModel != null && respModel.ResponseStatus == ResponseStatus.Success)
                {
                    LotSizeInt = Utility.ParseInt(respModel.LotSize);
                }
            }
            else if (model is Models.RespModel.ModifyOrderRespModel)
            {
                // The loading popup is dismissed before the result is examined, so it closes on
                // both success and failure.
                DimissLoadingPopup();
                
                Models.RespModel.ModifyOrderRespModel lvModifyOrderResp = model as Models.RespModel.ModifyOrderRespModel;
                // Success requires both IsSuccess and OrderIsSuccess. In that case a toast is
                // shown and the page is awaited to finish before busy state is cleared.
                if (lvModifyOrderResp != null && lvModifyOrderResp.IsSuccess && lvModifyOrderResp.OrderIsSuccess)
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelInstructionHasBeenSent")); //指示已送出！
                    await CurrentPage.OnPageFinish();
                }
                else
                {
                    // On failure, ErrorMessage is preferred and Message is used when it is blank.
                    // If both are blank, no toast appears.
                    string name = string.IsNullOrWhiteSpace(lvModifyOrderResp.ErrorMessage) ? lvModifyOrderResp.Message : lvModifyOrderResp.ErrorMessage;
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        DependencyService.Get<ICrossPlatformServices>().ToastAlert(name);
                    }
                }

                // These resets run after the awaited page finish on success and immediately on
                // failure, re-enabling the confirm button.
                IsBusy = false;
                IsEnable = true;
                ConfirmCommand.ChangeCanExecute();
            }
        }
    }
}
