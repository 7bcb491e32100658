/*
 * Builds, in code, the portfolio screen for the logged-in trading account, binding every control
 * to a MyPortfolioViewModel that CreateComponents creates and sets as BindingContext. When the
 * account status is Active it builds a pull-to-refresh header with profile, counts and equity
 * figures, then a four-tab area whose visibility flags live in the view model and are switched by
 * OnCheckedChanged; otherwise it shows only a notice label. Data loads through LoadPageData, which
 * runs when the page appears, on a login notification and on pull-to-refresh, each time behind the
 * same status check. Taps on the avatar, the counts and position rows open other pages through
 * OnPageStart with page id strings. The page is also its own template selector for the portfolio
 * chart list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Rg.Plugins.Popup.Extensions;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Controls.RadioButton;
using DraveRix.Enums;
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Portfolio;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DraveRix.Utils;

namespace DraveRix.Pages.Portfolio
{
	/// <summary>
	/// Implements IDataTemplateSelector through SelectTemplate, and the portfolio list in
	/// CreateBottomLayout sets TemplateSelector to this page, so chart cells are chosen per item by
	/// the page itself.
	/// </summary>
	public class MyPortfolioPage : AbsPage, IDataTemplateSelector
	{
		/// <summary>
		/// Kept as a field so OnTappedEvent can compare the tap sender against it by reference and
		/// know the back icon was tapped.
		/// </summary>
		private XFImage mvBackView;

		/// <summary>
		/// Index of the tab last chosen in OnCheckedChanged, 0 until the first change. OnAppearing
		/// writes it back into the radio group, so the chosen tab is restored when the page appears
		/// again.
		/// </summary>
		private int mvRadioSelectValue;

		// ViewModel
		private MyPortfolioViewModel mvViewModel;

		// Header
		private PullToRefreshLayout mvPullToRefreshLayout;
		/// <summary>
		/// Field so OnTappedEvent can tell an avatar tap apart from the other tappable views that
		/// share its handler.
		/// </summary>
		private XFCachedImage mvUserIcon;
		/// <summary>
		/// The count labels and the layouts wrapping them are both fields because a tap may land on
		/// either one, and OnTappedEvent checks the sender against both for each count.
		/// </summary>
		private Label mvFansCount;
		private Label mvFollowsCount;
		private Label mvWatchlistCount;
		private Label mvPostCount;
		private StackLayout mvFansCountLayout;
		private StackLayout mvFollowsCountLayout;
		private StackLayout mvWatchlistCountLayout;
		private StackLayout mvPostCountLayout;

		// Body
		private CustomRadioGroup mvTabRadioGroup;

		/// <summary>
		/// Root of the tab area. It is assigned by CreateBottomLayout, which runs only for an
		/// active account, so it stays null for any other status.
		/// </summary>
		private StackLayout mvBottomInfoLayout;
		/// <summary>
		/// Width given to CreateBottomLayout. The cell templates read it each time they create a
		/// cell, so it has to be set before any list renders, which CreateBottomLayout does first
		/// thing.
		/// </summary>
		private double mvBottomLayoutWidth;
		/// <summary>
		/// Height left for a tab's content under the 42-unit tab row. It sizes the lists and is
		/// passed to the chart cells made in SelectTemplate.
		/// </summary>
		private double mvContentLayoutHeight;

		/// <summary>
		/// Hands the navigation arguments to the base page; the view tree itself is built in
		/// CreateComponents.
		/// </summary>
		public MyPortfolioPage(ArgumentInfo argumentInfo) : base(argumentInfo)
		{
		}

		public MyPortfolioPage()
		{
		}

		/// <summary>
		/// Builds the whole view tree: header first, then either the full portfolio content or a
		/// notice, chosen by the account status at build time, and finally the page Content.
		/// </summary>
		public override void CreateComponents()
		{
			// The view model is created and set as BindingContext before any SetBinding call, so
			// every string path below (IsBusy, AccDisplayName, HeaderLayoutBgColor and the rest)
			// resolves against this instance. CurrentPage gives the view model a reference back to
			// the page.
			mvViewModel = new MyPortfolioViewModel();
			mvViewModel.CurrentPage = this;
			BindingContext = mvViewModel;

			// The page's IsBusy follows the view model's IsBusy property.
			SetBinding(IsBusyProperty, new Binding("IsBusy"));

			double lvHeaderHeight = ThemeUtils.PageHeaderHeight;

			// Content height is what remains under the header. For example, a PageContentHeight of
			// 640 and a header of 44 give 596.
			double lvContentHeight = PageContentHeight - lvHeaderHeight;
			double lvMenuIconSize = ThemeUtils.MenuIconSizeN;

			// 顶部 Header
			mvBackView = new XFImage
			{
				Source = ThemeUtils.GetImageSource(TagName.RSC_BACK),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = lvMenuIconSize,
				HeightRequest = lvMenuIconSize,
				Aspect = Aspect.AspectFit
			};

			// Fixed title text from the label resources, with the account display name shown under
			// it in lvTitle2.
			Label lvTitle = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Text = ThemeUtils.GetLabel(TagName.TITLE_MY_PORTFOLIO),
				TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_HEADER_TITLE_FONT_COLOR),
				FontSize = ThemeUtils.FontSizeMedium()
			};

			Label lvTitle2 = new Label
			{
				FontSize = ThemeUtils.FontSizeSSMicro(),
				TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_HEADER_TITLE_FONT_COLOR),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			// Shows AccDisplayName, which RefreshByMessenger rewrites when the account category or
			// display name changes.
			lvTitle2.SetBinding(Label.TextProperty, new Binding("AccDisplayName"));

			// The right margin equals the back icon's width, so the centered titles are balanced
			// against the icon on the left and sit in the middle of the header.
			StackLayout lvTitleLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Spacing = 0,
				Padding = 0,
				Margin = new Thickness(0, 0, lvMenuIconSize, 0)
			};
			lvTitleLayout.Children.Add(lvTitle);
			lvTitleLayout.Children.Add(lvTitle2);

			TapGestureRecognizer lvTapGestureRecognizerBackView = new TapGestureRecognizer();
			// Back taps go to the shared OnTappedEvent, which recognises them by comparing the
			// sender with mvBackView.
			lvTapGestureRecognizerBackView.Tapped += OnTappedEvent;
			mvBackView.GestureRecognizers.Add(lvTapGestureRecognizerBackView);

			StackLayout lvHeaderLayout = new StackLayout();
			lvHeaderLayout.HeightRequest = lvHeaderHeight;
			lvHeaderLayout.Orientation = StackOrientation.Horizontal;
			lvHeaderLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			lvHeaderLayout.VerticalOptions = LayoutOptions.Start;
			// Device.OnPlatform picks the vertical padding per platform: 3.5 on iOS, 2 on Android
			// and on Windows Phone.
			lvHeaderLayout.Padding = new Thickness(3, Device.OnPlatform(3.5, 2, 2), 8, Device.OnPlatform(3.5, 2, 2));
			lvHeaderLayout.Spacing = 0;
			lvHeaderLayout.Margin = 0;
			lvHeaderLayout.Children.Add(mvBackView);
			lvHeaderLayout.Children.Add(lvTitleLayout);
			// Header colour comes from the view model so that RefreshByMessenger can recolour it
			// by setting HeaderLayoutBgColor.
			lvHeaderLayout.SetBinding(VisualElement.BackgroundColorProperty, new Binding("HeaderLayoutBgColor"));

			StackLayout lvTitleContainerLayout = new StackLayout();
			lvTitleContainerLayout.BackgroundColor = ThemeUtils.GetColorByRscId(TagName.RSC_PAGE_BACKGROUND_COLOR);
			lvTitleContainerLayout.HeightRequest = lvContentHeight;
			lvTitleContainerLayout.Orientation = StackOrientation.Vertical;
			lvTitleContainerLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			lvTitleContainerLayout.VerticalOptions = LayoutOptions.FillAndExpand;
			lvTitleContainerLayout.Padding = 0;
			lvTitleContainerLayout.Spacing = 0;
			lvTitleContainerLayout.Children.Add(lvHeaderLayout);

			// A ClientStatus of 0 is the only state that gets the full header, tabs and lists. Any
			// other value shows just the notice label, so mvTabRadioGroup, mvPullToRefreshLayout
			// and mvBottomInfoLayout stay null. Every later use of them is guarded by the same
			// status check, and OnAppearing's also by a null check, as the status can change after
			// the page is built.
			bool lvHasActiveAccount = LoginManager.GetInstance().ClientStatus == TradingAccStatus.Active;
			// The same 10 units are used as the spacer BoxView's height and subtracted from the
			// height given to the tab area, so the pieces add up to the content height.
			int lvContentSpacing = 10;
			if(lvHasActiveAccount)
			{
				// 顶部个人信息布局
				int lvPersonalInfoHeight = 218;
				// The top block must be created before mvPullToRefreshLayout is added below, or a
				// null child would be added. Continuing the example, a lvContentHeight of 596
				// gives the bottom area 596 - 5 - 218 - 10 = 363, and CreateBottomLayout keeps 363
				// - 42 = 321 of that for tab content.
				CreateTopLayout(lvPersonalInfoHeight, PageContentWidth);

				// 底部内容布局
				CreateBottomLayout(lvContentHeight - 5 - lvPersonalInfoHeight - lvContentSpacing, PageContentWidth);

				// Order from top to bottom: the pull-to-refresh block, the spacer, then the tab
				// area from CreateBottomLayout.
				lvTitleContainerLayout.Children.Add(mvPullToRefreshLayout);
				lvTitleContainerLayout.Children.Add(new BoxView
				{
					HeightRequest = lvContentSpacing,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Start,
					BackgroundColor = ThemeUtils.GetColorByRscId(TagName.RSC_PAGE_BACKGROUND_COLOR)
				});
				lvTitleContainerLayout.Children.Add(mvBottomInfoLayout);
			}
			else
			{
				// Fixed-height notice shown instead of all portfolio content when the account is
				// not active at build time.
				Label lvStatusInvalid = new Label();
				lvStatusInvalid.HeightRequest = 80;
				lvStatusInvalid.WidthRequest = PageContentWidth;
				lvStatusInvalid.HorizontalOptions = LayoutOptions.FillAndExpand;
				lvStatusInvalid.VerticalOptions = LayoutOptions.Start;
				lvStatusInvalid.HorizontalTextAlignment = TextAlignment.Center;
				lvStatusInvalid.Text = ThemeUtils.GetLabel(TagName.LABEL_USER_NO_ACTIVE);
				lvStatusInvalid.TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_SYS_LABEL_FONT_COLOR);
				lvStatusInvalid.FontSize = ThemeUtils.FontSizeFixMicro();

				lvTitleContainerLayout.Children.Add(lvStatusInvalid);
			}

			Content = lvTitleContainerLayout;

			// Called last, after Content has been set.
			AddLoginListener();
		}

		protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
		{
			// The base handler runs first. Only the message types below are handled here; any
			// other type falls through the switch with no effect.
			base.RefreshByMessenger(pObj, pMessageModel);

			switch(pMessageModel.MessageType)
			{
				case RefreshMessageType.MODIFY_PERSONAL_INFO:
					// After the personal info has been changed elsewhere, the user info is
					// reloaded through the view model.
					mvViewModel.LoadUserInfoCommand.Execute(null);
					break;
				case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
				case RefreshMessageType.UPDATE_ACC_DISPLAY_NAME:
					// Both message types refresh the same four values: the display name, and the
					// theme colours that the header, the personal info text and the count grid are
					// bound to.
					mvViewModel.AccDisplayName = LoginManager.GetInstance().TradingAccDisplayName;
					mvViewModel.HeaderLayoutBgColor = ThemeUtils.HeaderViewColor();
					mvViewModel.PersonInfoTextColor = ThemeUtils.AccountRealVirtualFontColor;
					mvViewModel.PersonInfoGridBgColor = ThemeUtils.PortfolioGridBackgrounColor;
					break;
			}
		}

		/**
		 * Create the components for the PersonalInfoLayout
		 */
		private void CreateTopLayout(double pHeight, double pWidth)
		{
			// Builds three blocks stacked in a vertical ScrollView inside the pull-to-refresh
			// layout: the avatar and description row, a 2 by 4 grid of counts, and the equity and
			// profit panel. The method stores the result in mvPullToRefreshLayout rather than
			// returning it.
			double lvUserIconSize = ThemeUtils.MenuIconSizeM;
			// The CircleTransformation crops the loaded avatar to a circle. The image URL is bound
			// to UserIconAvatar below.
			mvUserIcon = new XFCachedImage
			{
				WidthRequest = lvUserIconSize,
				HeightRequest = lvUserIconSize,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Aspect = Aspect.AspectFit,
				Transformations = new List<ITransformation> { new CircleTransformation() }
			};
			mvUserIcon.SetBinding(XFCachedImage.ImageSourceUrlProperty, "UserIconAvatar");
			TapGestureRecognizer lvTapGestureRecognizerUserIcon = new TapGestureRecognizer();
			lvTapGestureRecognizerUserIcon.Tapped += OnTappedEvent;
			mvUserIcon.GestureRecognizers.Add(lvTapGestureRecognizerUserIcon);

			// The user description is shown on up to 3 lines and truncated at the tail. Its colour
			// follows PersonInfoTextColor, so it changes along with the account category.
			XFLabel lvXFLabel = new XFLabel
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSSmall(),
				FontAttributes = FontAttributes.Bold,
				LineBreakMode = LineBreakMode.TailTruncation,
				Lines = 3
			};
			lvXFLabel.SetBinding(Label.TextProperty, "UserDesc");
			lvXFLabel.SetBinding(Label.TextColorProperty, "PersonInfoTextColor");

			StackLayout lvPersonalInfoLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lvUserIconSize,
				Spacing = 7,
				Padding = new Thickness(12, 7, 9, 7),
				Margin = 0
			};
			lvPersonalInfoLayout.Children.Add(mvUserIcon);
			lvPersonalInfoLayout.Children.Add(lvXFLabel);
			// Uses the same HeaderLayoutBgColor as the page header, so the two change colour
			// together.
			lvPersonalInfoLayout.SetBinding(VisualElement.BackgroundColorProperty, new Binding("HeaderLayoutBgColor"));

			// 个人信息明细
			Style lvEntry = new Style(typeof(StackLayout))
			{
				Setters = {
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
					new Setter { Property = View.MarginProperty, Value = new Thickness(5, 0) },
					new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0) },
				}
			};

			// Style for the count values: white, bold and centred in their cell.
			Style lvValueStyle = new Style(typeof(Label))
			{
				Setters = {
					new Setter { Property = Label.TextColorProperty, Value = Color.White },
					new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSSMedium() },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold }
				}
			};

			// The TextColor setter holds a Binding, so each caption using this style follows
			// PersonInfoTextColor instead of a fixed colour.
			Style lvAccountStyle = new Style(typeof(Label))
			{
				Setters = {
					new Setter { Property = Label.TextColorProperty, Value = new Binding("PersonInfoTextColor") },
					new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSMicro() },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.StartAndExpand },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start }
				}
			};
			// Each count follows the same pattern: a value label bound to a view model count,
			// wrapped in a StackLayout for row 0, and a fixed caption for row 1.
			mvFollowsCount = new Label{ Style = lvValueStyle };
			mvFollowsCount.SetBinding(Label.TextProperty, "FollowsCount");
			mvFollowsCountLayout = new StackLayout{ Style = lvEntry };
			mvFollowsCountLayout.Children.Add(mvFollowsCount);
			Label lblFollows = new Label{ Style = lvAccountStyle, Text = ThemeUtils.GetLabel(TagName.LABEL_FOLLOWING) };

			mvFansCount = new Label{ Style = lvValueStyle };
			mvFansCount.SetBinding(Label.TextProperty, "FansCount");
			mvFansCountLayout = new StackLayout{ Style = lvEntry };
			mvFansCountLayout.Children.Add(mvFansCount);
			Label lblFans = new Label{ Style = lvAccountStyle, Text = ThemeUtils.GetLabel(TagName.LABEL_FOLLOWERS) };

			mvWatchlistCount = new Label{ Style = lvValueStyle };
			mvWatchlistCount.SetBinding(Label.TextProperty, "WatchlistCount");
			mvWatchlistCountLayout = new StackLayout{ Style = lvEntry };
			mvWatchlistCountLayout.Children.Add(mvWatchlistCount);
			Label lblWatchlist = new Label{ Style = lvAccountStyle, Text = ThemeUtils.GetLabel(TagName.LABEL_WATCHLIST) };

			mvPostCount = new Label{ Style = lvValueStyle };
			mvPostCount.SetBinding(Label.TextProperty, "PostCount");
			mvPostCountLayout = new StackLayout{ Style = lvEntry };
			mvPostCountLayout.Children.Add(mvPostCount);
			Label lblPost = new Label{ Style = lvAccountStyle, Text = ThemeUtils.GetLabel(TagName.LABEL_POST) };

			// The rows are 21 + 19 = 40, matching HeightRequest. The star widths 0.25, 0.25, 0.27
			// and 0.23 sum to 1, so a width of 360 gives columns of 90, 90, 97.2 and 82.8.
			Grid lvPersonalInfoDetailGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = 40,
				ColumnSpacing = 0,
				RowSpacing = 0,
				Padding = 0,
				Margin = 0,
				RowDefinitions = { new RowDefinition { Height = new GridLength(21, GridUnitType.Absolute) } , new RowDefinition { Height = new GridLength(19, GridUnitType.Absolute) } },
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(0.27, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(0.23, GridUnitType.Star) }
				}
			};
			// Bound so RefreshByMessenger can recolour the grid through PersonInfoGridBgColor.
			lvPersonalInfoDetailGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PersonInfoGridBgColor"));

			// Columns left to right: following, followers, watchlist, posts. Values go in row 0
			// and captions in row 1.
			lvPersonalInfoDetailGrid.Children.Add(mvFollowsCountLayout, 0, 0);
			lvPersonalInfoDetailGrid.Children.Add(mvFansCountLayout, 1, 0);
			lvPersonalInfoDetailGrid.Children.Add(mvWatchlistCountLayout, 2, 0);
			lvPersonalInfoDetailGrid.Children.Add(mvPostCountLayout, 3, 0);
			lvPersonalInfoDetailGrid.Children.Add(lblFollows, 0, 1);
			lvPersonalInfoDetailGrid.Children.Add(lblFans, 1, 1);
			lvPersonalInfoDetailGrid.Children.Add(lblWatchlist, 2, 1);
			lvPersonalInfoDetailGrid.Children.Add(lblPost, 3, 1);

			TapGestureRecognizer lvTapGestureRecognizerPersonalInfoDetail = new TapGestureRecognizer();
			// A single recognizer instance is added to eight views. OnTappedEvent tells them apart
			// by the sender, checking both each count label and its layout.
			lvTapGestureRecognizerPersonalInfoDetail.Tapped += OnTappedEvent;
			mvFollowsCount.GestureRecognizers.Add(lvTapGestureRecognizerPersonalInfoDetail);
			mvFollowsCountLayout.GestureRecognizers.Add(lvTapGestureRecognizerPersonalInfoDetail);
			mvFansCount.GestureRecognizers.Add(lvTapGestureRecognizerPersonalInfoDetail);
			mvFansCountLayout.GestureRecognizers.Add(lvTapGestureRecognizerPersonalInfoDetail);
			mvWatchlistCount.GestureRecognizers.Add(lvTapGestureRecognizerPersonalInfoDetail);
			mvWatchlistCountLayout.GestureRecognizers.Add(lvTapGestureRecognizerPersonalInfoDetail);
			mvPostCount.GestureRecognizers.Add(lvTapGestureRecognizerPersonalInfoDetail);
			mvPostCountLayout.GestureRecognizers.Add(lvTapGestureRecognizerPersonalInfoDetail);

			// 账户部分
			double lvItemHeight = 22;
			// The caption appends, in parentheses, the currency label looked up by CURRENCY_LABEL
			// plus the HKEX currency code. The floating P/L caption below is built the same way.
			Label lvNetEquity = new Label
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				HeightRequest = lvItemHeight,
				FontSize = ThemeUtils.FontSizeSSMedium(),
				TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_SYS_LABEL_FONT_COLOR),
				Text = ThemeUtils.GetLabel(TagName.LABEL_NET_EQUITY) + "(" + ThemeUtils.GetLabel(TagName.CURRENCY_LABEL + MarketID.HKEX.CurrencyCode) + ")"
			};

			Label lvGrossProfitWord = new Label()
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lvItemHeight,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSSMedium(),
				TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_SYS_LABEL_FONT_COLOR),
				Text = ThemeUtils.GetLabel(TagName.LABEL_GROSS_PROFIT)
			};

			Label lvGrossProfit = new Label()
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lvItemHeight,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSMedium()
			};
			// Both the text and its colour come from the view model, so the sign colouring of the
			// percentage is decided there.
			lvGrossProfit.SetBinding(Label.TextColorProperty, new Binding("GrossProfitPctTextColor"));
			lvGrossProfit.SetBinding(Label.TextProperty, new Binding("GrossProfitPct"));

			StackLayout lvGrossProfitLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lvItemHeight,
				Spacing = 10,
				Padding = 0,
				Margin = 0
			};
			lvGrossProfitLayout.Children.Add(lvGrossProfitWord);
			lvGrossProfitLayout.Children.Add(lvGrossProfit);
			// InfoRightLayoutIsVisible also controls the daily and monthly block, so gross, daily
			// and monthly profit are shown or hidden together.
			lvGrossProfitLayout.SetBinding(IsVisibleProperty, new Binding("InfoRightLayoutIsVisible"));

			// First row of the account panel: the net equity caption on the left and the gross
			// profit pair pushed to the right.
			StackLayout lvLeftTopLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = lvItemHeight,
				Spacing = 0,
				Padding = 0,
				Margin = new Thickness(14, 5, 9, 0)
			};
			lvLeftTopLayout.Children.Add(lvNetEquity);
			lvLeftTopLayout.Children.Add(lvGrossProfitLayout);

			Label lvNetEquityValue = new Label
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				FontSize = ThemeUtils.FontSizeLargest(),
				TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_SYS_FONT_COLOR),
				HeightRequest = 51,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			// The large net equity figure; its 51-unit height matches the row that holds it.
			lvNetEquityValue.SetBinding(Label.TextProperty, new Binding("NetEquity"));

			Label lvDailyProfitWord = new Label()
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lvItemHeight,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSSMedium(),
				TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_SYS_LABEL_FONT_COLOR),
				Text = ThemeUtils.GetLabel(TagName.LABEL_DAILY_PROFIT)
			};

			Label lvDailyReturnPct = new Label()
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lvItemHeight,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSMedium()
			};
			lvDailyReturnPct.SetBinding(Label.TextProperty, new Binding("DailyReturnPct"));
			lvDailyReturnPct.SetBinding(Label.TextColorProperty, new Binding("DailyReturnPctTextColor"));

			StackLayout lvRightTopLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lvItemHeight,
				Spacing = 10,
				Padding = 0,
				Margin = 0
			};
			lvRightTopLayout.Children.Add(lvDailyProfitWord);
			lvRightTopLayout.Children.Add(lvDailyReturnPct);

			Label lvMonthlyProfitWord = new Label()
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lvItemHeight,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSSMedium(),
				TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_SYS_LABEL_FONT_COLOR),
				Text = ThemeUtils.GetLabel(TagName.LABEL_MONTHLY_PROFIT)
			};

			Label lvMonthlyReturnPct = new Label()
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lvItemHeight,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSMedium()
			};
			lvMonthlyReturnPct.SetBinding(Label.TextProperty, new Binding("MonthlyReturnPct"));
			lvMonthlyReturnPct.SetBinding(Label.TextColorProperty, new Binding("MonthlyReturnPctTextColor"));

			StackLayout lvRightBottomLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lvItemHeight,
				Spacing = 10,
				Padding = 0,
				Margin = new Thickness(0, 0, 0, 7)
			};
			lvRightBottomLayout.Children.Add(lvMonthlyProfitWord);
			lvRightBottomLayout.Children.Add(lvMonthlyReturnPct);

			StackLayout lvRightTopBottomLayout = new StackLayout()
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Spacing = 0,
				Padding = 0,
				Margin = 0
			};
			lvRightTopBottomLayout.Children.Add(lvRightTopLayout);
			lvRightTopBottomLayout.Children.Add(lvRightBottomLayout);
			lvRightTopBottomLayout.SetBinding(IsVisibleProperty, new Binding("InfoRightLayoutIsVisible"));

			// Second row: the equity value on the left and the daily and monthly profit pairs
			// stacked on the right.
			StackLayout lvLeftBottomLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = 51,
				Spacing = 0,
				Padding = 0,
				Margin = new Thickness(14, 0, 9, 0)
			};
			lvLeftBottomLayout.Children.Add(lvNetEquityValue);
			lvLeftBottomLayout.Children.Add(lvRightTopBottomLayout);


			Label lvFloatingPLWord = new Label {
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				FontSize = ThemeUtils.FontSizeSSMedium(),
				TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_SYS_LABEL_FONT_COLOR),
				Text = ThemeUtils.GetLabel(TagName.LABEL_FLOATING_PL) + "(" + ThemeUtils.GetLabel(TagName.CURRENCY_LABEL + MarketID.HKEX.CurrencyCode) + ")",
				HeightRequest = 24,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = 0
			};


			Label lvFloatingPLSum = new Label{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				FontSize = ThemeUtils.FontSizeMedium(),
				HeightRequest = 24,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center
			};
			// As with the other profit figures, the colour is bound separately from the text.
			lvFloatingPLSum.SetBinding(Label.TextColorProperty, new Binding("FloatingPLSumTextColor"));
			lvFloatingPLSum.SetBinding(Label.TextProperty, new Binding("FloatingPLSum"));

			StackLayout lvFloatingPLLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = 24,
				Spacing = 10,
				Padding = 0,
				Margin = new Thickness(14, 5, 9, 5)
			};
			lvFloatingPLLayout.Children.Add(lvFloatingPLWord);
			lvFloatingPLLayout.Children.Add(lvFloatingPLSum);

			// The account panel stacks the caption row, the value row, a 1-unit separator and the
			// floating P/L row, on the content background colour.
			StackLayout lvUserInfo = new StackLayout
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = 0,
				HeightRequest = 112,
				Spacing = 0,
				Margin = 0
			};
			lvUserInfo.Children.Add(lvLeftTopLayout);
			lvUserInfo.Children.Add(lvLeftBottomLayout);
			lvUserInfo.Children.Add(new BoxView
			{
				HeightRequest = 1,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				BackgroundColor = ThemeUtils.SeparatorColor()
			});
			lvUserInfo.Children.Add(lvFloatingPLLayout);

			// Holds the three top blocks. IsClippedToBounds keeps content from drawing outside the
			// scroll area while it is pulled.
			ScrollView lvContent = new ScrollView
			{
				Orientation = ScrollOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				IsClippedToBounds = true,
				Content = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Start,
					Padding = 0,
					Spacing = 0,
					Children = {
						lvPersonalInfoLayout,
						lvPersonalInfoDetailGrid,
						lvUserInfo
					}
				}
			};

			mvPullToRefreshLayout = new PullToRefreshLayout
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsPullToRefreshEnabled = true,
				RefreshColor = ThemeUtils.GetColorByRscId(TagName.RSC_PULL_TO_REFRESH_COLOR),
				BackgroundColor = ThemeUtils.GetColorByRscId(TagName.RSC_PAGE_BACKGROUND_COLOR),
				Content = lvContent
			};
			// The spinner shows while RefreshLayoutIsRefreshing is true. LoadPageData sets the
			// flag, and TaskPullToRefresh clears it when the account is not active.
			mvPullToRefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, new Binding("RefreshLayoutIsRefreshing"));
			// A pull runs TaskPullToRefresh rather than loading directly, so the status check
			// happens on every pull.
			mvPullToRefreshLayout.RefreshCommand = new Command(async () =>
			{
				await TaskPullToRefresh();
			});
		}

		/**
		 * 点击事件处理函数
		 */
		private async void OnTappedEvent(object sender, EventArgs e)
		{
			//Back
			if(sender == mvBackView)
			{
				// The branches are separate ifs, not else-ifs, but each compares the sender by
				// reference with different views, so only one can match a given tap.
				await OnPageFinish();
			}

			//User Icon, Accout Portfolio
			if(sender == mvUserIcon)
			{
				// Before the user info has loaded there is no model to pass on, so an avatar tap
				// does nothing.
				if(mvViewModel.CurUserRespModel == null)
				{
					return;
				}

				// Pushes page "100002" with the loaded user model as its argument.
				await OnPageStart("100002", new ArgumentInfo(mvViewModel.CurUserRespModel), PushMode);
			}

			//Personal Info Detail
			if(sender == mvFollowsCount || sender == mvFollowsCountLayout)
			{
				// The following and follower counts open their pages with an empty ArgumentInfo.
				// The post count, below, passes the logged-in user's ID instead.
				await OnPageStart("400003", new ArgumentInfo(), PushMode);
			}
			if(sender == mvFansCount || sender == mvFansCountLayout)
			{
				await OnPageStart("400002", new ArgumentInfo(), PushMode);
			}
			if(sender == mvPostCount || sender == mvPostCountLayout)
			{
				await OnPageStart("500004", new ArgumentInfo(LoginManager.GetInstance().UserID), PushMode);
			}
		}

		/// <summary>
		/// Invoked by the pull-to-refresh command.
		/// </summary>
		private async Task TaskPullToRefresh()
		{
			// A pull is ignored unless the status is 0. The spinner flag is then cleared.
			if(LoginManager.GetInstance().ClientStatus == TradingAccStatus.Active)
			{
				LoadPageData();
			}
			else
			{
				mvViewModel.RefreshLayoutIsRefreshing = false;
			}
		}

		/**
		* Create bottom layout
		*/
		private void CreateBottomLayout(double pHeight, double pWidth)
		{
			// Builds a tab row over a detail area that holds all four tab views; the bound
			// visibility flags keep only one of them shown. For example, a width of 360 gives four
			// tabs of 90, and a height of 363 leaves 321 for mvContentLayoutHeight.
			mvBottomLayoutWidth = pWidth;

			double lvRowHeight = 42;
			// One quarter of the width per tab, so the four tabs fill exactly the group's
			// WidthRequest of lvRadioWidth * 4.
			double lvRadioWidth = pWidth / 4;
			mvContentLayoutHeight = pHeight - lvRowHeight;

			//Radio
			mvTabRadioGroup = new CustomRadioGroup
			{
				Padding = new Thickness(1, 0),
				Spacing = 0,
				Orientation = StackOrientation.Horizontal,
				WidthRequest = lvRadioWidth * 4,
				HeightRequest = lvRowHeight,
				TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_RADIO_HOME_TABCONTROLLER_FONT_COLOR),
				TextColorSelector = ThemeUtils.GetColorByRscId(TagName.RSC_RADIO_HOME_TABCONTROLLER_SELECT_FONT_COLOR),
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ItemsSource = new string[] { TagName.TABLE_PORTFOLIO, TagName.TABLE_POSITIONS, TagName.TABLE_INSTRUCTIONS, TagName.TABLE_HISTORY }
			};
			// Items exist once ItemsSource has been set in the initializer; each gets the quarter
			// width, the row height and the normal, selected and selector image names.
			foreach(var lvItem in mvTabRadioGroup.Items)
			{
				lvItem.WidthRequest = lvRadioWidth;
				lvItem.HeightRequest = lvRowHeight;
				lvItem.FontSize = ThemeUtils.FontSizeSSMedium();
				lvItem.ImageFileNormal = "home_tabcontroller";
				lvItem.ImageFileSelected = "home_tabcontroller_s";
				lvItem.DrawableSelector = "home_tabcontroller_selector";
			}
			// Every tab change is handled by OnCheckedChanged, which switches the view model
			// flags.
			mvTabRadioGroup.CheckedChanged += OnCheckedChanged;

			//Radio
			XFScrollView lvRadioScrollView = new XFScrollView
			{
				Orientation = ScrollOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				WidthRequest = pWidth,
				HeightRequest = lvRowHeight,
				Padding = 0,
				ScrollBarEnabled = false,
				Content = mvTabRadioGroup
			};

			//Portfolio List View
			XFListView lvPortfolioListView = new XFListView
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = pWidth,
				HeightRequest = mvContentLayoutHeight,
				HasUnevenRows = true,
				IsPullToRefreshEnabled = false,
				TemplateSelector = this,
				SeparatorColor = ThemeUtils.ContentViewColor()
			};
			lvPortfolioListView.SetBinding(IsVisibleProperty, new Binding("TabPortfolioIsVisible"));
			lvPortfolioListView.SetBinding(ListView.ItemsSourceProperty, new Binding("PortfolioChartItems"));

			//Positions Detail Row	
			double lvListRowHieght = 25;
			// Shared style for the four right-aligned column captions above the positions list.
			Style lvEntry = new Style(typeof(Label))
			{
				Setters = {
					new Setter { Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId(TagName.RSC_SYS_LABEL_FONT_COLOR) },
					new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSSmall() },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand }, 
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End },
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
				}
			};

			XFLabel lvShareword = new XFLabel
			{
				Style = lvEntry,
				Text = ThemeUtils.GetLabel(TagName.HEAD_AVG)
			};

			XFLabel lvPLPercent = new XFLabel
			{
				Style = lvEntry,
				Text = ThemeUtils.GetLabel(TagName.HEAD_PL_PERCENT)
			};

			XFLabel lvQty = new XFLabel
			{
				Style = lvEntry,
				Text = ThemeUtils.GetLabel(TagName.HEAD_QTY)
			};

			XFLabel lvWeightingPercent = new XFLabel
			{
				Style = lvEntry,
				Text = ThemeUtils.GetLabel(TagName.HEAD_WEIGHTING_PERCENT)
			};

			// The star widths 3, 2.2, 2.4 and 2.4 sum to 10, giving 30%, 22%, 24% and 24% of the
			// width left after 20 units of padding and three 2-unit gaps. A width of 360 leaves
			// 334, split into 100.2, 73.48, 80.16 and 80.16.
			Grid lvPositionsHeaderGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lvListRowHieght,
				RowSpacing = 2,
				ColumnSpacing = 2,
				Padding = new Thickness(10, 5, 10, 0),
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(2.2, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(2.4, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(2.4, GridUnitType.Star) }
				}
			};
			lvPositionsHeaderGrid.Children.Add(lvShareword, 0, 0);
			lvPositionsHeaderGrid.Children.Add(lvPLPercent, 1, 0);
			lvPositionsHeaderGrid.Children.Add(lvQty, 2, 0);
			lvPositionsHeaderGrid.Children.Add(lvWeightingPercent, 3, 0);

			//Positions List View
			XFListView lvPositionsListView = new XFListView
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowHeight = ThemeUtils.ListRowHeightN(),
				HeightRequest = mvContentLayoutHeight - lvListRowHieght,
				SeparatorColor = ThemeUtils.SeparatorColor(),
				IsPullToRefreshEnabled = false,
				ItemTemplate = new DataTemplate(() =>
				{
					// The lambda reads mvBottomLayoutWidth when each cell is created, not when the
					// template is made.
					return new PositionsViewCell(mvBottomLayoutWidth, ThemeUtils.ListRowHeightN());
				})
			};
			lvPositionsListView.SetBinding(ListView.ItemsSourceProperty, new Binding("PositionsItems"));
			// Row taps may open a buy or sell menu; see PositionsListViewItemTapped.
			lvPositionsListView.ItemTapped += PositionsListViewItemTapped;

			// Wraps the header and the list so one bound flag, TabPositionsIsVisible, hides or
			// shows both.
			StackLayout lvPositionsView = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start, 
				HeightRequest = mvContentLayoutHeight,
				Spacing = 0,
				Padding = 0,
				Children = { lvPositionsHeaderGrid, lvPositionsListView }
			};
			lvPositionsView.SetBinding(IsVisibleProperty, new Binding("TabPositionsIsVisible"));

			//HistorysView
			Label lvHistoryFooterLabel = new Label
			{
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_SYS_LABEL_FONT_COLOR),
				FontSize = ThemeUtils.FontSizeSSMicro(),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			lvHistoryFooterLabel.SetBinding(Label.TextProperty, new Binding("HistorysFooterText"));

			// The history list uses an InfiniteListView: pull-to-refresh runs LoadHistorysCommand,
			// reaching the end runs LoadMoreHistorys, and the footer text is bound to
			// HistorysFooterText.
			InfiniteListView lvHistoryListView = new InfiniteListView
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = pWidth,
				HeightRequest = mvContentLayoutHeight,
				HasUnevenRows = true,
				SeparatorColor = ThemeUtils.SeparatorColor(),
				ItemTemplate = new DataTemplate(() =>
				{
					MessageViewCell lvHistorysViewCell = new MessageViewCell();
					return lvHistorysViewCell;
				})
			};
			lvHistoryListView.SetBinding(InfiniteListView.ScrollPositionProperty, new Binding("HistorysScrollPosition"));
			lvHistoryListView.SetBinding(IsVisibleProperty, new Binding("TabHistoryIsVisible"));
			lvHistoryListView.SetBinding(ListView.ItemsSourceProperty, new Binding("HistorysItems"));
			lvHistoryListView.SetBinding(ListView.IsRefreshingProperty, new Binding("HistorysIsRefreshing"));
			// This is the same command that OnCheckedChanged runs each time the history tab is
			// selected.
			lvHistoryListView.SetBinding<MyPortfolioViewModel>(ListView.RefreshCommandProperty, vm => vm.LoadHistorysCommand);
			lvHistoryListView.SetBinding<MyPortfolioViewModel>(InfiniteListView.LoadMoreCommandProperty, vm => vm.LoadMoreHistorys);
			lvHistoryListView.Footer = lvHistoryFooterLabel;

			//InstructionsView
			Label lvInstructionsFooterLabel = new Label
			{
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				TextColor = ThemeUtils.GetColorByRscId(TagName.RSC_SYS_LABEL_FONT_COLOR),
				FontSize = ThemeUtils.FontSizeSSMicro(),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			lvInstructionsFooterLabel.SetBinding(Label.TextProperty, new Binding("InstructionsFooterText"));

			// Built the same way as the history list, but bound to its own instruction properties
			// and commands.
			InfiniteListView lvInstructionsListView = new InfiniteListView
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = pWidth,
				HeightRequest = mvContentLayoutHeight,
				HasUnevenRows = true,
				SeparatorColor = ThemeUtils.SeparatorColor(),
				ItemTemplate = new DataTemplate(() =>
				{
					MessageViewCell lvInstructionsViewCell = new MessageViewCell();
					return lvInstructionsViewCell;
				})
			};
			lvInstructionsListView.SetBinding(InfiniteListView.ScrollPositionProperty, new Binding("InstructionsScrollPosition"));
			lvInstructionsListView.SetBinding(IsVisibleProperty, new Binding("TabInstructionsIsVisible"));
			lvInstructionsListView.SetBinding(ListView.ItemsSourceProperty, new Binding("InstructionsItems"));
			lvInstructionsListView.SetBinding(ListView.IsRefreshingProperty, new Binding("InstructionsIsRefreshing"));
			// OnCheckedChanged also runs this command each time the instructions tab is selected.
			lvInstructionsListView.SetBinding<MyPortfolioViewModel>(ListView.RefreshCommandProperty, vm => vm.LoadInstructionsCommand);
			lvInstructionsListView.SetBinding<MyPortfolioViewModel>(InfiniteListView.LoadMoreCommandProperty, vm => vm.LoadMoreInstructions);
			lvInstructionsListView.Footer = lvInstructionsFooterLabel;

			//Detail ContentView
			StackLayout lvDetailView = new StackLayout
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				WidthRequest = pWidth,
				HeightRequest = mvContentLayoutHeight,
				Padding = new Thickness(0),
				Spacing = 0,
				Children =
				{
					lvPortfolioListView,
					lvPositionsView,
					lvHistoryListView,
					lvInstructionsListView
				}
			};

			//BottomInfoLayout
			mvBottomInfoLayout = new StackLayout
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Fill,
				HeightRequest = pHeight,
				WidthRequest = pWidth,
				Padding = new Thickness(0),
				Spacing = 0,
				Margin = 0,
				Children =
				{
					lvRadioScrollView,
					lvDetailView
				}
			};
		}

		/**
		 * 点击事件处理函数
		 */
		private void PositionsListViewItemTapped(object sender, ItemTappedEventArgs e)
		{
			//Touching the list of buy
			if(e.Item is PositionsItemModel)
			{
				// Only PositionsItemModel rows react to taps. A row whose IndustrialType is "-1"
				// gets no menu; a null IndustrialType is not equal to "-1", so it does get the
				// menu.
				PositionsItemModel lvItem = (PositionsItemModel)e.Item;
				if(!"-1".Equals(lvItem.IndustrialType))
				{
					// The sheet lists these two actions in this order. SwitchPageView maps each
					// one to a side and a quantity.
					Enum[] lvMenus = { EndUserStatus.PriceQuoteBuy, EndUserStatus.SellCurrentHoldings };

					// The sheet is shown on the main thread and its result awaited there. A null
					// result, as when cancel is chosen, ends without navigating.
					Device.BeginInvokeOnMainThread(async () =>
					{
						Enum lvEnum = await DisplayToolSheet(null, ThemeUtils.GetLabel(TagName.LABEL_CANCEL), null, lvMenus);
						if(lvEnum == null)
						{
							return;
						}
						SwitchPageView((EndUserStatus)lvEnum, lvItem);
					});
				}
			}
		}

		/// <summary>
		/// A buy clears the quantity and keeps Side.Buy, so the order page opens with no quantity.
		/// A sell keeps the row's QtyValue and sets Side.Sell. For example, a row holding "2000"
		/// sells with "2000" filled in. The login and status checks run after the menu choice and
		/// show a toast on failure.
		/// </summary>
		private async void SwitchPageView(EndUserStatus pEndUserStatus, PositionsItemModel pItem)
		{
			string lvInstrumentID = pItem.InstrumentID;
			string lvOrderQty = pItem.QtyValue;
			Side lvSide = Side.Buy;

			switch(pEndUserStatus)
			{
				case EndUserStatus.PriceQuoteBuy:
					lvOrderQty = string.Empty;
					break;
				case EndUserStatus.SellCurrentHoldings:
					lvSide = Side.Sell;
					break;
			}

			if(!LoginManager.GetInstance().IsLogin())
			{
				DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel(TagName.LABEL_NO_LOGIN));
				return;
			}

			// The same status test as the Active checks elsewhere, written on the enum's int
			// value.
			if((int)LoginManager.GetInstance().ClientStatus != 0)
			{
				DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel(TagName.LABEL_USER_NO_ACTIVE));
				return;
			}

			//根据状态跳转到不同的页面
			ArgumentInfo lvArgument = new ArgumentInfo
			{
				ArgumentType = lvInstrumentID,
				ArgumentValue2 = lvOrderQty,
				ArgumentValue3 = lvSide,
			};

			// Opens page "600001" with the instrument ID in ArgumentType, the quantity in
			// ArgumentValue2 and the side in ArgumentValue3.
			await OnPageStart("600001", lvArgument, PushMode);

		}

		/**
		 * 底部Tab改变事件
		 */
		private void OnCheckedChanged(object sender, AbsEventArgs<int> e)
		{
			// Stores the index for OnAppearing, then sets exactly one visibility flag to true. The
			// instructions and history tabs also reload their lists on every selection. An index
			// outside 0 to 3 changes no flag.
			mvRadioSelectValue = e.Value;

			switch(mvRadioSelectValue)
			{
				case 0:
					mvViewModel.TabPortfolioIsVisible = true;
					mvViewModel.TabPositionsIsVisible = false;
					mvViewModel.TabHistoryIsVisible = false;
					mvViewModel.TabInstructionsIsVisible = false;
					break;
				case 1:
					mvViewModel.TabPortfolioIsVisible = false;
					mvViewModel.TabPositionsIsVisible = true;
					mvViewModel.TabHistoryIsVisible = false;
					mvViewModel.TabInstructionsIsVisible = false;
					break;
				case 2:
					mvViewModel.TabPortfolioIsVisible = false;
					mvViewModel.TabPositionsIsVisible = false;
					mvViewModel.TabHistoryIsVisible = false;
					mvViewModel.TabInstructionsIsVisible = true;
					mvViewModel.LoadInstructionsCommand.Execute(null);
					break;
				case 3:
					mvViewModel.TabPortfolioIsVisible = false;
					mvViewModel.TabPositionsIsVisible = false;
					mvViewModel.TabHistoryIsVisible = true;
					mvViewModel.TabInstructionsIsVisible = false;
					mvViewModel.LoadHistorysCommand.Execute(null);
					break;
			}
		}

		/// <summary>
		/// The message payload is a bool. Data loads only when it is true and the account is
		/// active.
		/// </summary>
		public override void OnNotifiabled(INotifyMessage<bool> pMessage)
		{
			base.OnNotifiabled(pMessage);

			//Login
			if(pMessage.GetMessageObject() && LoginManager.GetInstance().ClientStatus == TradingAccStatus.Active)
			{
				LoadPageData();
			}
		}

		/// <summary>
		/// Every time the page appears while logged in with an active account, it restores the last
		/// tab and reloads. The null check covers a page built while inactive whose status has
		/// since become active, since then no tab group exists.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			if(LoginManager.GetInstance().IsLogin() && LoginManager.GetInstance().ClientStatus == TradingAccStatus.Active)
			{
				if(mvTabRadioGroup != null)
				{
					mvTabRadioGroup.SelectedIndex = mvRadioSelectValue;
				}
				LoadPageData();
			}
		}

		/// <summary>
		/// The spinner flag is set before the two load commands run. It is not cleared here.
		/// </summary>
		private void LoadPageData()
		{
			mvViewModel.RefreshLayoutIsRefreshing = true;
			mvViewModel.LoadUserInfoCommand.Execute(null);
			mvViewModel.LoadPortfoliosCommand.Execute(null);
		}

		/// <summary>
		/// Every call makes a new DataTemplate whose lambda captures the item and sets it directly
		/// as the cell's BindingContext. Anything other than a PortfolioChartItemModel gets null.
		/// </summary>
		public DataTemplate SelectTemplate(object pView, object pContextItem)
		{
			if(pContextItem is PortfolioChartItemModel)
			{
				PortfolioChartItemModel lvPortfolioChartItemModel = pContextItem as PortfolioChartItemModel;

				// Only the item flagged IsFirstItem gets the PortfolioChartViewCell. Every other
				// chart item gets a PortfolioChartIndustriaViewCell of the same size.
				if(lvPortfolioChartItemModel.IsFirstItem)
				{
					DataTemplate lvChartViewCellTemplate = new DataTemplate(() =>
					{
						PortfolioChartViewCell lvChartViewCell = new PortfolioChartViewCell(mvBottomLayoutWidth, mvContentLayoutHeight)
						{
							BindingContext = lvPortfolioChartItemModel
						};
						lvChartViewCell.ChartViewTapEvent += new EventHandler(
							(object sender, EventArgs e)=>
							{
								// A tap on the first chart selects tab index 1, which is the
								// positions tab in the ItemsSource order.
								mvTabRadioGroup.SelectedIndex = 1;
							});

						return lvChartViewCell;
					});

					return lvChartViewCellTemplate;
				}
				else
				{
					DataTemplate lvChartViewCellTemplate = new DataTemplate(() =>
					{
						PortfolioChartIndustriaViewCell lvChartViewCell = new PortfolioChartIndustriaViewCell(mvBottomLayoutWidth, mvContentLayoutHeight)
						{
							BindingContext = lvPortfolioChartItemModel
						};

						return lvChartViewCell;
					});

					return lvChartViewCellTemplate;
				}
			}

			return null;
		}
	}
}
