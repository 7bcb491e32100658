/*
 * Shows one stock watchlist in a Xamarin.Forms page, with a header holding market and search
 * buttons, a three-column caption row, a list with empty and error prompts, and a bound footnote.
 * CreateComponents builds the view tree and binds it to a MarketWatchListsViewModel, which
 * supplies the labels, list items, refresh state and load commands. Each time the page appears,
 * InitPageData reads the current watchlist string from RuntimeData. That string is split on '+' to
 * choose the category, title and favorites, and then one of the view model's load commands runs or
 * the empty prompt is shown. Deleting a row from a custom watchlist edits the bound items and the
 * favorites string, then pushes the new string to RuntimeData and the view model's save action.
 * Header taps, row taps and prompt buttons open other pages through OnPageStart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using DraveRix.Common;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Enums;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Market;
using Xamarin.Forms;

namespace DraveRix.Pages.Market {
    public class MarketWatchListsPage : AbsPage {
        /// <summary>
        /// Created in CreateComponents and dereferenced by InitPageData and every handler, so
        /// CreateComponents must have run before the page appears or any event fires.
        /// </summary>
        private MarketWatchListsViewModel mvViewModel;
        private StackLayout mvHeaderLayout;
        /// <summary>
        /// Kept as a field because OnTappedEvent tells the two header buttons apart by comparing
        /// the sender against these references.
        /// </summary>
        private ImageButton mvSearchMenu;
        private ImageButton mvMarketMenu;
        /// <summary>
        /// Kept so a language change can ask the prompt layout to refresh its own texts.
        /// </summary>
        private WatchListPromptLayout mvWatchListPromptLayout;

        public MarketWatchListsPage(ArgumentInfo argumentInfo) : base(argumentInfo) {
        }

        /// <summary>
        /// Parameterless form that passes an empty ArgumentInfo to the main constructor.
        /// </summary>
        public MarketWatchListsPage() : this(new ArgumentInfo()) {
        }

        public override void CreateComponents() {
            // The view model gets a back-reference to this page before it becomes the binding
            // context, so every binding below resolves against it.
            mvViewModel = new MarketWatchListsViewModel();
            mvViewModel.CurrentPage = this;
            BindingContext = mvViewModel;
            // The page's busy indicator follows the view model's IsBusy property.
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            double lHeaderSize = ThemeUtils.PageHeaderHeight;
            int lSearchIconSize = ThemeUtils.MenuIconSizeN;

            Label lTitle = new Label {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium()
            };
            // Both header texts come from the view model; the second line holds the watchlist
            // title that InitPageData takes from the third '+' field.
            lTitle.SetBinding(Label.TextProperty, new Binding("Title"));
            Label lTitleOption = new Label {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro()
            };
            lTitleOption.SetBinding(Label.TextProperty, new Binding("WatchlistOptionItemsTitle"));
            StackLayout lStackHeader = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = lHeaderSize,
                Margin = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children = {
                    lTitle,
                    lTitleOption
                }
            };

            // The market and search buttons share one tap handler, OnTappedEvent, which routes on
            // the sender.
            mvMarketMenu = new ImageButton {
                Margin = new Thickness(5, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                ImageFile = "market_meau",
                DrawableSelector = "market_meau_selector",
                WidthRequest = lSearchIconSize,
                HeightRequest = lSearchIconSize
            };
            mvMarketMenu.OnTapEvent += OnTappedEvent;

            mvSearchMenu = new ImageButton {
                Margin = new Thickness(5, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                ImageFile = "btn_search",
                DrawableSelector = "search_drawable_selector",
                WidthRequest = lSearchIconSize,
                HeightRequest = lSearchIconSize
            };
            mvSearchMenu.OnTapEvent += OnTappedEvent;

            // The children are ordered market button, title stack, search button, so the titles
            // sit between the two icons.
            mvHeaderLayout = new StackLayout {
                HeightRequest = lHeaderSize,
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(2.5),
                Spacing = 2,
                Children = {
                    mvMarketMenu,
                    lStackHeader,
                    mvSearchMenu
                }
            };

            // One row height is shared by every cell the item template creates.
            int lvRowHeight = ThemeUtils.ListRowHeightN();

            // This is a shared style for the caption labels: right-aligned, micro font and the
            // system label colour. The left label overrides the alignment to start.
            Style lStyle = new Style(typeof(Label)) {
                Setters = {
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand},
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter {Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End},
                    new Setter {Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter {Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeFixMicro()},
                    new Setter {Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_label_font_color")},
                }
            };

            Label lLeftHeaderLabel = new Label {
                Style = lStyle,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            lLeftHeaderLabel.SetBinding(Label.TextProperty, new Binding("HeaderStackLabelText"));

            Label lMiddleHeaderLabel = new Label {
                Style = lStyle
            };
            lMiddleHeaderLabel.SetBinding(Label.TextProperty, new Binding("HeaderLastLabelText"));
            Label lRightHeaderLabel = new Label {
                Style = lStyle
            };
            lRightHeaderLabel.SetBinding(Label.TextProperty, new Binding("HeaderChangePctLabelText"));

            // The star widths give the name column half of the row and the last-price and
            // change-percent columns a quarter each. For example, at 300 units wide with 10 units
            // of padding on each side, 280 units remain, split 140/70/70.
            Grid lGridHeader = new Grid {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30,
                Padding = new Thickness(10, 0),
                ColumnSpacing = 0,
                RowSpacing = 0,
                ColumnDefinitions = {
                    new ColumnDefinition {Width = new GridLength(0.5, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.25, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.25, GridUnitType.Star)}
                },
                Children = {
                    {lLeftHeaderLabel, 0, 0},
                    {lMiddleHeaderLabel, 1, 0},
                    {lRightHeaderLabel, 2, 0}
                }
            };


            Label lWatchlistFooter = new Label {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            lWatchlistFooter.SetBinding(Label.TextProperty, new Binding("WatchlistFooterText"));

            // With RetainElement, a cell is made when the template runs and keeps its settings
            // after that.
            mvWatchListPromptLayout = new WatchListPromptLayout(ListViewCachingStrategy.RetainElement);
            mvWatchListPromptLayout.DataListView.ItemTemplate = new DataTemplate(() => {
                // The delete-button choice is read from the view model when each cell is created.
                // Cells built before CurWatchlistsCategory changes keep the choice they were made
                // with.
                bool lShowDelBtnView = mvViewModel.CurWatchlistsCategory == WatchlistsCategory.CustomWatchlists;
                StockViewCell lvCell = new StockViewCell(lvRowHeight, lShowDelBtnView);
                // Every cell raises DeleteFavorite into the same handler, which finds the stock
                // from the event arguments.
                lvCell.DeleteFavorite += DeleteFavoritesCellEvent;
                return lvCell;
            });
            mvWatchListPromptLayout.DataListView.SetBinding(ListView.ItemsSourceProperty, new Binding("WatchlistOptionItems"));
            mvWatchListPromptLayout.DataListView.SetBinding(ListView.IsRefreshingProperty, new Binding("WatchlistIsRefreshing"));
            // Pull-to-refresh runs LoadWatchlistCommand, and WatchlistIsRefreshing stops the
            // spinner.
            mvWatchListPromptLayout.DataListView.SetBinding<MarketWatchListsViewModel>(ListView.RefreshCommandProperty, vm => vm.LoadWatchlistCommand);
            mvWatchListPromptLayout.DataListView.ItemTapped += OnWatchlistItemTapped;
            mvWatchListPromptLayout.DataListView.Footer = lWatchlistFooter;
            // The empty and error flags and the error text are bound two-way, so the prompt layout
            // can write them back to the view model.
            mvWatchListPromptLayout.SetBinding<MarketWatchListsViewModel>(WatchListPromptLayout.IsVisibleEmptyProperty, vm => vm.WatchlistIsEmpty, BindingMode.TwoWay);
            mvWatchListPromptLayout.SetBinding<MarketWatchListsViewModel>(WatchListPromptLayout.IsVisibleErrorProperty, vm => vm.WatchlistIsError, BindingMode.TwoWay);
            mvWatchListPromptLayout.SetBinding<MarketWatchListsViewModel>(WatchListPromptLayout.ErrorNoticeTextProperty, vm => vm.WatchlistErrorText, BindingMode.TwoWay);
            // The prompt's button reports a bool, which OnTappedWatchlistBtnView uses to choose
            // between opening a page and reloading.
            mvWatchListPromptLayout.ButtonTapEvent += OnTappedWatchlistBtnView;

            var lMainLayout = new StackLayout {
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    lGridHeader,
                    new BoxView {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = ThemeUtils.GetColorByRscId("separator_line_color")
                    },
                    mvWatchListPromptLayout
                }
            };

            Label lPowerNote = new Label {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
            };
            lPowerNote.SetBinding(Label.TextProperty, new Binding("PowerNoticeText"));
            // On iOS the footnote gets a thin system font on top of the size set above.
            if (Device.RuntimePlatform.Equals("iOS")) {
                lPowerNote.FontSize = ThemeUtils.FontSizeSMicro();
                lPowerNote.FontFamily = "Helvetica Neue Thin";
            }
            StackLayout lvNoteMsg = new StackLayout {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Spacing = 0,
                Children = {
                    lPowerNote
                },
            };

            // The content is stacked top to bottom as header bar, caption row with list, and
            // footnote.
            StackLayout lvStackContentView = new StackLayout {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(0),
                Children = {
                    mvHeaderLayout,
                    lMainLayout,
                    lvNoteMsg
                }
            };
            Content = lvStackContentView;
        }

        /// <summary>
        /// When e is true, page "800006" opens with no arguments. When it is false, the watchlist
        /// load command runs again, for example as a retry.
        /// </summary>
        private async void OnTappedWatchlistBtnView(object sender, bool e) {
            if (e) {
                await OnPageStart("800006", null, PushMode);
            } else {
                mvViewModel.LoadWatchlistCommand.Execute(null);
            }
        }

        /// <summary>
        /// Only StockItemModel rows navigate; they open page "300003" with that row's market code
        /// and stock ID. Other item types are ignored.
        /// </summary>
        private async void OnWatchlistItemTapped(object sender, ItemTappedEventArgs e) {
            var lvItem = e.Item;
            if (lvItem is StockItemModel) {
                StockItemModel lvStockItem = lvItem as StockItemModel;
                await OnPageStart("300003", new ArgumentInfo(lvStockItem.MarketCode, lvStockItem.StockID), PushMode);
            }
        }

        /// <summary>
        /// Deleting works only in the custom category. A logged-out user is offered a login prompt
        /// instead, and nothing is removed.
        /// </summary>
        private void DeleteFavoritesCellEvent(object sender, EventArgs e) {
            if (sender is StockViewCell) {
                if (mvViewModel.CurWatchlistsCategory != WatchlistsCategory.CustomWatchlists) {
                    return;
                }
                if (!LoginManager.GetInstance().IsLogin()) {
                    // The dialog runs on the main thread. The two static App flags keep a second
                    // prompt from stacking while a login page or this alert is already up.
                    Device.BeginInvokeOnMainThread(async () => {
                        if (App.svIsLoginShow) {
                            return;
                        }
                        if (App.svLoginPopupAlert) {
                            return;
                        }

                        // The flag is set before awaiting and cleared after, so a delete tap made
                        // while the alert is open returns early.
                        App.svLoginPopupAlert = true;
                        bool lvResult = await DisplayAlert("", ThemeUtils.GetLabel("LabelRedirectToLoginMsg"), ThemeUtils.GetLabel("LabelYes"), ThemeUtils.GetLabel("LabelNo"));
                        App.svLoginPopupAlert = false;

                        if (lvResult) {
                            await OnLoginPageStart();
                            // The login flag is set only after the user accepts and the login page
                            // has been started.
                            App.svIsLoginShow = true;
                        }
                    });
                    return;
                }

                // The cast requires the cell to raise DeleteFavorite with
                // AbsEventArgs<StockItemModel> that carries the removed row.
                AbsEventArgs<StockItemModel> absArgs = (AbsEventArgs<StockItemModel>) e;
                StockItemModel lvWatchlistItemModel = absArgs.Value;
                // The first bound item with the same StockID is removed, then the footer count is
                // recomputed from what remains.
                mvViewModel.WatchlistOptionItems.Remove(mvViewModel.WatchlistOptionItems.Where(p => p.StockID == lvWatchlistItemModel.StockID).FirstOrDefault());
                mvViewModel.WatchlistFooterText = GetFooterText(mvViewModel.WatchlistOptionItems.Count);
                // update favorite stocks
                string lvStockCode = Utility.FormatStockCode(lvWatchlistItemModel.StockID, 5);
                mvViewModel.FavoriteStocks = Utility.RemoveStrFromStrs(lvStockCode + ":" + lvWatchlistItemModel.MarketCode, mvViewModel.FavoriteStocks);
                // The current watchlist string is expected to have at least four '+' fields. The
                // second and third fields identify the list to RuntimeData, and only the second
                // goes to the save action.
                string[] lvCurWatchlistArr = RuntimeData.GetInstance().GetCurWatchlists().Split('+');
                lvCurWatchlistArr[3] = mvViewModel.FavoriteStocks;
                RuntimeData.GetInstance().UpdateCustomWatchlistsDic(lvCurWatchlistArr[1], lvCurWatchlistArr[2], mvViewModel.FavoriteStocks);
                mvViewModel.SaveFavoriteStocksAction(lvCurWatchlistArr[1], mvViewModel.FavoriteStocks);
                // When the last favorite is removed, the list switches to the empty prompt and any
                // error prompt is cleared.
                if (string.IsNullOrWhiteSpace(mvViewModel.FavoriteStocks)) {
                    mvViewModel.WatchlistIsEmpty = true;
                    mvViewModel.WatchlistIsError = false;
                }
            }
        }

        /// <summary>
        /// This builds the footer from the count: 0 gives the no-record label alone, 1 gives "1 "
        /// plus the singular label, and 3 gives "3 " plus the plural label.
        /// </summary>
        private string GetFooterText(int pCount) {
            int lcount = pCount;
            switch (lcount) {
                case 0:
                    return ThemeUtils.GetLabel("LabelNoRecord");
                case 1:
                    return lcount + " " + ThemeUtils.GetLabel("LabelRecord");
                default:
                    return lcount + " " + ThemeUtils.GetLabel("LabelRecords");
            }
        }

        /// <summary>
        /// The base handling runs first, then this page reacts to two message types and ignores the
        /// rest.
        /// </summary>
        protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel) {
            base.RefreshByMessenger(pObj, pMessageModel);
            switch (pMessageModel.MessageType) {
                case RefreshMessageType.CHANGE_LANGUAGE:
                    // On a language change, the view model rebuilds its bound labels and the
                    // prompt layout refreshes its own texts.
                    mvViewModel.RefreshPageLabelText();
                    mvWatchListPromptLayout.RefreshUIText();
                    break;
                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    // On an account-category change, the header colour is re-read from the theme,
                    // because it was set once at creation rather than bound.
                    mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
                    break;
            }
        }

        /// <summary>
        /// Market opens page "300006" and search opens page "800006", each with an empty
        /// ArgumentInfo. The early return keeps the search check from running after the market
        /// navigation.
        /// </summary>
        private async void OnTappedEvent(object sender, EventArgs e) {
            if (sender == mvMarketMenu) {
                await OnPageStart("300006", new ArgumentInfo(), PushMode);
                return;
            }
            if (sender == mvSearchMenu) {
                await OnPageStart("800006", new ArgumentInfo(), PushMode);
            }
        }

        /// <summary>
        /// The data is reloaded on every appearance, so returning from another page picks up any
        /// change to the current watchlist.
        /// </summary>
        protected override void OnAppearing() {
            base.OnAppearing();
            InitPageData();
        }

        /// <summary>
        /// Fields are split on '+'. The first field is compared with CustomWatchlists' string
        /// value, the third becomes the title and the fourth becomes FavoriteStocks. With fewer
        /// than four fields, or an empty string, the title and favorites keep the values they had
        /// before.
        /// </summary>
        private void InitPageData() {
            string lvCurWatchlist = RuntimeData.GetInstance().GetCurWatchlists();
            bool lvIsCustomWatchlists = false;
            if (!string.IsNullOrWhiteSpace(lvCurWatchlist)) {
                string[] lvCurWatchlistArr = lvCurWatchlist.Split('+');
                lvIsCustomWatchlists = WatchlistsCategory.CustomWatchlists.GetStringValue().Equals(lvCurWatchlistArr[0]);
                if (lvCurWatchlistArr.Length > 3) {
                    mvViewModel.WatchlistOptionItemsTitle = lvCurWatchlistArr[2];
                    mvViewModel.FavoriteStocks = lvCurWatchlistArr[3];
                }
            }
            // A custom list with no favorites shows the empty prompt without loading anything.
            // Otherwise the favorites are loaded.
            if (lvIsCustomWatchlists) {
                mvViewModel.CurWatchlistsCategory = WatchlistsCategory.CustomWatchlists;
                if (string.IsNullOrWhiteSpace(mvViewModel.FavoriteStocks)) {
                    mvViewModel.WatchlistErrorText = string.Empty;
                    mvViewModel.WatchlistIsEmpty = true;
                    mvViewModel.WatchlistIsError = false;
                    return;
                }
                mvViewModel.LoadWatchlistCommand.Execute(null);
            } else {
                // A predefined list with no favorites string loads through the predefined command,
                // while one that has favorites uses the regular watchlist load.
                mvViewModel.CurWatchlistsCategory = WatchlistsCategory.PreDefineWatchlists;
                if (string.IsNullOrWhiteSpace(mvViewModel.FavoriteStocks)) {
                    mvViewModel.LoadPreDefineWatchlistCommand.Execute(null);
                } else {
                    mvViewModel.LoadWatchlistCommand.Execute(null);
                }
            }
        }
    }
}
