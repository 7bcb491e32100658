/*
 * Provides an instrument search screen that draws its own header, with a back button and a search
 * entry, instead of the standard header, above a result list bound to a MoreInstrumentViewModel. A
 * search runs when a keyword arrives as the page argument or when the user submits the entry. Each
 * cell tap carries an argument type. A quote tap opens a page with the item's market and
 * instrument codes. A favorite tap first requires login and then opens a watchlist popup. The
 * tapped item is kept in a field, so the popup callback and OnAppearing can update its favorite
 * flag. A messenger refresh repaints the header when the account category changes.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Pages.Trade;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Home;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Runtime;
using DraveRix.Pages.Market;
using static DraveRix.Utils.Utility;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;

namespace DraveRix.Pages.Home
{
    public class MoreInstrumentPage : AbsPage
    {
        MoreInstrumentViewModel mvViewModel;
        StackLayout mvHeaderLayout;
        /// <summary>
        /// This is the last tapped item, shared by the tap handler, the popup callback and
        /// OnAppearing. It stays null until the first tap.
        /// </summary>
        InstrumentItemModel mvCurrentInstrumentItemModel;
        /// <summary>
        /// The search text entry in the custom header.
        /// </summary>
        XFEntry mvSearchKeyWord;
        public MoreInstrumentPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            // Hidden because CreateComponents builds its own header row and makes it part of the
            // page content.
            this.HeaderVisible = false;
        }

        public MoreInstrumentPage()
        {
            this.HeaderVisible = false;
        }

        public override void CreateComponents()
        {
            mvViewModel = new MoreInstrumentViewModel();
            mvViewModel.CurrentPage = this;
            this.BindingContext = mvViewModel;
            this.SetBinding(Xamarin.Forms.Page.IsBusyProperty, new Binding("IsBusy"));

             // Header
            double headerHeight = 40;
            // The same icon size sets the back button's size and is subtracted from the entry
            // width below.
            double headerIconSize = ThemeUtils.MenuIconSizeN;
            
            ImageButton backButton = new ImageButton
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                ImageFile = "back",
                DrawableSelector = "header_back_drawable_selector",
                WidthRequest = headerIconSize,
                HeightRequest = headerIconSize,
            };
            // The back button only closes this page.
            backButton.OnTapEvent += async (object sender, EventArgs e) =>
            {
                await OnPageFinish();
            };

            mvSearchKeyWord = new XFEntry
            {
                HeightRequest = ThemeUtils.EntryHeightN(),
                WidthRequest = PageContentWidth - ThemeUtils.MenuIconSizeN - 25,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                ImageFile = "trade_seach_bg",
                Keyboard = Keyboard.Default,
                TextColor = ThemeUtils.GetColorByRscId("stock_code_font_color"),
                HorizontalTextAlignment = TextAlignment.Start,
                TextAlign = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                LeftDrawableFile = "search_enter_icon",
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                Placeholder = ThemeUtils.GetLabel("LabelSearchStock"),

                Padding = new Thickness(2, 0, 0, 0),
            };

            // Submitting the keyboard starts a new search.
            mvSearchKeyWord.Completed += OnEntryCompleted;

           
            mvHeaderLayout = new StackLayout
            {
                HeightRequest = headerHeight - 10,
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(3),
                Spacing = 5,
                Children = {
                    backButton, mvSearchKeyWord
                }
            };

            Label footer = new Label
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            footer.SetBinding(Label.TextProperty, new Binding("FooterText"));

            EmptyPromptLayout dataViewLayout = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement);
            dataViewLayout.Padding = new Thickness(10, 0);
            dataViewLayout.DataListView.ItemTemplate = new DataTemplate(() =>
            {
                InstrumentViewCell viewCell = new InstrumentViewCell();
                viewCell.InstrumentCellTapEvent += OnInstrumentCellTapEvent;
                return viewCell;
            });

            dataViewLayout.DataListView.SeparatorColor = ThemeUtils.SeparatorColor();
            dataViewLayout.DataListView.SetBinding(ListView.ItemsSourceProperty, "InstrumentItems");
            dataViewLayout.DataListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            dataViewLayout.DataListView.SetBinding(ListView.RefreshCommandProperty, new Binding("LoadInstrumentsCommand"));
            dataViewLayout.DataListView.SetBinding(InfiniteListView.LoadMoreCommandProperty, new Binding("LoadMoreInstruments"));

            dataViewLayout.DataListView.Footer = footer;

            dataViewLayout.SetBinding(EmptyPromptLayout.IsVisibleEmptyProperty, new Binding("IsEmpty", BindingMode.TwoWay));
            dataViewLayout.SetBinding(EmptyPromptLayout.IsErrorViewProperty, new Binding("IsError", BindingMode.TwoWay));
            dataViewLayout.SetBinding(EmptyPromptLayout.NoticeTextProperty, new Binding("EmptyNoticeText", BindingMode.TwoWay));
            dataViewLayout.SetBinding(EmptyPromptLayout.ButtonTextProperty, new Binding("EmptyButtonText", BindingMode.TwoWay));

            dataViewLayout.ButtonTapEvent += OnTappedEmptyView;

            // The header and the list stack vertically and are sized to the full app area.
            StackLayout pageContentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = App.AppAreaWidth,
                HeightRequest = App.AppAreaHeight,
                Padding = 0,
                Spacing = 5,
                Children = {
                    mvHeaderLayout, dataViewLayout
                }
            };

            // The custom header and list make up the entire page content.
            this.Content = pageContentLayout;

            // With no argument, no load is started: the entry stays blank and the list empty until
            // the user submits a keyword. With an argument, the entry is pre-filled so it matches
            // the running query.
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
            {
                string keyWord = (string)mvArgumentInfo.ArgumentValue;
                mvSearchKeyWord.Text = keyWord;
                mvViewModel.SearchKeyWord = keyWord;
                mvViewModel.LoadInstrumentsCommand.Execute(null);
            }

        }

        

        async void OnInstrumentCellTapEvent(object sender, EventArgs e)
        {
            if (sender is InstrumentViewCell)
            {
                InstrumentViewCell cell = sender as InstrumentViewCell;
                // The event argument's type string decides which action the tap performs.
                ArgumentInfo argumentInfo = (e as AbsEventArgs<ArgumentInfo>).Value;
                string argumentType = argumentInfo.ArgumentType;
                // Stored before branching, so the popup callback and OnAppearing know which item
                // to update.
                mvCurrentInstrumentItemModel = cell.BindingContext as InstrumentItemModel;

                if ("MarketQuoteArgument".Equals(argumentType))
                {
                    // Passes the market and instrument codes, and reuses this page's own push
                    // mode.
                    await this.OnPageStart("300003", new ArgumentInfo(mvCurrentInstrumentItemModel.MarketCode,
                        mvCurrentInstrumentItemModel.InstrumentCode), this.PushMode);
                }
                else if ("ChangeFavoriteArgument".Equals(argumentType))
                {
                    // A user who is not logged in is sent to login, and no popup is shown.
                    if (!LoginManager.GetInstance().IsLogin())
                    {
                        //Login to continue
                        await this.OnLoginPageStart();
                        return;
                    }
                    else
                    {
                        // Change Favorite
                        SelectWatchlistPopup optionPopup = new SelectWatchlistPopup($"{mvCurrentInstrumentItemModel.InstrumentCode}:{mvCurrentInstrumentItemModel.MarketCode}",
                            App.AppAreaWidth * 0.7, App.AppAreaHeight * 0.4);
                        // The popup reports the resulting favorite state back through this
                        // handler.
                        optionPopup.RefreshFavoriteStatusEvent += OnRefreshFavoriteStatusEvent;
                        
                        await Navigation.PushPopupAsync(optionPopup);
                    }


                }
            }
        }

        /// <summary>
        /// Sets the remembered item's IsFavorite from the boolean value and ignores a null argument
        /// or value.
        /// </summary>
        void OnRefreshFavoriteStatusEvent(object sender, EventArgs e)
        {
            if(sender is SelectWatchlistPopup)
            {
                ArgumentInfo argumentInfo = (e as AbsEventArgs<ArgumentInfo>).Value;
                if(argumentInfo != null && argumentInfo.ArgumentValue != null)
                {
                    mvCurrentInstrumentItemModel.IsFavorite = (bool)argumentInfo.ArgumentValue;
                }
            }
        }

        private void OnEntryCompleted(object sender, EventArgs e)
        {
            // The entry text becomes the keyword, and each submit reloads the list with it.
            mvViewModel.SearchKeyWord = mvSearchKeyWord.Text;
            mvViewModel.LoadInstrumentsCommand.Execute(null);
        }

        private void OnTappedEmptyView(object sender, EventArgs e)
        {
            // Hides the prompt before reloading, so the list shows again while data loads.
            mvViewModel.IsEmpty = false;
            ArgumentInfo argument = (e as AbsEventArgs<ArgumentInfo>).Value;
            bool isNoValue = (bool)argument.ArgumentValue;

            mvViewModel.LoadInstrumentsCommand.Execute(null);
        }

        /// <summary>
        /// On returning to this page, the last tapped item's favorite flag is recomputed from the
        /// runtime favorites, so changes made while another page was on top show up. Other items
        /// are not rechecked.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if(this.mvCurrentInstrumentItemModel != null)
            {
                // For example, code "ABC" and market "X" give the key "ABC:X", which is looked up
                // in the favorites string.
                string instrumentKey = mvCurrentInstrumentItemModel.InstrumentCode + ":" + mvCurrentInstrumentItemModel.MarketCode;
                string favoriteStocks = RuntimeData.GetInstance().GetFavoriteStocks();
                mvCurrentInstrumentItemModel.IsFavorite = Utility.CheckStrIsExistedInStrs(instrumentKey, favoriteStocks);

            }
        }

        /// <summary>
        /// After the base handling, only CHANGE_ACCOUNT_CATEGORY does more here. It reapplies
        /// ThemeUtils.HeaderViewColor() because the custom header's color was set once at creation
        /// and would not update otherwise. Other message types change nothing further.
        /// </summary>
        protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
        {
            base.RefreshByMessenger(pObj, pMessageModel);

            RefreshMessageType messageType = pMessageModel.MessageType;
            switch(messageType)
            {
                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
                    break;
                default:
                    break;
            }
        }

    }
}
