/*
 * Drives a stock chart page by holding quote text fields and visibility flags for a loading
 * indicator, a no-data notice and a chart web view, each set through SetProperty. Running
 * LoadChartDataCommand hides both chart views, shows the indicator and sends a chart request built
 * from StockCode and the period chosen by CurSelectIndex. The response comes back through
 * RequsetCallBack, which either shows the no-data notice or builds the chart script arguments. It
 * then syncs CurSelectIndex to the period the response reports and clears the busy state. IsBusy
 * is shared by the command's can-execute check and the guard that stops a second request from
 * being sent.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Market
{
    public class ChartViewModel : BaseViewModel
    {
        /// <summary>
        /// Period selection index: 0 to 5 stand for one minute, five minutes, fifteen minutes, one
        /// hour, daily and monthly. The value -1 means nothing is selected, which
        /// GetPeriodTypeValue treats as one minute.
        /// </summary>
        private int _curSelectIndex;
        private string _stockCode;
        private string _stockName;
        private ImageSource _arrowImageSouce;
        private Color _riseFallColor;
        private string _priceValue;
        private string _changePricePctValue;
        private string _highestValue;
        private string _lowestValue;
        private string _openValue;
        private string _prevCloseValue;
        private string _volumeValue;
        private string _turnoverValue;

        private bool _activityIsVisible;
        private bool _chartNoDataIsVisible;
        private bool _chartWebViewIsVisible;
        private double _chartHeight;

        /// <summary>
        /// Script argument text for the chart view, assigned only in RequsetCallBack when a
        /// successful response carries chart data.
        /// </summary>
        private string _updateChartScriptArgs;

        /// <summary>
        /// Text fields start as "--" placeholders. StockCode also becomes "--", which passes the
        /// whitespace check in ExecuteLoadChartDataCommand, so the real code has to be assigned
        /// before the command runs or "--" is sent as the instrument. Starting CurSelectIndex at -1
        /// makes the first request ask for the one-minute period.
        /// </summary>
        public ChartViewModel()
        {
            InitPageDataValue();
            ChartNoDataIsVisible = false;
            CurSelectIndex = -1;
        }

        public int CurSelectIndex
        {
            get { return _curSelectIndex; }
            set
            {
                SetProperty(ref _curSelectIndex, value);
            }
        }

        public string StockCode
        {
            get { return _stockCode; }
            set
            {
                SetProperty(ref _stockCode, value);
            }
        }

        public string StockName
        {
            get { return _stockName; }
            set
            {
                SetProperty(ref _stockName, value);
            }
        }

        public ImageSource ArrowImageSouce
        {
            get { return _arrowImageSouce; }
            set
            {
                SetProperty(ref _arrowImageSouce, value);
            }
        }

        public Color RiseFallColor
        {
            get { return _riseFallColor; }
            set
            {
                SetProperty(ref _riseFallColor, value);
            }
        }

        public string PriceValue
        {
            get { return _priceValue; }
            set
            {
                SetProperty(ref _priceValue, value);
            }
        }

        public string ChangePricePctValue
        {
            get { return _changePricePctValue; }
            set
            {
                SetProperty(ref _changePricePctValue, value);
            }
        }

        public string HighestValue
        {
            get { return _highestValue; }
            set
            {
                SetProperty(ref _highestValue, value);
            }
        }

        public string LowestValue
        {
            get { return _lowestValue; }
            set
            {
                SetProperty(ref _lowestValue, value);
            }
        }

        public string OpenValue
        {
            get { return _openValue; }
            set
            {
                SetProperty(ref _openValue, value);
            }
        }

        public string PrevCloseValue
        {
            get { return _prevCloseValue; }
            set
            {
                SetProperty(ref _prevCloseValue, value);
            }
        }

        public string VolumeValue
        {
            get { return _volumeValue; }
            set
            {
                SetProperty(ref _volumeValue, value);
            }
        }

        public string TurnoverValue
        {
            get { return _turnoverValue; }
            set
            {
                SetProperty(ref _turnoverValue, value);
            }
        }

        public bool ActivityIsVisible
        {
            get { return _activityIsVisible; }
            set
            {
                SetProperty(ref _activityIsVisible, value);
            }
        }

        public bool ChartNoDataIsVisible
        {
            get { return _chartNoDataIsVisible; }
            set
            {
                SetProperty(ref _chartNoDataIsVisible, value);
            }
        }

        public bool ChartWebViewIsVisible
        {
            get { return _chartWebViewIsVisible; }
            set
            {
                SetProperty(ref _chartWebViewIsVisible, value);
            }
        }

        public double ChartHeight
        {
            get { return _chartHeight; }
            set
            {
                SetProperty(ref _chartHeight, value);
            }
        }

        public string UpdateChartScriptArgs
        {
            get { return _updateChartScriptArgs; }
            set
            {
                SetProperty(ref _updateChartScriptArgs, value);
            }
        }

        private Command _loadChartDataCommand;
        /// <summary>
        /// Created lazily on first access. Its can-execute result is !IsBusy, and it is re-queried
        /// only when ChangeCanExecute is called, which happens at the start of execution and at the
        /// end of a chart response.
        /// </summary>
        public Command LoadChartDataCommand
        {
            get
            {
                return
                    _loadChartDataCommand ??
                    (_loadChartDataCommand = new Command(async () => await ExecuteLoadChartDataCommand(), () => !IsBusy));
            }
        }

        private async Task ExecuteLoadChartDataCommand()
        {
            LoadChartDataCommand.ChangeCanExecute();

            // A null, empty or whitespace code does nothing: no visibility change and no request.
            if (!String.IsNullOrWhiteSpace(StockCode))
            {
                ChartNoDataIsVisible = false;
                ChartWebViewIsVisible = false;
                ActivityIsVisible = true;
                LoadChartDataAction();
            }
        }

        private void LoadChartDataAction()
        {
            // While a request is outstanding, later runs stop here and no second request is sent.
            // IsBusy is cleared only when a QuoteChartRespModel arrives in RequsetCallBack, which
            // also hides the indicator shown by the caller.
            if (IsBusy) return;

            IsBusy = true;

            // The request combines the market ID from runtime data, the current UI language,
            // StockCode as the instrument, a token generated with an empty argument, and the
            // period string for the current selection.
            var reqModel = new QuoteChartReqModel
            {
                MarketID = RuntimeData.GetInstance().GetMarketID(),
                Language = ThemeUtils.GetCurrentLanguage(),
                InstrumentID = StockCode,
                Token = App.svInstance.GenerateWebServicesToken(""),
                Period = GetPeriodTypeValue(),
                ReqMode = AbsReqModel.RequstMode.Get
            };

            // The response is parsed as JSON and handed to RequsetCallBack.
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack, ParserMode.Json);
        }

        /// <summary>
        /// Turns CurSelectIndex into the request's period string; index 4, for example, yields the
        /// daily value. Any index outside 0 to 5, including the initial -1, falls back to one
        /// minute.
        /// </summary>
        private string GetPeriodTypeValue()
        {
            var curPeriodTypeEnum = ReqOrRespArgType.CHART_PERIOD_ONEMINUTE;
            switch (CurSelectIndex)
            {
                case 0:
                    curPeriodTypeEnum = ReqOrRespArgType.CHART_PERIOD_ONEMINUTE;
                    break;
                case 1:
                    curPeriodTypeEnum = ReqOrRespArgType.CHART_PERIOD_FIVEMINUTE;
                    break;
                case 2:
                    curPeriodTypeEnum = ReqOrRespArgType.CHART_PERIOD_FIFTEENMINUTE;
                    break;
                case 3:
                    curPeriodTypeEnum = ReqOrRespArgType.CHART_PERIOD_ONEHOUR;
                    break;
                case 4:
                    curPeriodTypeEnum = ReqOrRespArgType.CHART_PERIOD_DAILY;
                    break;
                case 5:
                    curPeriodTypeEnum = ReqOrRespArgType.CHART_PERIOD_MONTHLY;
                    break;
            }

            return curPeriodTypeEnum.GetStringValue();
        }

        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);

            // Only chart responses are handled here; any other response type leaves IsBusy, the
            // indicator and the command state unchanged.
            if (model is QuoteChartRespModel)
            {
                var respModel = model as QuoteChartRespModel;
                // A non-success status skips the visibility updates, so both chart views stay
                // hidden as the command left them. Execution still falls through to the period
                // sync and the busy reset below.
                if (respModel != null && respModel.ResponseStatus == ResponseStatus.Success)
                {
                    // A successful response with blank chart data shows the no-data notice in
                    // place of the web view.
                    if (String.IsNullOrWhiteSpace(respModel.ChartData))
                    {
                        ChartNoDataIsVisible = true;
                        ChartWebViewIsVisible = false;
                    }
                    else
                    {
                        ChartNoDataIsVisible = false;
                        ChartWebViewIsVisible = true;
                        // The chart script receives the data followed by two sizes: the full chart
                        // height and a third of it. For a height of 300 the arguments end in ",
                        // 300, 100". The doubles are formatted with the invariant culture.
                        UpdateChartScriptArgs = respModel.ChartData + ", " + ChartHeight.ToString(CultureInfo.InvariantCulture) + ", " + (ChartHeight / 3.0).ToString(CultureInfo.InvariantCulture);
                    }
                }

                // Moves the selection to the period the response reports, so the picker matches
                // what was returned even if the selection changed meanwhile. A period outside
                // these six leaves CurSelectIndex as it was.
                switch (respModel.CurPeriodType)
                {
                    case ReqOrRespArgType.CHART_PERIOD_ONEMINUTE:
                        CurSelectIndex = 0;
                        break;
                    case ReqOrRespArgType.CHART_PERIOD_FIVEMINUTE:
                        CurSelectIndex = 1;
                        break;
                    case ReqOrRespArgType.CHART_PERIOD_FIFTEENMINUTE:
                        CurSelectIndex = 2;
                        break;
                    case ReqOrRespArgType.CHART_PERIOD_ONEHOUR:
                        CurSelectIndex = 3;
                        break;
                    case ReqOrRespArgType.CHART_PERIOD_DAILY:
                        CurSelectIndex = 4;
                        break;
                    case ReqOrRespArgType.CHART_PERIOD_MONTHLY:
                        CurSelectIndex = 5;
                        break;
                }

                // Ends the load: the indicator is hidden, IsBusy is cleared, and the command is
                // re-queried so it can run again.
                ActivityIsVisible = false;
                IsBusy = false;
                LoadChartDataCommand.ChangeCanExecute();
            }
        }

        private void InitPageDataValue()
        {
            StockCode = "--";
            StockName = "--";
            PriceValue = "--";
            ChangePricePctValue = "--";
            HighestValue = "--";
            LowestValue = "--";
            OpenValue = "--";
            PrevCloseValue = "--";
            VolumeValue = "--";
            TurnoverValue = "--";
        }
    }

}
