/*
 * Backs a single instrument's quote detail page with bindable properties: the header, best bid and
 * ask, a five-level price ladder, day figures, basic information, and bank-oriented financial
 * tables. QuoteAction, LoadChartDataAction and LoadNewsAction each build a request model and send
 * it through ServicesDispatcher. Every response comes back through the one RequsetCallBack
 * override, which branches on the response type and fills the matching properties. The IsQuoteBusy
 * and NewsIsBusy flags gate their commands and are cleared only inside that callback. A chart
 * request is sent only once a quote response exists and the web view has finished loading,
 * whichever of the two happens last. ClearPageDataValue puts every text back to a placeholder.
 */
using System;
using System.Collections.Generic;
using DraveRix.Common;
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
using Xamarin.Forms;

namespace DraveRix.ViewModels.Market
{
    /// <summary>
    /// 行情详情ViewModel
    /// </summary>
    public class MarketQuoteViewModelNew : BaseViewModel
    {
        /// <summary>
        /// Raised with a null EventArgs after each successful quote response, once the stock record
        /// has been updated in RuntimeData. It is not raised for failed quotes, news or chart
        /// responses.
        /// </summary>
        public event EventHandler UpdateWheelDatasEvent;

        #region ---属性数据---
        /// <summary>
        /// Backing fields for the bindable properties below; each public setter writes its field
        /// through SetProperty from the base view model.
        /// </summary>
        private string _headerTitle;
        private string _accountTypeText;
        private ImageSource _marketImageSource;
        private QuoteRespModel _curQuoteRespModel;
        private string _powerAndTypeText;
        private ImageSource _foldMenuSource;
        /// <summary>
        /// Drives the fold state of the price ladder. The matching property also swaps
        /// FoldMenuSource whenever it is assigned.
        /// </summary>
        private bool _isBisAdkFold;
        private bool _chartRelativeLayoutIsVisible;
        private bool _chartNoDataIsVisible;
        private bool _chartLoadingIsVisible;
        private bool _chartLayoutIsVisible;
        private bool _companyLayoutIsVisible;
        private bool _financialLayoutIsVisible;
        private bool _newsLayoutIsVisible;
        /// <summary>
        /// The market code is turned into a market icon in its setter, while the stock code
        /// triggers a favorite-button refresh in its setter.
        /// </summary>
        private string _marketCode;
        private string _stockCode;
        /// <summary>
        /// Both colors are set once in the constructor from ThemeUtils.ContentViewColor and are not
        /// changed elsewhere in this class.
        /// </summary>
        private Color _positionsLayoutBgColor;
        private Color _ordersLayoutBgColor;

        /// <summary>
        /// Bis买价值
        /// </summary>
        private string _bidPriceValue;
        /// <summary>
        /// The bid and ask text colors come from the theme's buy and sell price colors, and both
        /// layout backgrounds start as white.
        /// </summary>
        private Color _bidTextColor;
        private Color _bidLayoutBgColor;
        private Color _subBidGridBgColor;
        private Color _subAskGridBgColor;
        /// <summary>
        /// Bis卖价值
        /// </summary>
        private string _askPriceValue;
        private Color _askTextColor;
        private Color _askLayoutBgColor;

        /// <summary>
        /// Five bid levels, each with a price and a quantity. Prices are filled from BidList
        /// positions 0 to 4 through UpadteSubBidPriceValue. Quantities are set to "-" on every
        /// successful quote and by ClearPageDataValue.
        /// </summary>
        private string _subBidPriceValue1;
        private string _subBidQtyValue1;
        private string _subBidPriceValue2;
        private string _subBidQtyValue2;
        private string _subBidPriceValue3;
        private string _subBidQtyValue3;
        private string _subBidPriceValue4;
        private string _subBidQtyValue4;
        private string _subBidPriceValue5;
        private string _subBidQtyValue5;

        /// <summary>
        /// Five ask levels that mirror the bid levels. Prices are filled from AskList positions 0
        /// to 4 through UpadteSubAskPriceValue, and quantities are always set to "-".
        /// </summary>
        private string _subAskPriceValue1;
        private string _subAskQtyValue1;
        private string _subAskPriceValue2;
        private string _subAskQtyValue2;
        private string _subAskPriceValue3;
        private string _subAskQtyValue3;
        private string _subAskPriceValue4;
        private string _subAskQtyValue4;
        private string _subAskPriceValue5;
        private string _subAskQtyValue5;

        /// <summary>
        /// 开盘价值文本
        /// </summary>
        private string _openValueText;
        /// <summary>
        /// 昨收价文本
        /// </summary>
        private string _prevCloseValueText;
        /// <summary>
        /// 涨跌值
        /// </summary>
        private string _changeValue;
        /// <summary>
        /// 最高值
        /// </summary>
        private string _hightValue;
        /// <summary>
        /// 涨跌百分比
        /// </summary>
        private string _changePctValue;
        /// <summary>
        /// 涨跌颜色
        /// </summary>
        private Color _changeTextColor;
        /// <summary>
        /// 最低值
        /// </summary>
        private string _lowValue;
        /// <summary>
        /// 货币值
        /// </summary>
        private string _currencyValue;
        /// <summary>
        /// 更新值
        /// </summary>
        private string _updatedValue;

        /// <summary>
        /// Background of the quick trade area. It is set once in the constructor to the same
        /// content color used by the positions and orders layouts.
        /// </summary>
        private Color _quickTradeLayoutBgColor;
        #region ---BasicInformation---
        /// <summary>
        /// Basic information texts. ClearPageDataValue resets them to "--", while the quote section
        /// uses a single "-" as its placeholder.
        /// </summary>
        private string _instrumentCodeText;
        private string _tradeCurrencyValueText;
        private string _boardLotValueText;
        private string _tradingStatusValueText;
        private string _listingDateValueText;
        private string _shortSellingValueText;
        private string _isInCodeValueText;
        private string _lHValueText;
        private string _wLHValueText;
        private string _divPayoutValueText;
        private string _ePSValueText;
        private string _marketCapValueText;
        private string _pEValueText;
        private string _lotSizeValueText;
        private string _yieldValueText;
        private string _volumeValueText;
        private string _turnoverValueText;
        #endregion
        #region ---银行业---
        /// <summary>
        /// All four bank layout flags are set together from one isBank test in the quote callback.
        /// That test only runs when the response carries BasicInformation.
        /// </summary>
        private bool _bankFrofitLossLayoutIsVisible;
        private bool _bankFinancialStatusLayout1IsVisible;
        private bool _bankFinancialStatusLayout2IsVisible;
        private bool _bankFinancialRatioLayoutIsVisible;
        private string _fiscalYearClosingDateValueText;
        private string _reportingCurrencyValueText;
        private string _reportingTypeValueText;
        private string _reportingUnitValueText;
        private string _latestPerformanceValueText;
        private string _fiscalYearValueText;
        private string _earningsPerShareValueText;
        private string _dividendPerShareValueText;
        private string _netAssetValuePerShareValueText;


        /// <summary>
        /// Income statement texts. The first five are filled only for bank instruments. The last
        /// four are filled for any instrument whose response has a BalanceSheet.
        /// </summary>
        private string _netInterestIncomeValueText;
        private string _otherOperatingIncomeValueText;
        private string _totalOperatingExpensesValueText;
        private string _impairmentLossesAndReservesValueText;
        private string _netInsuranceClaimsValueText;
        private string _operatingProfitValueText;
        private string _specialProjectValueText;
        private string _profitBeforeTaxValueText;
        private string _profitAttributableToShareholdersValueText;
       

        /// <summary>
        /// Financial status texts. Fixed and total assets are filled for any instrument, and the
        /// rest only for banks.
        /// </summary>
        private string _fixedAssetsValueText;
        private string _intangibleAssetsValueText;
        private string _loansAndAdvancesToCustomersValueText;
        private string _cashHandAndShortFundsValueText;
        private string _otherAssetsValueText;
        private string _totalAssetsValueText;
        private string _customerDepositsValueText;
        private string _derivativeInstrumentValueText;
        private string _otherLiabilitiesValueText;
        private string _shareholderFundsValueText;


        /// <summary>
        /// Financial ratio texts. The first thirteen are bank-only. The return, payout and
        /// covered-period PE and yield values are filled for any instrument.
        /// </summary>
        private string _capitalAdequacyRatioValueText;
        private string _costToIncomeValueText;
        private string _loansYoyGrowthValueText;
        private string _depositsYoyGrowthValueText;
        private string _liquidFundDepositsValueText;
        private string _averageLiquidityRatioValueText;
        private string _loansDepositsValueText;
        private string _loansTotalEquityValueText;
        private string _loansTotalAssetsValueText;
        private string _depositsTotalEquityValueText;
        private string _depositsTotalAssetsValueText;
        private string _returnOnAverageLoansValueText;
        private string _returnOnAverageDepositsValueText;
        private string _returnOnEquityValueText;
        private string _returnOnTotalAssetsValueText;
        private string _dividendPayoutValueText;
        private string _highestPEWithinTheCoveredPeriodValueText;
        private string _lowestPEWithinTheCoveredPeriodValueText;
        private string _highestYieldWithinTheCoveredPeriodValueText;
        private string _lowestYieldWithinTheCoveredPeriodValueText;
        #endregion

        
        #endregion
        /// <summary>
        /// The order matters here. FavoriteStocks is loaded first so that RefreshFavoriteUI has a
        /// list to search. ClearPageDataValue then fills every placeholder. Because StockCode is
        /// still null at this point, the favorite button starts in its "not added" images.
        /// </summary>
        public MarketQuoteViewModelNew()
        {
            // FavoriteStocks is read only here; nothing in this class reloads it later, so the
            // list stays as it was when the page was built.
            FavoriteStocks = RuntimeData.GetInstance().GetFavoriteStocks();
            ClearPageDataValue();

            // With StockCode and MarketCode both null, the check is skipped and isFavorite stays
            // false.
            RefreshFavoriteUI();
            // Assigning false here also sets FoldMenuSource to the "quote_fold_bg" image, because
            // the setter refreshes the icon on every assignment.
            IsBisAdkFold = false;
            ChartRelativeLayoutIsVisible = false;
            ChartNoDataIsVisible = false;
            ChartLoadingIsVisible = false;

            PositionsLayoutBgColor = ThemeUtils.ContentViewColor();
            OrdersLayoutBgColor = ThemeUtils.ContentViewColor();
            BidTextColor = ThemeUtils.GetBuyPriceTextColor;
            AskTextColor = ThemeUtils.GetSellPriceTextColor;

            BidLayoutBgColor = Color.White;
            AskLayoutBgColor = Color.White;

            SubBidGridBgColor = ThemeUtils.GetBuyLightBackgroundColor;
            SubAskGridBgColor = ThemeUtils.GetSellLightBackgroundColor;
            QuickTradeLayoutBgColor = ThemeUtils.ContentViewColor();

            // A height of 1 is the empty-list value used before news arrives. LoadNewsCommand sets
            // the same value again before each reload.
            NewsListViewHeightRequest = 1;
            
        }
        
        /// <summary>
        /// 头部标题
        /// </summary>
        public string HeaderTitle
        {
            get { return _headerTitle; }
            set { SetProperty(ref _headerTitle, value); }
        }
        /// <summary>
        /// 交易账户类型
        /// </summary>
        public string AccountTypeText
        {
            get { return _accountTypeText; }
            set { SetProperty(ref _accountTypeText, value); }
        }
        /// <summary>
        /// 市场图片源
        /// </summary>
        public ImageSource MarketImageSource
        {
            get { return _marketImageSource; }
            set { SetProperty(ref _marketImageSource, value); }
        }
        
        /// <summary>
        /// 当前行情响应模型
        /// </summary>
        public QuoteRespModel CurQuoteRespModel
        {
            get { return _curQuoteRespModel; }
            // A null value means no successful quote has been received for the current request.
            // The WebViewIsFinished setter relies on this to decide whether a chart request can be
            // sent.
            set { SetProperty(ref _curQuoteRespModel, value); }
        }
        /// <summary>
        /// 交易功能与类型文本
        /// </summary>
        public string PowerAndTypeText
        {
            get { return _powerAndTypeText; }
            set { SetProperty(ref _powerAndTypeText, value); }
        }
        /// <summary>
        /// 折叠菜单图片源
        /// </summary>
        public ImageSource FoldMenuSource
        {
            get { return _foldMenuSource; }
            set { SetProperty(ref _foldMenuSource, value); }
        }
        /// <summary>
        /// 是否折叠买卖价盘
        /// </summary>
        public bool IsBisAdkFold
        {
            get { return _isBisAdkFold; }
            // The icon follows the flag: true gives "quote_upfold_bg" and false gives
            // "quote_fold_bg". The icon is reassigned even when SetProperty sees no change in the
            // flag.
            set { SetProperty(ref _isBisAdkFold, value); FoldMenuSource = _isBisAdkFold ? ThemeUtils.GetImageSource("quote_upfold_bg") : ThemeUtils.GetImageSource("quote_fold_bg"); }
        }

        /// <summary>
        /// 图表界面是否可见
        /// </summary>
        public bool ChartRelativeLayoutIsVisible
        {
            get { return _chartRelativeLayoutIsVisible; }
            set { SetProperty(ref _chartRelativeLayoutIsVisible, value); }
        }
        /// <summary>
        /// 图表空数据是否可见
        /// </summary>
        public bool ChartNoDataIsVisible
        {
            get { return _chartNoDataIsVisible; }
            set { SetProperty(ref _chartNoDataIsVisible, value); }
        }
        /// <summary>
        /// 图表加载中是否可见
        /// </summary>
        public bool ChartLoadingIsVisible
        {
            get { return _chartLoadingIsVisible; }
            set { SetProperty(ref _chartLoadingIsVisible, value); }
        }

        /// <summary>
        /// 图表布局是否可见
        /// </summary>
        public bool ChartLayoutIsVisible
        {
            get { return _chartLayoutIsVisible; }
            set { SetProperty(ref _chartLayoutIsVisible, value); }
        }
        /// <summary>
        /// 公司资料布局是否可见
        /// </summary>
        public bool CompanyLayoutIsVisible
        {
            get { return _companyLayoutIsVisible; }
            set { SetProperty(ref _companyLayoutIsVisible, value); }
        }
        /// <summary>
        /// 财务数据布局是否可见
        /// </summary>
        public bool FinancialLayoutIsVisible
        {
            get { return _financialLayoutIsVisible; }
            set { SetProperty(ref _financialLayoutIsVisible, value); }
        }
        /// <summary>
        /// 消息布局是否可见
        /// </summary>
        public bool NewsLayoutIsVisible
        {
            get { return _newsLayoutIsVisible; }
            set { SetProperty(ref _newsLayoutIsVisible, value); }
        }
        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketCode
        {
            get { return _marketCode; }
            // MarketID.ValueOf resolves the code, MarketID.MarketIcon maps it to an image name,
            // and ThemeUtils loads that image. The favorite state is not recomputed here, so a
            // caller that sets both codes should set MarketCode before StockCode to get a correct
            // favorite button.
            set { SetProperty(ref _marketCode, value); MarketImageSource = ThemeUtils.GetImageSource(MarketID.MarketIcon(MarketID.ValueOf(_marketCode))); }
        }
        /// <summary>
        /// 股票代码
        /// </summary>
        public string StockCode
        {
            get { return _stockCode; }
            // Each assignment re-runs the favorite check. That includes the assignment made inside
            // the quote callback when the server's symbol formats differently from the code that
            // was requested.
            set { SetProperty(ref _stockCode, value);RefreshFavoriteUI(); }
        }
        /// <summary>
        /// 持仓布局背景颜色
        /// </summary>
        public Color PositionsLayoutBgColor
        {
            get { return _positionsLayoutBgColor; }
            set { SetProperty(ref _positionsLayoutBgColor, value); }
        }
        /// <summary>
        /// 订单按钮布局背景颜色
        /// </summary>
        public Color OrdersLayoutBgColor
        {
            get { return _ordersLayoutBgColor; }
            set { SetProperty(ref _ordersLayoutBgColor, value); }
        }
        /// <summary>
        /// Bis买价值
        /// </summary>
        public string BidPriceValue
        {
            get { return _bidPriceValue; }
            set { SetProperty(ref _bidPriceValue, value); }
        }
        /// <summary>
        /// 买文本颜色
        /// </summary>
        public Color BidTextColor
        {
            get { return _bidTextColor; }
            set { SetProperty(ref _bidTextColor, value); }
        }
        /// <summary>
        /// 买布局背景颜色
        /// </summary>
        public Color BidLayoutBgColor
        {
            get { return _bidLayoutBgColor; }
            set { SetProperty(ref _bidLayoutBgColor, value); }
        }
        /// <summary>
        /// 买盘列表背景颜色
        /// </summary>
        public Color SubBidGridBgColor
        {
            get { return _subBidGridBgColor; }
            set { SetProperty(ref _subBidGridBgColor, value); }
        }
        /// <summary>
        /// 卖盘列表背景颜色
        /// </summary>
        public Color SubAskGridBgColor
        {
            get { return _subAskGridBgColor; }
            set { SetProperty(ref _subAskGridBgColor, value); }
        }

        /// <summary>
        /// Bis卖价值
        /// </summary>
        public string AskPriceValue
        {
            get { return _askPriceValue; }
            set { SetProperty(ref _askPriceValue, value); }
        }
        /// <summary>
        /// 卖文本颜色
        /// </summary>
        public Color AskTextColor
        {
            get { return _askTextColor; }
            set { SetProperty(ref _askTextColor, value); }
        }
        /// <summary>
        /// 卖布局背景颜色
        /// </summary>
        public Color AskLayoutBgColor
        {
            get { return _askLayoutBgColor; }
            set { SetProperty(ref _askLayoutBgColor, value); }
        }
        /// <summary>
        /// 买一价值
        /// </summary>
        public string SubBidPriceValue1
        {
            get { return _subBidPriceValue1; }
            set { SetProperty(ref _subBidPriceValue1, value); }
        }
        /// <summary>
        /// 买一数量值
        /// </summary>
        public string SubBidQtyValue1
        {
            get { return _subBidQtyValue1; }
            set { SetProperty(ref _subBidQtyValue1, value); }
        }
        /// <summary>
        /// 买二价值
        /// </summary>
        public string SubBidPriceValue2
        {
            get { return _subBidPriceValue2; }
            set { SetProperty(ref _subBidPriceValue2, value); }
        }
        /// <summary>
        /// 买二数量值
        /// </summary>
        public string SubBidQtyValue2
        {
            get { return _subBidQtyValue2; }
            set { SetProperty(ref _subBidQtyValue2, value); }
        }
        /// <summary>
        /// 买三价值
        /// </summary>
        public string SubBidPriceValue3
        {
            get { return _subBidPriceValue3; }
            set { SetProperty(ref _subBidPriceValue3, value); }
        }
        /// <summary>
        /// 买三数量值
        /// </summary>
        public string SubBidQtyValue3
        {
            get { return _subBidQtyValue3; }
            set { SetProperty(ref _subBidQtyValue3, value); }
        }
        /// <summary>
        /// 买四价值
        /// </summary>
        public string SubBidPriceValue4
        {
            get { return _subBidPriceValue4; }
            set { SetProperty(ref _subBidPriceValue4, value); }
        }
        /// <summary>
        /// 买四数量值
        /// </summary>
        public string SubBidQtyValue4
        {
            get { return _subBidQtyValue4; }
            set { SetProperty(ref _subBidQtyValue4, value); }
        }
        /// <summary>
        /// 买五价值
        /// </summary>
        public string SubBidPriceValue5
        {
            get { return _subBidPriceValue5; }
            set { SetProperty(ref _subBidPriceValue5, value); }
        }
        /// <summary>
        /// 买五数量值
        /// </summary>
        public string SubBidQtyValue5
        {
            get { return _subBidQtyValue5; }
            set { SetProperty(ref _subBidQtyValue5, value); }
        }

        /// <summary>
        /// 卖一价值
        /// </summary>
        public string SubAskPriceValue1
        {
            get { return _subAskPriceValue1; }
            set { SetProperty(ref _subAskPriceValue1, value); }
        }
        /// <summary>
        /// 卖一数量值
        /// </summary>
        public string SubAskQtyValue1
        {
            get { return _subAskQtyValue1; }
            set { SetProperty(ref _subAskQtyValue1, value); }
        }
        /// <summary>
        /// 卖二价值
        /// </summary>
        public string SubAskPriceValue2
        {
            get { return _subAskPriceValue2; }
            set { SetProperty(ref _subAskPriceValue2, value); }
        }
        /// <summary>
        /// 卖二数量值
        /// </summary>
        public string SubAskQtyValue2
        {
            get { return _subAskQtyValue2; }
            set { SetProperty(ref _subAskQtyValue2, value); }
        }
        /// <summary>
        /// 卖三价值
        /// </summary>
        public string SubAskPriceValue3
        {
            get { return _subAskPriceValue3; }
            set { SetProperty(ref _subAskPriceValue3, value); }
        }
        /// <summary>
        /// 卖三数量值
        /// </summary>
        public string SubAskQtyValue3
        {
            get { return _subAskQtyValue3; }
            set { SetProperty(ref _subAskQtyValue3, value); }
        }
        /// <summary>
        /// 卖四价值
        /// </summary>
        public string SubAskPriceValue4
        {
            get { return _subAskPriceValue4; }
            set { SetProperty(ref _subAskPriceValue4, value); }
        }
        /// <summary>
        /// 卖四数量值
        /// </summary>
        public string SubAskQtyValue4
        {
            get { return _subAskQtyValue4; }
            set { SetProperty(ref _subAskQtyValue4, value); }
        }
        /// <summary>
        /// 卖五价值
        /// </summary>
        public string SubAskPriceValue5
        {
            get { return _subAskPriceValue5; }
            set { SetProperty(ref _subAskPriceValue5, value); }
        }
        /// <summary>
        /// 卖五数量值
        /// </summary>
        public string SubAskQtyValue5
        {
            get { return _subAskQtyValue5; }
            set { SetProperty(ref _subAskQtyValue5, value); }
        }

        /// <summary>
        /// 开盘价值文本
        /// </summary>
        public string OpenValueText
        {
            get { return _openValueText; }
            set { SetProperty(ref _openValueText, value); }
        }
        /// <summary>
        /// 昨收价文本
        /// </summary>
        public string PrevCloseValueText
        {
            get { return _prevCloseValueText; }
            set { SetProperty(ref _prevCloseValueText, value); }
        }
        /// <summary>
        /// 涨跌值
        /// </summary>
        public string ChangeValue
        {
            get { return _changeValue; }
            set { SetProperty(ref _changeValue, value); }
        }
        /// <summary>
        /// 最高值
        /// </summary>
        public string HightValue
        {
            get { return _hightValue; }
            set { SetProperty(ref _hightValue, value); }
        }
        /// <summary>
        /// 涨跌百分比
        /// </summary>
        public string ChangePctValue
        {
            get { return _changePctValue; }
            set { SetProperty(ref _changePctValue, value); }
        }
        /// <summary>
        /// 涨跌颜色
        /// </summary>
        public Color ChangeTextColor
        {
            get { return _changeTextColor; }
            set { SetProperty(ref _changeTextColor, value); }
        }
        /// <summary>
        /// 最低值
        /// </summary>
        public string LowValue
        {
            get { return _lowValue; }
            set { SetProperty(ref _lowValue, value); }
        }
        /// <summary>
        /// 货币值
        /// </summary>
        public string CurrencyValue
        {
            get { return _currencyValue; }
            set { SetProperty(ref _currencyValue, value); }
        }
        /// <summary>
        /// 更新值
        /// </summary>
        public string UpdatedValue
        {
            get { return _updatedValue; }
            set { SetProperty(ref _updatedValue, value); }
        }
        /// <summary>
        /// 快捷交易布局背景颜色
        /// </summary>
        public Color QuickTradeLayoutBgColor
        {
            get { return _quickTradeLayoutBgColor; }
            set { SetProperty(ref _quickTradeLayoutBgColor, value); }
        }

        #region ---公司资料---
        #region ---股票信息---
        /// <summary>
        /// 股票代码文本
        /// </summary>
        public string InstrumentCodeText
        {
            get { return _instrumentCodeText; }
            set { SetProperty(ref _instrumentCodeText, value); }
        }
        /// <summary>
        /// 货币文本
        /// </summary>
        public string TradeCurrencyValueText
        {
            get { return _tradeCurrencyValueText; }
            set { SetProperty(ref _tradeCurrencyValueText, value); }
        }
        /// <summary>
        /// 每手股数文本
        /// </summary>
        public string BoardLotValueText
        {
            get { return _boardLotValueText; }
            set { SetProperty(ref _boardLotValueText, value); }
        }
        /// <summary>
        /// 是否停牌文本
        /// </summary>
        public string TradingStatusValueText
        {
            get { return _tradingStatusValueText; }
            set { SetProperty(ref _tradingStatusValueText, value); }
        }
        /// <summary>
        /// 上市日期文本
        /// </summary>
        public string ListingDateValueText
        {
            get { return _listingDateValueText; }
            set { SetProperty(ref _listingDateValueText, value); }
        }
        /// <summary>
        /// 是否可卖空文本
        /// </summary>
        public string ShortSellingValueText
        {
            get { return _shortSellingValueText; }
            set { SetProperty(ref _shortSellingValueText, value); }
        }
        /// <summary>
        /// 国际证券识别码文本
        /// </summary>
        public string IsInCodeValueText
        {
            get { return _isInCodeValueText; }
            set { SetProperty(ref _isInCodeValueText, value); }
        }
        /// <summary>
        /// 最低/最高值文本
        /// </summary>
        public string LHValueText
        {
            get { return _lHValueText; }
            set { SetProperty(ref _lHValueText, value); }
        }
        /// <summary>
        /// 52周最低/最高值文本
        /// </summary>
        public string WLHValueText
        {
            get { return _wLHValueText; }
            set { SetProperty(ref _wLHValueText, value); }
        }
        /// <summary>
        /// 股息文本
        /// </summary>
        public string DivPayoutValueText
        {
            get { return _divPayoutValueText; }
            set { SetProperty(ref _divPayoutValueText, value); }
        }
        /// <summary>
        /// 每股盈利值文本
        /// </summary>
        public string EPSValueText
        {
            get { return _ePSValueText; }
            set { SetProperty(ref _ePSValueText, value); }
        }
        /// <summary>
        /// 市值文本
        /// </summary>
        public string MarketCapValueText
        {
            get { return _marketCapValueText; }
            set { SetProperty(ref _marketCapValueText, value); }
        }
        /// <summary>
        /// 市盈率文本
        /// </summary>
        public string PEValueText
        {
            get { return _pEValueText; }
            set { SetProperty(ref _pEValueText, value); }
        }
        /// <summary>
        /// 买卖单位（手）文本
        /// </summary>
        public string LotSizeValueText
        {
            get { return _lotSizeValueText; }
            set { SetProperty(ref _lotSizeValueText, value); }
        }
        /// <summary>
        /// 股息率文本
        /// </summary>
        public string YieldValueText
        {
            get { return _yieldValueText; }
            set { SetProperty(ref _yieldValueText, value); }
        }
        /// <summary>
        /// 成交量文本
        /// </summary>
        public string VolumeValueText
        {
            get { return _volumeValueText; }
            set { SetProperty(ref _volumeValueText, value); }
        }
        /// <summary>
        /// 成交额文本
        /// </summary>
        public string TurnoverValueText
        {
            get { return _turnoverValueText; }
            set { SetProperty(ref _turnoverValueText, value); }
        }
        #endregion
        #region ---银行业---
        /// <summary>
        /// 利润表是否可见
        /// </summary>
        public bool BankFrofitLossLayoutIsVisible
        {
            get { return _bankFrofitLossLayoutIsVisible; }
            set { SetProperty(ref _bankFrofitLossLayoutIsVisible, value); }
        }
        /// <summary>
        /// 财务状况1是否可见
        /// </summary>
        public bool BankFinancialStatusLayout1IsVisible
        {
            get { return _bankFinancialStatusLayout1IsVisible; }
            set { SetProperty(ref _bankFinancialStatusLayout1IsVisible, value); }
        }
        /// <summary>
        /// 财务状况2是否可见
        /// </summary>
        public bool BankFinancialStatusLayout2IsVisible
        {
            get { return _bankFinancialStatusLayout2IsVisible; }
            set { SetProperty(ref _bankFinancialStatusLayout2IsVisible, value); }
        }
        /// <summary>
        /// 财务比率布局是否可见
        /// </summary>
        public bool BankFinancialRatioLayoutIsVisible
        {
            get { return _bankFinancialRatioLayoutIsVisible; }
            set { SetProperty(ref _bankFinancialRatioLayoutIsVisible, value); }
        }
        /// <summary>
        /// 财政年度截止日文本
        /// </summary>
        public string FiscalYearClosingDateValueText
        {
            get { return _fiscalYearClosingDateValueText; }
            set { SetProperty(ref _fiscalYearClosingDateValueText, value); }
        }
        /// <summary>
        /// 报告货币文本
        /// </summary>
        public string ReportingCurrencyValueText
        {
            get { return _reportingCurrencyValueText; }
            set { SetProperty(ref _reportingCurrencyValueText, value); }
        }
        /// <summary>
        /// 报告类型文本
        /// </summary>
        public string ReportingTypeValueText
        {
            get { return _reportingTypeValueText; }
            set { SetProperty(ref _reportingTypeValueText, value); }
        }
        /// <summary>
        /// 报告单位文本
        /// </summary>
        public string ReportingUnitValueText
        {
            get { return _reportingUnitValueText; }
            set { SetProperty(ref _reportingUnitValueText, value); }
        }
        /// <summary>
        /// 最新业绩文本
        /// </summary>
        public string LatestPerformanceValueText
        {
            get { return _latestPerformanceValueText; }
            set { SetProperty(ref _latestPerformanceValueText, value); }
        }
        /// <summary>
        /// 财政年度文本
        /// </summary>
        public string FiscalYearValueText
        {
            get { return _fiscalYearValueText; }
            set { SetProperty(ref _fiscalYearValueText, value); }
        }
        /// <summary>
        /// 每股盈利文本
        /// </summary>
        public string EarningsPerShareValueText
        {
            get { return _earningsPerShareValueText; }
            set { SetProperty(ref _earningsPerShareValueText, value); }
        }
        /// <summary>
        /// 每股股息文本
        /// </summary>
        public string DividendPerShareValueText
        {
            get { return _dividendPerShareValueText; }
            set { SetProperty(ref _dividendPerShareValueText, value); }
        }
        /// <summary>
        /// 每股资产净值文本
        /// </summary>
        public string NetAssetValuePerShareValueText
        {
            get { return _netAssetValuePerShareValueText; }
            set { SetProperty(ref _netAssetValuePerShareValueText, value); }
        }
       
        /// <summary>
        /// 利息收入净额文本
        /// </summary>
        public string NetInterestIncomeValueText
        {
            get { return _netInterestIncomeValueText; }
            set { SetProperty(ref _netInterestIncomeValueText, value); }
        }
        /// <summary>
        /// 其他经营收入文本
        /// </summary>
        public string OtherOperatingIncomeValueText
        {
            get { return _otherOperatingIncomeValueText; }
            set { SetProperty(ref _otherOperatingIncomeValueText, value); }
        }

        /// <summary>
        /// 经营费用总额文本
        /// </summary>
        public string TotalOperatingExpensesValueText
        {
            get { return _totalOperatingExpensesValueText; }
            set { SetProperty(ref _totalOperatingExpensesValueText, value); }
        }
        /// <summary>
        /// 减值及准备文本
        /// </summary>
        public string ImpairmentLossesAndReservesValueText
        {
            get { return _impairmentLossesAndReservesValueText; }
            set { SetProperty(ref _impairmentLossesAndReservesValueText, value); }
        }
        /// <summary>
        /// 保险赔偿净额文本
        /// </summary>
        public string NetInsuranceClaimsValueText
        {
            get { return _netInsuranceClaimsValueText; }
            set { SetProperty(ref _netInsuranceClaimsValueText, value); }
        }
        /// <summary>
        /// 经营溢利或亏损文本
        /// </summary>
        public string OperatingProfitValueText
        {
            get { return _operatingProfitValueText; }
            set { SetProperty(ref _operatingProfitValueText, value); }
        }
        /// <summary>
        /// 特殊项目文本
        /// </summary>
        public string SpecialProjectValueText
        {
            get { return _specialProjectValueText; }
            set { SetProperty(ref _specialProjectValueText, value); }
        }
        /// <summary>
        /// 税前溢利文本
        /// </summary>
        public string ProfitBeforeTaxValueText
        {
            get { return _profitBeforeTaxValueText; }
            set { SetProperty(ref _profitBeforeTaxValueText, value); }
        }
        /// <summary>
        /// 归属普通股拥有人溢利文本
        /// </summary>
        public string ProfitAttributableToShareholdersValueText
        {
            get { return _profitAttributableToShareholdersValueText; }
            set { SetProperty(ref _profitAttributableToShareholdersValueText, value); }
        }
        /// <summary>
        /// 固定资产文本
        /// </summary>
        public string FixedAssetsValueText
        {
            get { return _fixedAssetsValueText; }
            set { SetProperty(ref _fixedAssetsValueText, value); }
        }
        /// <summary>
        /// 无形资产净额文本
        /// </summary>
        public string IntangibleAssetsValueText
        {
            get { return _intangibleAssetsValueText; }
            set { SetProperty(ref _intangibleAssetsValueText, value); }
        }
        /// <summary>
        /// 客户贷款及垫款文本
        /// </summary>
        public string LoansAndAdvancesToCustomersValueText
        {
            get { return _loansAndAdvancesToCustomersValueText; }
            set { SetProperty(ref _loansAndAdvancesToCustomersValueText, value); }
        }
        /// <summary>
        /// 现金及银行结余与短期资金文本
        /// </summary>
        public string CashHandAndShortFundsValueText
        {
            get { return _cashHandAndShortFundsValueText; }
            set { SetProperty(ref _cashHandAndShortFundsValueText, value); }
        }
        /// <summary>
        /// 其他资产文本
        /// </summary>
        public string OtherAssetsValueText
        {
            get { return _otherAssetsValueText; }
            set { SetProperty(ref _otherAssetsValueText, value); }
        }
        /// <summary>
        /// 总资产文本
        /// </summary>
        public string TotalAssetsValueText
        {
            get { return _totalAssetsValueText; }
            set { SetProperty(ref _totalAssetsValueText, value); }
        }
        /// <summary>
        /// 客户存款文本
        /// </summary>
        public string CustomerDepositsValueText
        {
            get { return _customerDepositsValueText; }
            set { SetProperty(ref _customerDepositsValueText, value); }
        }
        /// <summary>
        /// 衍生工具文本
        /// </summary>
        public string DerivativeInstrumentValueText
        {
            get { return _derivativeInstrumentValueText; }
            set { SetProperty(ref _derivativeInstrumentValueText, value); }
        }
        /// <summary>
        /// 其他负债文本
        /// </summary>
        public string OtherLiabilitiesValueText
        {
            get { return _otherLiabilitiesValueText; }
            set { SetProperty(ref _otherLiabilitiesValueText, value); }
        }
        /// <summary>
        /// 股东权益文本
        /// </summary>
        public string ShareholderFundsValueText
        {
            get { return _shareholderFundsValueText; }
            set { SetProperty(ref _shareholderFundsValueText, value); }
        }
        /// <summary>
        /// 资本充足率文本
        /// </summary>
        public string CapitalAdequacyRatioValueText
        {
            get { return _capitalAdequacyRatioValueText; }
            set { SetProperty(ref _capitalAdequacyRatioValueText, value); }
        }
        /// <summary>
        /// 成本对收益率文本
        /// </summary>
        public string CostToIncomeValueText
        {
            get { return _costToIncomeValueText; }
            set { SetProperty(ref _costToIncomeValueText, value); }
        }
        /// <summary>
        /// 贷款按年成长比率文本
        /// </summary>
        public string LoansYoyGrowthValueText
        {
            get { return _loansYoyGrowthValueText; }
            set { SetProperty(ref _loansYoyGrowthValueText, value); }
        }
        /// <summary>
        /// 存款按年成长比率文本
        /// </summary>
        public string DepositsYoyGrowthValueText
        {
            get { return _depositsYoyGrowthValueText; }
            set { SetProperty(ref _depositsYoyGrowthValueText, value); }
        }
        /// <summary>
        /// 流动性资金对存款比率文本
        /// </summary>
        public string LiquidFundDepositsValueText
        {
            get { return _liquidFundDepositsValueText; }
            set { SetProperty(ref _liquidFundDepositsValueText, value); }
        }
        /// <summary>
        /// 流动性指标均值文本
        /// </summary>
        public string AverageLiquidityRatioValueText
        {
            get { return _averageLiquidityRatioValueText; }
            set { SetProperty(ref _averageLiquidityRatioValueText, value); }
        }
        /// <summary>
        /// 贷款对存款总值文本
        /// </summary>
        public string LoansDepositsValueText
        {
            get { return _loansDepositsValueText; }
            set { SetProperty(ref _loansDepositsValueText, value); }
        }
        /// <summary>
        /// 贷款对股本总值文本
        /// </summary>
        public string LoansTotalEquityValueText
        {
            get { return _loansTotalEquityValueText; }
            set { SetProperty(ref _loansTotalEquityValueText, value); }
        }
        /// <summary>
        /// 贷款对总资产文本
        /// </summary>
        public string LoansTotalAssetsValueText
        {
            get { return _loansTotalAssetsValueText; }
            set { SetProperty(ref _loansTotalAssetsValueText, value); }
        }
        /// <summary>
        /// 存款对股本总值文本
        /// </summary>
        public string DepositsTotalEquityValueText
        {
            get { return _depositsTotalEquityValueText; }
            set { SetProperty(ref _depositsTotalEquityValueText, value); }
        }
        /// <summary>
        /// 存款对总资产文本
        /// </summary>
        public string DepositsTotalAssetsValueText
        {
            get { return _depositsTotalAssetsValueText; }
            set { SetProperty(ref _depositsTotalAssetsValueText, value); }
        }
        /// <summary>
        /// 贷款平均回报率文本
        /// </summary>
        public string ReturnOnAverageLoansValueText
        {
            get { return _returnOnAverageLoansValueText; }
            set { SetProperty(ref _returnOnAverageLoansValueText, value); }
        }
        /// <summary>
        /// 存款平均回报率文本
        /// </summary>
        public string ReturnOnAverageDepositsValueText
        {
            get { return _returnOnAverageDepositsValueText; }
            set { SetProperty(ref _returnOnAverageDepositsValueText, value); }
        }
        /// <summary>
        /// 股本回报比率文本
        /// </summary>
        public string ReturnOnEquityValueText
        {
            get { return _returnOnEquityValueText; }
            set { SetProperty(ref _returnOnEquityValueText, value); }
        }
        /// <summary>
        /// 总资产回报比率文本
        /// </summary>
        public string ReturnOnTotalAssetsValueText
        {
            get { return _returnOnTotalAssetsValueText; }
            set { SetProperty(ref _returnOnTotalAssetsValueText, value); }
        }
        /// <summary>
        /// 派息比率文本
        /// </summary>
        public string DividendPayoutValueText
        {
            get { return _dividendPayoutValueText; }
            set { SetProperty(ref _dividendPayoutValueText, value); }
        }
        /// <summary>
        /// 涵盖期间内最高市盈率文本
        /// </summary>
        public string HighestPEWithinTheCoveredPeriodValueText
        {
            get { return _highestPEWithinTheCoveredPeriodValueText; }
            set { SetProperty(ref _highestPEWithinTheCoveredPeriodValueText, value); }
        }
        /// <summary>
        /// 涵盖期间内最低市盈率文本
        /// </summary>
        public string LowestPEWithinTheCoveredPeriodValueText
        {
            get { return _lowestPEWithinTheCoveredPeriodValueText; }
            set { SetProperty(ref _lowestPEWithinTheCoveredPeriodValueText, value); }
        }
        /// <summary>
        /// 涵盖期间内最高市场股息率文本
        /// </summary>
        public string HighestYieldWithinTheCoveredPeriodValueText
        {
            get { return _highestYieldWithinTheCoveredPeriodValueText; }
            set { SetProperty(ref _highestYieldWithinTheCoveredPeriodValueText, value); }
        }
        /// <summary>
        /// 涵盖期间内最低市场股息率文本
        /// </summary>
        public string LowestYieldWithinTheCoveredPeriodValueText
        {
            get { return _lowestYieldWithinTheCoveredPeriodValueText; }
            set { SetProperty(ref _lowestYieldWithinTheCoveredPeriodValueText, value); }
        }
        #endregion
        #endregion
        #region ---Quote---
        /// <summary>
        /// PullIsRefreshing drives the pull-to-refresh indicator. IsQuoteBusy stops overlapping
        /// quote requests and is cleared only in the quote branch of RequsetCallBack.
        /// </summary>
        private bool _pullIsRefreshing;
        private bool _isQuoteBusy;
        private Command _quoteCommand;

        /// <summary>
        /// 下拉是否正在刷新
        /// </summary>
        public bool PullIsRefreshing
        {
            get { return _pullIsRefreshing; }
            set { SetProperty(ref _pullIsRefreshing, value); }
        }
        /// <summary>
        /// 行情相关查询是否正在忙碌
        /// </summary>
        public bool IsQuoteBusy
        {
            get { return _isQuoteBusy; }
            set { SetProperty(ref _isQuoteBusy, value); }
        }
        /// <summary>
        /// 行情相关查询异步命令
        /// </summary>
        public Command QuoteCommand
        {
            // The command is created lazily on first access and cached. Its can-execute test is
            // the negation of IsQuoteBusy, so the bound control is enabled again only after
            // ChangeCanExecute runs in the callback.
            get { return _quoteCommand ?? (_quoteCommand = new Command(async () => await ExecuteQuoteCommand(), () => { return !IsQuoteBusy; })); }
        }

        /// <summary>
        /// Runs the pull-to-refresh path. It returns without sending anything when no stock code is
        /// set. Otherwise it turns on the refresh indicator, drops the previous quote, and hands
        /// off to QuoteAction.
        /// </summary>
        private async System.Threading.Tasks.Task ExecuteQuoteCommand()
        {
            // Asks bound controls to re-query the can-execute test. The test still reads the old
            // IsQuoteBusy value here, because the flag is only set inside QuoteAction.
            QuoteCommand.ChangeCanExecute();

            if (string.IsNullOrWhiteSpace(StockCode))
            {
                return;
            }
            PullIsRefreshing = true;
            // Clearing the model stops the WebViewIsFinished setter from loading a chart for the
            // old quote while the new request is still pending.
            CurQuoteRespModel = null;
            QuoteAction();
        }
        /// <summary>
        /// Builds and sends one quote request. It does nothing if a request is already in flight,
        /// which keeps repeated triggers from stacking up duplicate requests.
        /// </summary>
        private void QuoteAction()
        {
            if (IsQuoteBusy)
            {
                return;
            }
            // This flag stays true until a QuoteRespModel reaches RequsetCallBack. If no such
            // response ever arrives, later quote requests return early.
            IsQuoteBusy = true;
            QuoteReqModel reqModel = new QuoteReqModel();
            // This request takes the whole market ID object from RuntimeData, while the news
            // request takes only its MarketCode string.
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();

            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.InstrumentID = StockCode;
            // A fresh token is generated for each request, each time with an empty string
            // argument.
            reqModel.Token = App.svInstance.GenerateWebServicesToken("");

            // The quote callback reads BasicInformation, BalanceSheet, FinancialStatus and
            // FinancialRatio, and it checks each one for null before use.
            reqModel.ShowDetail = "BI,BS,FS,FR"; //BS(买卖盘)，FS(财务数据)，FR(财务比率), BI(basicInfo)
            
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            // The response is parsed as JSON and passed to RequsetCallBack. There, the type test
            // sends it to the quote branch.
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }
        #endregion
        #region ---Chart---
        private double _chartHeight;
        private string _updateSimpleChartScriptArgs;
        /// <summary>
        /// The page sets this once its chart web view is ready. A chart request goes out only when
        /// this flag is true and a quote has been received. Those two conditions are checked both
        /// here and in the quote callback, so the request follows whichever event comes second.
        /// </summary>
        public bool WebViewIsFinished
        {
            get { return _webViewIsFinished; }
            // Setting the flag to false never triggers a request. Setting it to true before any
            // quote has arrived is a no-op until the quote callback runs.
            set { SetProperty(ref _webViewIsFinished, value); if (WebViewIsFinished && CurQuoteRespModel != null) { LoadChartDataAction(); } }
        }
        /// <summary>
        /// 图表高度
        /// </summary>
        public double ChartHeight
        {
            get { return _chartHeight; }
            set { SetProperty(ref _chartHeight, value); }
        }
        /// <summary>
        /// 更新表脚本参数
        /// </summary>
        public string UpdateSimpleChartScriptArgs
        {
            get { return _updateSimpleChartScriptArgs; }
            set { SetProperty(ref _updateSimpleChartScriptArgs, value); }
        }
        /// <summary>
        /// Requests today's five-minute chart for StockCode. It shows the loading indicator and
        /// hides the chart layout until the QuoteChartRespModel branch of the callback decides
        /// between the chart and the no-data view.
        /// </summary>
        private void LoadChartDataAction()
        {
            if (string.IsNullOrWhiteSpace(StockCode))
            {
                return;
            }

            // The loading indicator is turned off in the chart branch of the callback whether or
            // not the response succeeds.
            ChartLoadingIsVisible = true;
            ChartRelativeLayoutIsVisible = false;

            QuoteChartReqModel reqModel = new QuoteChartReqModel();
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.InstrumentID = StockCode;
            reqModel.Token = App.svInstance.GenerateWebServicesToken("");

            // The period comes from the string value of the five-minute enum member. The start day
            // is the device's current local date in yyyy-MM-dd form, so only the current day's
            // data is requested.
            reqModel.Period = EnumExtensions.GetStringValue(ReqOrRespArgType.CHART_PERIOD_FIVEMINUTE);
            reqModel.StartDay = Utility.ToDateTimeString(DateTime.Now, "yyyy-MM-dd");
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            // The chart request has no busy flag. Each call sends a new request, and each response
            // overwrites UpdateSimpleChartScriptArgs.
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }
        #endregion
        #region ---News---
        #region ---属性数据---
        /// <summary>
        /// NewsIsBusy blocks overlapping news requests and, like the quote flag, is cleared only in
        /// the callback.
        /// </summary>
        private bool _newsIsBusy;
        private string _newsFooterText;
        /// <summary>
        /// The collection is created once with the field and is changed in place through Clear and
        /// Add by the command, the callback and ClearPageDataValue.
        /// </summary>
        private ObservableRangeCollection<NewsItemModel> _newsOptionItems = new ObservableRangeCollection<NewsItemModel>();
        private int _newsListViewHeightRequest;
        private Command _loadNewsCommand;
        private bool _webViewIsFinished;
        #endregion
        /// <summary>
        /// 消息选项列表
        /// </summary>
        public ObservableRangeCollection<NewsItemModel> NewsOptionItems
        {
            get { return _newsOptionItems; }
            // The setter assigns the field directly without SetProperty. The code in this class
            // never replaces the collection; it only clears it and adds to it.
            set { _newsOptionItems = value; }
        }
        /// <summary>
        /// 消息相关查询是否正在忙碌
        /// </summary>
        public bool NewsIsBusy
        {
            get { return _newsIsBusy; }
            set { SetProperty(ref _newsIsBusy, value); }
        }
        /// <summary>
        /// 消息底部文本
        /// </summary>
        public string NewsFooterText
        {
            get { return _newsFooterText; }
            set { SetProperty(ref _newsFooterText, value); }
        }
        /// <summary>
        /// 消息显示区域的列表视图高度
        /// </summary>
        public int NewsListViewHeightRequest
        {
            get { return _newsListViewHeightRequest; }
            set { SetProperty(ref _newsListViewHeightRequest, value); }
        }
        /// <summary>
        /// 消息相关查询异步命令
        /// </summary>
        public Command LoadNewsCommand
        {
            // Created lazily and cached. It can execute only while NewsIsBusy is false.
            get { return _loadNewsCommand ?? (_loadNewsCommand = new Command(async () => await ExecuteLoadNewsCommand(), () => { return !NewsIsBusy; })); }
        }

        /// <summary>
        /// Resets the list before a reload: it empties the items, shows the localized
        /// "LabelLoadingData" footer, and shrinks the list height back to 1. Then it sends the
        /// request. With no stock code, nothing is changed or sent.
        /// </summary>
        private async System.Threading.Tasks.Task ExecuteLoadNewsCommand()
        {
            LoadNewsCommand.ChangeCanExecute();

            if (string.IsNullOrWhiteSpace(StockCode))
            {
                return;
            }
            // The list must be cleared here because the news callback only appends items. Without
            // this, reloading would duplicate the headlines.
            NewsOptionItems.Clear();
            NewsFooterText = ThemeUtils.GetLabel("LabelLoadingData");
            NewsListViewHeightRequest = 1;
            LoadNewsAction();
        }
        /// <summary>
        /// Sends one news request unless one is already pending. The flag set here is cleared only
        /// in the news branch of RequsetCallBack.
        /// </summary>
        private void LoadNewsAction()
        {
            if (NewsIsBusy)
            {
                return;
            }
            NewsIsBusy = true;
            NewsReqModel reqModel = new NewsReqModel();

            reqModel.Token = App.svInstance.GenerateWebServicesToken("");
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            // The news service takes the market as its code string, unlike the quote and chart
            // requests, which take the market ID object.
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID().MarketCode;/*集团市场*/
            reqModel.InstrumentID = StockCode;
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }
        #endregion

        /// <summary>
        /// 备注：请求有动态参数 需要动态创建请求对象
        /// </summary>
        /// <param name="model"></param>
        protected override void RequsetCallBack(AbsRespModel model)
        {
            // The base handling runs first, then this override checks the response type. Quote,
            // news and chart responses each use a separate if, so one response is handled by each
            // branch whose type test it passes.
            base.RequsetCallBack(model);

            #region ---QuoteRespModel---
            // Quote branch. On success it stores the model, may start the chart, normalizes
            // StockCode, and fills every quote and financial text. Success or not, it always ends
            // by clearing the refresh indicator and the busy flag.
            if (model is QuoteRespModel)
            {
                QuoteRespModel respModel = model as QuoteRespModel;
                // On a failed or null response, all displayed values keep what they held before.
                // Only the flags at the end of this branch are reset.
                if (respModel != null && respModel.IsSuccess)
                {
                    CurQuoteRespModel = respModel;
                    // This covers the case where the web view finished before the quote arrived.
                    // If the web view finishes later, its setter starts the chart instead.
                    if (WebViewIsFinished) { LoadChartDataAction(); }
                    // The server symbol is run through Utility.FormatStockCode with the argument 5
                    // and compared with the current code. StockCode is reassigned only when they
                    // differ, so the favorite check re-runs only on a real change.
                    if (!StockCode.Equals(Utility.FormatStockCode(respModel.Symbol, 5))) { StockCode = Utility.FormatStockCode(respModel.Symbol, 5); }

                    HeaderTitle = respModel.Desp;

                    // The record is updated with the normalized StockCode, after the reassignment
                    // above. The wheel event is raised afterwards, so its handlers see the updated
                    // record.
                    RuntimeData.GetInstance().UpdateStockRecords(StockCode);
                    UpdateWheelDatasEvent?.Invoke(this, null);

                    // The best bid and ask use Utility.FormatPrice. Most day figures below use an
                    // explicit pattern with two or three decimals instead.
                    BidPriceValue = Utility.FormatPrice(respModel.BidBestPrice);
                    AskPriceValue = Utility.FormatPrice(respModel.AskBestPrice);

                    #region ---处理买卖盘价位---
                    // Ladder fill rule. With 3 bid prices, levels 1 to 3 get formatted prices and
                    // levels 4 and 5 get "-". With 7 prices, indexes 5 and 6 reach the switch and
                    // are ignored. With a null or empty list, all five levels keep their previous
                    // values.
                    List<string> bidList = respModel.BidList;
                    if (bidList != null && bidList.Count > 0)
                    {
                        int i = 0;
                        for (i = 0; i < bidList.Count; i++)
                        {
                            UpadteSubBidPriceValue(i, Utility.FormatPrice(bidList[i]));
                        }
                        for (; i < 5; i++)
                        {
                            UpadteSubBidPriceValue(i, "-");
                        }
                    }
                    // Asks follow the same rule as bids. A response with 2 asks shows two prices
                    // and three "-" placeholders.
                    List<string> askList = respModel.AskList;
                    if (askList != null && askList.Count > 0)
                    {
                        int i = 0;
                        for (i = 0; i < askList.Count; i++)
                        {
                            UpadteSubAskPriceValue(i, Utility.FormatPrice(askList[i]));
                        }
                        for (; i < 5; i++)
                        {
                            UpadteSubAskPriceValue(i, "-");
                        }
                    }
                    #endregion
                    /*3.2版本暂时无买卖盘量 便暂时允许这种写法*/
                    SubBidQtyValue1 = "-";
                    SubBidQtyValue2 = "-";
                    SubBidQtyValue3 = "-";
                    SubBidQtyValue4 = "-";
                    SubBidQtyValue5 = "-";
                    SubAskQtyValue1 = "-";
                    SubAskQtyValue2 = "-";
                    SubAskQtyValue3 = "-";
                    SubAskQtyValue4 = "-";
                    SubAskQtyValue5 = "-";
                    // Open and previous close go through FormatPrice. High, low and change use the
                    // "###,###,##0.00" pattern, which gives two decimals with thousands grouping.
                    OpenValueText = Utility.FormatPrice(respModel.Open);
                    PrevCloseValueText = Utility.FormatPrice(respModel.PrevClose);
                    HightValue = Utility.FormatObject(respModel.High, "###,###,##0.00");
                    LowValue = Utility.FormatObject(respModel.Low, "###,###,##0.00");
                    // The change string is parsed with Utility.ParseBigDecimal, and ThemeUtils
                    // picks the rise or fall color from that parsed value.
                    ChangeTextColor = ThemeUtils.GetRiseFallColor(Utility.ParseBigDecimal(respModel.Change));
                    ChangeValue = Utility.FormatObject(respModel.Change, "###,###,##0.00");
                    // PctChange is turned into a percentage string with 2 decimals by
                    // Utility.CalculatePercentageString.
                    ChangePctValue = Utility.CalculatePercentageString(respModel.PctChange, 2);
                    // The currency code is mapped to a label ID, and the localized label is shown.
                    // ReportingCurrencyValueText below shows the raw code instead.
                    CurrencyValue = ThemeUtils.GetLabel(MarketID.CurrencyLabelID(respModel.Currency));
                    UpdatedValue = respModel.GetTimeText();

                    #region ---BasicInformation---
                    // BasicInformation may be null. The code, currency, lot and trading-status
                    // texts below come from the response itself and are set either way. Listing
                    // date, short-sell and ISIN, plus every bank and financial section, need
                    // basicInfo.
                    var basicInfo = respModel.BasicInformation;
                    InstrumentCodeText = Utility.FormatStockCode(respModel.Symbol, 5);
                    TradeCurrencyValueText = ThemeUtils.GetLabel(MarketID.CurrencyLabelID(respModel.Currency));
                    BoardLotValueText = Utility.FormatQty(respModel.LotSize);
                    // When Utility.IsBoolean reports Suspension as true, the text is the "LabelNo"
                    // label. Otherwise it is "LabelYes".
                    TradingStatusValueText = Utility.IsBoolean(respModel.Suspension)?ThemeUtils.GetLabel("LabelNo") : ThemeUtils.GetLabel("LabelYes");
                    if (basicInfo != null)
                    {
                        // Empty strings and nulls from the server are shown as a single "-". The
                        // same rule applies to the other basicInfo string fields below.
                        ListingDateValueText = string.IsNullOrEmpty(basicInfo.ListingDate) ? "-" : basicInfo.ListingDate;
                        ShortSellingValueText = Utility.IsBoolean(basicInfo.ShortSellFlag) ? ThemeUtils.GetLabel("LabelYes") : ThemeUtils.GetLabel("LabelNo");
                        IsInCodeValueText = string.IsNullOrEmpty(basicInfo.ISINCode) ? "-" : basicInfo.ISINCode;
                    }
                    // Each end of the range is formatted only when it is not blank, and the two
                    // ends are joined by "-". A blank low gives text that starts with the hyphen.
                    // A blank high gives text that ends with it. If both are blank, the text is
                    // just "-". The 52-week range on the next line follows the same rule.
                    LHValueText = (string.IsNullOrWhiteSpace(respModel.Low) ? "" : Utility.FormatPrice(respModel.Low)) + "-" + (string.IsNullOrWhiteSpace(respModel.High) ? "" : Utility.FormatPrice(respModel.High));
                    WLHValueText = (string.IsNullOrWhiteSpace(respModel.LW52) ? "" : Utility.FormatPrice(respModel.LW52)) + "-" + (string.IsNullOrWhiteSpace(respModel.HW52) ? "" : Utility.FormatPrice(respModel.HW52));
                    // These figures go through Formatter.FormattedUnit, not the fixed decimal
                    // patterns used elsewhere.
                    DivPayoutValueText = Formatter.FormattedUnit(respModel.Dividend);
                    MarketCapValueText = Formatter.FormattedUnit(respModel.MarketCap);
                    LotSizeValueText = Utility.FormatQty(respModel.LotSize);
                    VolumeValueText = Formatter.FormattedUnit(respModel.Volume);
                    TurnoverValueText = Formatter.FormattedUnit(respModel.Turnover);
                    YieldValueText = Formatter.FormattedUnit(respModel.Yield);
                    EPSValueText = Formatter.FormattedUnit(respModel.EPS);
                    PEValueText = Formatter.FormattedUnit(respModel.PERatio);

                    if (basicInfo != null)
                    {
                        // The match is exact and case-sensitive against "Banks". Any other sector
                        // value, including null, gives false, which hides all four bank layouts.
                        bool isBank = "Banks".Equals(basicInfo.Sector);
                        BankFrofitLossLayoutIsVisible = isBank;
                        BankFinancialStatusLayout1IsVisible = isBank;
                        BankFinancialStatusLayout2IsVisible = isBank;
                        BankFinancialRatioLayoutIsVisible = isBank;
                        // Fiscal year-end, statement type, data unit, announcement date and
                        // year-end text all show "-" when empty.
                        FiscalYearClosingDateValueText = string.IsNullOrEmpty(basicInfo.YearEndDate) ? "-" : basicInfo.YearEndDate;
                        ReportingCurrencyValueText = respModel.Currency;
                        ReportingTypeValueText = string.IsNullOrEmpty(basicInfo.StatementType) ? "-" : basicInfo.StatementType;
                        ReportingUnitValueText = string.IsNullOrEmpty(basicInfo.DataUnitUsed) ? "-" : basicInfo.DataUnitUsed; 
                        LatestPerformanceValueText = string.IsNullOrEmpty(basicInfo.ReportAnnouncedDate) ? "-" : basicInfo.ReportAnnouncedDate;
                        FiscalYearValueText = string.IsNullOrEmpty(basicInfo.YearEndText) ? "-" : basicInfo.YearEndText;
                        // The per-share figures use "###,###,##0.000", which gives three decimals
                        // with grouping. All of the balance sheet, status and ratio values below
                        // use the same pattern.
                        EarningsPerShareValueText = Utility.FormatObject(basicInfo.EarnPerShare, "###,###,##0.000");
                        DividendPerShareValueText = Utility.FormatObject(basicInfo.DividendPerShare, "###,###,##0.000");
                        NetAssetValuePerShareValueText = Utility.FormatObject(basicInfo.NetAssetValue, "###,###,##0.000");
                    #endregion
                        #region ---BalanceSheet---
                        // When BalanceSheet is null, every income-statement text keeps its earlier
                        // value: "--" after a clear, or the previous instrument's figures
                        // otherwise.
                        var balanceSheet = respModel.BalanceSheet;
                        if (balanceSheet != null)
                        {
                            // The five bank-only lines are skipped for non-banks. Their layouts
                            // are hidden in that case, so the values they hold are not shown.
                            if (isBank)
                            {
                                NetInterestIncomeValueText = Utility.FormatObject(balanceSheet.InterestIncome, "###,###,##0.000");
                                OtherOperatingIncomeValueText = Utility.FormatObject(balanceSheet.OtherOperatingIncome, "###,###,##0.000");
                                TotalOperatingExpensesValueText = Utility.FormatObject(balanceSheet.TotalOperExpenses, "###,###,##0.000");
                                ImpairmentLossesAndReservesValueText = Utility.FormatObject(balanceSheet.TotalImpairmentLossesAndProvisions, "###,###,##0.000");
                                NetInsuranceClaimsValueText = Utility.FormatObject(balanceSheet.NetInsuranceClaimsIncurred, "###,###,##0.000");
                            }

                            // Operating profit, exceptional items, pre-tax profit and net profit
                            // are filled for every instrument whose response has a BalanceSheet.
                            OperatingProfitValueText = Utility.FormatObject(balanceSheet.OperatingProfitLoss, "###,###,##0.000");
                            SpecialProjectValueText = Utility.FormatObject(balanceSheet.ExceptionalItems, "###,###,##0.000");
                            ProfitBeforeTaxValueText = Utility.FormatObject(balanceSheet.ProfitLossBeforeTaxation, "###,###,##0.000");
                            ProfitAttributableToShareholdersValueText = Utility.FormatObject(balanceSheet.NetProfitLoss, "###,###,##0.000");
                        }
                        #endregion
                        #region ---FinancialStatus---
                        // When FinancialStatus is null, all status texts keep their earlier
                        // values.
                        var financialStatus = respModel.FinancialStatus;
                        if (financialStatus != null)
                        {
                            if (isBank)
                            {
                                IntangibleAssetsValueText = Utility.FormatObject(financialStatus.IntangibleAssets, "###,###,##0.000");
                                LoansAndAdvancesToCustomersValueText = Utility.FormatObject(financialStatus.LoansAndAdvancesToCustomers, "###,###,##0.000");
                                CashHandAndShortFundsValueText = Utility.FormatObject(financialStatus.CashAndShortTermFunds, "###,###,##0.000");
                                OtherAssetsValueText = Utility.FormatObject(financialStatus.OtherAssets, "###,###,##0.000");
                                CustomerDepositsValueText = Utility.FormatObject(financialStatus.DepositsFromCustomers, "###,###,##0.000");
                                DerivativeInstrumentValueText = Utility.FormatObject(financialStatus.DerivativesAsset, "###,###,##0.000");
                                OtherLiabilitiesValueText = Utility.FormatObject(financialStatus.OtherLiabilities, "###,###,##0.000");
                                ShareholderFundsValueText = Utility.FormatObject(financialStatus.ShareHoldersEquity, "###,###,##0.000");
                            }

                            // Fixed and total assets are the only status values filled outside the
                            // bank check.
                            FixedAssetsValueText = Utility.FormatObject(financialStatus.FixedAssets, "###,###,##0.000");
                            TotalAssetsValueText = Utility.FormatObject(financialStatus.TotalAssets, "###,###,##0.000");
                        }
                        #endregion
                        #region ---FinancialRatio---
                        // When FinancialRatio is null, all ratio texts keep their earlier values.
                        var financialRatio = respModel.FinancialRatio;
                        if (financialRatio != null)
                        {
                            if (isBank)
                            {
                                CapitalAdequacyRatioValueText = Utility.FormatObject(financialRatio.CapitalAdequacyRatio, "###,###,##0.000");
                                CostToIncomeValueText = Utility.FormatObject(financialRatio.CostToIncome, "###,###,##0.000");
                                LoansYoyGrowthValueText = Utility.FormatObject(financialRatio.LoansGrowth, "###,###,##0.000");
                                DepositsYoyGrowthValueText = Utility.FormatObject(financialRatio.DepositsGrowth, "###,###,##0.000");
                                LiquidFundDepositsValueText = Utility.FormatObject(financialRatio.LiquidFundDeposits, "###,###,##0.000");
                                AverageLiquidityRatioValueText = Utility.FormatObject(financialRatio.AverageLiquidityRatio, "###,###,##0.000");
                                LoansDepositsValueText = Utility.FormatObject(financialRatio.LoansOverDeposits, "###,###,##0.000");
                                LoansTotalEquityValueText = Utility.FormatObject(financialRatio.LoansOverTotalEquity, "###,###,##0.000");
                                LoansTotalAssetsValueText = Utility.FormatObject(financialRatio.LoansOverTotalAssets, "###,###,##0.000");
                                DepositsTotalEquityValueText = Utility.FormatObject(financialRatio.DepositsOverTotalEquity, "###,###,##0.000");
                                DepositsTotalAssetsValueText = Utility.FormatObject(financialRatio.DepositsOverTotalAssets, "###,###,##0.000");
                                ReturnOnAverageLoansValueText = Utility.FormatObject(financialRatio.ReturnOnAverageLoans, "###,###,##0.000");
                                ReturnOnAverageDepositsValueText = Utility.FormatObject(financialRatio.ReturnOnAverageDeposits, "###,###,##0.000");
                            }

                            // These seven ratios are filled for any instrument that has a
                            // FinancialRatio section.
                            ReturnOnEquityValueText = Utility.FormatObject(financialRatio.ReturnOnEquity, "###,###,##0.000");
                            ReturnOnTotalAssetsValueText = Utility.FormatObject(financialRatio.ReturnOnTotalAssets, "###,###,##0.000");
                            DividendPayoutValueText = Utility.FormatObject(financialRatio.DividendPayout, "###,###,##0.000");
                            HighestPEWithinTheCoveredPeriodValueText = Utility.FormatObject(financialRatio.HighestPEinFinYear, "###,###,##0.000");
                            LowestPEWithinTheCoveredPeriodValueText = Utility.FormatObject(financialRatio.LowestPEinFinYear, "###,###,##0.000");
                            HighestYieldWithinTheCoveredPeriodValueText = Utility.FormatObject(financialRatio.HighestYieldinFinYear, "###,###,##0.000");
                            LowestYieldWithinTheCoveredPeriodValueText = Utility.FormatObject(financialRatio.LowestYieldinFinYear, "###,###,##0.000");
                        }
                        #endregion
                    }
                }
                // These resets sit outside the success check, so a failed quote still stops the
                // refresh indicator and lets the command run again.
                PullIsRefreshing = false;
                IsQuoteBusy = false;
                // After the busy flag is cleared, this re-query turns the bound refresh control
                // back on.
                QuoteCommand.ChangeCanExecute();
            }
            #endregion
            #region ---NewsRespModel---
            // News branch. On success with at least one item, it appends the items and resizes the
            // list. Either way, it clears the busy flag so the news command can run again.
            if (model is NewsRespModel)
            {
                NewsRespModel respModel = model as NewsRespModel;
                // A response that succeeds but has a null or empty NewsList adds nothing and
                // leaves the footer text as the caller last set it.
                if (respModel != null && respModel.IsSuccess && respModel.NewsList != null && respModel.NewsList.Count > 0)
                {
                    NewsItemModel newsItemModel = null;
                    foreach (NewsModel rspNewsItemModel in respModel.NewsList)
                    {
                        newsItemModel = new NewsItemModel();
                        newsItemModel.Source = rspNewsItemModel.Source;
                        newsItemModel.Headline = rspNewsItemModel.Headline;
                        // LastUpdate is parsed with Convert.ToDateTime. A null string becomes
                        // DateTime.MinValue, and text that cannot be parsed throws a
                        // FormatException.
                        newsItemModel.LastUpdateDateTime = Convert.ToDateTime(rspNewsItemModel.LastUpdate);
                        newsItemModel.NewsID = rspNewsItemModel.NewsID;
                        NewsOptionItems.Add(newsItemModel);
                    }
                    // The height is the item count times the medium list row height. For example,
                    // 4 items with a 60-unit row height give 240. Because the collection is
                    // appended to, the count includes any items that were already present.
                    NewsListViewHeightRequest = NewsOptionItems.Count * ThemeUtils.ListRowHeightM();
                }
                // Cleared outside the success check, so a failed news request still re-enables
                // LoadNewsCommand.
                NewsIsBusy = false;
                LoadNewsCommand.ChangeCanExecute();
            }
            #endregion
            #region ---QuoteChartRespModel---
            // Chart branch. It hides the loading indicator and then shows either the no-data view
            // or the chart. A failed response shows neither.
            if (model is QuoteChartRespModel)
            {
                QuoteChartRespModel respModel = model as QuoteChartRespModel;
                ChartLoadingIsVisible = false;
                if (respModel != null && respModel.IsSuccess)
                {
                    // A successful response with blank ChartData counts as "no data": the
                    // empty-state view is shown and the chart layout stays hidden.
                    if (string.IsNullOrWhiteSpace(respModel.ChartData))
                    {
                        ChartNoDataIsVisible = true;
                        ChartRelativeLayoutIsVisible = false;
                    }
                    else
                    {
                        ChartNoDataIsVisible = false;
                        ChartRelativeLayoutIsVisible = true;
                        // The script arguments are the chart data followed by ", " and the current
                        // ChartHeight. For example, a height of 240 adds ", 240" after the data.
                        // ChartHeight must be set before the response arrives, or the default 0 is
                        // sent.
                        UpdateSimpleChartScriptArgs = respModel.ChartData + ", " + ChartHeight;
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Maps a zero-based ladder index to one of the five bid price properties. Indexes outside
        /// 0 to 4 match no case and change nothing.
        /// </summary>
        private void UpadteSubBidPriceValue(int pIndex, string pBidPriceValue)
        {
            switch (pIndex)
            {
                case 0:
                    SubBidPriceValue1 = pBidPriceValue;
                    break;
                case 1:
                    SubBidPriceValue2 = pBidPriceValue;
                    break;
                case 2:
                    SubBidPriceValue3 = pBidPriceValue;
                    break;
                case 3:
                    SubBidPriceValue4 = pBidPriceValue;
                    break;
                case 4:
                    SubBidPriceValue5 = pBidPriceValue;
                    break;
            }
        }
        /// <summary>
        /// Maps a zero-based ladder index to one of the five ask price properties. As with bids,
        /// indexes outside 0 to 4 are ignored.
        /// </summary>
        private void UpadteSubAskPriceValue(int pIndex, string pAskPriceValue)
        {
            switch (pIndex)
            {
                case 0:
                    SubAskPriceValue1 = pAskPriceValue;
                    break;
                case 1:
                    SubAskPriceValue2 = pAskPriceValue;
                    break;
                case 2:
                    SubAskPriceValue3 = pAskPriceValue;
                    break;
                case 3:
                    SubAskPriceValue4 = pAskPriceValue;
                    break;
                case 4:
                    SubAskPriceValue5 = pAskPriceValue;
                    break;
            }
        }

        #region ---收藏添加相关---
        /// <summary>
        /// The favorite list is one string, and the button state is stored as image and selector
        /// names for the view to resolve.
        /// </summary>
        private string _favoriteStocks;
        private string _favoriteBtnImageFile;
        private string _favoriteBtnDrawableSelector;

        /// <summary>
        /// This is the value RuntimeData returned when the view model was built. The favorite check
        /// searches it with the StockCode and MarketCode key.
        /// </summary>
        public string FavoriteStocks
        {
            get { return _favoriteStocks; }
            set { SetProperty(ref _favoriteStocks, value); }
        }
        public string FavoriteBtnImageFile
        {
            get { return _favoriteBtnImageFile; }
            set { SetProperty(ref _favoriteBtnImageFile, value); }
        }
        public string FavoriteBtnDrawableSelector
        {
            get { return _favoriteBtnDrawableSelector; }
            set { SetProperty(ref _favoriteBtnDrawableSelector, value); }
        }
        /// <summary>
        /// Works out whether the current instrument is a favorite and applies the matching button
        /// images. Without both codes, the instrument is treated as not a favorite.
        /// </summary>
        private void RefreshFavoriteUI()
        {
            bool isFavorite = false;
            if (!string.IsNullOrWhiteSpace(StockCode) && !string.IsNullOrWhiteSpace(MarketCode))
            {
                // The key is StockCode, a colon, then MarketCode. For example, stock "00005" in
                // market "X" is looked up as "00005:X" by Utility.CheckStrIsExistedInStrs.
                isFavorite = Utility.CheckStrIsExistedInStrs(StockCode + ":" + MarketCode, FavoriteStocks);
            }
            RefreshFavoriteUI(isFavorite);
        }
        /// <summary>
        /// Public so that callers can set the button directly, for example after adding or removing
        /// a favorite, without recomputing it from FavoriteStocks.
        /// </summary>
        public void RefreshFavoriteUI(bool pIsFavorite)
        {

            if (pIsFavorite)
            {
                // Favorites use the "header_added" image and selector pair. All other cases use
                // the "header_addstock" pair.
                FavoriteBtnImageFile = "header_added";
                FavoriteBtnDrawableSelector = "header_added_selector";
            }
            else
            {
                FavoriteBtnImageFile = "header_addstock";
                FavoriteBtnDrawableSelector = "header_addstock_selector";
            }
        }
        #endregion

        /// <summary>
        /// 清空页面相关数据值
        /// </summary>
        public void ClearPageDataValue()
        {
            // The header goes back to the localized "LabelMarketQuote" label, and the stored quote
            // is dropped. A web view finishing after this point will therefore not request a chart
            // until a new quote arrives.
            HeaderTitle = ThemeUtils.GetLabel("LabelMarketQuote");
            CurQuoteRespModel = null;

            // The quote area uses a single "-" as its placeholder, matching what the callback
            // writes for missing ladder levels.
            BidPriceValue = "-";
            AskPriceValue = "-";

            SubBidPriceValue1 = "-";
            SubBidPriceValue2 = "-";
            SubBidPriceValue3 = "-";
            SubBidPriceValue4 = "-";
            SubBidPriceValue5 = "-";
            SubAskPriceValue1 = "-";
            SubAskPriceValue2 = "-";
            SubAskPriceValue3 = "-";
            SubAskPriceValue4 = "-";
            SubAskPriceValue5 = "-";

            SubBidQtyValue1 = "-";
            SubBidQtyValue2 = "-";
            SubBidQtyValue3 = "-";
            SubBidQtyValue4 = "-";
            SubBidQtyValue5 = "-";
            SubAskQtyValue1 = "-";
            SubAskQtyValue2 = "-";
            SubAskQtyValue3 = "-";
            SubAskQtyValue4 = "-";
            SubAskQtyValue5 = "-";
            OpenValueText = "-";
            PrevCloseValueText = "-";

            // The change color goes back to the theme's "sys_font_color" resource, so no rise or
            // fall color lingers from the previous instrument.
            ChangeTextColor = ThemeUtils.GetColorByRscId("sys_font_color");
            ChangeValue = "-";
            ChangePctValue = "-";

            HightValue = "-";
            LowValue = "-";

            CurrencyValue = "-";
            UpdatedValue = "-";

            // Both chart views are hidden. The loading flag is not touched here, so it keeps its
            // current value.
            ChartNoDataIsVisible = false;
            ChartRelativeLayoutIsVisible = false;

            // Only the news items are cleared. The footer text and list height keep their values
            // until LoadNewsCommand runs again.
            NewsOptionItems.Clear();

            // The information and financial tables use "--" as their placeholder. A response with
            // a missing section leaves these in place.
            InstrumentCodeText = "--";
            TradeCurrencyValueText = "--";
            BoardLotValueText = "--";
            TradingStatusValueText = "--";
            ListingDateValueText = "--";
            ShortSellingValueText = "--";
            IsInCodeValueText = "--";
            LHValueText = "--";
            WLHValueText = "--";
            YieldValueText = "--";
            DivPayoutValueText = "--";
            EPSValueText = "--";
            MarketCapValueText = "--";
            LotSizeValueText = "--";
            PEValueText = "--";
            VolumeValueText = "--";
            TurnoverValueText = "--";

            FiscalYearClosingDateValueText = "--";
            ReportingCurrencyValueText = "--";
            ReportingTypeValueText = "--";
            ReportingUnitValueText = "--";
            LatestPerformanceValueText = "--";
            FiscalYearValueText = "--";
            EarningsPerShareValueText = "--";
            DividendPerShareValueText = "--";
            NetAssetValuePerShareValueText = "--";


            NetInterestIncomeValueText = "--";
            OtherOperatingIncomeValueText = "--";
            TotalOperatingExpensesValueText = "--";
            ImpairmentLossesAndReservesValueText = "--";
            NetInsuranceClaimsValueText = "--";
            OperatingProfitValueText = "--";
            SpecialProjectValueText = "--";
            ProfitBeforeTaxValueText = "--";
            ProfitAttributableToShareholdersValueText = "--";

            IntangibleAssetsValueText = "--";
            LoansAndAdvancesToCustomersValueText = "--";
            CashHandAndShortFundsValueText = "--";
            OtherAssetsValueText = "--";
            CustomerDepositsValueText = "--";
            DerivativeInstrumentValueText = "--";
            OtherLiabilitiesValueText = "--";
            ShareholderFundsValueText = "--";
            FixedAssetsValueText = "--";
            TotalAssetsValueText = "--";

            CapitalAdequacyRatioValueText = "--";
            CostToIncomeValueText = "--";
            LoansYoyGrowthValueText = "--";
            DepositsYoyGrowthValueText = "--";
            LiquidFundDepositsValueText = "--";
            AverageLiquidityRatioValueText = "--";
            LoansDepositsValueText = "--";
            LoansTotalEquityValueText = "--";
            LoansTotalAssetsValueText = "--";
            DepositsTotalEquityValueText = "--";
            DepositsTotalAssetsValueText = "--";
            ReturnOnAverageLoansValueText = "--";
            ReturnOnAverageDepositsValueText = "--";
            ReturnOnEquityValueText = "--";
            ReturnOnTotalAssetsValueText = "--";
            DividendPayoutValueText = "--";
            HighestPEWithinTheCoveredPeriodValueText = "--";
            LowestPEWithinTheCoveredPeriodValueText = "--";
            HighestYieldWithinTheCoveredPeriodValueText = "--";
            LowestYieldWithinTheCoveredPeriodValueText = "--";
        }

        /// <summary>
        /// 更新交易账户类型
        /// </summary>
        public void UpdateTradeAccCategory()
        {
            // Sets AccountTypeText from the login state. A logged-in user gets the real or virtual
            // account label, and anyone else gets "--".
            if (LoginManager.GetInstance().IsLogin())
            {
                // The account category string from LoginManager is converted to the
                // AccountCategory enum through StringEnums.GetEnum.
                AccountCategory accountCategory = StringEnums.GetEnum<AccountCategory>(LoginManager.GetInstance().TradingAccCategory);
                // Only RealAccount produces the real-account label. Every other category value
                // shows the "LabelVirtualAccount" label.
                AccountTypeText = accountCategory == AccountCategory.RealAccount ? ThemeUtils.GetLabel("LabelRealAccount") : ThemeUtils.GetLabel("LabelVirtualAccount");
            }
            else
            {
                // Logged-out users see the same "--" placeholder that the information tables use.
                AccountTypeText = "--";
            }
        }
    }
}
