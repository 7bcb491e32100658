/*
 * Backs a stock quote page. It sends quote, intraday chart, news and watchlist requests for the
 * current StockCode or the saved favorites, and turns each reply into display strings, colors,
 * visibility flags and list items. All four requests go through ServicesDispatcher to the one
 * RequsetCallBack override, which tests each reply's runtime type and releases the matching busy
 * flag. The chart is requested only when a successful quote is held in CurQuoteRespModel and
 * WebViewIsFinished is true, whichever of the two happens last. Favorites live in one
 * FavoriteStocks string, which the toggle methods edit, persist through RuntimeData and upload on
 * request. ClearPageDataValue and RefreshPageLabelText fill the value fields with placeholders and
 * the captions with localized text; the constructor runs both first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Interface;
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
    /// The constructor takes the height of the page content area, which BackImgIsVisible uses when
    /// it sizes the watchlist layout. Most members are text, color, image or visibility properties
    /// stored through SetProperty. The behavior sits in the command handlers, the request builders,
    /// RequsetCallBack and the favorites helpers.
    /// </summary>
    public class MarketQuoteViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised with null event arguments after each successful quote reply, once StockCode and
        /// the RuntimeData stock records have been updated. A failed quote reply does not raise it.
        /// </summary>
        public event EventHandler UpdateWheelDatasEvent;
        /// <summary>
        /// Content height passed to the constructor. It is the base for the watchlist layout height
        /// whenever BackImgIsVisible is false.
        /// </summary>
        private double mvPageContentHeight;
        /// <summary>
        /// Holds the last successful quote reply. It is nulled when a new quote is requested and by
        /// ClearPageDataValue. The WebViewIsFinished setter reads it to decide whether a chart can
        /// be loaded yet.
        /// </summary>
        private QuoteRespModel _curQuoteRespModel;
        private bool _backImgIsVisible;
        private double _watchListLayoutHeightRequest;
        private bool _searchMenuIsVisible;
        private string _powerAndTypeText;
        /// <summary>
        /// Section visibility flags. Of these, only ChartRelativeLayoutIsVisible,
        /// ChartNoDataIsVisible and ChartLoadingIsVisible are set within this class, by the
        /// constructor, ClearPageDataValue, LoadChartDataAction and the chart reply.
        /// </summary>
        private bool _watchListLayoutIsVisible;
        private bool _quoteLayoutIsVisible;
        private bool _chartRelativeLayoutIsVisible;
        private bool _chartNoDataIsVisible;
        private bool _chartLoadingIsVisible;
        private bool _chartLayoutIsVisible;
        private bool _companyLayoutIsVisible;
        private bool _financialLayoutIsVisible;
        private bool _newsLayoutIsVisible;
        private string _stockCode;
        private ImageSource _marketIconSource;
        private string _stockName;
        private ImageSource _changeArrowImageSouce;
        private Color _riseFallColor;
        private string _lastPriceText;
        /// <summary>
        /// Raw best bid from the quote reply. Writing it through BuyPriceValue also rewrites
        /// _buyPriceText, so the raw value and its display text change together.
        /// </summary>
        private string _buyPriceValue;
        private string _buyPriceText;
        private Color _buyTextColor;
        private string _buyPriceBtnImageFile;
        private string _buyPriceBtnDrawableSelector;
        private string _sellPriceValue;
        private string _sellPriceText;
        private Color _sellTextColor;
        private string _sellPriceBtnImageFile;
        private string _sellPriceBtnDrawableSelector;
        private string _changePriceAndPctText;
        private string _openValueText;
        private string _prevCloseValueText;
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
        private string _instrumentCodeText;
        private string _tradeCurrencyValueText;
        private string _boardLotValueText;
        private string _tradingStatusValueText;
        private string _listingDateValueText;
        private string _shortSellingValueText;
        private string _isInCodeValueText;
        /// <summary>
        /// All four are set together from one sector test in the quote reply. They decide whether
        /// the bank-only financial rows show.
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
        private string _netInterestIncomeValueText;
        private string _otherOperatingIncomeValueText;
        private string _totalOperatingExpensesValueText;
        private string _impairmentLossesAndReservesValueText;
        private string _netInsuranceClaimsValueText;
        private string _operatingProfitValueText;
        private string _specialProjectValueText;
        private string _profitBeforeTaxValueText;
        private string _profitAttributableToShareholdersValueText;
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

        private bool _pullIsRefreshing;
        /// <summary>
        /// One busy flag for each guarded request kind: quote, news and watchlist. Each is set just
        /// before its request is sent and is cleared only when a reply of the matching response
        /// type reaches RequsetCallBack.
        /// </summary>
        private bool _isQuoteBusy;
        private Command _quoteCommand;
        private ObservableRangeCollection<NewsItemModel> _newsOptionItems = new ObservableRangeCollection<NewsItemModel>();
        private bool _newsIsBusy;
        private string _newsFooterText;
        private int _newsListViewHeightRequest;
        private Command _loadNewsCommand;
        /// <summary>
        /// Once this flag is true, a held quote is enough to start a chart request.
        /// </summary>
        private bool _webViewIsFinished;
        private double _chartHeight;
        /// <summary>
        /// Chart data text from the server, followed by a comma, a space and ChartHeight. It is
        /// composed in the chart reply branch.
        /// </summary>
        private string _updateSimpleChartScriptArgs;
        private string _watchlistFooterText;
        private bool _watchlistIsBusy;
        private bool _watchlistIsRefreshing;

        private ObservableRangeCollection<StockItemModel> _watchlistOptionItems = new ObservableRangeCollection<StockItemModel>();
        private Command _loadWatchlistCommand;
        /// <summary>
        /// Set true after each favorites toggle and never set back to false in this class.
        /// </summary>
        private bool _isFavoriteStocksChange;
        /// <summary>
        /// Favorite stock codes kept as one string. Within this class it is changed only through
        /// the Utility add and remove helpers. It is sent whole as the watchlist request's
        /// InstrumentID and as the favorites upload.
        /// </summary>
        private string _favoriteStocks;
        private string _favoriteBtnImageFile;
        private string _favoriteBtnDrawableSelector;
        /// <summary>
        /// Localized caption texts. RefreshPageLabelText fills them from ThemeUtils.GetLabel.
        /// </summary>
        private string _openLabelText;
        private string _prevCloseLabelText;
        private string _lHLabelText;
        private string _wLHLabelText;
        private string _divPayoutLabelText;
        private string _ePSLabelText;
        private string _marketCapLabelText;
        private string _pELabelText;
        private string _lotSizeLabelText;
        private string _yieldLabelText;
        private string _volumeLabelText;
        private string _turnoverLabelText;
        private string _chartNoDataLabeText;
        private string _corporateBasicDataTitleText;
        private string _instrumentCodeLabelText;
        private string _listingDateLabelText;
        private string _tradeCurrencyLabelText;
        private string _boardLotLabelText;
        private string _tradingStatusLabelText;
        private string _shortSellingLabelText;
        private string _isInCodeLabelText;
        private string _financialMoreText;
        private string _financialBasicDataTitleText;
        private string _fiscalYearClosingDateLabelText;
        private string _reportingCurrencyLabelText;
        private string _reportingTypeLabelText;
        private string _reportingUnitLabelText;
        private string _latestPerformanceLabelText;
        private string _fiscalYearLabelText;
        private string _earningsPerShareLabelText;
        private string _dividendPerShareLabelText;
        private string _netAssetValuePerShareLabelText;
        private string _frofitLossTitleText;
        private string _netInterestIncomeLabelText;
        private string _otherOperatingIncomeLabelText;
        private string _totalOperatingExpensesLabelText;
        private string _impairmentLossesAndReservesLabelText;
        private string _netInsuranceClaimsLabelText;
        private string _operatingProfitLabelText;
        private string _specialProjectLabelText;
        private string _profitBeforeTaxLabelText;
        private string _profitAttributableToShareholdersLabelText;
        private string _financialStatusTitleText;
        private string _fixedAssetsLabelText;
        private string _intangibleAssetsLabelText;
        private string _loansAndAdvancesToCustomersLabelText;
        private string _cashHandAndShortFundsLabelText;
        private string _otherAssetsLabelText;
        private string _totalAssetsLabelText;
        private string _customerDepositsLabelText;
        private string _derivativeInstrumentLabelText;
        private string _otherLiabilitiesLabelText;
        private string _shareholderFundsLabelText;
        private string _financialRatioTitleText;
        private string _capitalAdequacyRatioLabelText;
        private string _costToIncomeLabelText;
        private string _loansYoyGrowthLabelText;
        private string _depositsYoyGrowthLabelText;
        private string _liquidFundDepositsLabelText;
        private string _averageLiquidityRatioLabelText;
        private string _loansDepositsLabelText;
        private string _loansTotalEquityLabelText;
        private string _loansTotalAssetsLabelText;
        private string _depositsTotalEquityLabelText;
        private string _depositsTotalAssetsLabelText;
        private string _returnOnAverageLoansLabelText;
        private string _returnOnAverageDepositsLabelText;
        private string _returnOnEquityLabelText;
        private string _returnOnTotalAssetsLabelText;
        private string _dividendPayoutLabelText;
        private string _highestPEWithinTheCoveredPeriodLabelText;
        private string _lowestPEWithinTheCoveredPeriodLabelText;
        private string _highestYieldWithinTheCoveredPeriodLabelText;
        private string _lowestYieldWithinTheCoveredPeriodLabelText;
        private string _headerStackLabelText;
        private string _headerLastLabelText;
        private string _headerChangePctLabelText;

        /// <summary>
        /// The order of calls matters here. FavoriteStocks is loaded first so that
        /// RefreshFavoriteUI has a list to check. RefreshFavoriteUI runs while StockCode is still
        /// unset, before ClearPageDataValue empties it. NewsListViewHeightRequest starts at 1 until
        /// a non-empty news reply sets it from the item count.
        /// </summary>
        public MarketQuoteViewModel(double pPageContentHeight)
        {
            this.mvPageContentHeight = pPageContentHeight;
            this.FavoriteStocks = RuntimeData.GetInstance().GetFavoriteStocksOld();
            // The market icon is resolved once, from the market ID current at construction. A
            // later change of market ID in RuntimeData does not update it here.
            this.MarketIconSource = ThemeUtils.GetImageSource(MarketID.MarketIcon(RuntimeData.GetInstance().GetMarketID()));
            this.ChartRelativeLayoutIsVisible = false;
            this.ChartNoDataIsVisible = false;
            this.ChartLoadingIsVisible = false;
            this.RefreshFavoriteUI();
            this.RefreshPageBuySellUI();
            this.RefreshPageLabelText();
            this.ClearPageDataValue();
            this.NewsListViewHeightRequest = 1;
        }

        /// <summary>
        /// Null until a quote succeeds. It becomes null again whenever a new quote is requested or
        /// the page is cleared. A non-null value is what lets the WebViewIsFinished setter start a
        /// chart load.
        /// </summary>
        public QuoteRespModel CurQuoteRespModel
        {
            get { return _curQuoteRespModel; }
            set { SetProperty(ref _curQuoteRespModel, value); }
        }

        /// <summary>
        /// Setting this also recomputes WatchListLayoutHeightRequest: the full app area height when
        /// true, or the constructor's content height when false, each minus the page header height.
        /// For example, with an AppAreaHeight of 700, a header of 50 and a content height of 600,
        /// true gives 650 and false gives 550.
        /// </summary>
        public bool BackImgIsVisible
        {
            get { return _backImgIsVisible; }
            set { SetProperty(ref _backImgIsVisible, value); WatchListLayoutHeightRequest = BackImgIsVisible ? App.AppAreaHeight - ThemeUtils.PageHeaderHeight : mvPageContentHeight - ThemeUtils.PageHeaderHeight; }
        }

        public double WatchListLayoutHeightRequest
        {
            get { return _watchListLayoutHeightRequest; }
            set { SetProperty(ref _watchListLayoutHeightRequest, value); }
        }

        public bool SearchMenuIsVisible
        {
            get { return _searchMenuIsVisible; }
            set { SetProperty(ref _searchMenuIsVisible, value); }
        }

        /// <summary>
        /// Built in two places. RefreshPageLabelText builds it without a time, and each successful
        /// quote reply rebuilds it with the reply's time text appended.
        /// </summary>
        public string PowerAndTypeText
        {
            get { return _powerAndTypeText; }
            set { SetProperty(ref _powerAndTypeText, value); }
        }

        public bool WatchListLayoutIsVisible
        {
            get { return _watchListLayoutIsVisible; }
            set { SetProperty(ref _watchListLayoutIsVisible, value); }
        }

        public bool QuoteLayoutIsVisible
        {
            get { return _quoteLayoutIsVisible; }
            set { SetProperty(ref _quoteLayoutIsVisible, value); }
        }

        /// <summary>
        /// True only after a successful chart reply that carries data. LoadChartDataAction,
        /// ClearPageDataValue, the constructor and a no-data reply all set it false.
        /// </summary>
        public bool ChartRelativeLayoutIsVisible
        {
            get { return _chartRelativeLayoutIsVisible; }
            set { SetProperty(ref _chartRelativeLayoutIsVisible, value); }
        }

        /// <summary>
        /// True only after a successful chart reply with blank data. A reply with data clears it,
        /// as does ClearPageDataValue. Starting a new chart load does not clear it.
        /// </summary>
        public bool ChartNoDataIsVisible
        {
            get { return _chartNoDataIsVisible; }
            set { SetProperty(ref _chartNoDataIsVisible, value); }
        }

        /// <summary>
        /// Shown from the moment a chart request is sent until any chart reply arrives, whether it
        /// succeeded or not.
        /// </summary>
        public bool ChartLoadingIsVisible
        {
            get { return _chartLoadingIsVisible; }
            set { SetProperty(ref _chartLoadingIsVisible, value); }
        }

        public bool ChartLayoutIsVisible
        {
            get { return _chartLayoutIsVisible; }
            set { SetProperty(ref _chartLayoutIsVisible, value); }
        }

        public bool CompanyLayoutIsVisible
        {
            get { return _companyLayoutIsVisible; }
            set { SetProperty(ref _companyLayoutIsVisible, value); }
        }

        public bool FinancialLayoutIsVisible
        {
            get { return _financialLayoutIsVisible; }
            set { SetProperty(ref _financialLayoutIsVisible, value); }
        }

        public bool NewsLayoutIsVisible
        {
            get { return _newsLayoutIsVisible; }
            set { SetProperty(ref _newsLayoutIsVisible, value); }
        }

        /// <summary>
        /// Instrument code used by the quote, chart and news requests and by the favorites toggle.
        /// A blank or whitespace code makes the quote, chart and news load paths send nothing. A
        /// successful quote reply replaces it with the formatted server symbol when the two differ.
        /// </summary>
        public string StockCode
        {
            get { return _stockCode; }
            set { SetProperty(ref _stockCode, value); }
        }

        public ImageSource MarketIconSource
        {
            get { return _marketIconSource; }
            set { SetProperty(ref _marketIconSource, value); }
        }

        public string StockName
        {
            get { return _stockName; }
            set { SetProperty(ref _stockName, value); }
        }

        /// <summary>
        /// Chosen by ThemeUtils.SetArrowImage from the reply's raw change string.
        /// ClearPageDataValue nulls it.
        /// </summary>
        public ImageSource ChangeArrowImageSouce
        {
            get { return _changeArrowImageSouce; }
            set { SetProperty(ref _changeArrowImageSouce, value); }
        }

        public Color RiseFallColor
        {
            get { return _riseFallColor; }
            set { SetProperty(ref _riseFallColor, value); }
        }

        public string LastPriceText
        {
            get { return _lastPriceText; }
            set { SetProperty(ref _lastPriceText, value); }
        }

        /// <summary>
        /// Writing the raw bid also rewrites BuyPriceText. A null, empty or whitespace value gives
        /// the LabelBuy1 text followed by a space and two dashes; any other value is passed through
        /// Utility.FormatPrice. ExecuteQuoteCommand and ClearPageDataValue write an empty string so
        /// that this placeholder shows while no price is known.
        /// </summary>
        public string BuyPriceValue
        {
            get { return _buyPriceValue; }
            set
            {
                SetProperty(ref _buyPriceValue, value);
                BuyPriceText = string.IsNullOrWhiteSpace(BuyPriceValue) ? ThemeUtils.GetLabel("LabelBuy1") + " --" : Utility.FormatPrice(BuyPriceValue);
            }
        }

        public string BuyPriceText
        {
            get { return _buyPriceText; }
            set { SetProperty(ref _buyPriceText, value); }
        }

        public Color BuyTextColor
        {
            get { return _buyTextColor; }
            set { SetProperty(ref _buyTextColor, value); }
        }

        public string BuyPriceBtnImageFile
        {
            get { return _buyPriceBtnImageFile; }
            set { SetProperty(ref _buyPriceBtnImageFile, value); }
        }

        public string BuyPriceBtnDrawableSelector
        {
            get { return _buyPriceBtnDrawableSelector; }
            set { SetProperty(ref _buyPriceBtnDrawableSelector, value); }
        }

        /// <summary>
        /// Works like BuyPriceValue, but for the best ask, and uses the LabelSell1 text for the
        /// blank placeholder.
        /// </summary>
        public string SellPriceValue
        {
            get { return _sellPriceValue; }
            set
            {
                SetProperty(ref _sellPriceValue, value);
                SellPriceText = string.IsNullOrWhiteSpace(SellPriceValue) ? ThemeUtils.GetLabel("LabelSell1") + " --" : Utility.FormatPrice(SellPriceValue);
            }
        }

        public string SellPriceText
        {
            get { return _sellPriceText; }
            set { SetProperty(ref _sellPriceText, value); }
        }

        public Color SellTextColor
        {
            get { return _sellTextColor; }
            set { SetProperty(ref _sellTextColor, value); }
        }

        public string SellPriceBtnImageFile
        {
            get { return _sellPriceBtnImageFile; }
            set { SetProperty(ref _sellPriceBtnImageFile, value); }
        }

        public string SellPriceBtnDrawableSelector
        {
            get { return _sellPriceBtnDrawableSelector; }
            set { SetProperty(ref _sellPriceBtnDrawableSelector, value); }
        }

        /// <summary>
        /// The quote reply builds this as the formatted change, two spaces, then in parentheses the
        /// percentage from CalculatePercentageString called with 2. The cleared state is two
        /// dashes.
        /// </summary>
        public string ChangePriceAndPctText
        {
            get { return _changePriceAndPctText; }
            set { SetProperty(ref _changePriceAndPctText, value); }
        }

        public string OpenValueText
        {
            get { return _openValueText; }
            set { SetProperty(ref _openValueText, value); }
        }

        public string PrevCloseValueText
        {
            get { return _prevCloseValueText; }
            set { SetProperty(ref _prevCloseValueText, value); }
        }

        /// <summary>
        /// Day range text: the formatted low, a dash, then the formatted high, with a blank side
        /// left empty. If both are blank the result is just "-". If only the high is blank, it is
        /// the formatted low followed by "-".
        /// </summary>
        public string LHValueText
        {
            get { return _lHValueText; }
            set { SetProperty(ref _lHValueText, value); }
        }

        /// <summary>
        /// Uses the same low-dash-high pattern as LHValueText, built from the reply's LW52 and HW52
        /// fields.
        /// </summary>
        public string WLHValueText
        {
            get { return _wLHValueText; }
            set { SetProperty(ref _wLHValueText, value); }
        }

        public string DivPayoutValueText
        {
            get { return _divPayoutValueText; }
            set { SetProperty(ref _divPayoutValueText, value); }
        }

        public string EPSValueText
        {
            get { return _ePSValueText; }
            set { SetProperty(ref _ePSValueText, value); }
        }

        /// <summary>
        /// Like volume, turnover, dividend, EPS, yield and P/E, this value goes through
        /// Formatter.FormattedUnit rather than Utility.FormatPrice.
        /// </summary>
        public string MarketCapValueText
        {
            get { return _marketCapValueText; }
            set { SetProperty(ref _marketCapValueText, value); }
        }

        public string PEValueText
        {
            get { return _pEValueText; }
            set { SetProperty(ref _pEValueText, value); }
        }

        public string LotSizeValueText
        {
            get { return _lotSizeValueText; }
            set { SetProperty(ref _lotSizeValueText, value); }
        }

        public string YieldValueText
        {
            get { return _yieldValueText; }
            set { SetProperty(ref _yieldValueText, value); }
        }

        public string VolumeValueText
        {
            get { return _volumeValueText; }
            set { SetProperty(ref _volumeValueText, value); }
        }

        public string TurnoverValueText
        {
            get { return _turnoverValueText; }
            set { SetProperty(ref _turnoverValueText, value); }
        }

        /// <summary>
        /// Holds the formatted symbol from the quote reply, so after a reply it matches the
        /// normalized StockCode.
        /// </summary>
        public string InstrumentCodeText
        {
            get { return _instrumentCodeText; }
            set { SetProperty(ref _instrumentCodeText, value); }
        }


        public string TradeCurrencyValueText
        {
            get { return _tradeCurrencyValueText; }
            set { SetProperty(ref _tradeCurrencyValueText, value); }
        }

        /// <summary>
        /// Shows the same reply LotSize as LotSizeValueText, and both use Utility.FormatQty.
        /// </summary>
        public string BoardLotValueText
        {
            get { return _boardLotValueText; }
            set { SetProperty(ref _boardLotValueText, value); }
        }

        /// <summary>
        /// Shows the LabelNo text when Utility.IsBoolean reports the reply's Suspension value as
        /// true, and the LabelYes text otherwise.
        /// </summary>
        public string TradingStatusValueText
        {
            get { return _tradingStatusValueText; }
            set { SetProperty(ref _tradingStatusValueText, value); }
        }

        public string ListingDateValueText
        {
            get { return _listingDateValueText; }
            set { SetProperty(ref _listingDateValueText, value); }
        }

        /// <summary>
        /// A ShortSellFlag that IsBoolean reports as true maps to LabelYes, the reverse of the
        /// mapping used for TradingStatusValueText.
        /// </summary>
        public string ShortSellingValueText
        {
            get { return _shortSellingValueText; }
            set { SetProperty(ref _shortSellingValueText, value); }
        }

        public string IsInCodeValueText
        {
            get { return _isInCodeValueText; }
            set { SetProperty(ref _isInCodeValueText, value); }
        }

        public bool BankFrofitLossLayoutIsVisible
        {
            get { return _bankFrofitLossLayoutIsVisible; }
            set { SetProperty(ref _bankFrofitLossLayoutIsVisible, value); }
        }

        public bool BankFinancialStatusLayout1IsVisible
        {
            get { return _bankFinancialStatusLayout1IsVisible; }
            set { SetProperty(ref _bankFinancialStatusLayout1IsVisible, value); }
        }

        public bool BankFinancialStatusLayout2IsVisible
        {
            get { return _bankFinancialStatusLayout2IsVisible; }
            set { SetProperty(ref _bankFinancialStatusLayout2IsVisible, value); }
        }

        public bool BankFinancialRatioLayoutIsVisible
        {
            get { return _bankFinancialRatioLayoutIsVisible; }
            set { SetProperty(ref _bankFinancialRatioLayoutIsVisible, value); }
        }

        /// <summary>
        /// The text fields of the basic-information block show a single dash when the reply's value
        /// is null or empty. Before any reply, ClearPageDataValue sets them to two dashes.
        /// </summary>
        public string FiscalYearClosingDateValueText
        {
            get { return _fiscalYearClosingDateValueText; }
            set { SetProperty(ref _fiscalYearClosingDateValueText, value); }
        }

        public string ReportingCurrencyValueText
        {
            get { return _reportingCurrencyValueText; }
            set { SetProperty(ref _reportingCurrencyValueText, value); }
        }

        public string ReportingTypeValueText
        {
            get { return _reportingTypeValueText; }
            set { SetProperty(ref _reportingTypeValueText, value); }
        }

        public string ReportingUnitValueText
        {
            get { return _reportingUnitValueText; }
            set { SetProperty(ref _reportingUnitValueText, value); }
        }

        public string LatestPerformanceValueText
        {
            get { return _latestPerformanceValueText; }
            set { SetProperty(ref _latestPerformanceValueText, value); }
        }

        public string FiscalYearValueText
        {
            get { return _fiscalYearValueText; }
            set { SetProperty(ref _fiscalYearValueText, value); }
        }

        public string EarningsPerShareValueText
        {
            get { return _earningsPerShareValueText; }
            set { SetProperty(ref _earningsPerShareValueText, value); }
        }

        public string DividendPerShareValueText
        {
            get { return _dividendPerShareValueText; }
            set { SetProperty(ref _dividendPerShareValueText, value); }
        }

        public string NetAssetValuePerShareValueText
        {
            get { return _netAssetValuePerShareValueText; }
            set { SetProperty(ref _netAssetValuePerShareValueText, value); }
        }

        /// <summary>
        /// Bank-only field. The reply writes it only when the sector is exactly "Banks"; for any
        /// other stock it keeps its earlier text.
        /// </summary>
        public string NetInterestIncomeValueText
        {
            get { return _netInterestIncomeValueText; }
            set { SetProperty(ref _netInterestIncomeValueText, value); }
        }

        public string OtherOperatingIncomeValueText
        {
            get { return _otherOperatingIncomeValueText; }
            set { SetProperty(ref _otherOperatingIncomeValueText, value); }
        }

        public string TotalOperatingExpensesValueText
        {
            get { return _totalOperatingExpensesValueText; }
            set { SetProperty(ref _totalOperatingExpensesValueText, value); }
        }

        public string ImpairmentLossesAndReservesValueText
        {
            get { return _impairmentLossesAndReservesValueText; }
            set { SetProperty(ref _impairmentLossesAndReservesValueText, value); }
        }

        public string NetInsuranceClaimsValueText
        {
            get { return _netInsuranceClaimsValueText; }
            set { SetProperty(ref _netInsuranceClaimsValueText, value); }
        }

        public string OperatingProfitValueText
        {
            get { return _operatingProfitValueText; }
            set { SetProperty(ref _operatingProfitValueText, value); }
        }

        public string SpecialProjectValueText
        {
            get { return _specialProjectValueText; }
            set { SetProperty(ref _specialProjectValueText, value); }
        }

        public string ProfitBeforeTaxValueText
        {
            get { return _profitBeforeTaxValueText; }
            set { SetProperty(ref _profitBeforeTaxValueText, value); }
        }

        public string ProfitAttributableToShareholdersValueText
        {
            get { return _profitAttributableToShareholdersValueText; }
            set { SetProperty(ref _profitAttributableToShareholdersValueText, value); }
        }

        public string FixedAssetsValueText
        {
            get { return _fixedAssetsValueText; }
            set { SetProperty(ref _fixedAssetsValueText, value); }
        }

        public string IntangibleAssetsValueText
        {
            get { return _intangibleAssetsValueText; }
            set { SetProperty(ref _intangibleAssetsValueText, value); }
        }

        public string LoansAndAdvancesToCustomersValueText
        {
            get { return _loansAndAdvancesToCustomersValueText; }
            set { SetProperty(ref _loansAndAdvancesToCustomersValueText, value); }
        }

        public string CashHandAndShortFundsValueText
        {
            get { return _cashHandAndShortFundsValueText; }
            set { SetProperty(ref _cashHandAndShortFundsValueText, value); }
        }

        public string OtherAssetsValueText
        {
            get { return _otherAssetsValueText; }
            set { SetProperty(ref _otherAssetsValueText, value); }
        }

        public string TotalAssetsValueText
        {
            get { return _totalAssetsValueText; }
            set { SetProperty(ref _totalAssetsValueText, value); }
        }

        public string CustomerDepositsValueText
        {
            get { return _customerDepositsValueText; }
            set { SetProperty(ref _customerDepositsValueText, value); }
        }

        public string DerivativeInstrumentValueText
        {
            get { return _derivativeInstrumentValueText; }
            set { SetProperty(ref _derivativeInstrumentValueText, value); }
        }

        public string OtherLiabilitiesValueText
        {
            get { return _otherLiabilitiesValueText; }
            set { SetProperty(ref _otherLiabilitiesValueText, value); }
        }

        public string ShareholderFundsValueText
        {
            get { return _shareholderFundsValueText; }
            set { SetProperty(ref _shareholderFundsValueText, value); }
        }

        public string CapitalAdequacyRatioValueText
        {
            get { return _capitalAdequacyRatioValueText; }
            set { SetProperty(ref _capitalAdequacyRatioValueText, value); }
        }

        public string CostToIncomeValueText
        {
            get { return _costToIncomeValueText; }
            set { SetProperty(ref _costToIncomeValueText, value); }
        }

        public string LoansYoyGrowthValueText
        {
            get { return _loansYoyGrowthValueText; }
            set { SetProperty(ref _loansYoyGrowthValueText, value); }
        }

        public string DepositsYoyGrowthValueText
        {
            get { return _depositsYoyGrowthValueText; }
            set { SetProperty(ref _depositsYoyGrowthValueText, value); }
        }

        public string LiquidFundDepositsValueText
        {
            get { return _liquidFundDepositsValueText; }
            set { SetProperty(ref _liquidFundDepositsValueText, value); }
        }

        public string AverageLiquidityRatioValueText
        {
            get { return _averageLiquidityRatioValueText; }
            set { SetProperty(ref _averageLiquidityRatioValueText, value); }
        }

        public string LoansDepositsValueText
        {
            get { return _loansDepositsValueText; }
            set { SetProperty(ref _loansDepositsValueText, value); }
        }

        public string LoansTotalEquityValueText
        {
            get { return _loansTotalEquityValueText; }
            set { SetProperty(ref _loansTotalEquityValueText, value); }
        }

        public string LoansTotalAssetsValueText
        {
            get { return _loansTotalAssetsValueText; }
            set { SetProperty(ref _loansTotalAssetsValueText, value); }
        }

        public string DepositsTotalEquityValueText
        {
            get { return _depositsTotalEquityValueText; }
            set { SetProperty(ref _depositsTotalEquityValueText, value); }
        }

        public string DepositsTotalAssetsValueText
        {
            get { return _depositsTotalAssetsValueText; }
            set { SetProperty(ref _depositsTotalAssetsValueText, value); }
        }

        public string ReturnOnAverageLoansValueText
        {
            get { return _returnOnAverageLoansValueText; }
            set { SetProperty(ref _returnOnAverageLoansValueText, value); }
        }

        public string ReturnOnAverageDepositsValueText
        {
            get { return _returnOnAverageDepositsValueText; }
            set { SetProperty(ref _returnOnAverageDepositsValueText, value); }
        }

        public string ReturnOnEquityValueText
        {
            get { return _returnOnEquityValueText; }
            set { SetProperty(ref _returnOnEquityValueText, value); }
        }

        public string ReturnOnTotalAssetsValueText
        {
            get { return _returnOnTotalAssetsValueText; }
            set { SetProperty(ref _returnOnTotalAssetsValueText, value); }
        }

        public string DividendPayoutValueText
        {
            get { return _dividendPayoutValueText; }
            set { SetProperty(ref _dividendPayoutValueText, value); }
        }

        public string HighestPEWithinTheCoveredPeriodValueText
        {
            get { return _highestPEWithinTheCoveredPeriodValueText; }
            set { SetProperty(ref _highestPEWithinTheCoveredPeriodValueText, value); }
        }

        public string LowestPEWithinTheCoveredPeriodValueText
        {
            get { return _lowestPEWithinTheCoveredPeriodValueText; }
            set { SetProperty(ref _lowestPEWithinTheCoveredPeriodValueText, value); }
        }

        public string HighestYieldWithinTheCoveredPeriodValueText
        {
            get { return _highestYieldWithinTheCoveredPeriodValueText; }
            set { SetProperty(ref _highestYieldWithinTheCoveredPeriodValueText, value); }
        }

        public string LowestYieldWithinTheCoveredPeriodValueText
        {
            get { return _lowestYieldWithinTheCoveredPeriodValueText; }
            set { SetProperty(ref _lowestYieldWithinTheCoveredPeriodValueText, value); }
        }

        /// <summary>
        /// ExecuteQuoteCommand raises this flag. It is dropped when any quote reply arrives,
        /// whether it succeeded or not.
        /// </summary>
        public bool PullIsRefreshing
        {
            get { return _pullIsRefreshing; }
            set { SetProperty(ref _pullIsRefreshing, value); }
        }

        /// <summary>
        /// Read by QuoteAction's guard and by QuoteCommand's can-execute test. It is true from the
        /// moment a quote request is sent until a QuoteRespModel reply is handled.
        /// </summary>
        public bool IsQuoteBusy
        {
            get { return _isQuoteBusy; }
            set { SetProperty(ref _isQuoteBusy, value); }
        }

        /// <summary>
        /// Created on first read and reused after that, so the ChangeCanExecute calls in this class
        /// reach the same instance that callers were given. The command can execute only while
        /// IsQuoteBusy is false.
        /// </summary>
        public Command QuoteCommand
        {
            get
            {
                return _quoteCommand ?? (_quoteCommand = new Command(async () => await ExecuteQuoteCommand(),
                    () => { return !IsQuoteBusy; }
                ));
            }
        }

        /// <summary>
        /// With a non-blank StockCode, it shows the pull indicator and blanks the bid and ask so
        /// that their placeholders show. It also drops the previous quote so that the web view
        /// cannot start a chart for stale data, then sends the request. With a blank code it only
        /// refreshes the can-execute state.
        /// </summary>
        async Task ExecuteQuoteCommand()
        {
            // The can-execute refresh runs before QuoteAction sets IsQuoteBusy. So the guard
            // inside QuoteAction, not this call, is what turns away a second request while one is
            // outstanding.
            QuoteCommand.ChangeCanExecute();
            if (!string.IsNullOrWhiteSpace(StockCode))
            {
                PullIsRefreshing = true;
                BuyPriceValue = string.Empty;
                SellPriceValue = string.Empty;
                // With the quote cleared, a WebViewIsFinished change during the request cannot
                // start a chart load until the new reply has been stored.
                CurQuoteRespModel = null;
                QuoteAction();
            }
        }

        /// <summary>
        /// Builds the detail quote request from the runtime market ID, the current language,
        /// StockCode and a freshly generated token. The reply goes to RequsetCallBack, parsed as
        /// JSON. The method returns at once if a quote is already pending.
        /// </summary>
        private void QuoteAction()
        {
            if (IsQuoteBusy) return;
            IsQuoteBusy = true;
            QuoteReqModel reqModel = new QuoteReqModel();
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.InstrumentID = StockCode;
            // A new token is generated for each request. Every request builder here does the same,
            // except SaveFavoriteStocksAction.
            reqModel.Token = App.svInstance.GenerateWebServicesToken();
            reqModel.ShowDetail = "BI,BS,FS,FR";
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }

        /// <summary>
        /// The setter stores the value without SetProperty. Within this class, the list is only
        /// cleared and appended to, always on the instance created with the field.
        /// </summary>
        public ObservableRangeCollection<NewsItemModel> NewsOptionItems
        {
            get { return _newsOptionItems; }
            set { _newsOptionItems = value; }
        }

        public bool NewsIsBusy
        {
            get { return _newsIsBusy; }
            set { SetProperty(ref _newsIsBusy, value); }
        }

        public string NewsFooterText
        {
            get { return _newsFooterText; }
            set { SetProperty(ref _newsFooterText, value); }
        }

        /// <summary>
        /// Set to 1 while news is loading or the page is cleared. After a non-empty reply it
        /// becomes the item count times ThemeUtils.ListRowHeightM(); for example, 5 items at a row
        /// height of 60 give 300.
        /// </summary>
        public int NewsListViewHeightRequest
        {
            get { return _newsListViewHeightRequest; }
            set { SetProperty(ref _newsListViewHeightRequest, value); }
        }

        /// <summary>
        /// Created lazily, like QuoteCommand. It can execute only while NewsIsBusy is false.
        /// </summary>
        public Command LoadNewsCommand
        {
            get
            {
                return _loadNewsCommand ?? (_loadNewsCommand = new Command(async () => await ExecuteLoadNewsCommand(),
                     () => { return !NewsIsBusy; }
                ));
            }
        }

        /// <summary>
        /// With a non-blank StockCode, it empties the list, shows the loading footer, collapses the
        /// list height to 1 and sends the request. The news reply never changes NewsFooterText, so
        /// the footer keeps the loading label after the list fills.
        /// </summary>
        async Task ExecuteLoadNewsCommand()
        {
            LoadNewsCommand.ChangeCanExecute();
            if (!string.IsNullOrWhiteSpace(StockCode))
            {
                NewsOptionItems.Clear();
                NewsFooterText = ThemeUtils.GetLabel("LabelLoadingData");
                NewsListViewHeightRequest = 1;
                LoadNewsAction();
            }
        }


        /// <summary>
        /// Returns at once while a news load is pending. The market code is read from the runtime
        /// market ID, whereas the quote and chart requests are given the ID value itself.
        /// </summary>
        private void LoadNewsAction()
        {
            if (NewsIsBusy) return;
            NewsIsBusy = true;
            NewsReqModel reqModel = new NewsReqModel();
            reqModel.Token = App.svInstance.GenerateWebServicesToken();
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID().MarketCode;
            reqModel.InstrumentID = StockCode;
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }

        /// <summary>
        /// Setting this true while a quote is held starts a chart load. Together with the matching
        /// check in the quote reply, this loads the chart once both conditions hold, in either
        /// order. Setting it true again while a quote is held reloads the chart.
        /// </summary>
        public bool WebViewIsFinished
        {
            get { return _webViewIsFinished; }
            set
            {
                SetProperty(ref _webViewIsFinished, value);
                if (WebViewIsFinished && CurQuoteRespModel != null)
                {
                    LoadChartDataAction();
                }
            }
        }

        /// <summary>
        /// Read when the chart reply arrives and appended to the chart script arguments. It is not
        /// sent with the chart request.
        /// </summary>
        public double ChartHeight
        {
            get { return _chartHeight; }
            set { SetProperty(ref _chartHeight, value); }
        }

        public string UpdateSimpleChartScriptArgs
        {
            get { return _updateSimpleChartScriptArgs; }
            set { SetProperty(ref _updateSimpleChartScriptArgs, value); }
        }

        /// <summary>
        /// Has no busy guard, so each call sends another request. It shows the loading indicator
        /// and hides the chart area until the reply chooses between the chart and the no-data view.
        /// A blank StockCode skips everything, including the indicator.
        /// </summary>
        private void LoadChartDataAction()
        {
            if (!string.IsNullOrWhiteSpace(StockCode))
            {
                ChartLoadingIsVisible = true;
                ChartRelativeLayoutIsVisible = false;
                QuoteChartReqModel reqModel = new QuoteChartReqModel();
                reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
                reqModel.Language = ThemeUtils.GetCurrentLanguage();
                reqModel.InstrumentID = StockCode;
                reqModel.Token = App.svInstance.GenerateWebServicesToken();
                // Requests the five-minute period value, starting from today's local date
                // formatted as yyyy-MM-dd.
                reqModel.Period = ReqOrRespArgType.CHART_PERIOD_FIVEMINUTE.GetStringValue();
                reqModel.StartDay = Utility.ToDateTimeString(DateTime.Now, "yyyy-MM-dd");
                reqModel.ReqMode = AbsReqModel.RequstMode.Get;
                ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
            }
        }

        /// <summary>
        /// Shows the loading label during a request and GetFooterText of the item count after a
        /// non-empty reply. An empty or failed reply leaves the loading label in place.
        /// </summary>
        public string WatchlistFooterText
        {
            get { return _watchlistFooterText; }
            set { SetProperty(ref _watchlistFooterText, value); }
        }

        public bool WatchlistIsBusy
        {
            get { return _watchlistIsBusy; }
            set { SetProperty(ref _watchlistIsBusy, value); }
        }

        public bool WatchlistIsRefreshing
        {
            get { return _watchlistIsRefreshing; }
            set { SetProperty(ref _watchlistIsRefreshing, value); }
        }

        /// <summary>
        /// The watchlist reply appends to this collection after ExecuteLoadWatchlistCommand has
        /// cleared it. The setter stores the value without SetProperty.
        /// </summary>
        public ObservableRangeCollection<StockItemModel> WatchlistOptionItems
        {
            get { return _watchlistOptionItems; }
            set { _watchlistOptionItems = value; }
        }

        /// <summary>
        /// Created lazily, like the other commands. It can execute only while WatchlistIsBusy is
        /// false.
        /// </summary>
        public Command LoadWatchlistCommand
        {
            get
            {
                return _loadWatchlistCommand ?? (_loadWatchlistCommand = new Command(async () => await ExecuteLoadWatchlistCommand(),
                    () => { return !WatchlistIsBusy; }));
            }
        }


        /// <summary>
        /// When favorites exist, it shows the refresh state, clears the list, sets the loading
        /// footer, then sends one quotes request for the whole FavoriteStocks string. When there
        /// are none, it shows the empty view without the error flag, sends nothing and leaves
        /// WatchlistIsRefreshing as it was.
        /// </summary>
        async Task ExecuteLoadWatchlistCommand()
        {
            LoadWatchlistCommand.ChangeCanExecute();
            if (!string.IsNullOrWhiteSpace(FavoriteStocks))
            {
                WatchlistIsRefreshing = true;
                WatchlistOptionItems.Clear();
                WatchlistFooterText = ThemeUtils.GetLabel("LabelLoadingData");
                LoadWatchlidAction();
            }
            else
            {
                EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                IsEmpty = true;
                IsError = false;
            }
        }

        /// <summary>
        /// Returns at once while a watchlist load is pending. Otherwise the favorites string is
        /// sent unchanged as InstrumentID, so every favorite is quoted in one request.
        /// </summary>
        private void LoadWatchlidAction()
        {
            if (WatchlistIsBusy) return;
            WatchlistIsBusy = true;
            QuotesReqModel reqModel = new QuotesReqModel();
            reqModel.MarketID = RuntimeData.GetInstance().GetMarketID();
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.InstrumentID = FavoriteStocks;
            reqModel.Token = App.svInstance.GenerateWebServicesToken();
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), ParserMode.Json);
        }

        /// <summary>
        /// The single reply handler for the quote, news, chart and watchlist requests. The base
        /// handler runs first, then each branch in turn tests the reply's runtime type. The quote,
        /// news and watchlist branches each reset their busy flag and can-execute state whether or
        /// not the reply succeeded. The chart branch has no busy flag to reset.
        /// </summary>
        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is QuoteRespModel)
            {
                QuoteRespModel quoteRespModel = model as QuoteRespModel;
                // A failed quote leaves every displayed value as it was. Only the refresh and busy
                // flags at the end of this branch change.
                if (quoteRespModel != null && quoteRespModel.IsSuccess)
                {
                    // The quote is stored before anything else, so from here on a
                    // WebViewIsFinished change can also start the chart.
                    CurQuoteRespModel = quoteRespModel;
                    if (this.WebViewIsFinished)
                    {
                        LoadChartDataAction();
                    }
                    // The server symbol is formatted and compared with StockCode. StockCode is
                    // rewritten only when they differ, so the code shown and reused by later
                    // requests is the server's formatted form of the symbol.
                    if (!this.StockCode.Equals(Utility.FormatStockCode(quoteRespModel.Symbol)))
                    {
                        StockCode = Utility.FormatStockCode(quoteRespModel.Symbol);
                    }
                    // The RuntimeData stock records are updated before UpdateWheelDatasEvent is
                    // raised.
                    RuntimeData.GetInstance().UpdateStockRecords(StockCode);
                    if (UpdateWheelDatasEvent != null) UpdateWheelDatasEvent(this, null);
                    ChangeArrowImageSouce = ThemeUtils.SetArrowImage(quoteRespModel.Change);
                    StockName = quoteRespModel.Desp;
                    LastPriceText = Utility.FormatPrice(quoteRespModel.Nominal);
                    // The change string is parsed with ParseBigDecimal, and the result picks the
                    // rise or fall color. The arrow image above is chosen from the same change
                    // string without parsing.
                    RiseFallColor = ThemeUtils.GetRiseFallColor((Utility.ParseBigDecimal(quoteRespModel.Change)));
                    ChangePriceAndPctText = Utility.FormatPrice(quoteRespModel.Change) + "  (" + Utility.CalculatePercentageString(quoteRespModel.PctChange, 2) + ")";
                    // These writes go through the setters that derive BuyPriceText and
                    // SellPriceText, so a blank best price shows its label placeholder.
                    BuyPriceValue = quoteRespModel.BidBestPrice;
                    SellPriceValue = quoteRespModel.AskBestPrice;
                    OpenValueText = Utility.FormatPrice(quoteRespModel.Open);
                    PrevCloseValueText = Utility.FormatPrice(quoteRespModel.PrevClose);
                    LHValueText = (string.IsNullOrWhiteSpace(quoteRespModel.Low) ? "" : Utility.FormatPrice(quoteRespModel.Low)) + "-" + (string.IsNullOrWhiteSpace(quoteRespModel.High) ? "" : Utility.FormatPrice(quoteRespModel.High));
                    WLHValueText = (string.IsNullOrWhiteSpace(quoteRespModel.LW52) ? "" : Utility.FormatPrice(quoteRespModel.LW52)) + "-" + (string.IsNullOrWhiteSpace(quoteRespModel.HW52) ? "" : Utility.FormatPrice(quoteRespModel.HW52));
                    MarketCapValueText = Formatter.FormattedUnit(quoteRespModel.MarketCap);
                    LotSizeValueText = Utility.FormatQty(quoteRespModel.LotSize);
                    VolumeValueText = Formatter.FormattedUnit((quoteRespModel.Volume));
                    TurnoverValueText = Formatter.FormattedUnit(quoteRespModel.Turnover);
                    DivPayoutValueText = Formatter.FormattedUnit(quoteRespModel.Dividend);
                    EPSValueText = Formatter.FormattedUnit(quoteRespModel.EPS);
                    YieldValueText = Formatter.FormattedUnit(quoteRespModel.Yield);
                    PEValueText = Formatter.FormattedUnit(quoteRespModel.PERatio);
                    // Rebuilds the notice with the reply's time text appended straight after the
                    // LabelUpdate text, with no space between them.
                    PowerAndTypeText = ThemeUtils.GetLabel("LabelPoweredByNotice") + " " + ThemeUtils.GetLabel("LabelQuoteDelayedNotice") + " " + ThemeUtils.GetLabel("LabelUpdate") + quoteRespModel.GetTimeText();

                    // The instrument code, trade currency, board lot and trading status come from
                    // the top-level reply. They are set even when BasicInformation is null.
                    QuoteBasicInformationModel basicInformationModel = quoteRespModel.BasicInformation;
                    InstrumentCodeText = Utility.FormatStockCode(quoteRespModel.Symbol);
                    // The reply's currency code is first mapped to a label ID by
                    // MarketID.CurrencyLabelID, then localized.
                    TradeCurrencyValueText = ThemeUtils.GetLabel(MarketID.CurrencyLabelID(quoteRespModel.Currency));
                    BoardLotValueText = Utility.FormatQty(quoteRespModel.LotSize);
                    TradingStatusValueText = Utility.IsBoolean(quoteRespModel.Suspension) ? ThemeUtils.GetLabel("LabelNo") : ThemeUtils.GetLabel("LabelYes");
                    // Without BasicInformation, the listing date, short selling and ISIN texts
                    // keep their earlier values. The listing date is shown as sent, with no date
                    // formatting.
                    if (basicInformationModel != null)
                    {
                        ListingDateValueText = string.IsNullOrEmpty(basicInformationModel.ListingDate) ? "-" : basicInformationModel.ListingDate;
                        ShortSellingValueText = Utility.IsBoolean(basicInformationModel.ShortSellFlag) ? ThemeUtils.GetLabel("LabelYes") : ThemeUtils.GetLabel("LabelNo");
                        IsInCodeValueText = string.IsNullOrEmpty(basicInformationModel.ISINCode) ? "-" : basicInformationModel.ISINCode;
                    }
                    // The whole financial section, including the bank layout flags, is skipped
                    // when BasicInformation is null. This holds even if the balance sheet, status
                    // or ratio parts are present.
                    if (basicInformationModel != null)
                    {
                        // An exact, case-sensitive match. Any other sector text, including a null
                        // sector, counts as not a bank.
                        bool isBank = "Banks".Equals(basicInformationModel.Sector);
                        BankFrofitLossLayoutIsVisible = isBank;
                        BankFinancialStatusLayout1IsVisible = isBank;
                        BankFinancialStatusLayout2IsVisible = isBank;
                        BankFinancialRatioLayoutIsVisible = isBank;
                        FiscalYearClosingDateValueText = string.IsNullOrEmpty(basicInformationModel.YearEndDate) ? "-" : basicInformationModel.YearEndDate;
                        // The reporting currency is the quote's currency code as sent, not
                        // localized like TradeCurrencyValueText.
                        ReportingCurrencyValueText = quoteRespModel.Currency;
                        ReportingTypeValueText = string.IsNullOrEmpty(basicInformationModel.StatementType) ? "-" : basicInformationModel.StatementType;
                        ReportingUnitValueText = string.IsNullOrEmpty(basicInformationModel.DataUnitUsed) ? "-" : basicInformationModel.DataUnitUsed;
                        LatestPerformanceValueText = string.IsNullOrEmpty(basicInformationModel.ReportAnnouncedDate) ? "-" : basicInformationModel.ReportAnnouncedDate;
                        FiscalYearValueText = string.IsNullOrEmpty(basicInformationModel.YearEndText) ? "-" : basicInformationModel.YearEndText;
                        // The per-share figures go through Utility.FormatObject, as do all the
                        // balance sheet, status and ratio values below.
                        EarningsPerShareValueText = Utility.FormatObject(basicInformationModel.EarnPerShare);
                        DividendPerShareValueText = Utility.FormatObject(basicInformationModel.DividendPerShare);
                        NetAssetValuePerShareValueText = Utility.FormatObject(basicInformationModel.NetAssetValue);
                        QuoteBalanceSheetModel quoteBalanceSheetModel = quoteRespModel.BalanceSheet;
                        if (quoteBalanceSheetModel != null)
                        {
                            // The bank-only profit and loss rows are written only for banks. For
                            // any other stock they keep what they held before, while their layout
                            // flags are false.
                            if (isBank)
                            {
                                NetInterestIncomeValueText = Utility.FormatObject(quoteBalanceSheetModel.InterestIncome);
                                OtherOperatingIncomeValueText = Utility.FormatObject(quoteBalanceSheetModel.OtherOperatingIncome);
                                TotalOperatingExpensesValueText = Utility.FormatObject(quoteBalanceSheetModel.TotalOperExpenses);
                                ImpairmentLossesAndReservesValueText = Utility.FormatObject(quoteBalanceSheetModel.TotalImpairmentLossesAndProvisions);
                                NetInsuranceClaimsValueText = Utility.FormatObject(quoteBalanceSheetModel.NetInsuranceClaimsIncurred);
                            }
                            // Written for every sector whenever a balance sheet is present.
                            OperatingProfitValueText = Utility.FormatObject(quoteBalanceSheetModel.OperatingProfitLoss);
                            SpecialProjectValueText = Utility.FormatObject(quoteBalanceSheetModel.ExceptionalItems);
                            ProfitBeforeTaxValueText = Utility.FormatObject(quoteBalanceSheetModel.ProfitLossBeforeTaxation);
                            ProfitAttributableToShareholdersValueText = Utility.FormatObject(quoteBalanceSheetModel.NetProfitLoss);
                        }
                        QuoteFinancialStatusModel quoteFinancialStatusModel = quoteRespModel.FinancialStatus;
                        if (quoteFinancialStatusModel != null)
                        {
                            // Follows the same split as the balance sheet: eight bank-only status
                            // fields, then fixed assets and total assets for every sector.
                            if (isBank)
                            {
                                IntangibleAssetsValueText = Utility.FormatObject(quoteFinancialStatusModel.IntangibleAssets);
                                LoansAndAdvancesToCustomersValueText = Utility.FormatObject(quoteFinancialStatusModel.LoansAndAdvancesToCustomers);
                                CashHandAndShortFundsValueText = Utility.FormatObject(quoteFinancialStatusModel.CashAndShortTermFunds);
                                OtherAssetsValueText = Utility.FormatObject(quoteFinancialStatusModel.OtherAssets);
                                CustomerDepositsValueText = Utility.FormatObject(quoteFinancialStatusModel.DepositsFromCustomers);
                                DerivativeInstrumentValueText = Utility.FormatObject(quoteFinancialStatusModel.DerivativesAsset);
                                OtherLiabilitiesValueText = Utility.FormatObject(quoteFinancialStatusModel.OtherLiabilities);
                                ShareholderFundsValueText = Utility.FormatObject(quoteFinancialStatusModel.ShareHoldersEquity);
                            }
                            FixedAssetsValueText = Utility.FormatObject(quoteFinancialStatusModel.FixedAssets);
                            TotalAssetsValueText = Utility.FormatObject(quoteFinancialStatusModel.TotalAssets);
                        }
                        QuoteFinancialRatioModel quoteFinancialRatioModel = quoteRespModel.FinancialRatio;
                        if (quoteFinancialRatioModel != null)
                        {
                            // Thirteen bank-only ratios come first. After them, return on equity,
                            // return on total assets, dividend payout and the covered-period PE
                            // and yield extremes are written for every sector.
                            if (isBank)
                            {
                                CapitalAdequacyRatioValueText = Utility.FormatObject(quoteFinancialRatioModel.CapitalAdequacyRatio);
                                CostToIncomeValueText = Utility.FormatObject(quoteFinancialRatioModel.CostToIncome);
                                LoansYoyGrowthValueText = Utility.FormatObject(quoteFinancialRatioModel.LoansGrowth);
                                DepositsYoyGrowthValueText = Utility.FormatObject(quoteFinancialRatioModel.DepositsGrowth);
                                LiquidFundDepositsValueText = Utility.FormatObject(quoteFinancialRatioModel.LiquidFundDeposits);
                                AverageLiquidityRatioValueText = Utility.FormatObject(quoteFinancialRatioModel.AverageLiquidityRatio);
                                LoansDepositsValueText = Utility.FormatObject(quoteFinancialRatioModel.LoansOverDeposits);
                                LoansTotalEquityValueText = Utility.FormatObject(quoteFinancialRatioModel.LoansOverTotalEquity);
                                LoansTotalAssetsValueText = Utility.FormatObject(quoteFinancialRatioModel.LoansOverTotalAssets);
                                DepositsTotalEquityValueText = Utility.FormatObject(quoteFinancialRatioModel.DepositsOverTotalEquity);
                                DepositsTotalAssetsValueText = Utility.FormatObject(quoteFinancialRatioModel.DepositsOverTotalAssets);
                                ReturnOnAverageLoansValueText = Utility.FormatObject(quoteFinancialRatioModel.ReturnOnAverageLoans);
                                ReturnOnAverageDepositsValueText = Utility.FormatObject(quoteFinancialRatioModel.ReturnOnAverageDeposits);
                            }
                            ReturnOnEquityValueText = Utility.FormatObject(quoteFinancialRatioModel.ReturnOnEquity);
                            ReturnOnTotalAssetsValueText = Utility.FormatObject(quoteFinancialRatioModel.ReturnOnTotalAssets);
                            DividendPayoutValueText = Utility.FormatObject(quoteFinancialRatioModel.DividendPayout);
                            HighestPEWithinTheCoveredPeriodValueText = Utility.FormatObject(quoteFinancialRatioModel.HighestPEinFinYear);
                            LowestPEWithinTheCoveredPeriodValueText = Utility.FormatObject(quoteFinancialRatioModel.LowestPEinFinYear);
                            HighestYieldWithinTheCoveredPeriodValueText = Utility.FormatObject(quoteFinancialRatioModel.HighestYieldinFinYear);
                            LowestYieldWithinTheCoveredPeriodValueText = Utility.FormatObject(quoteFinancialRatioModel.LowestYieldinFinYear);
                        }
                    }

                }
                // Reached for any QuoteRespModel reply, successful or not. The pull indicator and
                // the busy guard are released here, and QuoteCommand can run again.
                PullIsRefreshing = false;
                IsQuoteBusy = false;
                QuoteCommand.ChangeCanExecute();
            }
            // News items are appended to the existing list, which ExecuteLoadNewsCommand cleared
            // before the request. An empty or failed reply leaves the list, and its height of 1,
            // as they were.
            if (model is NewsRespModel)
            {
                NewsRespModel newsRespModel = model as NewsRespModel;
                if (newsRespModel != null && newsRespModel.IsSuccess)
                {
                    if (newsRespModel.NewsList != null && newsRespModel.NewsList.Count > 0)
                    {
                        NewsItemModel newsItemModel = null;
                        foreach (NewsModel mixtureItem in newsRespModel.NewsList)
                        {
                            // One NewsItemModel is built for each server item, in the order the
                            // reply lists them.
                            newsItemModel = new NewsItemModel();
                            newsItemModel.Source = mixtureItem.Source;
                            newsItemModel.Headline = mixtureItem.Headline;
                            // The update time is parsed with the current culture. Text it cannot
                            // read gives DateTime.MinValue, and the item is still added.
                            DateTime lastUpdateDateTime;
                            DateTime.TryParse(mixtureItem.LastUpdate, out lastUpdateDateTime);
                            newsItemModel.LastUpdateDateTime = lastUpdateDateTime;
                            newsItemModel.NewsID = mixtureItem.NewsID;
                            this.NewsOptionItems.Add(newsItemModel);
                            ;
                        }
                        NewsListViewHeightRequest = this.NewsOptionItems.Count * ThemeUtils.ListRowHeightM();
                    }
                }
                // Cleared for any news reply, so that LoadNewsCommand can run again.
                NewsIsBusy = false;
                LoadNewsCommand.ChangeCanExecute();
            }
            // The loading indicator is hidden for any chart reply. On success, blank chart data
            // shows the no-data view; otherwise the chart area is shown and the script arguments
            // are rebuilt. A failed reply changes neither view, so the chart area stays hidden
            // from LoadChartDataAction.
            if (model is QuoteChartRespModel)
            {
                QuoteChartRespModel quoteChartRespModel = model as QuoteChartRespModel;
                ChartLoadingIsVisible = false;
                if (quoteChartRespModel != null && quoteChartRespModel.IsSuccess)
                {
                    if (string.IsNullOrWhiteSpace(quoteChartRespModel.ChartData))
                    {
                        ChartNoDataIsVisible = true;
                        ChartRelativeLayoutIsVisible = false;
                    }
                    else
                    {
                        ChartNoDataIsVisible = false;
                        ChartRelativeLayoutIsVisible = true;
                        // Example: chart data text D with a ChartHeight of 250 gives "D, 250". The
                        // height is read when the reply arrives, not when the request was sent.
                        UpdateSimpleChartScriptArgs = quoteChartRespModel.ChartData + ", " + ChartHeight;
                    }
                }
            }
            //QuotesRespModel
            if (model is QuotesRespModel)
            {
                // Each quote in the reply becomes one StockItemModel, in reply order. The footer
                // text is then taken from the resulting item count.
                QuotesRespModel quotesRespModel = model as QuotesRespModel;
                if (quotesRespModel != null && quotesRespModel.IsSuccess)
                {
                    if (quotesRespModel.Quotes != null && quotesRespModel.Quotes.Count > 0)
                    {
                        StockItemModel stockItemModel = null;
                        foreach (QuoteRespModel quoteItem in quotesRespModel.Quotes)
                        {
                            stockItemModel = new StockItemModel();
                            stockItemModel.RiseFallColor = ThemeUtils.GetRiseFallColor((Utility.ParseBigDecimal(quoteItem.Change)));
                            // The stock ID uses the same FormatStockCode step as StockCode in the
                            // quote branch.
                            stockItemModel.StockID = Utility.FormatStockCode(quoteItem.Symbol);
                            stockItemModel.StockName = quoteItem.Desp;
                            // A blank change or percentage becomes a space followed by a dash
                            // instead of formatted text. The color and arrow are still derived
                            // from the raw change string.
                            stockItemModel.ChangeValue = string.IsNullOrWhiteSpace(quoteItem.Change) ? " -" : Utility.FormatPrice(quoteItem.Change);
                            stockItemModel.ChangeImageSouce = ThemeUtils.SetArrowImage(quoteItem.Change);
                            stockItemModel.ChangePctValue = string.IsNullOrWhiteSpace(quoteItem.PctChange) ? " -" : Utility.CalculatePercentageString(quoteItem.PctChange, 2);
                            stockItemModel.StockPriceValue = Utility.FormatPrice(quoteItem.Nominal);
                            WatchlistOptionItems.Add(stockItemModel);
                            ;
                        }
                        WatchlistFooterText = GetFooterText(WatchlistOptionItems.Count);
                    }
                    else
                    {
                        // A successful reply with no quotes shows the empty view as a plain
                        // no-record state, not as an error.
                        EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                        EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                        IsEmpty = true;
                        IsError = false;
                    }
                }
                else if (quotesRespModel != null && quotesRespModel.ResponseStatus != ResponseStatus.InvalidSession)
                {
                    // Any failure other than an invalid session shows the empty view flagged as an
                    // error, using the server's message when there is one. An invalid-session
                    // failure leaves the empty view as it was in this branch.
                    if (!String.IsNullOrEmpty(quotesRespModel.Message))
                    {
                        EmptyNoticeText = quotesRespModel.Message;
                    }
                    else
                    {
                        EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
                    }
                    EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
                    IsEmpty = true;
                    IsError = true;
                }
                // Reset for every watchlist reply, so the refresh indicator stops and the command
                // can run again.
                WatchlistIsRefreshing = false;
                WatchlistIsBusy = false;
                LoadWatchlistCommand.ChangeCanExecute();
            }
        }

        public bool IsFavoriteStocksChange
        {
            get { return _isFavoriteStocksChange; }
            set { SetProperty(ref _isFavoriteStocksChange, value); }
        }

        /// <summary>
        /// Stored through SetProperty. Changing it does not itself refresh the favorite button
        /// images or reload the watchlist.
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
        /// Picks the "added" or "add stock" button images according to whether StockCode is in
        /// FavoriteStocks. It reads both values at call time, so it must be called again after
        /// either one changes.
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

        /// <summary>
        /// Toggles the current StockCode in the favorites.
        /// </summary>
        public void ResetFileFavoriteStocks()
        {
            ResetFileFavoriteStocks(StockCode);
        }

        /// <summary>
        /// Removes the code if it is present and adds it otherwise, showing the matching toast
        /// either way. It then saves the new list through RuntimeData and sets
        /// IsFavoriteStocksChange. It neither updates the button images nor uploads the list;
        /// RefreshFavoriteUI and SaveFavoriteStocksAction do those.
        /// </summary>
        public void ResetFileFavoriteStocks(string pStockCode)
        {
            if (Utility.CheckStrIsExistedInStrs(pStockCode, FavoriteStocks))
            {
                FavoriteStocks = Utility.RemoveStrFromStrs(pStockCode, FavoriteStocks);
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("MessageRemoveFavoriteStocks"));
            }
            else
            {
                FavoriteStocks = Utility.AddStrToStrs(pStockCode, FavoriteStocks);
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("MessageAddFavoriteStocks"));
            }
            // The list is saved locally on every toggle. The server copy changes only when
            // SaveFavoriteStocksAction runs.
            RuntimeData.GetInstance().SaveFavoriteStocksOld(FavoriteStocks);
            IsFavoriteStocksChange = true;
        }

        /// <summary>
        /// Uploads the whole favorites string in a Put request. The callback passed is null, so
        /// this class receives no reply, and no busy flag guards repeated calls.
        /// </summary>
        public void SaveFavoriteStocksAction()
        {
            FavoriteStockManageReqModel reqModel = new FavoriteStockManageReqModel();
            reqModel.IDs = FavoriteStocks;
            reqModel.ReqMode = AbsReqModel.RequstMode.Put;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, null, ParserMode.Json);
        }

        /// <summary>
        /// Copies the current buy and sell text colors, images and drawable selectors from
        /// ThemeUtils. The values are read at call time, so calling it again picks up any changed
        /// theme values.
        /// </summary>
        public void RefreshPageBuySellUI()
        {
            BuyTextColor = ThemeUtils.GetBuyPriceTextColor;
            BuyPriceBtnImageFile = ThemeUtils.GetBuyPriceImageFile;
            BuyPriceBtnDrawableSelector = ThemeUtils.GetBuyPriceImageDrawableSelector;
            SellTextColor = ThemeUtils.GetSellPriceTextColor;
            SellPriceBtnImageFile = ThemeUtils.GetSellPriceImageFile;
            SellPriceBtnDrawableSelector = ThemeUtils.GetSellPriceImageDrawableSelector;
        }

        /// <summary>
        /// Resets the page to its unloaded state: empty code, name and prices, no quote, a neutral
        /// value color, "--" in the quote and financial value fields, hidden chart views and an
        /// empty news list. It leaves the busy flags, bank layout flags, watchlist and favorites
        /// alone, so a reply to a request already sent can still fill the page.
        /// </summary>
        public void ClearPageDataValue()
        {
            // With an empty StockCode, the quote, chart and news commands skip their requests
            // until a new code is set.
            StockCode = string.Empty;
            StockName = string.Empty;
            // Through the setters, these blanks put the LabelBuy1 and LabelSell1 placeholders into
            // the price texts.
            BuyPriceValue = string.Empty;
            SellPriceValue = string.Empty;
            CurQuoteRespModel = null;
            ChangeArrowImageSouce = null;
            // A neutral color from the sys_value_font_color resource, kept until a quote reply
            // supplies a rise or fall color.
            RiseFallColor = ThemeUtils.GetColorByRscId("sys_value_font_color");
            LastPriceText = "--";
            ChangePriceAndPctText = "--";
            OpenValueText = "--";
            PrevCloseValueText = "--";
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
            ChartNoDataIsVisible = false;
            ChartRelativeLayoutIsVisible = false;
            NewsOptionItems.Clear();
            InstrumentCodeText = "--";
            TradeCurrencyValueText = "--"; ;
            BoardLotValueText = "--";
            TradingStatusValueText = "--";
            ListingDateValueText = "--";
            ShortSellingValueText = "--";
            IsInCodeValueText = "--";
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

        public string OpenLabelText
        {
            get { return _openLabelText; }
            set { SetProperty(ref _openLabelText, value); }
        }

        public string PrevCloseLabelText
        {
            get { return _prevCloseLabelText; }
            set { SetProperty(ref _prevCloseLabelText, value); }
        }

        public string LHLabelText
        {
            get { return _lHLabelText; }
            set { SetProperty(ref _lHLabelText, value); }
        }

        public string WLHLabelText
        {
            get { return _wLHLabelText; }
            set { SetProperty(ref _wLHLabelText, value); }
        }

        public string DivPayoutLabelText
        {
            get { return _divPayoutLabelText; }
            set { SetProperty(ref _divPayoutLabelText, value); }
        }

        public string EPSLabelText
        {
            get { return _ePSLabelText; }
            set { SetProperty(ref _ePSLabelText, value); }
        }

        public string MarketCapLabelText
        {
            get { return _marketCapLabelText; }
            set { SetProperty(ref _marketCapLabelText, value); }
        }

        public string PELabelText
        {
            get { return _pELabelText; }
            set { SetProperty(ref _pELabelText, value); }
        }

        public string LotSizeLabelText
        {
            get { return _lotSizeLabelText; }
            set { SetProperty(ref _lotSizeLabelText, value); }
        }

        public string YieldLabelText
        {
            get { return _yieldLabelText; }
            set { SetProperty(ref _yieldLabelText, value); }
        }

        public string VolumeLabelText
        {
            get { return _volumeLabelText; }
            set { SetProperty(ref _volumeLabelText, value); }
        }

        public string TurnoverLabelText
        {
            get { return _turnoverLabelText; }
            set { SetProperty(ref _turnoverLabelText, value); }
        }

        public string ChartNoDataLabeText
        {
            get { return _chartNoDataLabeText; }
            set { SetProperty(ref _chartNoDataLabeText, value); }
        }

        public string CorporateBasicDataTitleText
        {
            get { return _corporateBasicDataTitleText; }
            set { SetProperty(ref _corporateBasicDataTitleText, value); }
        }

        public string InstrumentCodeLabelText
        {
            get { return _instrumentCodeLabelText; }
            set { SetProperty(ref _instrumentCodeLabelText, value); }
        }

        public string ListingDateLabelText
        {
            get { return _listingDateLabelText; }
            set { SetProperty(ref _listingDateLabelText, value); }
        }

        public string TradeCurrencyLabelText
        {
            get { return _tradeCurrencyLabelText; }
            set { SetProperty(ref _tradeCurrencyLabelText, value); }
        }

        public string BoardLotLabelText
        {
            get { return _boardLotLabelText; }
            set { SetProperty(ref _boardLotLabelText, value); }
        }

        public string TradingStatusLabelText
        {
            get { return _tradingStatusLabelText; }
            set { SetProperty(ref _tradingStatusLabelText, value); }
        }

        public string ShortSellingLabelText
        {
            get { return _shortSellingLabelText; }
            set { SetProperty(ref _shortSellingLabelText, value); }
        }

        public string IsInCodeLabelText
        {
            get { return _isInCodeLabelText; }
            set { SetProperty(ref _isInCodeLabelText, value); }
        }

        public string FinancialMoreText
        {
            get { return _financialMoreText; }
            set { SetProperty(ref _financialMoreText, value); }
        }

        public string FinancialBasicDataTitleText
        {
            get { return _financialBasicDataTitleText; }
            set { SetProperty(ref _financialBasicDataTitleText, value); }
        }

        public string FiscalYearClosingDateLabelText
        {
            get { return _fiscalYearClosingDateLabelText; }
            set { SetProperty(ref _fiscalYearClosingDateLabelText, value); }
        }

        public string ReportingCurrencyLabelText
        {
            get { return _reportingCurrencyLabelText; }
            set { SetProperty(ref _reportingCurrencyLabelText, value); }
        }

        public string ReportingTypeLabelText
        {
            get { return _reportingTypeLabelText; }
            set { SetProperty(ref _reportingTypeLabelText, value); }
        }

        public string ReportingUnitLabelText
        {
            get { return _reportingUnitLabelText; }
            set { SetProperty(ref _reportingUnitLabelText, value); }
        }

        public string LatestPerformanceLabelText
        {
            get { return _latestPerformanceLabelText; }
            set { SetProperty(ref _latestPerformanceLabelText, value); }
        }

        public string FiscalYearLabelText
        {
            get { return _fiscalYearLabelText; }
            set { SetProperty(ref _fiscalYearLabelText, value); }
        }

        public string EarningsPerShareLabelText
        {
            get { return _earningsPerShareLabelText; }
            set { SetProperty(ref _earningsPerShareLabelText, value); }
        }

        public string DividendPerShareLabelText
        {
            get { return _dividendPerShareLabelText; }
            set { SetProperty(ref _dividendPerShareLabelText, value); }
        }

        public string NetAssetValuePerShareLabelText
        {
            get { return _netAssetValuePerShareLabelText; }
            set { SetProperty(ref _netAssetValuePerShareLabelText, value); }
        }

        public string FrofitLossTitleText
        {
            get { return _frofitLossTitleText; }
            set { SetProperty(ref _frofitLossTitleText, value); }
        }

        public string NetInterestIncomeLabelText
        {
            get { return _netInterestIncomeLabelText; }
            set { SetProperty(ref _netInterestIncomeLabelText, value); }
        }

        public string OtherOperatingIncomeLabelText
        {
            get { return _otherOperatingIncomeLabelText; }
            set { SetProperty(ref _otherOperatingIncomeLabelText, value); }
        }

        public string TotalOperatingExpensesLabelText
        {
            get { return _totalOperatingExpensesLabelText; }
            set { SetProperty(ref _totalOperatingExpensesLabelText, value); }
        }

        public string ImpairmentLossesAndReservesLabelText
        {
            get { return _impairmentLossesAndReservesLabelText; }
            set { SetProperty(ref _impairmentLossesAndReservesLabelText, value); }
        }

        public string NetInsuranceClaimsLabelText
        {
            get { return _netInsuranceClaimsLabelText; }
            set { SetProperty(ref _netInsuranceClaimsLabelText, value); }
        }

        public string OperatingProfitLabelText
        {
            get { return _operatingProfitLabelText; }
            set { SetProperty(ref _operatingProfitLabelText, value); }
        }

        public string SpecialProjectLabelText
        {
            get { return _specialProjectLabelText; }
            set { SetProperty(ref _specialProjectLabelText, value); }
        }

        public string ProfitBeforeTaxLabelText
        {
            get { return _profitBeforeTaxLabelText; }
            set { SetProperty(ref _profitBeforeTaxLabelText, value); }
        }

        public string ProfitAttributableToShareholdersLabelText
        {
            get { return _profitAttributableToShareholdersLabelText; }
            set { SetProperty(ref _profitAttributableToShareholdersLabelText, value); }
        }

        public string FinancialStatusTitleText
        {
            get { return _financialStatusTitleText; }
            set { SetProperty(ref _financialStatusTitleText, value); }
        }

        public string FixedAssetsLabelText
        {
            get { return _fixedAssetsLabelText; }
            set { SetProperty(ref _fixedAssetsLabelText, value); }
        }

        public string IntangibleAssetsLabelText
        {
            get { return _intangibleAssetsLabelText; }
            set { SetProperty(ref _intangibleAssetsLabelText, value); }
        }

        public string LoansAndAdvancesToCustomersLabelText
        {
            get { return _loansAndAdvancesToCustomersLabelText; }
            set { SetProperty(ref _loansAndAdvancesToCustomersLabelText, value); }
        }

        public string CashHandAndShortFundsLabelText
        {
            get { return _cashHandAndShortFundsLabelText; }
            set { SetProperty(ref _cashHandAndShortFundsLabelText, value); }
        }

        public string OtherAssetsLabelText
        {
            get { return _otherAssetsLabelText; }
            set { SetProperty(ref _otherAssetsLabelText, value); }
        }

        public string TotalAssetsLabelText
        {
            get { return _totalAssetsLabelText; }
            set { SetProperty(ref _totalAssetsLabelText, value); }
        }

        public string CustomerDepositsLabelText
        {
            get { return _customerDepositsLabelText; }
            set { SetProperty(ref _customerDepositsLabelText, value); }
        }

        public string DerivativeInstrumentLabelText
        {
            get { return _derivativeInstrumentLabelText; }
            set { SetProperty(ref _derivativeInstrumentLabelText, value); }
        }

        public string OtherLiabilitiesLabelText
        {
            get { return _otherLiabilitiesLabelText; }
            set { SetProperty(ref _otherLiabilitiesLabelText, value); }
        }

        public string ShareholderFundsLabelText
        {
            get { return _shareholderFundsLabelText; }
            set { SetProperty(ref _shareholderFundsLabelText, value); }
        }

        public string FinancialRatioTitleText
        {
            get { return _financialRatioTitleText; }
            set { SetProperty(ref _financialRatioTitleText, value); }
        }

        public string CapitalAdequacyRatioLabelText
        {
            get { return _capitalAdequacyRatioLabelText; }
            set { SetProperty(ref _capitalAdequacyRatioLabelText, value); }
        }

        public string CostToIncomeLabelText
        {
            get { return _costToIncomeLabelText; }
            set { SetProperty(ref _costToIncomeLabelText, value); }
        }

        public string LoansYoyGrowthLabelText
        {
            get { return _loansYoyGrowthLabelText; }
            set { SetProperty(ref _loansYoyGrowthLabelText, value); }
        }

        public string DepositsYoyGrowthLabelText
        {
            get { return _depositsYoyGrowthLabelText; }
            set { SetProperty(ref _depositsYoyGrowthLabelText, value); }
        }

        public string LiquidFundDepositsLabelText
        {
            get { return _liquidFundDepositsLabelText; }
            set { SetProperty(ref _liquidFundDepositsLabelText, value); }
        }

        public string AverageLiquidityRatioLabelText
        {
            get { return _averageLiquidityRatioLabelText; }
            set { SetProperty(ref _averageLiquidityRatioLabelText, value); }
        }

        public string LoansDepositsLabelText
        {
            get { return _loansDepositsLabelText; }
            set { SetProperty(ref _loansDepositsLabelText, value); }
        }

        public string LoansTotalEquityLabelText
        {
            get { return _loansTotalEquityLabelText; }
            set { SetProperty(ref _loansTotalEquityLabelText, value); }
        }

        public string LoansTotalAssetsLabelText
        {
            get { return _loansTotalAssetsLabelText; }
            set { SetProperty(ref _loansTotalAssetsLabelText, value); }
        }

        public string DepositsTotalEquityLabelText
        {
            get { return _depositsTotalEquityLabelText; }
            set { SetProperty(ref _depositsTotalEquityLabelText, value); }
        }

        public string DepositsTotalAssetsLabelText
        {
            get { return _depositsTotalAssetsLabelText; }
            set { SetProperty(ref _depositsTotalAssetsLabelText, value); }
        }

        public string ReturnOnAverageLoansLabelText
        {
            get { return _returnOnAverageLoansLabelText; }
            set { SetProperty(ref _returnOnAverageLoansLabelText, value); }
        }

        public string ReturnOnAverageDepositsLabelText
        {
            get { return _returnOnAverageDepositsLabelText; }
            set { SetProperty(ref _returnOnAverageDepositsLabelText, value); }
        }

        public string ReturnOnEquityLabelText
        {
            get { return _returnOnEquityLabelText; }
            set { SetProperty(ref _returnOnEquityLabelText, value); }
        }

        public string ReturnOnTotalAssetsLabelText
        {
            get { return _returnOnTotalAssetsLabelText; }
            set { SetProperty(ref _returnOnTotalAssetsLabelText, value); }
        }

        public string DividendPayoutLabelText
        {
            get { return _dividendPayoutLabelText; }
            set { SetProperty(ref _dividendPayoutLabelText, value); }
        }

        public string HighestPEWithinTheCoveredPeriodLabelText
        {
            get { return _highestPEWithinTheCoveredPeriodLabelText; }
            set { SetProperty(ref _highestPEWithinTheCoveredPeriodLabelText, value); }
        }

        public string LowestPEWithinTheCoveredPeriodLabelText
        {
            get { return _lowestPEWithinTheCoveredPeriodLabelText; }
            set { SetProperty(ref _lowestPEWithinTheCoveredPeriodLabelText, value); }
        }

        public string HighestYieldWithinTheCoveredPeriodLabelText
        {
            get { return _highestYieldWithinTheCoveredPeriodLabelText; }
            set { SetProperty(ref _highestYieldWithinTheCoveredPeriodLabelText, value); }
        }

        public string LowestYieldWithinTheCoveredPeriodLabelText
        {
            get { return _lowestYieldWithinTheCoveredPeriodLabelText; }
            set { SetProperty(ref _lowestYieldWithinTheCoveredPeriodLabelText, value); }
        }

        public string HeaderStackLabelText
        {
            get { return _headerStackLabelText; }
            set { SetProperty(ref _headerStackLabelText, value); }
        }

        public string HeaderLastLabelText
        {
            get { return _headerLastLabelText; }
            set { SetProperty(ref _headerLastLabelText, value); }
        }

        public string HeaderChangePctLabelText
        {
            get { return _headerChangePctLabelText; }
            set { SetProperty(ref _headerChangePctLabelText, value); }
        }

        /// <summary>
        /// Reads each caption afresh from ThemeUtils.GetLabel, so calling it again refreshes the
        /// captions in the current language. It also resets PowerAndTypeText to the notice without
        /// a time, replacing any time text a quote reply appended.
        /// </summary>
        public void RefreshPageLabelText()
        {
            OpenLabelText = ThemeUtils.GetLabel("LabelQuoteOpen");
            PrevCloseLabelText = ThemeUtils.GetLabel("LabelQuotePrevClose");
            LHLabelText = ThemeUtils.GetLabel("LabelLH");
            WLHLabelText = ThemeUtils.GetLabel("Label52WLH");
            DivPayoutLabelText = ThemeUtils.GetLabel("LabelDivPayout");
            EPSLabelText = ThemeUtils.GetLabel("LabelEPS");
            MarketCapLabelText = ThemeUtils.GetLabel("LabelMarketCap");
            LotSizeLabelText = ThemeUtils.GetLabel("LabelLotSize");
            PELabelText = ThemeUtils.GetLabel("LabelPE");
            VolumeLabelText = ThemeUtils.GetLabel("LabelVolume");
            TurnoverLabelText = ThemeUtils.GetLabel("LabelTurnover");
            YieldLabelText = ThemeUtils.GetLabel("LabelYield");

            // Holds the notice without a time. The next successful quote reply rebuilds it with
            // the reply's time appended.
            PowerAndTypeText = ThemeUtils.GetLabel("LabelPoweredByNotice") + " " + ThemeUtils.GetLabel("LabelQuoteDelayedNotice") + " " + ThemeUtils.GetLabel("LabelUpdate");
            ChartNoDataLabeText = ThemeUtils.GetLabel("LabelNoData");

            PowerAndTypeText = ThemeUtils.GetLabel("LabelPoweredByNotice") + " " + ThemeUtils.GetLabel("LabelQuoteDelayedNotice") + " " + ThemeUtils.GetLabel("LabelUpdate");
            CorporateBasicDataTitleText = ThemeUtils.GetLabel("TitleBasicData");
            InstrumentCodeLabelText = ThemeUtils.GetLabel("LabelInstrumentCode");
            ListingDateLabelText = ThemeUtils.GetLabel("LabelListingDate");
            TradeCurrencyLabelText = ThemeUtils.GetLabel("LabelTradeCurrency");
            BoardLotLabelText = ThemeUtils.GetLabel("LabelBoardLot");
            TradingStatusLabelText = ThemeUtils.GetLabel("LabelTradingStatus");
            ShortSellingLabelText = ThemeUtils.GetLabel("LabelShortSelling");
            IsInCodeLabelText = ThemeUtils.GetLabel("LabelIsinCode");

            // The financial basic-data title uses the same TitleBasicData key as the corporate
            // basic-data title.
            FinancialBasicDataTitleText = ThemeUtils.GetLabel("TitleBasicData");
            FiscalYearClosingDateLabelText = ThemeUtils.GetLabel("LabelFiscalYearClosingDate");
            ReportingCurrencyLabelText = ThemeUtils.GetLabel("LabelReportingCurrency");
            ReportingTypeLabelText = ThemeUtils.GetLabel("LabelReportingType");
            ReportingUnitLabelText = ThemeUtils.GetLabel("LabelReportingUnit");
            LatestPerformanceLabelText = ThemeUtils.GetLabel("LabelLatestPerformance");
            FiscalYearLabelText = ThemeUtils.GetLabel("LabelFiscalYear");
            EarningsPerShareLabelText = ThemeUtils.GetLabel("LabelEarningsPerShare");
            DividendPerShareLabelText = ThemeUtils.GetLabel("LabelDividendPerShare");
            NetAssetValuePerShareLabelText = ThemeUtils.GetLabel("LabelNetAssetValuePerShare");

            FrofitLossTitleText = ThemeUtils.GetLabel("TitleProfitLoss");
            FinancialMoreText = ThemeUtils.GetLabel("LabelMore");
            NetInterestIncomeLabelText = ThemeUtils.GetLabel("LabelNetInterestIncome");
            OtherOperatingIncomeLabelText = ThemeUtils.GetLabel("LabelOtherOperatingIncome");
            TotalOperatingExpensesLabelText = ThemeUtils.GetLabel("LabelTotalOperatingExpenses");
            ImpairmentLossesAndReservesLabelText = ThemeUtils.GetLabel("LabelImpairmentLossesAndReserves");
            NetInsuranceClaimsLabelText = ThemeUtils.GetLabel("LabelNetInsuranceClaims");
            OperatingProfitLabelText = ThemeUtils.GetLabel("LabelOperatingProfit");
            SpecialProjectLabelText = ThemeUtils.GetLabel("LabelSpecialProject");
            ProfitBeforeTaxLabelText = ThemeUtils.GetLabel("LabelProfitBeforeTax");
            ProfitAttributableToShareholdersLabelText = ThemeUtils.GetLabel("LabelProfitAttributableToShareholders");

            FinancialStatusTitleText = ThemeUtils.GetLabel("TitleFinancialStatus");
            FixedAssetsLabelText = ThemeUtils.GetLabel("LabelFixedAssets");
            IntangibleAssetsLabelText = ThemeUtils.GetLabel("LabelIntangibleAssets");
            LoansAndAdvancesToCustomersLabelText = ThemeUtils.GetLabel("LabelLoansAndAdvancesToCustomers");
            CashHandAndShortFundsLabelText = ThemeUtils.GetLabel("LabelCashHandAndShortFunds");
            OtherAssetsLabelText = ThemeUtils.GetLabel("LabelOtherAssets");
            TotalAssetsLabelText = ThemeUtils.GetLabel("LabelTotalAssets");
            CustomerDepositsLabelText = ThemeUtils.GetLabel("LabelCustomerDeposits");
            DerivativeInstrumentLabelText = ThemeUtils.GetLabel("LabelDerivativeInstrument");
            OtherLiabilitiesLabelText = ThemeUtils.GetLabel("LabelOtherLiabilities");
            ShareholderFundsLabelText = ThemeUtils.GetLabel("LabelShareholderFunds");

            FinancialRatioTitleText = ThemeUtils.GetLabel("TitleFinancialRatio");
            CapitalAdequacyRatioLabelText = ThemeUtils.GetLabel("LabelCapitalAdequacyRatio");
            CostToIncomeLabelText = ThemeUtils.GetLabel("LabelCostToIncome");
            LoansYoyGrowthLabelText = ThemeUtils.GetLabel("LabelLoansYoyGrowth");
            DepositsYoyGrowthLabelText = ThemeUtils.GetLabel("LabelDepositsYoyGrowth");
            LiquidFundDepositsLabelText = ThemeUtils.GetLabel("LabelLiquidFundDeposits");
            AverageLiquidityRatioLabelText = ThemeUtils.GetLabel("LabelAverageLiquidityRatio");
            LoansDepositsLabelText = ThemeUtils.GetLabel("LabelLoansDeposits");
            LoansTotalEquityLabelText = ThemeUtils.GetLabel("LabelLoansTotalEquity");
            LoansTotalAssetsLabelText = ThemeUtils.GetLabel("LabelLoansTotalAssets");
            DepositsTotalEquityLabelText = ThemeUtils.GetLabel("LabelDepositsTotalEquity");
            DepositsTotalAssetsLabelText = ThemeUtils.GetLabel("LabelDepositsTotalAssets");
            ReturnOnAverageLoansLabelText = ThemeUtils.GetLabel("LabelReturnOnAverageLoans");
            ReturnOnAverageDepositsLabelText = ThemeUtils.GetLabel("LabelReturnOnAverageDeposits");
            ReturnOnEquityLabelText = ThemeUtils.GetLabel("LabelReturnOnEquity");
            ReturnOnTotalAssetsLabelText = ThemeUtils.GetLabel("LabelReturnOnTotalAssets");
            DividendPayoutLabelText = ThemeUtils.GetLabel("LabelDividendPayout");
            HighestPEWithinTheCoveredPeriodLabelText = ThemeUtils.GetLabel("LabelHighestPeWithinTheCoveredPeriod");
            LowestPEWithinTheCoveredPeriodLabelText = ThemeUtils.GetLabel("LabelLowestPeWithinTheCoveredPeriod");
            HighestYieldWithinTheCoveredPeriodLabelText = ThemeUtils.GetLabel("LabelHighestYieldWithinTheCoveredPeriod");
            LowestYieldWithinTheCoveredPeriodLabelText = ThemeUtils.GetLabel("LabelLowestYieldWithinTheCoveredPeriod");

            HeaderStackLabelText = ThemeUtils.GetLabel("LabelStock");
            HeaderLastLabelText = ThemeUtils.GetLabel("LabelLastPrice");
            HeaderChangePctLabelText = ThemeUtils.GetLabel("LabelChangePctPrice");

        }
    }
}
