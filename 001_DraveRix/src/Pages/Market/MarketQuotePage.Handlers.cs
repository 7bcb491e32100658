/*
 * Handles the events and lifecycle of a stock quote screen with a quote tab and a watchlist tab.
 * The stock code entry drives the quote flow: completing the entry, pull-to-refresh or tapping a
 * watchlist row calls UpdateStockInfo, which formats the code, copies it into the view model and
 * runs the quote and news commands, while blanking the entry clears the quote data. The two tab
 * groups store their selected index in mvCurHeaderSelectedIndex and mvCurBtmSelectedIndex, then
 * flip the view model's visibility flags. Favorites are reloaded from RuntimeData in OnAppearing,
 * and OnDisappearing saves them when the view model marks them changed. The favorite, buy and sell
 * taps need a logged-in user, and guests see a login prompt guarded by static App flags.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Interface;
using DraveRix.ViewModels.Market;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Utils;
using DraveRix.Runtime;
using Newtonsoft.Json.Linq;
using DraveRix.Controls.RadioButton;
using DraveRix.Controls;
using System.Collections.Generic;
using DraveRix.ViewModels.Details;

namespace DraveRix.Pages.Market
{
    public partial class MarketQuotePage : AbsPage
    {
        /// <summary>
        /// Runs only with the custom keypad. It seeds the wheel from the view model's stock code
        /// and always asks UserStockCodeRecords for records with false, unlike
        /// UpdateStockCodeWheelDataSourceAction, which chooses the flag from the typed text.
        /// </summary>
        private void UpdateWheelDataSourceEvent(object sender, EventArgs e)
        {
            if(mvStockCodeEntry.IsUseCustomKeyPad)
            {
                mvStockCodeEntry.WheelCurrentValue = mvViewModel.StockCode;
                mvStockCodeEntry.WheelDataSource = RuntimeData.GetInstance().UserStockCodeRecords(false);
            }
        }
        private void UpdateStockCodeWheelDataSourceAction()
        {
            if (mvStockCodeEntry.IsUseCustomKeyPad)
            {
                var nameStr = mvStockCodeEntry.Text;
                // Blank text keeps the flag true, so the wheel gets an empty current value and the
                // records for true. Non-blank text lets VagueCheckpIsFirstEmpty decide between
                // showing the typed text or an empty value.
                var lvFirstEmpty = true;
                if (!string.IsNullOrWhiteSpace(mvStockCodeEntry.Text))
                {
                    lvFirstEmpty = RuntimeData.GetInstance().VagueCheckpIsFirstEmpty(nameStr);
                }
                mvStockCodeEntry.WheelCurrentValue = lvFirstEmpty ? string.Empty : nameStr;
                mvStockCodeEntry.WheelDataSource = RuntimeData.GetInstance().UserStockCodeRecords(lvFirstEmpty);
            }
        }
        private void ChartWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Set after every completed navigation of the chart web view, and this handler never
            // resets it.
            mvViewModel.WebViewIsFinished = true;
        }
        private async void OnNewsItemCellTapEvent(object sender, EventArgs e)
        {
            if (sender is Controls.QuoteNewsViewCell)
            {
                // The type check above makes this cast non-null, but the cell's BindingContext
                // must be a NewsItemModel or reading NewsID throws.
                var lvSender = sender as Controls.QuoteNewsViewCell;
                var lvNewsItemModel = lvSender.BindingContext as NewsItemModel;
                // Opens the "300002" page with the tapped item's news ID, using this page's
                // PushMode.
                await OnPageStart("300002", new ArgumentInfo(lvNewsItemModel.NewsID), PushMode);
            }
        }
        private void OnWatchlistItemTapped(object sender, ItemTappedEventArgs e)
        {
            var lvSelectItem = e.Item;
            if (lvSelectItem is StockItemModel)
            {
                var lvStockItemModel = lvSelectItem as StockItemModel;
                // Writing the formatted ID into the entry raises StockCodeTextChanged, but the
                // text is non-blank, so no clear happens. UpdateStockInfo then reads this text.
                mvStockCodeEntry.Text = Utility.FormatStockCode(lvStockItemModel.StockID, 5);
                // The field is set before the tab group so that ChangeContentUI and OnAppearing
                // both see the quote tab (index 0).
                mvCurHeaderSelectedIndex = 0;
                mvHeaderTabGroup.SelectedIndex = mvCurHeaderSelectedIndex;
                UpdateStockInfo();
            }
        }
        private void DeleteFavoritesCellEvent(object sender, EventArgs e)
        {
            if (sender is Controls.FavoriteStockViewCell)
            {
                // The handler is wired with a plain EventArgs signature, but the cell raises an
                // AbsEventArgs<StockItemModel>. The cast reaches that payload and
                // throws if the cell ever raises a different type.
                var lvItem = (AbsEventArgs<StockItemModel>)e;
                var lvWatchlistItemModel = lvItem.Value;
                // Drops the first displayed watchlist entry with the same StockID.
                // ResetFileFavoriteStocks then receives the formatted code of the removed stock.
                mvViewModel.WatchlistOptionItems.Remove(
                    mvViewModel.WatchlistOptionItems.Where(p => p.StockID == lvWatchlistItemModel.StockID).FirstOrDefault());
                var lvStockCode = Utility.FormatStockCode(lvWatchlistItemModel.StockID, 5);
                mvViewModel.ResetFileFavoriteStocks(lvStockCode);
            }
        }
        private async void OnTappedEvent(object sender, EventArgs e)
        {
            // Chooses the action by the identity of the sender. The chart details check after this
            // chain is a separate if, but since one sender matches one control, only one action
            // runs per tap.
            if (sender == mvBackImg)
            {
                await OnPageFinish();
            }
            else if (sender == mvSearchMenu)
            {
                await OnPageStart("100009", new ArgumentInfo(), PagePushMode.PushModalAsync);
            }
            else if (sender == mvFavoriteBtn)
            {
                if (!LoginManager.GetInstance().IsLogin())
                {
                    // The prompt is posted to the main thread. svIsLoginShow skips it while the
                    // login page is already up, and svLoginPopupAlert stops a second alert from
                    // stacking while one is open. The alert flag is cleared after either answer,
                    // and svIsLoginShow is set only after the login page has been started.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (App.svIsLoginShow)
                        {
                            return;
                        }
                        if (App.svLoginPopupAlert)
                        {
                            return;
                        }
                        App.svLoginPopupAlert = true;
                        var lvIsTrue = await base.DisplayAlert("", ThemeUtils.GetLabel("LabelRedirectToLoginMsg"), ThemeUtils.GetLabel("LabelYes"), ThemeUtils.GetLabel("LabelNo"));
                        App.svLoginPopupAlert = false;
                        if (lvIsTrue)
                        {
                            await OnLoginPageStart();
                            App.svIsLoginShow = true;
                        }
                    });
                }
                else if (!string.IsNullOrWhiteSpace(mvStockCodeEntry.Text))
                {
                    // A logged-in user with a non-blank entry has the formatted code stored in
                    // StockCode before ResetFileFavoriteStocks() runs without an argument and the
                    // favorite UI refreshes. A blank entry does nothing.
                    var lvInputValue = Utility.FormatStockCode(mvStockCodeEntry.Text, 5);
                    mvViewModel.StockCode = lvInputValue;
                    mvViewModel.ResetFileFavoriteStocks();
                    mvViewModel.RefreshFavoriteUI();
                }
            }
            else if (sender == mvBuyPriceBtn || sender == mvSellPriceBtn)
            {
                if (!LoginManager.GetInstance().IsLogin())
                {
                    // This is the same guarded login prompt as the favorite branch, so a guest
                    // cannot reach an order page.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (App.svIsLoginShow)
                        {
                            return;
                        }
                        if (App.svLoginPopupAlert)
                        {
                            return;
                        }
                        App.svLoginPopupAlert = true;
                        var lvIsTrue = await base.DisplayAlert("", ThemeUtils.GetLabel("LabelRedirectToLoginMsg"), ThemeUtils.GetLabel("LabelYes"), ThemeUtils.GetLabel("LabelNo"));
                        App.svLoginPopupAlert = false;
                        if (lvIsTrue)
                        {
                            await OnLoginPageStart();
                            App.svIsLoginShow = true;
                        }
                    });
                }

                // This check runs only for a logged-in user. A guest who taps buy or sell is
                // prompted to log in and goes no further.
                else if (!string.IsNullOrWhiteSpace(mvViewModel.StockCode))
                {
                    // An order page opens only when the client status is Active.
                    // Every other status shows the inactive user toast instead.
                    if (LoginManager.GetInstance().ClientStatus == TradingAccStatus.Active)
                    {
                        // The buy button sends BuyPriceValue and the sell button sends
                        // SellPriceValue. When that price is blank, no page opens and no message
                        // is shown. The order page gets the stock code in ArgumentType and the
                        // price text in ArgumentValue.
                        var lvBuySellType = sender == mvBuyPriceBtn ? mvViewModel.BuyPriceValue : mvViewModel.SellPriceValue;
                        if (!string.IsNullOrWhiteSpace(lvBuySellType))
                        {
                            ArgumentInfo lvArgumentInfo = new ArgumentInfo()
                            {
                                ArgumentType = mvViewModel.StockCode,
                                ArgumentValue = lvBuySellType
                            };
                            await OnPageStart("600001", lvArgumentInfo, PushMode);
                        }
                    }
                    else
                    {
                        DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelUserNoActive"));
                    }
                }
            }

            // Opens only after a quote response has been loaded, and passes the whole response
            // model to the modal page.
            if (sender == mvChartDetailsImg && mvViewModel.CurQuoteRespModel != null)
            {
                await OnPageStart("300004", new ArgumentInfo(mvViewModel.CurQuoteRespModel), PagePushMode.PushModalAsync);
            }
        }
        private void OnCheckedChanged(object sender, AbsEventArgs<int> e)
        {
            if (sender == mvHeaderTabGroup)
            {
                // The index is stored before the UI method runs because ChangeContentUI reads the
                // field, not the event value.
                mvCurHeaderSelectedIndex = e.Value;
                ChangeContentUI();
            }
            else if (sender == mvBtmTabGroup)
            {
                mvCurBtmSelectedIndex = e.Value;
                ChangeBottomContentUI();
            }
        }
        private void ChangeContentUI()
        {
            // Only indexes 0 and 1 are handled, and any other value leaves the layout flags as
            // they are. Index 1 loads the watchlist, shows the search menu and the watchlist, and
            // hides the quote layout.
            switch (mvCurHeaderSelectedIndex)
            {
                case 0:
                    mvViewModel.RefreshFavoriteUI();
                    mvViewModel.SearchMenuIsVisible = false;
                    mvViewModel.WatchListLayoutIsVisible = false;
                    mvViewModel.QuoteLayoutIsVisible = true;
                    break;
                case 1:
                    mvViewModel.LoadWatchlistCommand.Execute(null);
                    mvViewModel.SearchMenuIsVisible = true;
                    mvViewModel.WatchListLayoutIsVisible = true;
                    mvViewModel.QuoteLayoutIsVisible = false;
                    break;
            }
        }
        private void ChangeBottomContentUI()
        {
            // For indexes 0 to 3, exactly one layout flag ends up true: 0 chart, 1 company, 2
            // financial, 3 news. Any other index leaves all four flags unchanged.
            switch (mvCurBtmSelectedIndex)
            {
                default:
                    break;
                case 0:
                    mvViewModel.ChartLayoutIsVisible = true;
                    mvViewModel.NewsLayoutIsVisible = false;
                    mvViewModel.CompanyLayoutIsVisible = false;
                    mvViewModel.FinancialLayoutIsVisible = false;
                    break;
                case 1:
                    mvViewModel.ChartLayoutIsVisible = false;
                    mvViewModel.NewsLayoutIsVisible = false;
                    mvViewModel.CompanyLayoutIsVisible = true;
                    mvViewModel.FinancialLayoutIsVisible = false;
                    break;
                case 2:
                    mvViewModel.ChartLayoutIsVisible = false;
                    mvViewModel.NewsLayoutIsVisible = false;
                    mvViewModel.CompanyLayoutIsVisible = false;
                    mvViewModel.FinancialLayoutIsVisible = true;
                    break;
                case 3:
                    mvViewModel.ChartLayoutIsVisible = false;
                    mvViewModel.NewsLayoutIsVisible = true;
                    mvViewModel.CompanyLayoutIsVisible = false;
                    mvViewModel.FinancialLayoutIsVisible = false;
                    break;
            }
        }
        private async Task TaskPullToRefresh()
        {
            // The method has no await, so it runs synchronously. On the blank path it must stop
            // the refresh spinner itself because no command runs, while on the non-blank path
            // PullIsRefreshing is left for UpdateStockInfo's commands.
            if (!string.IsNullOrWhiteSpace(mvStockCodeEntry.Text))
            {
                UpdateStockInfo();
            }
            else
            {
                mvViewModel.PullIsRefreshing = false;
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelStockCodeEmptyMsg"));
            }
        }
        private void StockCodeTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == mvStockCodeEntry)
            {
                // Only a blank entry has an effect here, so typing a code does not query anything.
                // The query waits for Completed or a refresh.
                if (string.IsNullOrWhiteSpace(mvStockCodeEntry.Text))
                {
                    ClearQuoteData();
                }
            }
        }
        private void StockCodeCompleted(object sender, EventArgs e)
        {
            if (sender == mvStockCodeEntry)
            {
                UpdateStockInfo();
            }
        }
        private void UpdateStockInfo()
        {
            // The check is on the formatted result. When it is blank, the prices are emptied and
            // the spinner is stopped so that no stale buy or sell price can open an order page.
            var lvStockCode = Utility.FormatStockCode(mvStockCodeEntry.Text, 5);

            if (string.IsNullOrWhiteSpace(lvStockCode))
            {
                mvViewModel.PullIsRefreshing = false;
                mvViewModel.BuyPriceValue = string.Empty;
                mvViewModel.SellPriceValue = string.Empty;
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelStockCodeEmptyMsg"));
                return;
            }
            // Writing the code back shows the formatted form in the entry. The same code is set on
            // the view model before RefreshFavoriteUI and the two commands, which read StockCode.
            mvStockCodeEntry.Text = lvStockCode;
            mvViewModel.StockCode = lvStockCode;
            mvViewModel.RefreshFavoriteUI();
            mvViewModel.QuoteCommand.Execute(null);
            mvViewModel.LoadNewsCommand.Execute(null);
        }
        private void ClearQuoteData()
        {
            // StockCode is emptied before RefreshFavoriteUI so the favorite indicator matches the
            // empty entry.
            mvViewModel.StockCode = string.Empty;
            mvViewModel.RefreshFavoriteUI();
            mvViewModel.ClearPageDataValue();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
            UpdateHeaderTabTheme();

            // Favorites are reloaded on every appearance, and the change flag is reset so that
            // only edits made during this visit trigger the save in OnDisappearing.
            mvViewModel.FavoriteStocks = RuntimeData.GetInstance().GetFavoriteStocksOld();
            mvViewModel.IsFavoriteStocksChange = false;
            // Refreshes whichever header tab was last selected, such as the watchlist when the
            // user left on tab 1.
            switch (mvCurHeaderSelectedIndex)
            {
                case 0:
                    mvViewModel.RefreshFavoriteUI();
                    break;
                case 1:
                    mvViewModel.LoadWatchlistCommand.Execute(null);
                    break;
            }
        }
        private void UpdateHeaderTabTheme()
        {
            mvHeaderTabGroup.TextColor = ThemeUtils.AccountRealVirtualTabNormalFontColor;
            // Assumes the header group has at least two items, with the left-side art on the first
            // and the right-side art on the second.
            var lvTab1 = mvHeaderTabGroup.Items[0];
            lvTab1.TextColor = ThemeUtils.AccountRealVirtualTabNormalFontColor;
            lvTab1.ImageFileNormal = ThemeUtils.HeaderTabImageFileNormalLeft;
            lvTab1.ImageFileSelected = ThemeUtils.HeaderTabImageFileSelectedLeft;
            lvTab1.DrawableSelector = ThemeUtils.HeaderTabDrawableSelectorLeft;

            var lvTab2 = mvHeaderTabGroup.Items[1];
            lvTab2.TextColor = ThemeUtils.AccountRealVirtualTabNormalFontColor;
            lvTab2.ImageFileNormal = ThemeUtils.HeaderTabImageFileNormalRight;
            lvTab2.ImageFileSelected = ThemeUtils.HeaderTabImageFileSelectedRight;
            lvTab2.DrawableSelector = ThemeUtils.HeaderTabDrawableSelectorRight;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Saves only when the view model flagged a favorites change after OnAppearing reset
            // the flag.
            if (mvViewModel.IsFavoriteStocksChange)
            {
                mvViewModel.SaveFavoriteStocksAction();
            }
        }
    }
}
