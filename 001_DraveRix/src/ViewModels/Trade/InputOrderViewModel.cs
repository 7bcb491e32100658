/*
 * Backs an order-entry screen for one stock. It holds bindable quote, account, favorite and
 * selector values, and fills them from three service requests. Each request follows the same path:
 * a lazily built Command checks a busy flag, its Execute method resets the affected fields, and an
 * Action method sets the flag and sends a request model through ServicesDispatcher with
 * RequsetCallBack as the callback. RequsetCallBack sorts responses by runtime type, writes the
 * results into the properties and clears the matching busy flag. Every quote response starts a
 * portfolio load, because the reference buy quantity divides available funds by the last price
 * that a quote supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using DraveRix.Models;
using DraveRix.Models.RespModel;
using DraveRix.Models.ReqModel;
using DraveRix.Common;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Interface;
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.ViewModels.Details;
using DraveRix.Utils;

namespace DraveRix.ViewModels.Trade
{
    /// <summary>
    /// View model whose bindable properties all go through the base SetProperty. Quote, instrument
    /// and portfolio data arrive asynchronously in RequsetCallBack, while labels, colours and
    /// images are pulled from ThemeUtils by the Refresh methods.
    /// </summary>
    public class InputOrderViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised with null event arguments after a successful quote has added its stock code to
        /// RuntimeData's stock records, so subscribers can reload their wheel data.
        /// </summary>
        public event EventHandler UpdateWheelDatasEvent;

        #region quoteInfoRegion
        private string _stockCode;
        public string StockCode
        {
            set { SetProperty(ref _stockCode, value); }
            get { return _stockCode; }
        }

        private ImageSource _marketImageSource;
        public ImageSource MarketImageSource
        {
            set { SetProperty(ref _marketImageSource, value); }
            get { return _marketImageSource; }
        }

        private string _stockName;
        public string StockName
        {
            set { SetProperty(ref _stockName, value); }
            get { return _stockName; }
        }

        private ImageSource _arrowImageSource;
        public ImageSource ArrowImageSource
        {
            set { SetProperty(ref _arrowImageSource, value); }
            get { return _arrowImageSource; }
        }

        private Color _riseFallColor;
        public Color RiseFallColor
        {
            set { SetProperty(ref _riseFallColor, value); }
            get { return _riseFallColor; }
        }

        /// <summary>
        /// Numeric last price parsed from the quote. RequsetCallBack divides available funds by it
        /// to get the reference buy quantity, and a value of 0 (set by ClearPageDataValue) or NaN
        /// skips that step.
        /// </summary>
        private double _lastPriceNominal;
        public double LastPriceNominal
        {
            set { SetProperty(ref _lastPriceNominal, value); }
            get { return _lastPriceNominal; }
        }

        private string _lastPriceNominalValue;
        public string LastPriceNominalValue
        {
            set { SetProperty(ref _lastPriceNominalValue, value); }
            get { return _lastPriceNominalValue; }
        }

        private string _changePrice;
        public string ChangePrice
        {
            set { SetProperty(ref _changePrice, value); }
            get { return _changePrice; }
        }

        private string _changePctPrice;
        public string ChangePctPrice
        {
            set { SetProperty(ref _changePctPrice, value); }
            get { return _changePctPrice; }
        }

        /// <summary>
        /// Stays false until a successful quote fills the price fields, and is set false again by
        /// ClearPageDataValue.
        /// </summary>
        private bool _priceInfoGridIsVisible;
        public bool PriceInfoGridIsVisible
        {
            set { SetProperty(ref _priceInfoGridIsVisible, value); }
            get { return _priceInfoGridIsVisible; }
        }

        private string _buyPriceValue;
        public string BuyPriceValue
        {
            set { SetProperty(ref _buyPriceValue, value); }
            get { return _buyPriceValue; }
        }

        private string _sellPriceValue;
        public string SellPriceValue
        {
            set { SetProperty(ref _sellPriceValue, value); }
            get { return _sellPriceValue; }
        }

        private string _lotSizeValue;
        public string LotSizeValue
        {
            set { SetProperty(ref _lotSizeValue, value); }
            get { return _lotSizeValue; }
        }

        private string _refBuyQtyValue;
        public string RefBuyQtyValue
        {
            set { SetProperty(ref _refBuyQtyValue, value); }
            get { return _refBuyQtyValue; }
        }

        private string _maxSellQtyValue;
        public string MaxSellQtyValue
        {
            set { SetProperty(ref _maxSellQtyValue, value); }
            get { return _maxSellQtyValue; }
        }

        private string _availableFundsValue;
        public string AvailableFundsValue
        {
            set { SetProperty(ref _availableFundsValue, value); }
            get { return _availableFundsValue; }
        }

        /// <summary>
        /// Within this class only ClearPageDataValue assigns this, always to "--".
        /// </summary>
        private string _referenceAmountValue;
        public string ReferenceAmountValue
        {
            set { SetProperty(ref _referenceAmountValue, value); }
            get { return _referenceAmountValue; }
        }


        /// <summary>
        /// True from the moment a portfolio request is sent until its response reaches
        /// RequsetCallBack. While it is set, LoadPortfoliosAction returns at once, so only one
        /// portfolio request is outstanding.
        /// </summary>
        private bool _isPortfoliosBusy;
        public bool IsPortfoliosBusy
        {
            set { SetProperty(ref _isPortfoliosBusy, value); }
            get { return _isPortfoliosBusy; }
        }

        Command mvLoadPortfoliosCommand;
        public Command LoadPortfoliosCommand
        {
            get
            {
                // Built on first read and reused afterwards; its CanExecute reports false while a
                // portfolio request is outstanding.
                return mvLoadPortfoliosCommand ??
                       (mvLoadPortfoliosCommand = new Command(
                               async () => await ExecuteLoadPortfoliosCommand(),
                               () =>
                               {
                                   return !IsPortfoliosBusy;
                               }));
            }
        }

        /// <summary>
        /// Puts the placeholder "--" into the three values that the portfolio response fills, so a
        /// value the response does not cover shows "--" rather than a number from an earlier stock.
        /// RequsetCallBack calls this after every quote response.
        /// </summary>
        async Task ExecuteLoadPortfoliosCommand()
        {
            // Portfolio data is only requested for a logged-in client whose status is
            // Enums.TradingAccStatus.Active. Otherwise the fund and quantity fields keep whatever they showed
            // before.
            if (LoginManager.GetInstance().IsLogin() && (LoginManager.GetInstance().ClientStatus == Enums.TradingAccStatus.Active))
            {
                MaxSellQtyValue = "--";
                RefBuyQtyValue = "--";
                AvailableFundsValue = "--";

                // CanExecute is re-queried here, before LoadPortfoliosAction sets the busy flag.
                // RequsetCallBack re-queries it again after clearing the flag.
                LoadPortfoliosCommand.ChangeCanExecute();
                LoadPortfoliosAction();
            }
        }

        /// <summary>
        /// Marks the portfolio load busy and asks for the holdings of the logged-in user's trading
        /// sub-account in the current market. The reply comes back to RequsetCallBack as a
        /// PortfoliosRespModel.
        /// </summary>
        private void LoadPortfoliosAction()
        {
            if (IsPortfoliosBusy)
            {
                return;
            }

            IsPortfoliosBusy = true;

            PortfoliosReqModel reqModel = new PortfoliosReqModel();
            reqModel.UserID = LoginManager.GetInstance().UserID;
            reqModel.SubID = LoginManager.GetInstance().TradingAccSubID;
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            reqModel.ReqMode = Models.ReqModel.AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }

        /// <summary>
        /// True while an instrument-info request is outstanding; cleared in RequsetCallBack
        /// whatever the response held.
        /// </summary>
        private bool _isInstrumentBusy;
        public bool IsInstrumentBusy
        {
            set { SetProperty(ref _isInstrumentBusy, value); }
            get { return _isInstrumentBusy; }
        }

        /// <summary>
        /// Spread table code from the instrument-info response. It is emptied when a load starts
        /// and when the page is cleared, so an empty value means no successful response for the
        /// current stock yet.
        /// </summary>
        private string _spreadTableCode;
        public string SpreadTableCode
        {
            set { SetProperty(ref _spreadTableCode, value); }
            get { return _spreadTableCode; }
        }

        Command mvLoadInstrumentCommand;
        public Command LoadInstrumentCommand
        {
            get
            {
                return mvLoadInstrumentCommand ??
                       (mvLoadInstrumentCommand = new Command(
                               async () => await ExecuteLoadInstrumentCommand(),
                               () =>
                               {
                                   return !IsInstrumentBusy;
                               }));
            }
        }

        /// <summary>
        /// Clears the old spread table code before asking again, so a failed response leaves it
        /// empty rather than holding the previous stock's code.
        /// </summary>
        async Task ExecuteLoadInstrumentCommand()
        {
            SpreadTableCode = string.Empty;

            LoadInstrumentCommand.ChangeCanExecute();
            LoadInstrumentAction();
        }

        /// <summary>
        /// Sends an instrument-info GET for the current StockCode in the current market. It returns
        /// without sending if an earlier request has not been answered yet.
        /// </summary>
        private void LoadInstrumentAction()
        {
            if (IsInstrumentBusy)
            {
                return;
            }

            IsInstrumentBusy = true;

            InstrumentInfoReqModel reqModel = new InstrumentInfoReqModel();
            reqModel.StockCode = StockCode;
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            reqModel.ReqMode = Models.ReqModel.AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }

        /// <summary>
        /// Lot size from the last successful quote, parsed with Utility.ParseInt; it is 0 until
        /// then and after a reload starts.
        /// </summary>
        private int _lotSizeInt;
        public int LotSizeInt
        {
            set { SetProperty(ref _lotSizeInt, value); }
            get { return _lotSizeInt; }
        }

        Command mvLoadQuoteCommand;
        public Command LoadQuoteCommand
        {
            get
            {
                // Uses the shared IsBusy flag of the base view model rather than a dedicated one,
                // so anything else that sets IsBusy also blocks quote loads.
                return mvLoadQuoteCommand ??
                       (mvLoadQuoteCommand = new Command(
                               async () => await ExecuteLoadQuoteCommand(),
                               () =>
                               {
                                   return !IsBusy;
                               }));
            }
        }

        /// <summary>
        /// Resets the lot size so a failed quote does not leave the previous stock's value in
        /// place.
        /// </summary>
        async Task ExecuteLoadQuoteCommand()
        {
            LotSizeInt = 0;

            LoadQuoteCommand.ChangeCanExecute();
            LoadQuoteAction();
        }

        /// <summary>
        /// Sets both IsBusy and IsRefreshing; RequsetCallBack clears both after any QuoteRespModel.
        /// StockCode is sent as the instrument ID, together with the current language and a token
        /// from App.svInstance.GenerateWebServicesToken.
        /// </summary>
        private void LoadQuoteAction()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            IsRefreshing = true;

            QuoteReqModel reqModel = new QuoteReqModel();
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.InstrumentID = StockCode;
            reqModel.Token = App.svInstance.GenerateWebServicesToken("");
            reqModel.ReqMode = Models.ReqModel.AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }
        #endregion

        #region accountInfoRegion

        private string _accountTypeText;
        public string AccountTypeText
        {
            set { SetProperty(ref _accountTypeText, value); }
            get { return _accountTypeText; }
        }

        private string _buyPriceLabel;
        public string BuyPriceLabel
        {
            set { SetProperty(ref _buyPriceLabel, value); }
            get { return _buyPriceLabel; }
        }

        private string _sellPriceLabel;
        public string SellPriceLabel
        {
            set { SetProperty(ref _sellPriceLabel, value); }
            get { return _sellPriceLabel; }
        }

        private Color _buyTextColor;
        public Color BuyTextColor
        {
            set { SetProperty(ref _buyTextColor, value); }
            get { return _buyTextColor; }
        }

        private string _buyPriceBtnImageFile;
        public string BuyPriceBtnImageFile
        {
            set { SetProperty(ref _buyPriceBtnImageFile, value); }
            get { return _buyPriceBtnImageFile; }
        }

        private string _buyPriceBtnDrawableSelector;
        public string BuyPriceBtnDrawableSelector
        {
            set { SetProperty(ref _buyPriceBtnDrawableSelector, value); }
            get { return _buyPriceBtnDrawableSelector; }
        }

        private Color _sellTextColor;
        public Color SellTextColor
        {
            set { SetProperty(ref _sellTextColor, value); }
            get { return _sellTextColor; }
        }

        private string _sellPriceBtnImageFile;
        public string SellPriceBtnImageFile
        {
            set { SetProperty(ref _sellPriceBtnImageFile, value); }
            get { return _sellPriceBtnImageFile; }
        }

        private string _sellPriceBtnDrawableSelector;
        public string SellPriceBtnDrawableSelector
        {
            set { SetProperty(ref _sellPriceBtnDrawableSelector, value); }
            get { return _sellPriceBtnDrawableSelector; }
        }

        private string _lotSizeLabel;
        public string LotSizeLabel
        {
            set { SetProperty(ref _lotSizeLabel, value); }
            get { return _lotSizeLabel; }
        }

        private string _refBuyQtyLabel;
        public string RefBuyQtyLabel
        {
            set { SetProperty(ref _refBuyQtyLabel, value); }
            get { return _refBuyQtyLabel; }
        }

        private string _maxSellQtyLabel;
        public string MaxSellQtyLabel
        {
            set { SetProperty(ref _maxSellQtyLabel, value); }
            get { return _maxSellQtyLabel; }
        }

        private string _orderTypeLabel;
        public string OrderTypeLabel
        {
            set { SetProperty(ref _orderTypeLabel, value); }
            get { return _orderTypeLabel; }
        }

        private string _orderValidityLabel;
        public string OrderValidityLabel
        {
            set { SetProperty(ref _orderValidityLabel, value); }
            get { return _orderValidityLabel; }
        }

        private string _positionsLabel;
        public string PositionsLabel
        {
            set { SetProperty(ref _positionsLabel, value); }
            get { return _positionsLabel; }
        }

        private string _historyLabel;
        public string HistoryLabel
        {
            set { SetProperty(ref _historyLabel, value); }
            get { return _historyLabel; }
        }

        private string _availableFundsLabel;
        public string AvailableFundsLabel
        {
            set { SetProperty(ref _availableFundsLabel, value); }
            get { return _availableFundsLabel; }
        }

        private string _referenceAmountLabel;
        public string ReferenceAmountLabel
        {
            set { SetProperty(ref _referenceAmountLabel, value); }
            get { return _referenceAmountLabel; }
        }

        private string _buyBtnLabel;
        public string BuyBtnLabel
        {
            set { SetProperty(ref _buyBtnLabel, value); }
            get { return _buyBtnLabel; }
        }

        private string _sellBtnLabel;
        public string SellBtnLabel
        {
            set { SetProperty(ref _sellBtnLabel, value); }
            get { return _sellBtnLabel; }
        }

        private string _buyBtnImageFile;
        public string BuyBtnImageFile
        {
            set { SetProperty(ref _buyBtnImageFile, value); }
            get { return _buyBtnImageFile; }
        }

        private string _buyBtnDrawableSelector;
        public string BuyBtnDrawableSelector
        {
            set { SetProperty(ref _buyBtnDrawableSelector, value); }
            get { return _buyBtnDrawableSelector; }
        }

        private string _sellBtnImageFile;
        public string SellBtnImageFile
        {
            set { SetProperty(ref _sellBtnImageFile, value); }
            get { return _sellBtnImageFile; }
        }

        private string _sellBtnDrawableSelector;
        public string SellBtnDrawableSelector
        {
            set { SetProperty(ref _sellBtnDrawableSelector, value); }
            get { return _sellBtnDrawableSelector; }
        }

        private string _powerAndTypeText;
        public string PowerAndTypeText
        {
            set { SetProperty(ref _powerAndTypeText, value); }
            get { return _powerAndTypeText; }
        }


        /// <summary>
        /// Re-reads every localised label from ThemeUtils, including the title and the account
        /// type. The notice text built here has no time suffix; a successful quote rebuilds it with
        /// the quote time appended.
        /// </summary>
        public void RefreshPageLabelText()
        {
            this.Title = ThemeUtils.GetLabel("TitleVTrade");

            UpdateTradeAccCategory();

            BuyPriceLabel = ThemeUtils.GetLabel("LabelBuyPrice");
            SellPriceLabel = ThemeUtils.GetLabel("LabelSellPrice");
            LotSizeLabel = ThemeUtils.GetLabel("LabelPerLotSize");
            RefBuyQtyLabel = ThemeUtils.GetLabel("LabelRefBuyQty");
            MaxSellQtyLabel = ThemeUtils.GetLabel("LabelMaxSellQty");

            OrderTypeLabel = ThemeUtils.GetLabel("LabelOrderType");
            OrderValidityLabel = ThemeUtils.GetLabel("LabelOrderValidity");
            PositionsLabel = ThemeUtils.GetLabel("LabelPositions");
            HistoryLabel = ThemeUtils.GetLabel("LabelHistoryOrders");
            AvailableFundsLabel = ThemeUtils.GetLabel("LabelAvailableFunds");
            // This is the only label that gets a trailing colon added in code.
            ReferenceAmountLabel = ThemeUtils.GetLabel("LabelReferenceAmount") + ":";

            BuyBtnLabel = ThemeUtils.GetLabel("LabelBuy");
            SellBtnLabel = ThemeUtils.GetLabel("LabelSell");

            PowerAndTypeText = ThemeUtils.GetLabel("LabelPoweredByNotice") + " " + ThemeUtils.GetLabel("LabelQuoteDelayedNotice") + " " + ThemeUtils.GetLabel("LabelUpdate");
        }

        /// <summary>
        /// Copies buy and sell colours, image files and drawable selectors from ThemeUtils. The
        /// price buttons and the order buttons take separate image settings.
        /// </summary>
        public void RefreshPageBuySellUI()
        {
            BuyTextColor = ThemeUtils.GetBuyPriceTextColor;
            BuyPriceBtnImageFile = ThemeUtils.GetBuyPriceImageFile;
            BuyPriceBtnDrawableSelector = ThemeUtils.GetBuyPriceImageDrawableSelector;

            SellTextColor = ThemeUtils.GetSellPriceTextColor;
            SellPriceBtnImageFile = ThemeUtils.GetSellPriceImageFile;
            SellPriceBtnDrawableSelector = ThemeUtils.GetSellPriceImageDrawableSelector;

            BuyBtnImageFile = ThemeUtils.GetBuyImageFile;
            BuyBtnDrawableSelector = ThemeUtils.GetBuyImageDrawableSelector;

            SellBtnImageFile = ThemeUtils.GetSellImageFile;
            SellBtnDrawableSelector = ThemeUtils.GetSellImageDrawableSelector;
        }

        /// <summary>
        /// Shows "--" when logged out. When logged in, the category string from LoginManager is
        /// mapped through StringEnums.GetEnum; RealAccount gets the real-account label and every
        /// other value falls to the virtual-account label.
        /// </summary>
        public void UpdateTradeAccCategory()
        {
            if (LoginManager.GetInstance().IsLogin())
            {
                AccountCategory accType = StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory);
                switch (accType)
                {
                    case AccountCategory.RealAccount:
                        AccountTypeText = ThemeUtils.GetLabel("LabelRealAccount");
                        break;
                    default:
                        AccountTypeText = ThemeUtils.GetLabel("LabelVirtualAccount");
                        break;
                }
            }
            else
            {
                AccountTypeText = "--";
            }
        }

        /// <summary>
        /// Returns the page to its empty state: no stock, no spread table, lot size 0 and last
        /// price 0.0. The zero price stops the reference buy quantity calculation until a new quote
        /// arrives. Display strings become "--", the arrow is removed, the colour comes from the
        /// sys_value_font_color resource and the price grid is hidden.
        /// </summary>
        public void ClearPageDataValue()
        {
            StockCode = string.Empty;
            SpreadTableCode = string.Empty;
            LotSizeInt = 0;
            LastPriceNominal = 0.0;

            MaxSellQtyValue = "--";
            RefBuyQtyValue = "--";
            AvailableFundsValue = "--";

            StockName = "--";
            ArrowImageSource = null;
            RiseFallColor = ThemeUtils.GetColorByRscId("sys_value_font_color");
            LastPriceNominalValue = "--";
            ChangePrice = "--";
            ChangePctPrice = "--";
            PriceInfoGridIsVisible = false;
            BuyPriceValue = "--";
            SellPriceValue = "--";
            LotSizeValue = "--";
            RefBuyQtyValue = "--";
            MaxSellQtyValue = "--";
            AvailableFundsValue = "--";

            ReferenceAmountValue = "--";
        }

        /// <summary>
        /// Chooses the "added" images when StockCode is in the FavoriteStocks string and the "add
        /// stock" images otherwise; the membership test is done by Utility.CheckStrIsExistedInStrs.
        /// </summary>
        public void RefreshFavoriteUI()
        {
            if (Utility.CheckStrIsExistedInStrs(StockCode, FavoriteStocks))
            {
                FavoriteBtnImageFile = "search_added";
                FavoriteBtnDrawableSelector = "search_added_selector";
            }
            else
            {
                FavoriteBtnImageFile = "search_addstock";
                FavoriteBtnDrawableSelector = "search_addstock_selector";
            }
        }
        #endregion

        #region favoriteBtnInfoRegion
        /// <summary>
        /// Set true by ResetFileFavoriteStocks, and set false only in the constructor. It records
        /// that the favorites list has been edited on this page.
        /// </summary>
        private bool _isFavoriteStocksChange;
        public bool IsFavoriteStocksChange
        {
            set { SetProperty(ref _isFavoriteStocksChange, value); }
            get { return _isFavoriteStocksChange; }
        }

        /// <summary>
        /// All favorite stock codes held in one string, read and changed only through the Utility
        /// string-list helpers. It is loaded from RuntimeData in the constructor.
        /// </summary>
        private string _favoriteStocks;
        public string FavoriteStocks
        {
            set { SetProperty(ref _favoriteStocks, value); }
            get { return _favoriteStocks; }
        }

        private string _favoriteBtnImageFile;
        public string FavoriteBtnImageFile
        {
            set { SetProperty(ref _favoriteBtnImageFile, value); }
            get { return _favoriteBtnImageFile; }
        }

        private string _favoriteBtnDrawableSelector;
        public string FavoriteBtnDrawableSelector
        {
            set { SetProperty(ref _favoriteBtnDrawableSelector, value); }
            get { return _favoriteBtnDrawableSelector; }
        }

        /// <summary>
        /// Toggles StockCode in the favorites: it is removed if present and added otherwise, with a
        /// toast for each case. The new list is saved locally through
        /// RuntimeData.SaveFavoriteStocksOld, but nothing is sent to the server here;
        /// SaveFavoriteStocksAction does that. The button images are not changed here, so
        /// RefreshFavoriteUI has to follow to show the new state.
        /// </summary>
        public void ResetFileFavoriteStocks()
        {
            if (Utility.CheckStrIsExistedInStrs(StockCode, FavoriteStocks))
            {
                FavoriteStocks = Utility.RemoveStrFromStrs(StockCode, FavoriteStocks);
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("MessageRemoveFavoriteStocks"));
            }
            else
            {
                FavoriteStocks = Utility.AddStrToStrs(StockCode, FavoriteStocks);
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("MessageAddFavoriteStocks"));
            }
            RuntimeData.GetInstance().SaveFavoriteStocksOld(FavoriteStocks);

            IsFavoriteStocksChange = true;
        }

        /// <summary>
        /// Sends the whole favorites string as a PUT. The callback is null, so RequsetCallBack
        /// never sees a reply and nothing here reacts to success or failure.
        /// </summary>
        public void SaveFavoriteStocksAction()
        {
            FavoriteStockManageReqModel reqModel = new FavoriteStockManageReqModel();
            reqModel.IDs = FavoriteStocks;
            reqModel.ReqMode = Models.ReqModel.AbsReqModel.RequstMode.Put;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, null, ParserMode.Json);
        }

        #endregion

        #region comboboxInfoRegion


        /// <summary>
        /// Display value of the chosen order type; UpadteOrderSelectorItems sets it to the first
        /// item whenever it applies a new list.
        /// </summary>
        private string _curSelectOrderTypeValue;
        public string CurSelectOrderTypeValue
        {
            set { SetProperty(ref _curSelectOrderTypeValue, value); }
            get { return _curSelectOrderTypeValue; }
        }

        private List<HorizontalSlideItem> _orderTypeItems;
        public List<HorizontalSlideItem> OrderTypeItems
        {
            set { SetProperty(ref _orderTypeItems, value); }
            get { return _orderTypeItems; }
        }

        private List<HorizontalSlideItem> _orderValidityItems;
        public List<HorizontalSlideItem> OrderValidityItems
        {
            set { SetProperty(ref _orderValidityItems, value); }
            get { return _orderValidityItems; }
        }

        /// <summary>
        /// Order types come from RuntimeData and are applied only when logged in and the list has
        /// at least one item; otherwise the earlier items and selection stay. The validity list is
        /// rebuilt on every call and holds a single day-order item.
        /// </summary>
        public void UpadteOrderSelectorItems()
        {
            List<HorizontalSlideItem> dataItems = RuntimeData.GetInstance().OrderTypeSlideItems;
            if (LoginManager.GetInstance().IsLogin() && (dataItems.Count > 0))
            {
                OrderTypeItems = dataItems;
                CurSelectOrderTypeValue = dataItems[0].DisplayValue;
            }

            //订单有效期
            List<HorizontalSlideItem> orderValidityItems = new List<HorizontalSlideItem>();
            HorizontalSlideItem tmpValidityItem = new HorizontalSlideItem { DisplayText = ThemeUtils.GetLabel("LabelDayOrder"), DisplayValue = "" };
            orderValidityItems.Add(tmpValidityItem);
            OrderValidityItems = orderValidityItems;
        }
        #endregion

        /// <summary>
        /// Order matters here. FavoriteStocks must be loaded before RefreshFavoriteUI runs, and
        /// ClearPageDataValue runs first so that StockCode is empty when the favorite images are
        /// first chosen. RefreshPageLabelText also sets the account type from the login state.
        /// </summary>
        public InputOrderViewModel()
        {
            MarketImageSource = ThemeUtils.GetImageSource(MarketID.MarketIcon(RuntimeData.GetInstance().GetMarketID()));

            IsFavoriteStocksChange = false;
            FavoriteStocks = RuntimeData.GetInstance().GetFavoriteStocksOld();

            RefreshPageLabelText();
            PriceInfoGridIsVisible = false;
            RefreshPageBuySellUI();
            ClearPageDataValue();
            RefreshFavoriteUI();
        }

        /// <summary>
        /// Runs the base handling first, then branches on the response's runtime type. Each branch
        /// ends by clearing its own busy flag and re-querying its command, whatever the response
        /// held.
        /// </summary>
        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is PortfoliosRespModel)
            {
                PortfoliosRespModel rspPortfoliosModel = model as PortfoliosRespModel;
                // Max sell quantity needs a current stock and a non-empty holdings list; otherwise
                // it keeps the "--" set before the request.
                if (!string.IsNullOrEmpty(StockCode) && (rspPortfoliosModel.InstrumentItems != null) && (rspPortfoliosModel.InstrumentItems.Count > 0))
                {
                    // SingleOrDefault expects at most one holding per instrument ID. A second
                    // match throws InvalidOperationException, and no match leaves the field as it
                    // was.
                    PortfolioInfoModel portfolioDataModel = rspPortfoliosModel.InstrumentItems.SingleOrDefault(s => s.InstrumentID.Equals(StockCode));
                    if (portfolioDataModel != null)
                    {
                        MaxSellQtyValue = Utility.FormatQty(portfolioDataModel.Qty);
                    }
                }

                WPortfolioRespModel wPortfolioDataModel = rspPortfoliosModel.DraverixPortfolioResp;
                if (wPortfolioDataModel != null)
                {
                    // Available funds are the withdrawable balance, shown formatted and also
                    // parsed to a double for the quantity below.
                    double availableFundsDouble = Utility.ParseDouble(wPortfolioDataModel.WithdrawableBalance);
                    AvailableFundsValue = Utility.FormatPrice(wPortfolioDataModel.WithdrawableBalance);
                    // Reference buy quantity is the number of units affordable at the last price,
                    // rounded down and not adjusted to the lot size. Example: balance 10000 and
                    // last price 3.5 give 10000 / 3.5 = 2857.14, floored to 2857. With no positive
                    // last price it keeps its earlier value.
                    if (!double.NaN.Equals(LastPriceNominal) && (LastPriceNominal > 0))
                    {
                        double rbqDouble = Math.Floor(availableFundsDouble / LastPriceNominal);
                        RefBuyQtyValue = Utility.FormatQty(rbqDouble);
                    }
                }

                IsPortfoliosBusy = false;
                LoadPortfoliosCommand.ChangeCanExecute();
            }
            else if (model is InstrumentInfoRespModel)
            {
                InstrumentInfoRespModel rspInstrumentModel = model as InstrumentInfoRespModel;
                // A response that is not a success leaves SpreadTableCode empty, as it was set
                // when the load started.
                if ((rspInstrumentModel != null) && (rspInstrumentModel.ResponseStatus == ResponseStatus.Success))
                {
                    SpreadTableCode = rspInstrumentModel.SpreadTableCode;
                }

                IsInstrumentBusy = false;
                LoadInstrumentCommand.ChangeCanExecute();
            }
            else if (model is QuoteRespModel)
            {
                QuoteRespModel rspQuoteModel = model as QuoteRespModel;
                if ((rspQuoteModel != null) && (rspQuoteModel.ResponseStatus == ResponseStatus.Success))
                {
                    LotSizeInt = Utility.ParseInt(rspQuoteModel.LotSize);
                    // The returned symbol is formatted with Utility.FormatStockCode at width 5,
                    // and it replaces StockCode only when the two differ.
                    if (!StockCode.Equals(Utility.FormatStockCode(rspQuoteModel.Symbol, 5)))
                    {
                        StockCode = Utility.FormatStockCode(rspQuoteModel.Symbol, 5);
                    }
                    // The code is recorded in RuntimeData's stock records before the event is
                    // raised.
                    RuntimeData.GetInstance().UpdateStockRecords(StockCode);
                    UpdateWheelDatasEvent?.Invoke(this, null);

                    StockName = rspQuoteModel.Desp;
                    ArrowImageSource = ThemeUtils.SetArrowImage(rspQuoteModel.Change);
                    RiseFallColor = ThemeUtils.GetRiseFallColor(Utility.ParseBigDecimal(rspQuoteModel.Change));
                    // The numeric price is kept alongside the formatted one because the portfolio
                    // step divides by it.
                    LastPriceNominal = Utility.ParseDouble(rspQuoteModel.Nominal);
                    LastPriceNominalValue = Utility.FormatPrice(rspQuoteModel.Nominal);
                    ChangePrice = Utility.FormatPrice(rspQuoteModel.Change);
                    ChangePctPrice = Utility.CalculatePercentageString(rspQuoteModel.PctChange, 2);
                    PriceInfoGridIsVisible = true;
                    BuyPriceValue = Utility.FormatPrice(rspQuoteModel.BidBestPrice);
                    SellPriceValue = Utility.FormatPrice(rspQuoteModel.AskBestPrice);
                    LotSizeValue = Utility.FormatQty(rspQuoteModel.LotSize);

                    // Same notice as in RefreshPageLabelText, with the quote's time text appended.
                    PowerAndTypeText = ThemeUtils.GetLabel("LabelPoweredByNotice") + " " + ThemeUtils.GetLabel("LabelQuoteDelayedNotice") + " " + ThemeUtils.GetLabel("LabelUpdate") + rspQuoteModel.GetTimeText();
                }

                // Cleared after every quote response, success or not. The portfolio load then
                // always follows, and the login and status check in ExecuteLoadPortfoliosCommand
                // decides whether a request is actually sent.
                IsRefreshing = false;
                IsBusy = false;
                LoadQuoteCommand.ChangeCanExecute();
                LoadPortfoliosCommand.Execute(null);
            }
        }
    }
}
