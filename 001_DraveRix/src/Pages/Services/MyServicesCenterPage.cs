/*
 * Builds a personal services screen bound to MyServicesCenterViewModel. It shows a themed header
 * with back, message and login controls, a profile row, a trading-account row, a fixed list of
 * four service pages and a logout button. CreateComponents must run first: it creates the view
 * model, sets it as binding context, builds the view tree, wires taps and clicks to
 * OnClickOrTapEvent and then runs LoadUserInfoCommand. Taps are routed by comparing the sender
 * with the stored controls, and each branch opens a page by code, closes this page, starts login
 * or confirms logout. Login-dependent visibility is reapplied in OnAppearing and OnNotifiabled,
 * and messenger refreshes update texts, the list and the header color.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using DraveRix.Theme;
using DraveRix.Models;
using Xamarin.Forms;
using DraveRix.Controls;
using DraveRix.Enums;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Services;
using DraveRix.Interface;
using DraveRix.Runtime;
using FFImageLoading.Transformations;

namespace DraveRix.Pages.Services
{
	public class MyServicesCenterPage : AbsPage
    {
        /// <summary>
        /// Created in CreateComponents; the handlers below use it and the control fields without
        /// null checks, so they assume CreateComponents has already run.
        /// </summary>
        private MyServicesCenterViewModel mvViewModel;

        /// <summary>
        /// Header controls are kept as fields because OnClickOrTapEvent tells taps apart by
        /// comparing the sender with these references.
        /// </summary>
        private XFImage mvBackBtn;
        private XFImage mvMessageMenu;
        private Label mvLoginMenu;
        private StackLayout mvHeaderLayout;

        /// <summary>
        /// Its ItemsSource is replaced when the language changes, so it must stay reachable after
        /// construction.
        /// </summary>
        private XFListView mvServicesListCenter;

		private XFCachedImage mvPersonIcon;
		private Label mvNickName;
		private Image mvPersonArrowImg;
		private StackLayout mvIconAndNameLayout;

		/// <summary>
		/// Any of the four trading-account members, once tapped, leads to the same page.
		/// </summary>
		private Label mvTradeAccLabel;
		private Label mvTradeAccStatus;
		private Image mvTradeAccArrowImg;
		private StackLayout mvTradeAccLayout;

		private XFButton mvLogoutBtn;


		/// <summary>
		/// The parameterless constructor forwards here with an empty ArgumentInfo, so both ways of
		/// creating the page call AddLoginListener.
		/// </summary>
		public MyServicesCenterPage(ArgumentInfo argumentInfo) : base(argumentInfo)
		{
			AddLoginListener();
		}

		public MyServicesCenterPage(): this(new ArgumentInfo())
		{}

		public override void CreateComponents()
        {
            // The view model is set as BindingContext before any SetBinding call below.
            // Page.IsBusy then follows the view model's IsBusy.
            mvViewModel = new MyServicesCenterViewModel();
            mvViewModel.CurrentPage = this;
            this.BindingContext = mvViewModel;
            this.SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));

			int lnMenuIconSize = ThemeUtils.MenuIconSizeN;
			// 105 is the right column's width and also sets the title's left margin as 105 minus
			// the icon size. With an icon size of 45 the margin is 60, so the back button plus
			// margin also takes 105 and the title sits between two equal side widths.
			int lnSmallMenuIconHeight = 105;
			mvBackBtn = new XFImage
			{
				Source = ThemeUtils.GetImageSource("back"),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = lnMenuIconSize,
				HeightRequest = lnMenuIconSize,
				Aspect = Aspect.AspectFit
			};

			Label titleLabel = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
				FontSize = ThemeUtils.FontSizeMedium()
			};
			titleLabel.SetBinding(Label.TextProperty, new Binding("HeaderTitleText"));

			StackLayout headContentLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Spacing = 0,
				Padding = new Thickness(0),
				Margin = new Thickness(lnSmallMenuIconHeight-lnMenuIconSize, 0, 0, 0)
			};
			headContentLayout.Children.Add(titleLabel);


			mvMessageMenu = new XFImage
			{
				Source = ThemeUtils.GetImageSource("comment_information"),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = lnMenuIconSize,
				HeightRequest = lnMenuIconSize,
				Aspect = Aspect.AspectFit
			};
			// The message icon and login label share the right column. ControlLoginRelevantUI sets
			// their flags to opposite values, so only one shows at a time.
			mvMessageMenu.SetBinding(VisualElement.IsVisibleProperty, new Binding("MessageMenuIsVisible"));

			mvLoginMenu = new Label
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSMedium(),
				TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
				IsVisible = false
			};
			mvLoginMenu.SetBinding(Label.TextProperty, new Binding("LoginMenuText"));
			mvLoginMenu.SetBinding(VisualElement.IsVisibleProperty, new Binding("LoginMenuIsVisible"));

			StackLayout rightStackLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = lnSmallMenuIconHeight,
				HeightRequest = lnMenuIconSize,
				Spacing = 0,
				Padding = new Thickness(0),
				Margin = new Thickness(0)
			};
			rightStackLayout.Children.Add(mvMessageMenu);
			rightStackLayout.Children.Add(mvLoginMenu);


			// Device.OnPlatform picks 3.5 for iOS and 2 for Android and Windows Phone as the top
			// and bottom padding.
			mvHeaderLayout = new StackLayout
			{
				HeightRequest = ThemeUtils.PageHeaderHeight,
				BackgroundColor = ThemeUtils.HeaderViewColor(),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness(3, Device.OnPlatform<double>(3.5, 2, 2), 8, Device.OnPlatform<double>(3.5, 2, 2)),
				Spacing = 0,
				Margin = new Thickness(0)
			};
			mvHeaderLayout.Children.Add(mvBackBtn);
			mvHeaderLayout.Children.Add(headContentLayout);
			mvHeaderLayout.Children.Add(rightStackLayout);


			double lnPaddingSize = 20;
			double lnPersonIconSize = ThemeUtils.MenuIconSizeM;
			double lnArrSize = ThemeUtils.ArrowSize;
			// Row height is the avatar size plus 10, matching the 5 top and 5 bottom padding of
			// the row.
			double lnLayoutHeight = lnPersonIconSize + 10;
			// CircleTransformation crops the avatar to a circle, and the image is loaded from the
			// URL bound below.
			mvPersonIcon = new XFCachedImage
			{
				WidthRequest = lnPersonIconSize,
				HeightRequest = lnPersonIconSize,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				Aspect = Aspect.AspectFit,
				Transformations = new List<FFImageLoading.Work.ITransformation>()
				{
					new CircleTransformation(),
				}
			};
			mvPersonIcon.SetBinding(XFCachedImage.ImageSourceUrlProperty, new Binding("PersonIconSourceUrl"));
			mvNickName = new Label
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
				FontSize = ThemeUtils.FontSizeMedium(),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				Margin = new Thickness(10, 0, 0, 0),
			};
			mvNickName.SetBinding(Label.TextProperty, new Binding("NickName"));

			mvPersonArrowImg = new Image
			{
				WidthRequest = lnArrSize,
				HeightRequest = lnArrSize,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Source = ThemeUtils.GetImageSource("checkmore_bg"),
				Aspect = Aspect.AspectFit
			};

			mvIconAndNameLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lnLayoutHeight,
				Padding = new Thickness(lnPaddingSize, 5, 0, 5),
				Spacing = 0,
				Margin = new Thickness(0)
			};
			mvIconAndNameLayout.Children.Add(mvPersonIcon);
			mvIconAndNameLayout.Children.Add(mvNickName);
			mvIconAndNameLayout.Children.Add(mvPersonArrowImg); 
			
			mvTradeAccLabel = new Label
			{
				TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
				FontSize = ThemeUtils.FontSizeSMedium(),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			// The binding path is spelled TradeAccTitelText, so the view model property must carry
			// that exact name.
			mvTradeAccLabel.SetBinding(Label.TextProperty, new Binding("TradeAccTitelText"));

			mvTradeAccStatus = new Label
            {
                FontSize = ThemeUtils.FontSizeSmall(),
				TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.End
            };
			mvTradeAccStatus.SetBinding(Label.TextProperty, new Binding("TradeAccStatusText"));

			mvTradeAccArrowImg = new Image
			{
				WidthRequest = lnArrSize,
				HeightRequest = lnArrSize,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Source = ThemeUtils.GetImageSource("checkmore_bg"),
				Aspect = Aspect.AspectFit
			};


			mvTradeAccLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness(lnPaddingSize, 5, 0, 5),
				Spacing = 5,
				Margin = new Thickness(0)
			};
			mvTradeAccLayout.Children.Add(mvTradeAccLabel);
			mvTradeAccLayout.Children.Add(mvTradeAccStatus);
			mvTradeAccLayout.Children.Add(mvTradeAccArrowImg);

			StackLayout personSpaceLayout = new StackLayout
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness(0),
				Margin = new Thickness(0),
				Spacing = 0
			};
			personSpaceLayout.Children.Add(mvIconAndNameLayout);
			// A one-unit-high separator between the profile row and the trading-account row.
			personSpaceLayout.Children.Add(
				new BoxView()
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Start,
					HeightRequest = 1,
					BackgroundColor = ThemeUtils.SeparatorColor()
				});
			personSpaceLayout.Children.Add(mvTradeAccLayout);

			// Scrolling is off and the row height is fixed because the list sits inside the outer
			// ScrollView, which does the scrolling. Each cell made by the template subscribes to
			// OnTappedItemEvent, which reads the cell's PageModel.
			mvServicesListCenter = new XFListView()
			{
				SeparatorColor = ThemeUtils.SeparatorColor(),
				BackgroundColor = ThemeUtils.ContentViewColor(),
				RowHeight = ThemeUtils.ListRowHeightSN(),
				ItemTemplate = new DataTemplate(() =>
				{
					MyServicesCenterViewCell cell = new MyServicesCenterViewCell();
					cell.ViewCellTapEvent += this.OnTappedItemEvent; 
					return cell;
				}),
				ItemsSource = GetsServivesCellDataCenter(),

				IsPullToRefreshEnabled = false,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ScrollEnabled = false
			};

			// The text and visibility of the logout button are bound to the view model, and it is
			// hidden while logged out.
			mvLogoutBtn = new XFButton
			{
				WidthRequest = PageContentWidth,
				HeightRequest = ThemeUtils.ListRowHeightSN(),
				TextColor = ThemeUtils.GetColorByRscId("sys_button_color_color"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				FontSize = ThemeUtils.FontSizeSMedium(),
				DrawableSelector = "comment_bg_drawable_selector",
				ImageFile = "comment_bg"
			};
			mvLogoutBtn.SetBinding(XFButton.TextProperty, new Binding("LogoutBtnText"));
			mvLogoutBtn.SetBinding(VisualElement.IsVisibleProperty, new Binding("LogoutBtnIsVisible"));


			// The indicator always spins, and only its visibility changes through
			// LoadingIndicatorIsVisible. Its color is black on iOS and the platform default
			// elsewhere.
			ActivityIndicator indicatorLabel = new ActivityIndicator
			{
				Color = Device.OnPlatform<Color>(Color.Black, Color.Default, Color.Default),
				IsRunning = true,
				WidthRequest = 30,
				HeightRequest = 30,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			indicatorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("LoadingIndicatorIsVisible"));

			// Scrollable body, in order: loading indicator, profile block, service list and logout
			// button, with 10 units of spacing between them.
			ScrollView scrollView = new ScrollView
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
						indicatorLabel,
						personSpaceLayout,
					    mvServicesListCenter,
						mvLogoutBtn
					}
				}
			};

			// The root stacks the fixed header above the scroll view, so the header stays in place
			// while the body scrolls.
			StackLayout _vertLayout = new StackLayout
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
        		Padding = new Thickness(0),
        		Margin = new Thickness(0),
				Children =
				{
					mvHeaderLayout,
					scrollView
				}
			};

			// One recognizer instance is shared by many views. OnClickOrTapEvent receives the
			// tapped view as sender and branches on it.
			TapGestureRecognizer _tapGestureRecognizer = new TapGestureRecognizer();
			_tapGestureRecognizer.Tapped += OnClickOrTapEvent;
			mvBackBtn.GestureRecognizers.Add(_tapGestureRecognizer);
			mvMessageMenu.GestureRecognizers.Add(_tapGestureRecognizer);
			mvLoginMenu.GestureRecognizers.Add(_tapGestureRecognizer);

			mvPersonIcon.GestureRecognizers.Add(_tapGestureRecognizer);
			mvPersonArrowImg.GestureRecognizers.Add(_tapGestureRecognizer);

			mvIconAndNameLayout.GestureRecognizers.Add(_tapGestureRecognizer);

			mvTradeAccLabel.GestureRecognizers.Add(_tapGestureRecognizer);
			mvTradeAccStatus.GestureRecognizers.Add(_tapGestureRecognizer);
			mvTradeAccArrowImg.GestureRecognizers.Add(_tapGestureRecognizer);
			mvTradeAccLayout.GestureRecognizers.Add(_tapGestureRecognizer);
			// The button reports through Clicked rather than a gesture recognizer, and it reaches
			// the same handler.
			mvLogoutBtn.Clicked += OnClickOrTapEvent;

			this.Content = _vertLayout;
            // Loads user info only after the bindings exist, so the returned profile data shows
            // without further wiring.
            this.mvViewModel.LoadUserInfoCommand.Execute(null);
        }

		/// <summary>
		/// Returns without action when the sender is not a cell or its BindingContext is not a
		/// PageModel. Otherwise it opens the page named by that model's Code with the page's
		/// current PushMode.
		/// </summary>
		private async void OnTappedItemEvent(object sender, EventArgs e)
		{
			if (sender is MyServicesCenterViewCell)
			{
				MyServicesCenterViewCell viewCell = sender as MyServicesCenterViewCell;
				if (viewCell.BindingContext is PageModel)
				{
					PageModel curModel = viewCell.BindingContext as PageModel;
					await this.OnPageStart(curModel.Code,new ArgumentInfo(),this.PushMode);
				}
			}
		}

		/// <summary>
		/// Reads login state from the LoginManager singleton. When logged in, the message icon and
		/// logout button show; when not, only the login label shows.
		/// </summary>
		private void ControlLoginRelevantUI()
		{
			bool isLogin = LoginManager.GetInstance().IsLogin();
			mvViewModel.MessageMenuIsVisible = isLogin;
			mvViewModel.LoginMenuIsVisible = !isLogin;
			mvViewModel.LogoutBtnIsVisible = isLogin;
		}

		/// <summary>
		/// The base handler runs first. A language change re-reads texts and rebuilds the list from
		/// GetsServivesCellDataCenter. An account-category or display-name change updates the
		/// status text and header color, and a personal-info change reloads user info. Other
		/// message types do nothing here.
		/// </summary>
		protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
		{
			base.RefreshByMessenger(pObj, pMessageModel);
			switch (pMessageModel.MessageType)
			{
				case RefreshMessageType.CHANGE_LANGUAGE:
					mvViewModel.RefreshDataText();
					mvServicesListCenter.ItemsSource = GetsServivesCellDataCenter();
					break;
				case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
			    case RefreshMessageType.UPDATE_ACC_DISPLAY_NAME:
					mvViewModel.TradeAccStatusText = LoginManager.GetInstance().TradingAccDisplayName;
					mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
					break;
				case RefreshMessageType.MODIFY_PERSONAL_INFO:
			        mvViewModel.LoadUserInfoCommand.Execute(null);
			        break;
			}
		}

		/// <summary>
		/// Returns a new list on each call with four page entries in fixed order, each looked up by
		/// code through App.svInstance.GetPageInfo.
		/// </summary>
		List<PageModel> GetsServivesCellDataCenter()
        {
            return new List<PageModel>
            {
				App.svInstance.GetPageInfo("400002"),
				App.svInstance.GetPageInfo("400003"),
                App.svInstance.GetPageInfo("100003"),
				App.svInstance.GetPageInfo("100028")
            };
        }

        private async void OnClickOrTapEvent(object sender, System.EventArgs e)
        {
            // Back closes this page through OnPageFinish.
            if (sender == mvBackBtn)
            {
				await this.OnPageFinish();
            }
			else if (sender == mvMessageMenu)
			{
				await this.OnPageStart("400004",new ArgumentInfo(), this.PushMode);
			}
			else if(sender == mvLoginMenu)
			{
				await this.OnLoginPageStart();
			}
			else if (sender == mvPersonIcon || sender == mvNickName || sender == mvIconAndNameLayout)
			{
				// The profile page opens only once user info has loaded, and it receives that
				// model in its ArgumentInfo. It always uses PushAsync instead of this.PushMode.
				if (this.mvViewModel.CurUserRespModel != null)
				{
					await this.OnPageStart("100002", new ArgumentInfo(this.mvViewModel.CurUserRespModel), PagePushMode.PushAsync);
				}
			}
			else if(sender == mvTradeAccLabel || sender == mvTradeAccStatus || sender == mvTradeAccArrowImg || sender == mvTradeAccLayout)
			{
				await this.OnPageStart("500001", new ArgumentInfo(), this.PushMode);
			}
			else if(sender == mvLogoutBtn)
			{
				// A confirmation with an empty title on the application's main page; the result is
				// true only when the Yes button is chosen.
				bool isLogout = await Application.Current.MainPage.DisplayAlert("", 
					ThemeUtils.GetLabel("LabelLogoutMsg"), 
                    ThemeUtils.GetLabel("LabelYes"), 
                    ThemeUtils.GetLabel("LabelNo"));
				if (isLogout)
				{
					// Logs out first and then resets the application's main page, leaving this
					// page's navigation stack.
					mvViewModel.LogoutAction();
					App.GetInstance().SetMainPage();
				}
			}
        }

		/// <summary>
		/// The header color and login-dependent visibility are refreshed for every notification.
		/// Only a true payload also updates the account status text and reloads user info.
		/// </summary>
		public override void OnNotifiabled(INotifyMessage<bool> pMessage)
		{
			mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
			this.ControlLoginRelevantUI();
			if (pMessage.GetMessageObject())
			{
				this.mvViewModel.TradeAccStatusText = LoginManager.GetInstance().TradingAccDisplayName;
	            this.mvViewModel.LoadUserInfoCommand.Execute(null);
          	}
		}

        /// <summary>
        /// Runs each time the page appears, so header color, login visibility and account status
        /// changed while another page was on top are applied on return.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
			this.ControlLoginRelevantUI();
            this.mvViewModel.TradeAccStatusText = LoginManager.GetInstance().TradingAccDisplayName;
        }

    }
}
