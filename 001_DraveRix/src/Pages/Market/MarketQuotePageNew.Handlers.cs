/*
 * Handles user input on a market quote page: stock-code entry, pull-to-refresh, taps on the bid,
 * ask, trade, positions and orders areas, favourites, chart details, news items and the bottom tab
 * group. A typed code is passed through Utility.FormatStockCode into mvViewModel.StockCode, and
 * UpdateStockInfo then runs the view model's QuoteCommand and LoadNewsCommand. Trading and
 * favourite actions need a logged-in user; otherwise a login prompt is shown. The static flags
 * App.svIsLoginShow and App.svLoginPopupAlert are shared with the rest of the app so that only one
 * such prompt is open at a time. Messenger refreshes restyle colours, update the account category,
 * or clear the quote after an order is placed, and view-model property changes push chart data
 * into the chart web view.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Trade;
using DraveRix.ViewModels.Market;
using DraveRix.Interface;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Models;
using DraveRix.Enums;
using DraveRix.Theme;
using DraveRix.Enums.String;
using DraveRix.ViewModels;
using DraveRix.Common;
using DraveRix.Services;
using DraveRix.Utils;
using DraveRix.Runtime;
using DraveRix.Extensions;
using DraveRix.Controls.RadioButton;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;

namespace DraveRix.Pages.Market
{
    public partial class MarketQuotePageNew : AbsPage
    {
        private MarketQuoteViewModelNew mvViewModel;
        private StackLayout mvHeaderLayout;
        private ImageButton mvBackImageBtn;
        private XFKeyPadEditor mvStockCodeEntry;
        private PullToRefreshLayout mvPullToRefreshLayout;
        private ImageButton mvFavoriteBtn;
        private XFImage mvFoldMenuImg, mvChartDetailsImg;
        private WebView mvChartWebView;
        /// <summary>
        /// Last index reported by mvBtmTabGroup; OnCheckedChanged maps 0 to 3 to the chart,
        /// company, financial and news layouts.
        /// </summary>
        private int mvCurBtmSelectedIndex;
        private CustomRadioGroup mvBtmTabGroup;

        /// <summary>
        /// Pressing complete with a non-blank code stores the formatted code and reloads the quote;
        /// a blank entry is ignored here and handled by StockCodeTextChanged.
        /// </summary>
        private void StockCodeCompleted(object sender, EventArgs e)
        {
            if (sender == mvStockCodeEntry)
            {
                if (!String.IsNullOrWhiteSpace(mvStockCodeEntry.Text))
                {
                    mvViewModel.StockCode = Utility.FormatStockCode(mvStockCodeEntry.Text, 5);
                    UpdateStockInfo();
                }
            }
        }

        /// <summary>
        /// Emptying the entry wipes the shown quote. ClearQuoteData sets Text to empty again, so
        /// whitespace-only text becomes a true empty string.
        /// </summary>
        private void StockCodeTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == mvStockCodeEntry)
            {
                if (String.IsNullOrWhiteSpace(mvStockCodeEntry.Text))
                    ClearQuoteData();
            }
        }

        /// <summary>
        /// Resets both the entry and the view model so the two never disagree on the current code;
        /// also used after a successful order.
        /// </summary>
        private void ClearQuoteData()
        {
            mvStockCodeEntry.Text = string.Empty;
            mvViewModel.StockCode = string.Empty;
            mvViewModel.ClearPageDataValue();
        }

        /// <summary>
        /// With the custom keypad, the wheel opens on the view model's current code and lists the
        /// user's stock-code records, fetched with false.
        /// </summary>
        private void UpdateWheelDataSourceEvent(object sender, EventArgs e)
        {
            if (mvStockCodeEntry.IsUseCustomKeyPad)
            {
                mvStockCodeEntry.WheelCurrentValue = mvViewModel.StockCode;
                mvStockCodeEntry.WheelDataSource = RuntimeData.GetInstance().UserStockCodeRecords(false);
            }
        }
        /// <summary>
        /// The same false/true flag that UpdateWheelDataSourceEvent passes is derived here from the
        /// typed text. Blank text keeps lvIsFirstEmpty true, so the wheel starts empty and records
        /// are fetched with true. Otherwise RuntimeData.VagueCheckpIsFirstEmpty decides both the
        /// wheel's starting value and the argument to UserStockCodeRecords.
        /// </summary>
        private void UpdateStockCodeWheelDataSourceAction()
        {
            if (mvStockCodeEntry.IsUseCustomKeyPad)
            {
                var lvStrStockCode = mvStockCodeEntry.Text;
                var lvIsFirstEmpty = true;

                if (!string.IsNullOrWhiteSpace(mvStockCodeEntry.Text))
                {
                    lvIsFirstEmpty = RuntimeData.GetInstance().VagueCheckpIsFirstEmpty(lvStrStockCode);
                }
                mvStockCodeEntry.WheelCurrentValue = lvIsFirstEmpty ? string.Empty : lvStrStockCode;
                mvStockCodeEntry.WheelDataSource = RuntimeData.GetInstance().UserStockCodeRecords(lvIsFirstEmpty);
            }
        }

        /// <summary>
        /// Flashes the tapped area in the separator colour for about 10 ms as tap feedback,
        /// restores it, then opens page "500001" with empty arguments.
        /// </summary>
        private async void OnPositionsEvent(object sender, EventArgs e)
        {
            mvViewModel.PositionsLayoutBgColor = ThemeUtils.SeparatorColor();
            await Task.Delay(10);

            mvViewModel.PositionsLayoutBgColor = ThemeUtils.ContentViewColor();

            await OnPageStart("500001", new ArgumentInfo(), PushMode);
        }

        /// <summary>
        /// Same 10 ms flash; instead of pushing a page, it switches the app to index 3 showing
        /// "700001", with OrgPageCode "300003" set on the arguments.
        /// </summary>
        private async void OnOrdersEvent(object sender, EventArgs e)
        {
            mvViewModel.OrdersLayoutBgColor = ThemeUtils.SeparatorColor();
            await Task.Delay(10);
            mvViewModel.OrdersLayoutBgColor = ThemeUtils.ContentViewColor();

            ArgumentInfo lvObjArgumentInfo = new ArgumentInfo();
            lvObjArgumentInfo.OrgPageCode = "300003";
            App.GetInstance().SwitchTo(3, false, "700001", lvObjArgumentInfo);
        }

        /// <summary>
        /// A 3 ms grey flash, then the trade page opens as a Buy at the current bid price.
        /// </summary>
        private async void OnBidPriceEvent(object sender, EventArgs e)
        {
            mvViewModel.BidLayoutBgColor = Color.Gray;
            await Task.Delay(3);
            mvViewModel.BidLayoutBgColor = Color.White;

            OpenTradePageAction(EnumExtensions.GetStringValue(Side.Buy), mvViewModel.BidPriceValue);
        }

        /// <summary>
        /// Mirrors the bid handler: opens the trade page as a Sell at the current ask price.
        /// </summary>
        private async void OnAskPriceEvent(object sender, EventArgs e)
        {
            mvViewModel.AskLayoutBgColor = Color.Gray;
            await Task.Delay(3);
            mvViewModel.AskLayoutBgColor = Color.White;

            OpenTradePageAction(EnumExtensions.GetStringValue(Side.Sell), mvViewModel.AskPriceValue);
        }

        /// <summary>
        /// Passes null side and price, so the trade page gets only the stock code.
        /// </summary>
        private async void OnQuickTradeEvent(object sender, EventArgs e)
        {
            mvViewModel.QuickTradeLayoutBgColor = ThemeUtils.SeparatorColor();
            await Task.Delay(10);
            mvViewModel.QuickTradeLayoutBgColor = ThemeUtils.ContentViewColor();

            OpenTradePageAction(null, null);
        }

        /// <summary>
        /// The trade page opens only when the user is logged in, a stock code is set and the
        /// account status is Active. A logged-in user with no code gets no feedback, and an
        /// inactive account gets a toast.
        /// </summary>
        private async void OpenTradePageAction(String pBuySellValue, String pPriceValue)
        {
            if (LoginManager.GetInstance().IsLogin())
            {
                if (!String.IsNullOrWhiteSpace(mvViewModel.StockCode))
                {
                    if (LoginManager.GetInstance().ClientStatus == TradingAccStatus.Active)
                    {
                        // ArgumentType carries the stock code. A blank or "-" price is left out,
                        // so a placeholder dash is never sent as a price.
                        ArgumentInfo lvArgumentInfo = new ArgumentInfo();
                        lvArgumentInfo.ArgumentType = mvViewModel.StockCode;

                        if (!String.IsNullOrWhiteSpace(pPriceValue) && !"-".Equals(pPriceValue))
                            lvArgumentInfo.ArgumentValue = pPriceValue;

                        if (!String.IsNullOrWhiteSpace(pBuySellValue))
                            lvArgumentInfo.ArgumentValue3 = StringEnums.GetEnum<Side>(pBuySellValue);

                        await OnPageStart("600001", lvArgumentInfo, PushMode);
                    }
                    else
                        DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelUserNoActive"));
                }
            }
            else
            {
                // Runs on the UI thread. It returns early if a login page or another login alert
                // is already up. svLoginPopupAlert is set for the whole time the alert is open so
                // repeated taps cannot stack alerts, and svIsLoginShow is set only after the login
                // page has been started.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (App.svIsLoginShow)
                        return;

                    if (App.svLoginPopupAlert)
                        return;

                    App.svLoginPopupAlert = true;
                    var lvbIsClickLoginBtn = await DisplayAlert("", ThemeUtils.GetLabel("LabelRedirectToLoginMsg"), ThemeUtils.GetLabel("LabelYes"), ThemeUtils.GetLabel("LabelNo"));
                    App.svLoginPopupAlert = false;

                    if (lvbIsClickLoginBtn)
                    {
                        await OnLoginPageStart();
                        App.svIsLoginShow = true;
                    }
                });
            }
        }

        /// <summary>
        /// Compares the sender with each tappable control in turn; each branch acts only when its
        /// own control raised the tap.
        /// </summary>
        private async void OnTappedEvent(object sender, EventArgs e)
        {
            if (sender == mvBackImageBtn)
            {
                await OnPageFinish();
            }

            // Favourites need a stock code; with none, the tap does nothing.
            if (sender == mvFavoriteBtn)
            {
                if (!String.IsNullOrWhiteSpace(mvViewModel.StockCode))
                {
                    if (!LoginManager.GetInstance().IsLogin())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (App.svIsLoginShow)
                                return;

                            if (App.svLoginPopupAlert)
                                return;

                            App.svLoginPopupAlert = true;
                            var lvbIsClickLoginBtn = await DisplayAlert("", ThemeUtils.GetLabel("LabelRedirectToLoginMsg"), ThemeUtils.GetLabel("LabelYes"), ThemeUtils.GetLabel("LabelNo"));
                            App.svLoginPopupAlert = false;

                            if (lvbIsClickLoginBtn)
                            {
                                await OnLoginPageStart();
                                App.svIsLoginShow = true;
                            }
                        });
                    }
                    else
                    {
                        // The popup gets the key "stockcode:marketcode" and is sized to 70% of the
                        // app width and 40% of its height. Its refresh event reports whether the
                        // stock ended up in a watchlist.
                        var lvObjSelectWatchlistPopup = new SelectWatchlistPopup(mvViewModel.StockCode + ":" + mvViewModel.MarketCode, App.AppAreaWidth * 0.7, App.AppAreaHeight * 0.4);
                        lvObjSelectWatchlistPopup.RefreshFavoriteStatusEvent += OnRefreshFavoriteStatusEvent;
                        await Navigation.PushPopupAsync(lvObjSelectWatchlistPopup);
                    }
                }
            }

            if (sender == mvFoldMenuImg)
            {
                // Toggles the folded state of the bid/ask area held in the view model.
                mvViewModel.IsBisAdkFold = !mvViewModel.IsBisAdkFold;
            }

            if (sender == mvChartDetailsImg)
            {
                // Chart details open modally, and only once a quote response has been loaded,
                // since that response is what gets passed along.
                if (mvViewModel.CurQuoteRespModel != null)
                {
                    await OnPageStart("300004", new ArgumentInfo(mvViewModel.CurQuoteRespModel), PagePushMode.PushModalAsync);
                }
            }
        }

        private void OnRefreshFavoriteStatusEvent(object sender, EventArgs e)
        {
            if (sender is SelectWatchlistPopup)
            {
                // The popup sends an AbsEventArgs<ArgumentInfo> whose ArgumentValue holds a boxed
                // bool; a null info or value leaves the favourite state untouched.
                var lvArgumentInfo = (e as AbsEventArgs<ArgumentInfo>).Value;
                if (lvArgumentInfo != null && lvArgumentInfo.ArgumentValue != null)
                {
                    var lvlbIsExactinWatchlist = (bool)lvArgumentInfo.ArgumentValue;
                    mvViewModel.RefreshFavoriteUI(lvlbIsExactinWatchlist);
                    // Reloads the cached favourite list so it matches the popup's changes.
                    mvViewModel.FavoriteStocks = RuntimeData.GetInstance().GetFavoriteStocks();
                }
            }
        }

        private void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // When the view model publishes new chart arguments, they are spliced into a
            // JavaScript call, e.g. "[1,2]" becomes updateSimpleChart([1,2]); and evaluated in the
            // chart page.
            if (e.PropertyName.Equals("UpdateSimpleChartScriptArgs"))
            {
                mvChartWebView.Eval(String.Format("updateSimpleChart({0});", mvViewModel.UpdateSimpleChartScriptArgs));
            }
        }

        private void ChartWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Tells the view model the chart page has finished loading.
            mvViewModel.WebViewIsFinished = true;
        }

        private async void OnNewsItemCellTapEvent(object sender, EventArgs e)
        {
            if (sender is QuoteNewsViewCell)
            {
                // The tapped cell's binding context is expected to be a NewsItemModel; its NewsID
                // is passed to page "300002".
                var lvObjNewsItem = (sender as QuoteNewsViewCell).BindingContext as NewsItemModel;

                String lvPageCode = "300002";
                ArgumentInfo lvObjArgumentInfo = new ArgumentInfo(lvObjNewsItem.NewsID);
                await OnPageStart(lvPageCode, lvObjArgumentInfo, PushMode);
            }
        }

        private void OnCheckedChanged(object sender, AbsEventArgs<int> e)
        {
            if (sender == mvBtmTabGroup)
            {
                mvCurBtmSelectedIndex = e.Value;

                // Each case shows exactly one of the four layouts. An index outside 0 to 3 is
                // still stored, but leaves visibility unchanged.
                switch (mvCurBtmSelectedIndex)
                {
                    //Chart View
                    case 0:
                        mvViewModel.ChartLayoutIsVisible = true;
                        mvViewModel.NewsLayoutIsVisible = false;
                        mvViewModel.CompanyLayoutIsVisible = false;
                        mvViewModel.FinancialLayoutIsVisible = false;
                        break;
                    //Company View
                    case 1:
                        mvViewModel.ChartLayoutIsVisible = false;
                        mvViewModel.NewsLayoutIsVisible = false;
                        mvViewModel.CompanyLayoutIsVisible = true;
                        mvViewModel.FinancialLayoutIsVisible = false;
                        break;
                    //Financial View
                    case 2:
                        mvViewModel.ChartLayoutIsVisible = false;
                        mvViewModel.NewsLayoutIsVisible = false;
                        mvViewModel.CompanyLayoutIsVisible = false;
                        mvViewModel.FinancialLayoutIsVisible = true;
                        break;
                    //News View
                    case 3:
                        mvViewModel.ChartLayoutIsVisible = false;
                        mvViewModel.NewsLayoutIsVisible = true;
                        mvViewModel.CompanyLayoutIsVisible = false;
                        mvViewModel.FinancialLayoutIsVisible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Contains no await, so it finishes synchronously. With an empty entry it only stops the
        /// spinner; with text it leaves IsRefreshing as it is and calls UpdateStockInfo.
        /// </summary>
        private async Task TaskPullToRefresh()
        {
            if (String.IsNullOrWhiteSpace(mvStockCodeEntry.Text))
            {
                mvPullToRefreshLayout.IsRefreshing = false;
            }
            else
            {
                UpdateStockInfo();
            }
        }

        private void UpdateStockInfo()
        {
            // Formats from the entry text, not the view model. If the result is blank, the refresh
            // spinner is stopped and a toast explains the empty code.
            var lvStrStockCode = Utility.FormatStockCode(mvStockCodeEntry.Text, 5);
            if (String.IsNullOrWhiteSpace(lvStrStockCode))
            {
                mvPullToRefreshLayout.IsRefreshing = false;
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelStockCodeEmptyMsg"));
                return;
            }

            // Writes the formatted code back to both the entry and the view model before the
            // commands run, so the quote and news loads see the same code.
            mvStockCodeEntry.Text = lvStrStockCode;
            mvViewModel.StockCode = lvStrStockCode;

            mvViewModel.QuoteCommand.Execute(null);
            mvViewModel.LoadNewsCommand.Execute(null);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Favourites and the account category can change on other pages, so both are re-read
            // each time the page appears.
            mvViewModel.FavoriteStocks = RuntimeData.GetInstance().GetFavoriteStocks();
            mvViewModel.UpdateTradeAccCategory();
        }

        protected override void RefreshByMessenger(Object pObj, BaseMessageModel pMessageModel)
        {
            // The base handler runs first; message types not listed below are left to it.
            base.RefreshByMessenger(pObj, pMessageModel);

            switch (pMessageModel.MessageType)
            {
                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    {
                        // The header colour depends on the account category, so it is refreshed
                        // together with the view model.
                        mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();

                        mvViewModel.UpdateTradeAccCategory();
                    }
                    break;

                case RefreshMessageType.CHANGE_BUY_SELL_COLOR:
                    {
                        // Reapplies the user's buy and sell colour choice to the bid/ask text and
                        // the grid backgrounds.
                        mvViewModel.BidTextColor = ThemeUtils.GetBuyPriceTextColor;
                        mvViewModel.AskTextColor = ThemeUtils.GetSellPriceTextColor;
                        mvViewModel.SubBidGridBgColor = ThemeUtils.GetBuyLightBackgroundColor;
                        mvViewModel.SubAskGridBgColor = ThemeUtils.GetSellLightBackgroundColor;
                    }
                    break;

                case RefreshMessageType.CHANGE_RISE_FALL_COLOR:
                    {
                        if (mvViewModel.CurQuoteRespModel != null)
                        {
                            // The change value is parsed as a big decimal to choose the rise or
                            // fall colour; this is skipped when no quote has been loaded.
                            mvViewModel.ChangeTextColor = ThemeUtils.GetRiseFallColor(Utility.ParseBigDecimal(mvViewModel.CurQuoteRespModel.Change));
                        }
                    }
                    break;

                case RefreshMessageType.PLACE_ORDER_SUCCESS:
                    {
                        // After an order is placed, the entry and all quote data are cleared.
                        ClearQuoteData();
                    }
                    break;
            }

        }
    }
}
