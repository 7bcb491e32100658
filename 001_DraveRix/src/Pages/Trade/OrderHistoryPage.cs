/*
 * Shows the logged-in user's order history. The page has a header, a status bar with a filter
 * button, a list that can switch to an empty or error prompt, and buttons to delete or edit an
 * order. An OrderHistoryViewModel, created in CreateComponents, is the binding context for every
 * bound view. Through it the page shares the current filter status, the selected order and the
 * load and cancel commands. Data reloads when the page appears, after a login notification, and
 * from the empty-view button, each only when logged in. Tapping a cell's circle selects at most
 * one order, and the delete and edit buttons act on that order. OrderLoadingPopup is a separate
 * modal spinner.
 */
using System;

using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using DraveRix.Enums.String;
using DraveRix.Models;
using DraveRix.Interface;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Trade;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using DraveRix.Runtime;

namespace DraveRix.Pages.Trade
{
	public class OrderHistoryPage : AbsPage
	{
        /// <summary>
        /// Assigned only in CreateComponents. Every handler and LoadPageData dereference it, so
        /// CreateComponents must run before any of them.
        /// </summary>
        private OrderHistoryViewModel mvViewModel;
        private XFButton mvCancelBtn;
        private XFButton mvModifyBtn;

        /// <summary>
        /// Only this constructor calls AddLoginListener. The parameterless one registers nothing.
        /// </summary>
        public OrderHistoryPage(ArgumentInfo argumentInfo) : base(argumentInfo) {
            AddLoginListener();
        }

        public OrderHistoryPage()
        {
        }

        //in Page Life-cycle, just for programmer rebuild ui, easy to track code 
        public override void CreateComponents()
        {
            mvViewModel = new OrderHistoryViewModel();
            // The view model receives the page before it becomes the binding context, so it can
            // refer back to this page.
            mvViewModel.CurrentPage = this;
            this.BindingContext = mvViewModel;

            // The page's busy indicator follows the view model's IsBusy.
            this.SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));

            var lvPageTitleLbl = new Label {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeMedium(),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color")
            };
            lvPageTitleLbl.SetBinding(Label.TextProperty, new Binding("TitleText"));

            StackLayout lvHeaderLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = ThemeUtils.PageHeaderHeight,
                Padding = new Thickness(Device.OnPlatform(3, 2, 2)),
                Spacing = 0
            };

            lvHeaderLayout.Children.Add(lvPageTitleLbl);
            // Bound rather than fixed because RefreshByMessenger changes HeaderBgColor when the
            // account category changes.
            lvHeaderLayout.SetBinding(StackLayout.BackgroundColorProperty, new Binding("HeaderBgColor"));

            var lvStatustLbl = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("second_important_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
            };
            // Shows the text for the active status filter, which OnTapFilterEvent changes.
            lvStatustLbl.SetBinding(Label.TextProperty, new Binding("CurrentOrderStatusText"));

            ImageButton lvFilterBtn = new ImageButton {
                WidthRequest = 26,
                HeightRequest = 26,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                ImageFile = "header_menu",
                DrawableSelector = "header_menu_drawable_selector"
            };

            lvFilterBtn.OnTapEvent += OnTapFilterEvent;

            var lvOrderTypeLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = ThemeUtils.ListHeaderBgColor(),
                Padding = new Thickness(10, 3),
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 2)
            };

            lvOrderTypeLayout.Children.Add(lvStatustLbl);
            lvOrderTypeLayout.Children.Add(lvFilterBtn);

            Label lvLoadingNoticeLabel = new Label
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            lvLoadingNoticeLabel.SetBinding(Label.TextProperty, new Binding("FooterText"));

            var lvListHeight = ThemeUtils.ListRowHeightL();
            var lvEmptyListView = new EmptyPromptLayout();
            // The list area is sized to the full page content height.
            lvEmptyListView.HeightRequest = PageContentHeight;
            lvEmptyListView.DataListView.ItemTemplate = new DataTemplate(() =>
            {
                // Cells are 10 narrower than the page content and use the large row height. Each
                // new cell hooks its circle tap to OnTapClickEvent, which is the only path that
                // changes the selection.
                var lvViewCell = new OrderHistoryViewCell(PageContentWidth - 10, lvListHeight);
                lvViewCell.CircleClickEvent += OnTapClickEvent;
                return lvViewCell;
            });
            lvEmptyListView.DataListView.SeparatorColor = ThemeUtils.SeparatorColor();
            // ScrollPosition is kept in the view model.
            lvEmptyListView.DataListView.SetBinding(InfiniteListView.ScrollPositionProperty, new Binding("ScrollPosition"));
            lvEmptyListView.DataListView.SetBinding(ListView.ItemsSourceProperty, new Binding("OptionItems"));
            lvEmptyListView.DataListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            // Pull-to-refresh runs the same command as LoadPageData, but it skips the login check
            // done there.
            lvEmptyListView.DataListView.SetBinding<OrderHistoryViewModel>(ListView.RefreshCommandProperty, vm => vm.LoadOrderHistorysCommand);
            // The footer label shows the view model's FooterText under the last row.
            lvEmptyListView.DataListView.Footer = lvLoadingNoticeLabel;

            // These bindings are TwoWay, so the layout can also write the empty, error and notice
            // states back to the view model.
            lvEmptyListView.SetBinding<OrderHistoryViewModel>(EmptyPromptLayout.IsVisibleEmptyProperty, vm => vm.IsEmpty, BindingMode.TwoWay);
            lvEmptyListView.SetBinding<OrderHistoryViewModel>(EmptyPromptLayout.IsErrorViewProperty, vm => vm.IsError, BindingMode.TwoWay);
            lvEmptyListView.SetBinding<OrderHistoryViewModel>(EmptyPromptLayout.NoticeTextProperty, vm => vm.EmptyNoticeText, BindingMode.TwoWay);
            lvEmptyListView.SetBinding<OrderHistoryViewModel>(EmptyPromptLayout.ButtonTextProperty, vm => vm.EmptyButtonText, BindingMode.TwoWay);
            // The prompt's button clears the empty state and reloads.
            lvEmptyListView.ButtonTapEvent += OnTappedEmptyView;

            // Two buttons share one row. With a content width of 360, each is (360 - 30) / 2 =
            // 165. Two buttons (330) plus the spacing of 20 and the footer's 5 + 5 padding fill
            // 360.
            var lvHalfBarWidth = (PageContentWidth - 30) / 2;
            mvCancelBtn = new XFButton
            {
                WidthRequest = lvHalfBarWidth,
                HorizontalOptions = LayoutOptions.End,
                Text = ThemeUtils.GetLabel("LabelDeleteOrders"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                DrawableSelector = "cancel_modify_order_button_drawable_selector",
                ImageFile = "cancel_modify_order_enable_bg",
                DisableImageFile = "cancel_modify_order_disable_bg",
                TextColor = ThemeUtils.GetColorByRscId("cancel_modify_order_enable_font_color"),
                DisableTextColor = ThemeUtils.GetColorByRscId("header_title_font_color")
            };
            // Enabled state comes from the view model, which decides whether the selected order
            // can be deleted.
            mvCancelBtn.SetBinding(XFButton.IsEnabledProperty, new Binding("CancelBtnIsEnable"));

            mvModifyBtn = new XFButton
            {
                WidthRequest = lvHalfBarWidth,
                HorizontalOptions = LayoutOptions.Start,
                Text = ThemeUtils.GetLabel("LabelEditOrders"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                DrawableSelector = "cancel_modify_order_button_drawable_selector",
                ImageFile = "cancel_modify_order_enable_bg",
                DisableImageFile = "cancel_modify_order_disable_bg",
                TextColor = ThemeUtils.GetColorByRscId("cancel_modify_order_enable_font_color"),
                DisableTextColor = ThemeUtils.GetColorByRscId("header_title_font_color")
            };
            // The view model likewise decides whether the selected order can be edited.
            mvModifyBtn.SetBinding(XFButton.IsEnabledProperty, new Binding("ModifyBtnIsEnable"));

            // Both handlers do nothing when no order is selected.
            mvCancelBtn.Clicked += CancelOrderClicked;
            mvModifyBtn.Clicked += ModifyOrderClicked;

            var lvButtonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(0),
                Spacing = 20,
                Margin = new Thickness(0)
            };

            lvButtonsLayout.Children.Add(mvCancelBtn);
            lvButtonsLayout.Children.Add(mvModifyBtn);

            Label lvNoticeLbl = new Label {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelLivetradingDetailsNotice")
            };

            // The footer stays under the list because the list layout expands vertically and this
            // layout is placed at the end.
            var lvFootLayout = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(5, 5, 5, 10),
                Spacing = 10,
                Margin = new Thickness(0, 2, 0, 0)
            };

            lvFootLayout.Children.Add(lvButtonsLayout);
            lvFootLayout.Children.Add(lvNoticeLbl);

            var lvContentLayout = new StackLayout {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Spacing = 0
            };

            lvContentLayout.Children.Add(lvHeaderLayout);
            lvContentLayout.Children.Add(lvOrderTypeLayout);
            lvContentLayout.Children.Add(lvEmptyListView);
            lvContentLayout.Children.Add(lvFootLayout);

            // Content is set directly, so this page replaces the whole content instead of calling
            // AddContentView.
            Content = lvContentLayout;
        }

        /// <summary>
        /// Reloads every time the page appears, including on return from the edit page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadPageData();
        }

        private async void ModifyOrderClicked(object sender, EventArgs e)
        {
            // Passes the selected order model as the argument of page "700002".
            if (null != mvViewModel.CurrentSelectedModel) //Modify Page
            {
                var lvArgumentInfo = new ArgumentInfo
                {
                    ArgumentValue = mvViewModel.CurrentSelectedModel
                };
                
                await OnPageStart("700002", lvArgumentInfo, PushMode);    
            }
        }

        private async void CancelOrderClicked(object sender, EventArgs e)
        {
            // Asks for confirmation first. CancelOrderCommand runs only when the confirm button is
            // chosen.
            if (null != mvViewModel.CurrentSelectedModel)
            {
                //Delete Alert
                if (await DisplayConfirmAlert("", ThemeUtils.GetLabel("LabelCancelOrderAlertContent"), ThemeUtils.GetLabel("LabelConfirm"), ThemeUtils.GetLabel("LabelCancel")))
                {
                    mvViewModel.CancelOrderCommand.Execute(null);
                }
            }
        }

        void OnTapFilterEvent(object sender, EventArgs e)
        {
            // Filtering is offered only when some orders were returned. Otherwise a toast says
            // there are no records.
            if (mvViewModel.RespOptionItems.Count > 0)
            {
                // The menu offers exactly these four statuses, in this order.
                var lvMenus = new Enum[] { EndUserStatus.Pending, EndUserStatus.FullyFiled, EndUserStatus.Cancelled, EndUserStatus.All };
                Device.BeginInvokeOnMainThread(async () =>  
                {
                    var lvResult = await DisplayToolSheet(null, null, null, lvMenus);

                    // A null result means the sheet was closed without a choice, so the filter
                    // stays unchanged.
                    if (null == lvResult)
                    {
                        return;
                    }

                    // The result is cast back to EndUserStatus, which works because the menu holds
                    // only those enum values.
                    mvViewModel.CurrentOrderStatus = (EndUserStatus)lvResult;
                });
            }
            else
            {
               DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelNoTransactionRecord"));
            }
        }

        /// <summary>
        /// Keeps at most one order selected. For example, with A selected, tapping B clears A,
        /// toggles B on and makes B current. Tapping B again skips the clear step because the
        /// OrderID matches, toggles B off and sets the current order to null.
        /// </summary>
        void OnTapClickEvent(object sender, EventArgs e)
        {
            // Taps from any sender other than an OrderHistoryViewCell are ignored.
            if (sender is DraveRix.Controls.OrderHistoryViewCell)
            {
                var lvSelectedModel = ((sender as DraveRix.Controls.OrderHistoryViewCell).BindingContext as OrderHistoryItemModel);
                if(null != mvViewModel.CurrentSelectedModel)
                {
                    if(!mvViewModel.CurrentSelectedModel.OrderID.Equals(lvSelectedModel.OrderID))
                        mvViewModel.CurrentSelectedModel.IsSelected = false;
                }

                lvSelectedModel.IsSelected = !lvSelectedModel.IsSelected;
                       
                if (lvSelectedModel.IsSelected)
                {
                    mvViewModel.CurrentSelectedModel = lvSelectedModel;
                }
                else {
                    mvViewModel.CurrentSelectedModel = null;
                }
            }
        }

        private void OnTappedEmptyView(object sender, EventArgs e)
        {
            // IsEmpty is cleared before loading, so the list shows again while data is fetched.
            mvViewModel.IsEmpty = false;
            LoadPageData();
        }

        /// <summary>
        /// A notification causes a reload after the base handling, which still checks login first.
        /// </summary>
        public override void OnNotifiabled(INotifyMessage<Boolean> pMessage)
        {
            base.OnNotifiabled(pMessage);
            LoadPageData();
        }

        /// <summary>
        /// When logged out nothing loads, and the list keeps whatever it last showed.
        /// </summary>
        private void LoadPageData() {
            if (LoginManager.GetInstance().IsLogin())
            {
                mvViewModel.LoadOrderHistorysCommand.Execute(null);
            }
        }

        protected override void RefreshByMessenger(Object pObj, BaseMessageModel pMessageModel)
        {
            var lvType = pMessageModel.MessageType;

            // Only an account-category change is handled, by repainting the header colour. All
            // other message types are ignored, and the base method is not called.
            if (lvType == Enums.RefreshMessageType.CHANGE_ACCOUNT_CATEGORY)
            {
                mvViewModel.HeaderBgColor = ThemeUtils.HeaderViewColor();
            }
        }
	}

    /// <summary>
    /// A modal popup holding a running activity indicator centred with 50 padding. It is white on
    /// iOS and the default colour elsewhere.
    /// </summary>
    public class OrderLoadingPopup : PopupPage
    {
        public OrderLoadingPopup()
        {
            var activeIndicator = new ActivityIndicator
            {
                IsEnabled = true,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsRunning = true,
                Color = Device.OnPlatform(Color.White, Color.Default, Color.Default)
            };

            var lvMainLayout = new StackLayout
            {
                Children =
                {
                    activeIndicator
                },
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(50)
            };

            Content = lvMainLayout;
            // The popup's own background fills the area around the indicator.
            BackgroundColor = Color.FromHex("#64000000");
        }

        protected override bool OnBackgroundClicked()
        {
            // Returning false tells the popup library not to close the popup when its backdrop is
            // tapped.
            return false;
        }
    }
}
