/*
 * Holds the state of an order-entry screen for one stock and fills it from three server requests:
 * a quote, instrument info and portfolio holdings. Each request goes out through
 * ServicesDispatcher, and every response comes back into the single RequsetCallBack override,
 * which branches on the response type. The quote and portfolio requests are chained. A quote
 * response records the nominal price and then runs the portfolio command, whose response divides
 * the withdrawable balance by that price to suggest a buy quantity. Each request is guarded by a
 * busy flag that both gates its Command and stops a second request from going out before the first
 * is answered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Pages.Trade;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;
using DraveRix.Enums.String;

namespace DraveRix.ViewModels.Trade
{
    public class InputOrderViewModelNew : BaseViewModel
    {
        private bool _placeOrderIsEnabled;
        public bool PlaceOrderIsEnabled
        {
            get { return _placeOrderIsEnabled; }
            set { SetProperty(ref _placeOrderIsEnabled, value); }
        }

        private bool _isAuctionOrder;
        public bool IsAuctionOrder
        {
            get { return _isAuctionOrder; }
            set { SetProperty(ref _isAuctionOrder, value); }
        }

        /// <summary>
        /// Setting the side also repaints the order grid background. Buy and Sell each pick their
        /// own light theme color, and any other side value leaves the previous color in place.
        /// </summary>
        private DraveRix.Enums.String.Side _buySellSide;
        public DraveRix.Enums.String.Side BuySellSide
        {
            get { return _buySellSide; }
            set
            {
                SetProperty(ref _buySellSide, value);

                switch (BuySellSide)
                {
                    case Enums.String.Side.Buy:                        
                        BuySellGridBgColor = ThemeUtils.GetBuyLightBackgroundColor;
                        break;
                    case Enums.String.Side.Sell:                       
                        BuySellGridBgColor = ThemeUtils.GetSellLightBackgroundColor;
                        break;
                }
            }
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

        private string _accountTypeText;
        public string AccountTypeText
        {
            get { return _accountTypeText; }
            set { SetProperty(ref _accountTypeText, value); }
        }

        private Color _buySellGridBgColor;
        public Color BuySellGridBgColor
        {
            get { return _buySellGridBgColor; }
            set { SetProperty(ref _buySellGridBgColor, value); }
        }

        private string _bidPriceValue;
        public string BidPriceValue
        {
            get { return _bidPriceValue; }
            set { SetProperty(ref _bidPriceValue, value); }
        }

        private Color _bidTextColor;
        public Color BidTextColor
        {
            get { return _bidTextColor; }
            set { SetProperty(ref _bidTextColor, value); }
        }

        private Color _bidLayoutBgColor;
        public Color BidLayoutBgColor
        {
            get { return _bidLayoutBgColor; }
            set { SetProperty(ref _bidLayoutBgColor, value); }
        }

        private string _askPriceValue;
        public string AskPriceValue
        {
            get { return _askPriceValue; }
            set { SetProperty(ref _askPriceValue, value); }
        }

        private Color _askTextColor;
        public Color AskTextColor
        {
            get { return _askTextColor; }
            set { SetProperty(ref _askTextColor, value); }
        }

        private Color _askLayoutBgColor;
        public Color AskLayoutBgColor
        {
            get { return _askLayoutBgColor; }
            set { SetProperty(ref _askLayoutBgColor, value); }
        }

        private string _curSelectOrderTypeValue;
        public string CurSelectOrderTypeValue
        {
            get { return _curSelectOrderTypeValue; }
            set
            {
                SetProperty(ref _curSelectOrderTypeValue, value);
            }
        }

        private List<HorizontalSlideItem> _orderTypeItems;
        public List<HorizontalSlideItem> OrderTypeItems
        {
            get { return _orderTypeItems; }
            set
            {
                SetProperty(ref _orderTypeItems, value);
            }
        }

        private List<HorizontalSlideItem> _orderValidityItems;
        public List<HorizontalSlideItem> OrderValidityItems
        {
            get { return _orderValidityItems; }
            set
            {
                SetProperty(ref _orderValidityItems, value);
            }
        }

        private string _lotSizeValue;
        public string LotSizeValue
        {
            get { return _lotSizeValue; }
            set { SetProperty(ref _lotSizeValue, value); }
        }

        private string _refBuyQtyValue;
        public string RefBuyQtyValue
        {
            get { return _refBuyQtyValue; }
            set { SetProperty(ref _refBuyQtyValue, value); }
        }

        private string _maxSellQtyValue;
        public string MaxSellQtyValue
        {
            get { return _maxSellQtyValue; }
            set { SetProperty(ref _maxSellQtyValue, value); }
        }

        private string _availableFundsValue;
        public string AvailableFundsValue
        {
            get { return _availableFundsValue; }
            set { SetProperty(ref _availableFundsValue, value); }
        }

        private string _referenceAmountValue;
        public string ReferenceAmountValue
        {
            get { return _referenceAmountValue; }
            set { SetProperty(ref _referenceAmountValue, value); }
        }

        /// <summary>
        /// Nominal price parsed from the latest successful quote response. The portfolio branch of
        /// RequsetCallBack divides the balance by it, so no reference buy quantity is computed
        /// while it is still 0.
        /// </summary>
        private double _lastPriceNominal;
        public double LastPriceNominal
        {
            get { return _lastPriceNominal; }
            set { SetProperty(ref _lastPriceNominal, value); }
        }

        //Construct Method
        public InputOrderViewModelNew()
        {
            // Starts as a non-auction order with a placeholder "--" reference amount, and bid and
            // ask prices use the theme's buy and sell text colors on white backgrounds.
            IsAuctionOrder = false;
            ReferenceAmountValue = "--";

            //初始化bid ask price layout背景颜色
            BidLayoutBgColor = Color.White;
            AskLayoutBgColor = Color.White;

            //初始化bid ask price text颜色
            BidTextColor = ThemeUtils.GetBuyPriceTextColor;
            AskTextColor = ThemeUtils.GetSellPriceTextColor;
        }

        /// <summary>
        /// 更新交易账户类型
        /// </summary>
        public void UpdateTradeAccCategory()
        {
            // A logged-in user's TradingAccCategory string is mapped to the AccountCategory enum,
            // and any category other than RealAccount is labelled as a virtual account.
            if (LoginManager.GetInstance().IsLogin())
            {
                Enums.String.AccountCategory tradeAccCatEnum = Enums.String.StringEnums.
                                    GetEnum<Enums.String.AccountCategory>(LoginManager.GetInstance().TradingAccCategory);
                AccountTypeText = (tradeAccCatEnum == Enums.String.AccountCategory.RealAccount) ? ThemeUtils.GetLabel("LabelRealAccount") : ThemeUtils.GetLabel("LabelVirtualAccount");
            }
            else
            {
                AccountTypeText = "--";
            }
        }

        /// <summary>
        /// 填充价格类型和订单有效期Picker数据源
        /// </summary>
        public void UpadteOrderSelectorItems()
        {
            // Order types come from the shared RuntimeData list. When that list is empty, neither
            // OrderTypeItems nor the current selection is touched; otherwise the first entry
            // becomes the selected value.
            List<HorizontalSlideItem> orderTypeItems = RuntimeData.GetInstance().OrderTypeSlideItems;

            if (orderTypeItems.Count > 0)
            {
                OrderTypeItems = orderTypeItems;

                CurSelectOrderTypeValue = orderTypeItems[0].DisplayValue;
            }

            // The validity picker source is rebuilt on each call as a new single-entry list that
            // replaces any earlier one.
            List<HorizontalSlideItem> tmpValidityItems = new List<HorizontalSlideItem>();

            HorizontalSlideItem item = new HorizontalSlideItem()
            {
                DisplayText = ThemeUtils.GetLabel("LabelDayOrder"), //当日有效
                DisplayValue = "" //交易系统Default：Type缺省为当日有效
            };
            tmpValidityItems.Add(item);

            OrderValidityItems = tmpValidityItems;
        }

        /// <summary>
        /// Portfolios数据忙
        /// </summary>
        private bool _isPortfoliosBusy;
        public bool IsPortfoliosBusy
        {
            get { return _isPortfoliosBusy; }
            set { SetProperty(ref _isPortfoliosBusy, value); }
        }

        Command mvLoadPortfoliosCommand;
        /// <summary>
        /// Gets the load Portfolios command.
        /// </summary>
        /// <value>The load Portfolios command.</value>
        public Command LoadPortfoliosCommand
        {
            get
            {
                // The command is created lazily once. Its CanExecute reads IsPortfoliosBusy, so
                // the bound control only refreshes its enabled state when ChangeCanExecute is
                // called.
                return mvLoadPortfoliosCommand ?? (mvLoadPortfoliosCommand = new Command(async () => await ExecuteLoadPortfoliosCommand(), () =>
                {
                    return !IsPortfoliosBusy;
                }));
            }
        }

        /// <summary>
        /// Executes the load Portfolios command.
        /// </summary>
        private async Task ExecuteLoadPortfoliosCommand()
        {
            bool isLogin = LoginManager.GetInstance().IsLogin();
            // Portfolios are requested only for a logged-in client whose status is Active;
            // otherwise the displayed values are left unchanged.
            if (isLogin
                && LoginManager.GetInstance().ClientStatus == Enums.TradingAccStatus.Active)
            {
                // Values are reset to "--" before the request, so stale figures are not shown
                // while the answer is pending. A response with no matching holding or no balance
                // data leaves them at "--".
                MaxSellQtyValue = "--";
                RefBuyQtyValue = "--";
                AvailableFundsValue = "--";

                // This runs before LoadPortfoliosAction raises the busy flag, so the guard inside
                // that action is what actually blocks a duplicate request.
                LoadPortfoliosCommand.ChangeCanExecute();

                LoadPortfoliosAction();
            }
        }

        /// <summary>
        /// 发送请求获取Portfolios信息
        /// </summary>
        private void LoadPortfoliosAction()
        {
            // While a portfolio request is outstanding, further calls send nothing. The flag is
            // cleared only in the PortfoliosRespModel branch of RequsetCallBack.
            if (IsPortfoliosBusy)
            {
                return;
            }
            IsPortfoliosBusy = true;

            // The lookup is keyed by user, trading sub-account and current market. The stock code
            // is not sent; it is matched against the returned holdings instead.
            PortfoliosReqModel reqModel = new PortfoliosReqModel();
            reqModel.UserID = LoginManager.GetInstance().UserID;
            reqModel.SubID = LoginManager.GetInstance().TradingAccSubID;
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack);
        }

        /// <summary>
        /// Instrument信息数据忙
        /// </summary>
        private bool _isInstrumentBusy;
        public bool IsInstrumentBusy
        {
            get { return _isInstrumentBusy; }
            set { SetProperty(ref _isInstrumentBusy, value); }
        }

        private string _spreadTableCode;
        public string SpreadTableCode
        {
            get { return _spreadTableCode; }
            set { SetProperty(ref _spreadTableCode, value); }
        }

        Command mvLoadInstrumentCommand;
        /// <summary>
        /// Gets the load instrument command.
        /// </summary>
        /// <value>The load instrument command.</value>
        public Command LoadInstrumentCommand
        {
            get
            {
                return mvLoadInstrumentCommand ?? (mvLoadInstrumentCommand = new Command(async () => await ExecuteLoadInstrumentCommand(), () =>
                {
                    return !IsInstrumentBusy;
                }));
            }
        }

        /// <summary>
        /// Executes the load instrument command.
        /// </summary>
        private async Task ExecuteLoadInstrumentCommand()
        {

            // SpreadTableCode is cleared first, so a failed instrument response leaves it empty
            // rather than holding the previous stock's value.
            SpreadTableCode = string.Empty;
            LoadInstrumentCommand.ChangeCanExecute();

            LoadInstrumentAction();
        }

        /// <summary>
        /// 发送请求获取Instrument信息
        /// </summary>
        private void LoadInstrumentAction()
        {
            // This uses the same busy-guard pattern as the portfolio request. IsInstrumentBusy is
            // cleared when the instrument response arrives, whether or not it succeeded.
            if (IsInstrumentBusy)
            {
                return;
            }
            IsInstrumentBusy = true;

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

        Command mvLoadQuoteCommand;
        /// <summary>
        /// Gets the load quote command.
        /// </summary>
        /// <value>The load quote command.</value>
        public Command LoadQuoteCommand
        {
            get
            {
                // Unlike the other two commands, this one is gated by the IsBusy flag it shares
                // with the base view model rather than by a flag of its own.
                return mvLoadQuoteCommand ?? (mvLoadQuoteCommand = new Command(async () => await ExecuteLoadQuoteCommand(), () =>
                {
                    return !IsBusy;
                }));
            }
        }

        /// <summary>
        /// Executes the load quote command.
        /// </summary>
        private async Task ExecuteLoadQuoteCommand()
        {

            // Lot size is reset to 0 before requesting, so it reads zero until a successful quote
            // arrives.
            LotSizeInt = 0;            
            LoadQuoteCommand.ChangeCanExecute();

            LoadQuoteAction();
        }

        /// <summary>
        /// 发送请求获取报价信息
        /// </summary>
        private void LoadQuoteAction()
        {
            if (IsBusy)
            {
                return;
            }
            // IsBusy and IsRefreshing are both raised here and both lowered in the quote branch of
            // RequsetCallBack.
            IsBusy = true;
            IsRefreshing = true;

            QuoteReqModel reqModel = new QuoteReqModel();
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.InstrumentID = StockCode;
            // Besides the instrument and market, the request carries the current UI language and a
            // web-services token generated by the app instance.
            reqModel.Token = App.svInstance.GenerateWebServicesToken("");
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack);
        }

        protected override void RequsetCallBack(AbsRespModel model)
        {
            // The base handler runs first for every response. Each branch below then matches one
            // response type, and other types fall through untouched.
            base.RequsetCallBack(model);

            if (model is PortfoliosRespModel)
            {
                PortfoliosRespModel respModel = model as PortfoliosRespModel;

                // The sell limit comes from the holding whose InstrumentID equals StockCode.
                // SingleOrDefault returns null when nothing matches and throws if two holdings
                // share that ID.
                if (!string.IsNullOrEmpty(StockCode)
                    && respModel.InstrumentItems != null
                    && respModel.InstrumentItems.Count > 0)
                {
                    PortfolioInfoModel instrumentModel = respModel.InstrumentItems.SingleOrDefault(s => s.InstrumentID.Equals(StockCode));
                    if (instrumentModel != null)
                    {
                        MaxSellQtyValue = Utility.FormatQty(instrumentModel.Qty);
                    }
                }

                WPortfolioRespModel draverixPortfolioResp = respModel.DraverixPortfolioResp;
                if (draverixPortfolioResp != null)
                {
                    // The balance is parsed once for arithmetic and formatted separately for
                    // display.
                    double withdrawableBalanceValue = Utility.ParseDouble(draverixPortfolioResp.WithdrawableBalance);
                    AvailableFundsValue = Utility.FormatPrice(draverixPortfolioResp.WithdrawableBalance);

                    // double.Equals treats NaN as equal to NaN, so this check skips a NaN price
                    // that == would not catch, and the > 0 test avoids dividing by zero. Example:
                    // a balance of 10000 and a nominal price of 3.3 give 3030.30, which is floored
                    // to 3030.
                    if (!double.NaN.Equals(LastPriceNominal) && LastPriceNominal > 0)
                    {
                        double resultQty = Math.Floor(withdrawableBalanceValue / LastPriceNominal);
                        RefBuyQtyValue = Utility.FormatQty(resultQty);
                    }
                }

                // The flag is cleared whether or not holdings or balance were present, which
                // re-enables the command.
                IsPortfoliosBusy = false;
                LoadPortfoliosCommand.ChangeCanExecute();
            }
            else if (model is InstrumentInfoRespModel)
            {
                InstrumentInfoRespModel respModel = model as InstrumentInfoRespModel;
                
                // A failed instrument response leaves SpreadTableCode as
                // ExecuteLoadInstrumentCommand cleared it.
                if (respModel != null && respModel.ResponseStatus == ResponseStatus.Success)
                {
                    SpreadTableCode = respModel.SpreadTableCode;
                }

                IsInstrumentBusy = false;
                LoadInstrumentCommand.ChangeCanExecute();
            }
            else if (model is QuoteRespModel)
            {
                QuoteRespModel respModel = model as QuoteRespModel;

                if (respModel != null && respModel.ResponseStatus == ResponseStatus.Success)
                {
                    // On success the quote supplies the lot size, name, nominal price and best bid
                    // and ask. The lot size is kept both as an int for calculations and as
                    // formatted text for display.
                    LotSizeInt = Utility.ParseInt(respModel.LotSize);

                    // StockCode is replaced by the symbol as reformatted by
                    // Utility.FormatStockCode only when the two differ.
                    if (!StockCode.Equals(Utility.FormatStockCode(respModel.Symbol, 5)))
                    {
                        StockCode = Utility.FormatStockCode(respModel.Symbol, 5);
                    }
                    StockName = respModel.Desp;

                    LastPriceNominal = Utility.ParseDouble(respModel.Nominal);

                    BidPriceValue = Utility.FormatPrice(respModel.BidBestPrice);
                    AskPriceValue = Utility.FormatPrice(respModel.AskBestPrice);

                    LotSizeValue = Utility.FormatQty(respModel.LotSize);
                }

                // Busy state is cleared even when the quote failed, so the command can be run
                // again.
                IsRefreshing = false;
                IsBusy = false;
                LoadQuoteCommand.ChangeCanExecute();

                // Portfolios are loaded only after the quote is handled, so LastPriceNominal is
                // already current when the portfolio response computes RefBuyQtyValue. After a
                // failed quote, the previous nominal price is used.
                LoadPortfoliosCommand.Execute(null); //加载Portfolios
            }
        }
    }
}
