/*
 * Builds a market watchlist picker: a header with a back button and title, then a custom-watchlist
 * list and a predefined-watchlist list stacked in one scroll view under a pull-to-refresh layout,
 * all bound to a WatchlistsViewModel. CreateComponents must run before anything else, because it
 * creates the view model that every handler reads and triggers the first load. Tapping any row
 * marks it selected, stores it in RuntimeData as one "+"-joined string and closes the page. Create
 * and rename go through a popup whose text is checked by CheckCustomWatchlistTitle before a
 * view-model command runs. Login notifications, pull-to-refresh and account-category messages then
 * reload the lists or restyle the header.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Linq;
using System.Collections.Generic;
using DraveRix.Common;
using DraveRix.Interface;
using DraveRix.Theme;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.ViewModels.Market;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Details;
using DraveRix.Enums;
using DraveRix.Controls;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using DraveRix.Extensions;

namespace DraveRix.Pages.Market
{
    /// <summary>
    /// Page listing custom and predefined watchlists; selection, creation, renaming and deletion
    /// are all forwarded to the view model's properties and commands.
    /// </summary>
    public class WatchlistsPage : AbsPage
    {
        /// <summary>
        /// Created in CreateComponents; every handler and TaskPullToRefresh dereference it, so they
        /// depend on CreateComponents having run first.
        /// </summary>
        WatchlistsViewModel mvViewModel;

        /// <summary>
        /// Kept as a field only so RefreshByMessenger can repaint its background after the page is
        /// built.
        /// </summary>
        StackLayout mvHeaderLayout = null;

        /// <summary>
        /// OnClickOrTapEvent tells taps apart by comparing the sender against this reference and
        /// mvCreatCustMenu, so both must stay the instances that carry the recognizers.
        /// </summary>
        XFImage mvBackBtn = null;
        /// <summary>
        /// Custom lists get a cell template with rename and delete handlers; the predefined list's
        /// cells have none.
        /// </summary>
        XFListView mvCustomWatchlistsListView = null;
        XFListView mvPreDefineWatchlistsListView = null;
        /// <summary>
        /// Image acting as the create button; its IsEnabled follows the view model's
        /// IsCreateImageEnable.
        /// </summary>
        XFImage mvCreatCustMenu = null;

        /// <summary>
        /// Registers through the base class's AddLoginListener; OnNotifiabled below handles the
        /// resulting bool messages by reloading when the value is true.
        /// </summary>
        public WatchlistsPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            AddLoginListener();
        }

        /// <summary>
        /// Delegates with a fresh empty ArgumentInfo so both constructors share the login
        /// registration.
        /// </summary>
        public WatchlistsPage()
            : this(new ArgumentInfo())
        {

        }

        /// <summary>
        /// Builds the whole visual tree, binds it to a new view model, and as its last step asks
        /// the view model to load the watchlists.
        /// </summary>
        public override void CreateComponents()
        {
            // Section header height; it goes to the view model together with the row height so the
            // view model can compute the list heights bound below.
            double lvHerderH = 38;
            int lvRowHeight = ThemeUtils.ListRowHeightSN();

            double leftSpace = 16;

            // Both lists have scrolling disabled inside a shared ScrollView, so they only show all
            // rows if the view model sets each list's height to header plus rows from these two
            // numbers.
            mvViewModel = new WatchlistsViewModel(lvHerderH, lvRowHeight);
            // Gives the view model a reference to this page.
            mvViewModel.CurrentPage = this;

            BindingContext = mvViewModel;

            // Page busy state follows the view model's IsBusy property.
            this.SetBinding(IsBusyProperty, new Binding("IsBusy"));

            // Icon size is used for the back button's width and height and again as the title's
            // right margin.
            int nLen = ThemeUtils.MenuIconSizeN;

            mvBackBtn =
                new XFImage()
                {
                    Source = ThemeUtils.GetImageSource("back"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = nLen,
                    HeightRequest = nLen,
                    Aspect = Aspect.AspectFit
                };

            Label lblTitle = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeMedium(),
                Text = ThemeUtils.GetLabel("TitleMarkets")
            };

            // A right margin equal to the back button's width offsets the button on the left, so
            // the title centres on the full header width rather than on the space after the
            // button.
            StackLayout lvTitleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, nLen, 0),
                Children =
                {
                    lblTitle
                }
            };

            mvHeaderLayout = new StackLayout
            {
                HeightRequest = ThemeUtils.PageHeaderHeight,
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0, Device.OnPlatform<double>(3.5, 2, 2)),
                Spacing = 0,
                Margin = new Thickness(0),
                Children =
                           {
                               // header left back
                               mvBackBtn,
                               // header title
                               lvTitleLayout
                           }
            };

            var lvLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                Text = ThemeUtils.GetLabel("LabelCustomWatchlists")
            };

            mvCreatCustMenu = new XFImage()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit,
                Source = ThemeUtils.GetImageSource("create_watchlist_bg"),
                IsClickable = true,
            };
            // IsEnabled comes from the view model, so the create icon's enabled state is
            // controlled there and not in this page.
            mvCreatCustMenu.SetBinding(IsEnabledProperty, "IsCreateImageEnable");

            // The same OnClickOrTapEvent handler serves this icon and the back button; the sender
            // decides which branch runs.
            var lvTapGestureRecognizer1 = new TapGestureRecognizer();
            lvTapGestureRecognizer1.Tapped += OnClickOrTapEvent;
            mvCreatCustMenu.GestureRecognizers.Add(lvTapGestureRecognizer1);

            var lvListRowHeaderL = new StackLayout
            {
                HeightRequest = lvHerderH,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Padding = new Thickness(leftSpace, 0),
                Margin = new Thickness(0),
                Children =
                {
                    lvLabel,
                    mvCreatCustMenu
                }
            };

            // Header row with the create icon travels as the list's Header, so it is included in
            // the height the view model computes.
            mvCustomWatchlistsListView = new XFListView(ListViewCachingStrategy.RetainElement)
            {
                SeparatorColor = ThemeUtils.SeparatorColor(),
                BackgroundColor = ThemeUtils.ContentViewColor(),
                RowHeight = lvRowHeight,
                IsPullToRefreshEnabled = false,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ScrollEnabled = false,
                Header = lvListRowHeaderL,
                ItemTemplate = new DataTemplate(
                                                   () =>
                                                   {
                                                       // Each cell created from the template subscribes
                                                       // this page's rename and delete handlers, so every
                                                       // custom row raises them with its own
                                                       // WatchlistItemModel.
                                                       var lvWatchlistsViewCell = new WatchlistsViewCell(lvRowHeight);
                                                       lvWatchlistsViewCell.RenameMenuItemEventHandler += RenameMenuItemEventHandler;
                                                       lvWatchlistsViewCell.DeleteMenuItemEventHandler += DeleteMenuItemEventHandler;
                                                       return lvWatchlistsViewCell;
                                                   }
                                               )
            };
            // Rows come from CustomWatchList; removing an item from it in
            // DeleteMenuItemEventHandler removes the row.
            mvCustomWatchlistsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "CustomWatchList");
            mvCustomWatchlistsListView.SetBinding(VisualElement.HeightRequestProperty, "CustomWatchListHeight");
            // Both lists share OnTappItemEvent, so picking a custom or a predefined watchlist
            // behaves identically.
            mvCustomWatchlistsListView.ItemTapped += OnTappItemEvent;

            var lvLabel1 = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                Text = ThemeUtils.GetLabel("LabelPreDefineWatchlists")
            };

            var lvListRowHeader2L = new StackLayout
            {
                HeightRequest = lvHerderH,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Padding = new Thickness(leftSpace, 0),
                Margin = new Thickness(0),
                Children =
                {
                    lvLabel1
                }
            };

            new EmptyPromptLayout(ListViewCachingStrategy.RetainElement);
            mvPreDefineWatchlistsListView = new XFListView(ListViewCachingStrategy.RetainElement)
            {
                SeparatorColor = ThemeUtils.SeparatorColor(),
                BackgroundColor = ThemeUtils.ContentViewColor(),
                RowHeight = lvRowHeight,
                IsPullToRefreshEnabled = false,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ScrollEnabled = false,
                Header = lvListRowHeader2L,
                ItemTemplate = new DataTemplate(
                                                   () =>
                                                   {
                                                       // Predefined rows use the same cell type but without
                                                       // rename or delete subscriptions.
                                                       return new WatchlistsViewCell(lvRowHeight);
                                                   }
                                               )
            };
            // Rows and height come from PreDefineWatchList and PreDefineListHeight, mirroring the
            // custom list's bindings.
            mvPreDefineWatchlistsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "PreDefineWatchList");
            mvPreDefineWatchlistsListView.SetBinding(VisualElement.HeightRequestProperty, "PreDefineListHeight");
            mvPreDefineWatchlistsListView.ItemTapped += OnTappItemEvent;

            // One scroll view holds both fixed-height lists so they scroll together as a single
            // page.
            ScrollView lvScrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(0, 0, 0, 10),
                    BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                    Spacing = 10,
                    Children =
                          {
                              mvCustomWatchlistsListView,
                              mvPreDefineWatchlistsListView
                          }
                }
            };

            // Pulling down runs TaskPullToRefresh through this command.
            PullToRefreshLayout lvPullToRefreshLayout = new PullToRefreshLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true,
                RefreshColor = ThemeUtils.GetColorByRscId("pull_to_refresh_color"),
                Content = lvScrollView,
                RefreshCommand = new Command(async () => await TaskPullToRefresh())
            };

            // Two-way on IsRefreshing, so the view model setting it, as TaskPullToRefresh and the
            // popup handlers do, starts or stops the spinner, and a pull gesture writes it back.
            lvPullToRefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, (MarketQuoteViewModel mqvm) => mqvm.IsRefreshing, BindingMode.TwoWay);

            // Root layout: header on top, refreshable content filling the rest.
            StackLayout veil = new StackLayout
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Children =
                    {
                        mvHeaderLayout,
                        lvPullToRefreshLayout
                    }
            };

            // Back-button tap goes to OnClickOrTapEvent, which closes the page.
            var lvTapGestureRecognizer = new TapGestureRecognizer();
            lvTapGestureRecognizer.Tapped += OnClickOrTapEvent;
            mvBackBtn.GestureRecognizers.Add(lvTapGestureRecognizer);

            Content = veil;

            // Initial load runs once the content tree is assigned.
            mvViewModel.LoadWatchlistInfoCommand.Execute(null);
        }

        /// <summary>
        /// Pull-to-refresh reloads only for a logged-in user; otherwise the command returns and the
        /// spinner is cleared.
        /// </summary>
        async Task TaskPullToRefresh()
        {
            if (LoginManager.GetInstance().IsLogin())
            {
                mvViewModel.LoadWatchlistInfoCommand.Execute(null);
            }
            else
            {
                mvViewModel.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Only a true message reloads the watchlists; a false one gets the base handling alone.
        /// </summary>
        public override void OnNotifiabled(INotifyMessage<bool> pMessage)
        {
            base.OnNotifiabled(pMessage);
            if (pMessage.GetMessageObject())
            {
                mvViewModel.LoadWatchlistInfoCommand.Execute(null);
            }
        }

        /// <summary>
        /// Both sender checks run independently; only one can match, since the sender is a single
        /// element.
        /// </summary>
        private async void OnClickOrTapEvent(object sender, EventArgs e)
        {
            if (sender == mvBackBtn)
            {
                await OnPageFinish();
            }
            if (sender == mvCreatCustMenu)
            {
                // Popup is prefilled with the view model's default title for a new watchlist;
                // PopupContentItemTapEvent receives the entered text.
                var lvPopupContent = new AddWatchlistView(ThemeUtils.GetLabel("LabelWatchlistPopupViewTitle"),
                                                         mvViewModel.DefaultNewWatchlistTitle,
                                                         ThemeUtils.GetLabel("LabelWatchlistPopupViewEntry"),
                                                         ThemeUtils.GetLabel("LabelCancel"),
                                                         ThemeUtils.GetLabel("LabelWatchlistPopupViewCreate"));
                lvPopupContent.PopupContentItemTapEvent += PopupContentItemTapEvent;

                await Navigation.PushPopupAsync(lvPopupContent);

            }
        }

        /// <summary>
        /// Ignores any tapped item that is not a WatchlistItemModel.
        /// </summary>
        private async void OnTappItemEvent(object sender, ItemTappedEventArgs e)
        {
            var itemModel = e.Item;
            if (itemModel is WatchlistItemModel)
            {
                // The previous selection is cleared before the new one is marked, so at most one
                // row shows as selected.
                mvViewModel.CurSelectItemModel.IsSelect = false;
                WatchlistItemModel sWatchlistItemModel = itemModel as WatchlistItemModel;
                sWatchlistItemModel.IsSelect = true;
                mvViewModel.CurSelectItemModel = sWatchlistItemModel;
                // Stores category, name, title and stock codes joined by "+", e.g. name w1, title
                // Tech and codes 0001,0002 give category text followed by +w1+Tech+0001,0002.
                RuntimeData.GetInstance().SaveCurWatchlists(sWatchlistItemModel.Category.GetStringValue() + "+" +
                                     sWatchlistItemModel.Name + "+" +
                                     sWatchlistItemModel.Title + "+" +
                                     sWatchlistItemModel.FavoriteStockCodes);
                // Choosing a watchlist closes this page right after storing it.
                await OnPageFinish();
            }
        }

        /// <summary>
        /// Delete handler: removes the row locally, shrinks the list, then lets the view model
        /// delete it by name.
        /// </summary>
        private void DeleteMenuItemEventHandler(object sender, EventArgs e)
        {
            if (sender is WatchlistsViewCell)
            {
                AbsEventArgs<WatchlistItemModel> sAEArgs = (AbsEventArgs<WatchlistItemModel>)e;
                WatchlistItemModel lvWatchlistItemModel = sAEArgs.Value as WatchlistItemModel;
                // DeleteItemName must be set before the command executes, since the command takes
                // the item's name from it.
                mvViewModel.DeleteItemName = lvWatchlistItemModel.Name;
                // Matches by Name, not by instance, taking the first custom item with that name.
                mvViewModel.CustomWatchList.Remove(mvViewModel.CustomWatchList.Where(p => p.Name == lvWatchlistItemModel.Name).FirstOrDefault());

                // Recalculated after the removal so the fixed list height drops by one row;
                // without it a blank row would remain.
                mvViewModel.CalculateListViewHeight();
                mvViewModel.DeleteCustomWatchlistCommand.Execute(null);
            }
        }

        /// <summary>
        /// Rename handler: opens a popup prefilled with the item's current title and an empty entry
        /// label.
        /// </summary>
        private async void RenameMenuItemEventHandler(object sender, EventArgs e)
        {
            if (sender is WatchlistsViewCell)
            {
                AbsEventArgs<WatchlistItemModel> sAEArgs = (AbsEventArgs<WatchlistItemModel>)e;
                WatchlistItemModel lvWatchlistItemModel = sAEArgs.Value as WatchlistItemModel;

                var lvPopupContent = new AddWatchlistView(ThemeUtils.GetLabel("LabelRenameWatchlistTitle"),
                                                         lvWatchlistItemModel.Title,
                                                         String.Empty,
                                                         ThemeUtils.GetLabel("LabelCancel"),
                                                         ThemeUtils.GetLabel("AlertDetermine"));
                // The lambda captures this cell's item, so the command renames the row whose menu
                // was used.
                lvPopupContent.PopupContentItemTapEvent += (popupSender, popupE) =>
                {
                    PopupNavigation.PopAllAsync(true);
                    // Same check as creation; because the item is still in CustomWatchList,
                    // submitting its unchanged title counts as a repeat and is rejected.
                    if (CheckCustomWatchlistTitle(popupE.Value))
                    {
                        return;
                    }

                    mvViewModel.IsRefreshing = true;
                    // Name identifies the watchlist and Title holds the new text; both must be set
                    // before the rename command runs.
                    mvViewModel.RenameItemName = lvWatchlistItemModel.Name;
                    mvViewModel.RenameItemTitle = popupE.Value;
                    mvViewModel.RenameCustomWatchlistCommand.Execute(null);
                };
                await Navigation.PushPopupAsync(lvPopupContent);
            }
        }

        /// <summary>
        /// Create handler: closes every open popup, validates the text, then shows the spinner and
        /// runs the add command.
        /// </summary>
        private async void PopupContentItemTapEvent(object sender, AbsEventArgs<string> e)
        {
            await PopupNavigation.PopAllAsync(true);
            if (CheckCustomWatchlistTitle(e.Value))
            {
                return;
            }
            mvViewModel.IsRefreshing = true;
            // The add command takes the new title from AddWatchlistPopupEntryText, so it is
            // assigned first.
            mvViewModel.AddWatchlistPopupEntryText = e.Value;
            mvViewModel.AddCustomWatchlistCommand.Execute(null);
        }

        /// <summary>
        /// Returns true when the title is rejected, after showing a toast explaining why; false
        /// means the caller may proceed.
        /// </summary>
        private bool CheckCustomWatchlistTitle(string title)
        {
            if (String.IsNullOrWhiteSpace(title))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelPostContentTip"));
                return true;
            }
            // Length limit is inclusive: a 50-character title passes, a 51-character one is
            // rejected.
            if (title.Length > 50)
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelUpTo50Words"));
                return true;
            }
            // Duplicate check is exact and case-sensitive, and compares only against custom
            // watchlist titles, not predefined ones.
            foreach (WatchlistItemModel item in mvViewModel.CustomWatchList)
            {
                if (item.Title == title)
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelRepeatWatchlistTitle"));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// On an account-category change the header background is read again from
        /// ThemeUtils.HeaderViewColor; other message types get the base handling alone.
        /// </summary>
        protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
        {
            base.RefreshByMessenger(pObj, pMessageModel);
            RefreshMessageType messageType = pMessageModel.MessageType;
            switch (messageType)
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
