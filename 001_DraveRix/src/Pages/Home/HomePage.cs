/*
 * Builds and runs the home screen in Xamarin.Forms: a header with avatar and search button, an
 * account summary (display name, floating P/L, net equity), an auto-advancing banner carousel, a
 * forum button, a promotion block, a four-tab news list inside a pull-to-refresh, load-more scroll
 * view, and an index marquee pinned at the bottom. Most content reaches the controls through
 * bindings to HomePageViewModel, but the banner source, net equity value, tab index, refresh
 * spinners and marquee data are copied by hand in ViewModelPropertyChanged. Two RecurringTasks
 * drive the page: the banner advances every 20 seconds and the index data reloads every 2 minutes.
 * OnAppearing restarts both tasks and OnDisappearing stops them. Every tap is routed by sender
 * identity to OnPageStart with a page code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Controls.RadioButton;
using DraveRix.Enums;
using DraveRix.Enums.String;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Pages;
using DraveRix.Runtime;
using DraveRix.Theme;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Home;
using Xamarin.Forms;

namespace DraveRix.Pages.Home
{
	public class HomePage : AbsPage
	{
		private HomePageViewModel mvViewModel;
		private PullToRefreshLayout mvPullToRefreshLayout;
		private CustomRadioGroup mvTabRadioGroup;
		private IndexMarqueeNewView mvIndexMarqueeView;
		private ListView mvHeadlinesListView;
		/// <summary>
		/// Calls OnBannerTask every 20 seconds. It is started in the constructor, then stopped and
		/// restarted on each OnAppearing.
		/// </summary>
		private RecurringTask mvBannerTask;
		/// <summary>
		/// Calls IndexTask every 2 minutes. The constructor only creates it; it first starts in
		/// OnAppearing.
		/// </summary>
		private RecurringTask mvIndexRecurringTask;
		/// <summary>
		/// Its ItemsSource is not bound. ViewModelPropertyChanged assigns it whenever
		/// BannersSourceItems changes.
		/// </summary>
		private ViewPageControl mvBanncerControl;
		private XFCachedImage mvPersonIcon;
		private ImageButton mvSearchImage;
		private Label mvAccDisplayName;
		private Label mvFloatingPLLabel;
		private Label mvFloatingPLValue;
		private Label mvNetEquity;
		/// <summary>
		/// The caption span is colored separately from the bound labels, so every path that changes
		/// the account theme must also reset its ForegroundColor.
		/// </summary>
		private Span mvNetEquityLabelSpan;
		/// <summary>
		/// Holds only the net equity value. It is updated by hand from NetEquitySpanText.
		/// </summary>
		private Span mvNetEquityValueSpan;
		private XFButton mvForumButton;
		private Label mvRealTradingLabel;
		private Label mvGetReadyToTradeLabel;
		private StackLayout mvIlluLeftLayout;
		private XFImage mvIllusImage;

		public HomePage(ArgumentInfo argumentInfo) : base(argumentInfo)
		{
			AddLoginListener();
			mvBannerTask = new RecurringTask(OnBannerTask, new TimeSpan(0, 0, 20));
			mvBannerTask.Start();
			mvIndexRecurringTask = new RecurringTask(IndexTask, new TimeSpan(0, 2, 0));

			// This uses mvViewModel, which is assigned only in CreateComponents, so
			// CreateComponents must already have run by this point.
			mvViewModel.AutoLoginAction();
		}

		public HomePage() : this(new ArgumentInfo())
		{

		}

		public override void CreateComponents()
		{
			mvViewModel = new DraveRix.ViewModels.Home.HomePageViewModel();
			mvViewModel.CurrentPage = this;
			BindingContext = mvViewModel;
			SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));
			double headerHeight = ThemeUtils.PageHeaderHeight;
			// Keeps the banner at a 750:264 aspect ratio. For example, an area 375 wide gives a
			// height of 375 * 264 / 750 = 132.
			double bannerHeight = App.AppAreaWidth * 264 / 750;
			double floatingForumButtonHeight = 42;
			double illuLeftLayoutHeight = 64;
			double indexMakertHeight = 41;
			int personIconSize = ThemeUtils.MenuIconSizeN;
			mvPersonIcon = new XFCachedImage()
			{
				IsClickable = true,
				WidthRequest = personIconSize,
				HeightRequest = personIconSize,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit,
				Transformations = new System.Collections.Generic.List<FFImageLoading.Work.ITransformation>() { new FFImageLoading.Transformations.CircleTransformation() }
			};
			mvPersonIcon.SetBinding(XFCachedImage.ImageSourceUrlProperty, new Binding("PersonIconSourceUrl"));
			// A large left margin pushes the search button to the far right of the header. The 20
			// matches the header's 10-unit padding on each side. For example, a content width of
			// 375 with 30-unit icons gives 375 - 20 - 60 = 295.
			double searchImageMargin = PageContentWidth - 20 - personIconSize * 2;
			mvSearchImage = new ImageButton()
			{
				Margin = new Thickness(searchImageMargin, 0, 0, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.End,
				ImageFile = "btn_search",
				DrawableSelector = "search_drawable_selector",
				WidthRequest = personIconSize,
				HeightRequest = personIconSize
			};
			StackLayout accAndImageLayout = new StackLayout()
			{
				HeightRequest = headerHeight,
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(10, 2),
				Spacing = 0,
				Children = { mvPersonIcon, mvSearchImage }
			};
			accAndImageLayout.SetBinding(StackLayout.BackgroundColorProperty, new Binding("AccRealVirtualBgColor"));

			mvAccDisplayName = new Label()
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSmall(),
				FontAttributes = FontAttributes.Bold,
			};
			mvAccDisplayName.SetBinding(Label.TextProperty, new Binding("AccDisplayName"));
			mvAccDisplayName.SetBinding(Label.TextColorProperty, new Binding("AccRealVirtualFontColor"));
			mvFloatingPLLabel = new Label()
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSmall(),
				FontAttributes = FontAttributes.Bold,
			};
			mvFloatingPLLabel.SetBinding(Label.TextProperty, new Binding("FloatingPLLabelText"));
			mvFloatingPLLabel.SetBinding(Label.TextColorProperty, new Binding("AccRealVirtualFontColor"));
			mvFloatingPLValue = new Label()
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSLarger(),
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.White
			};
			mvFloatingPLValue.SetBinding(Label.TextProperty, new Binding("FloatingPL"));
			mvNetEquity = new Label()
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSmall(),
				FontAttributes = FontAttributes.Bold,
			};
			FormattedString mvNetEquityFormattedString = new FormattedString();
			// The caption is the net equity label plus the market's currency label in parentheses,
			// looked up by currency code. RefreshByMessenger rebuilds it with the same expression
			// on a language change, so the two must stay in sync.
			mvNetEquityLabelSpan = new Span()
			{
				Text = ThemeUtils.GetLabel("LabelNetEquity") + "(" + ThemeUtils.GetLabel("CurrencyLabel" + RuntimeData.GetInstance().GetMarketID().CurrencyCode) + ") ",
				ForegroundColor = ThemeUtils.AccountRealVirtualFontColor
			};
			// Placeholder text, shown until NetEquitySpanText is first reported.
			mvNetEquityValueSpan = new Span()
			{
				Text = " -",
				ForegroundColor = Color.White
			};
			mvNetEquityFormattedString.Spans.Add(mvNetEquityLabelSpan);
			mvNetEquityFormattedString.Spans.Add(mvNetEquityValueSpan);
			mvNetEquity.FormattedText = mvNetEquityFormattedString;
			StackLayout mvRealRowLayout = new StackLayout()
			{
				Padding = new Thickness(0, 0, 0, 18),
				Spacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(0, 0, 0, 0),
				Children = { mvAccDisplayName, mvFloatingPLLabel, mvFloatingPLValue, mvNetEquity }
			};
			mvRealRowLayout.SetBinding(StackLayout.BackgroundColorProperty, new Binding("AccRealVirtualBgColor"));
			mvBanncerControl = new ViewPageControl()
			{
				HeightRequest = bannerHeight,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				PageIndicators = true,
				Orientation = PageOrientation.Horizontal,
				InterPageSpacing = 3,
				ItemTappedAction = OnBannerItemTappedAction
			};
			StackLayout bannerLayout = new StackLayout()
			{
				HeightRequest = bannerHeight,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Spacing = 0,
				Padding = 0,
				Children = { mvBanncerControl }
			};
			mvForumButton = new XFButton()
			{
				HeightRequest = floatingForumButtonHeight,
				WidthRequest = App.AppAreaWidth,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				DrawableSelector = "home_forum_drawable_selector",
				ImageFile = "home_forum_bg",
				TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
				FontSize = ThemeUtils.FontSizeSSMedium(),
				DrawablePadding = 26,
				RightDrawableFile = "home_forum_trangle_icon",
			};
			mvForumButton.SetBinding(Button.TextProperty, new Binding("ForumBtnText"));
			mvRealTradingLabel = new Label()
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
				FontSize = ThemeUtils.FontSizeSMedium(),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Start,
			};
			mvRealTradingLabel.SetBinding(Label.TextProperty, new Binding("RealTradingLabelText"));
			mvGetReadyToTradeLabel = new Label()
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				TextColor = ThemeUtils.GetColorByRscId("third_important_font_color"),
				FontSize = ThemeUtils.FontSizeNineMicro(),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Start
			};
			mvGetReadyToTradeLabel.SetBinding(Label.TextProperty, new Binding("ReadyToTradeLabelText"));
			mvIlluLeftLayout = new StackLayout()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				Spacing = 6,
				Children = { mvRealTradingLabel, mvGetReadyToTradeLabel }
			};
			mvIllusImage = new XFImage()
			{
				IsClickable = true,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Source = ThemeUtils.GetImageSource("home_illu_pic"),
				Aspect = Aspect.AspectFit,
			};
			StackLayout illuLayout = new StackLayout()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = illuLeftLayoutHeight,
				Margin = new Thickness(16, 0, 18, 0),
				Padding = new Thickness(0),
				Spacing = 0,
				Orientation = StackOrientation.Horizontal,
				Children = { mvIlluLeftLayout, mvIllusImage }
			};
			// The order of these label keys defines the tab indexes 0 to 3 that OnCheckedChanged
			// maps to news categories.
			mvTabRadioGroup = new CustomRadioGroup()
			{
				Padding = new Thickness(0, 2),
				Spacing = 0,
				Orientation = StackOrientation.Horizontal,
				WidthRequest = PageContentWidth,
				HeightRequest = 42,
				TextColor = ThemeUtils.GetColorByRscId("radio_home_tabcontroller_font_color"),
				TextColorSelector = ThemeUtils.GetColorByRscId("radio_home_tabcontroller_select_font_color"),
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Center,
				ItemsSource = new string[] { "LabelNewTab1", "LabelNewTab2", "LabelNewTab3", "LabelNewTab4" },
			};
			// Splits the width evenly among the four tabs. For example, a width of 375 gives 93.75
			// per tab.
			double tabwidth = PageContentWidth / 4;
			foreach (var vRadioButton in mvTabRadioGroup.Items)
			{
				vRadioButton.WidthRequest = tabwidth;
				vRadioButton.HeightRequest = 37;
				vRadioButton.FontSize = ThemeUtils.FontSizeSSMedium();
				vRadioButton.ImageFileNormal = "home_tabcontroller";
				vRadioButton.ImageFileSelected = "home_tabcontroller_s";
				vRadioButton.DrawableSelector = "home_tabcontroller_selector";
			}
			mvTabRadioGroup.IsEnabled = true;
			// The initial selection is set before CheckedChanged is subscribed on the next line,
			// so this assignment cannot reach OnCheckedChanged or trigger a news load.
			mvTabRadioGroup.SelectedIndex = 0;
			mvTabRadioGroup.CheckedChanged += new EventHandler<AbsEventArgs<int>>(OnCheckedChanged);
			mvHeadlinesListView = new ListView()
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				RowHeight = ThemeUtils.ListRowHeightM(),
				SeparatorVisibility = SeparatorVisibility.None,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				ItemTemplate = new DataTemplate(() =>
				{
					HeadlinesViewCell headlinesViewCell = new HeadlinesViewCell(PageContentWidth, ThemeUtils.ListRowHeightM());
					headlinesViewCell.ItemCellTapEvent += OnNewsItemCellTapEvent;
					return headlinesViewCell;
				})
			};
			mvHeadlinesListView.SetBinding(ListView.ItemsSourceProperty, new Binding("NewsOptionItems"));

			mvHeadlinesListView.SetBinding(ListView.HeightRequestProperty, new Binding("NewsListViewHeightRequest"));
			mvHeadlinesListView.SetBinding(ListView.IsRefreshingProperty, new Binding("NewsIsRefreshing"));
			// Clearing the selection right away stops rows from staying highlighted. Opening an
			// article is handled by OnNewsItemCellTapEvent.
			mvHeadlinesListView.ItemSelected += (s, e) =>
			{
				mvHeadlinesListView.SelectedItem = null;
			};
			Label newsFooter = new Label()
			{
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeMicro(),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			newsFooter.SetBinding(Label.TextProperty, new Binding("NewsFooterText"));
			StackLayout headlinesListLayout = new StackLayout()
			{
				Spacing = 0,
				Padding = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Fill,
				Orientation = StackOrientation.Vertical,
				Children = { mvTabRadioGroup, mvHeadlinesListView }
			};

			InfiniteScrollView loadMoreScrollView = new InfiniteScrollView()
			{
				Padding = new Thickness(0),
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			loadMoreScrollView.Content = new StackLayout()
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0),
				Spacing = 0,
				Children = {
					mvRealRowLayout,
					bannerLayout,
					new BoxView()
					{
						BackgroundColor = Color.White,
						HeightRequest = 2,
						WidthRequest = PageContentWidth
					},
					mvForumButton,
					new BoxView()
					{
						BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
						HeightRequest = 8,
						WidthRequest = PageContentWidth
					},
					illuLayout,
					new BoxView()
					{
						BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
						HeightRequest = 8,
						WidthRequest = PageContentWidth
					},
					headlinesListLayout,
					newsFooter}
			};
			// Reaching the end of the scroll view runs the view model's LoadMoreNews. The list
			// itself sits inside this scroll view, so paging is driven here and not by the
			// ListView.
			loadMoreScrollView.LoadMoreCommand = new Command(() => { mvViewModel.LoadMoreNews.Execute(null); });
			mvPullToRefreshLayout = new PullToRefreshLayout()
			{
				IsPullToRefreshEnabled = true,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = PageContentHeight - headerHeight - indexMakertHeight,
				RefreshColor = ThemeUtils.GetColorByRscId("pull_to_refresh_color"),
				Padding = new Thickness(0),
				Content = loadMoreScrollView,
			};
			// The refresh command only starts the reloads. The spinner is controlled through
			// PullIsRefreshing in ViewModelPropertyChanged.
			mvPullToRefreshLayout.RefreshCommand = new Command(async () =>
			{
				await TaskPullToRefresh();
			});
			StackLayout hostStackLayout = new StackLayout()
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Children = { mvPullToRefreshLayout },
				Spacing = 0,
				Padding = 0
			};

			double indexLabelHeight = 24;
			Label indexPowerAndTypeLabel = new Label()
			{
				HeightRequest = indexMakertHeight - indexLabelHeight - 2,
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSMicro(),
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
				LineBreakMode = LineBreakMode.TailTruncation
			};
			// On iOS the same small size is kept, and a thin system font is added.
			if (Device.RuntimePlatform.Equals("iOS"))
			{
				indexPowerAndTypeLabel.FontSize = ThemeUtils.FontSizeSMicro();
				indexPowerAndTypeLabel.FontFamily = "Helvetica Neue Thin";
			}
			indexPowerAndTypeLabel.SetBinding(Label.TextProperty, new Binding("IndexPowerAndTypeText"));
			mvIndexMarqueeView = new IndexMarqueeNewView()
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				WidthRequest = App.AppAreaWidth,
				HeightRequest = indexLabelHeight
			};

			StackLayout indexMarketLayout = new StackLayout()
			{
				BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
				HeightRequest = indexMakertHeight,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End,
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				Padding = 0,
				Margin = 0,
				Children = { new BoxView() { HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, BackgroundColor = ThemeUtils.GetColorByRscId("separator_line_color") },
					mvIndexMarqueeView,
					new BoxView() { HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, BackgroundColor = ThemeUtils.GetColorByRscId("separator_line_color") },
					indexPowerAndTypeLabel
				},
			};

			Content = new StackLayout()
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = 0,
				Margin = 0,
				Spacing = 0,
				Children = { accAndImageLayout,
					hostStackLayout,
					indexMarketLayout
			   }
			};

			// A single TapGestureRecognizer is shared by all the labels and images below.
			// OnTappedEvent tells them apart by the sender, which is the element that was tapped.
			mvSearchImage.OnTapEvent += new EventHandler(OnTappedEvent);
			TapGestureRecognizer tapGesture = new TapGestureRecognizer();
			tapGesture.Tapped += OnTappedEvent;
			mvAccDisplayName.GestureRecognizers.Add(tapGesture);
			mvFloatingPLLabel.GestureRecognizers.Add(tapGesture);
			mvFloatingPLValue.GestureRecognizers.Add(tapGesture);
			mvNetEquity.GestureRecognizers.Add(tapGesture);
			mvPersonIcon.GestureRecognizers.Add(tapGesture);
			// The forum button reports clicks through Clicked instead of a gesture recognizer, but
			// it goes to the same handler.
			mvForumButton.Clicked += OnTappedEvent;
			mvRealTradingLabel.GestureRecognizers.Add(tapGesture);
			mvGetReadyToTradeLabel.GestureRecognizers.Add(tapGesture);
			mvIlluLeftLayout.GestureRecognizers.Add(tapGesture);
			mvIllusImage.GestureRecognizers.Add(tapGesture);

			// This must be subscribed so the controls that are not bound still follow the view
			// model.
			mvViewModel.PropertyChanged += ViewModelPropertyChanged;
		}

		/// <summary>
		/// Nothing happens for objects that are not BannerItemModel or for banners with an empty
		/// ClickUrl. Otherwise the banner title and URL are passed to the page opened with code
		/// 100018.
		/// </summary>
		private async void OnBannerItemTappedAction(Object pItemModel)
		{
			if (pItemModel is BannerItemModel)
			{
				BannerItemModel bannerItemModel = pItemModel as BannerItemModel;
				if (!String.IsNullOrEmpty(bannerItemModel.ClickUrl))
				{
					await OnPageStart("100018", new ArgumentInfo(bannerItemModel.BannerTitle, bannerItemModel.ClickUrl), PagePushMode.PushAsync);
				}
			}
		}

		/// <summary>
		/// The cell's binding context is read as a NewsItemModel, and its NewsID is passed to the
		/// page opened with code 300002.
		/// </summary>
		private async void OnNewsItemCellTapEvent(object sender, EventArgs e)
		{
			if (sender is HeadlinesViewCell)
			{
				NewsItemModel item = (sender as HeadlinesViewCell).BindingContext as NewsItemModel;
				await OnPageStart("300002", new ArgumentInfo(item.NewsID), PagePushMode.PushAsync);
			}

		}

		/// <summary>
		/// Copies view model changes to controls that have no binding, choosing the branch by
		/// property name.
		/// </summary>
		private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("PullIsRefreshing"))
			{
				// One flag drives both spinners, so the pull layout and the list start and stop
				// together.
				mvPullToRefreshLayout.IsRefreshing = mvViewModel.PullIsRefreshing;
				mvHeadlinesListView.IsRefreshing = mvViewModel.PullIsRefreshing;
			}
			else if (e.PropertyName.Equals("TabSelectedIndex"))
			{
				mvTabRadioGroup.SelectedIndex = mvViewModel.TabSelectedIndex;
			}
			else if (e.PropertyName.Equals("NetEquitySpanText"))
			{
				mvNetEquityValueSpan.Text = mvViewModel.NetEquitySpanText;
			}
			else if (e.PropertyName.Equals("BannersSourceItems"))
			{
				mvBanncerControl.ItemsSource = mvViewModel.BannersSourceItems;
			}
			else if (e.PropertyName.Equals("IndexDataItems") && !mvViewModel.IndexTaskIsStop)
			{
				mvIndexMarqueeView.DataSource = mvViewModel.IndexDataItems;
			}
		}

		/// <summary>
		/// Responds to app-wide messages after the base handling has run. Message types not listed
		/// here are left to the base class.
		/// </summary>
		protected override void RefreshByMessenger(Object pObj, BaseMessageModel pMessageModel)
		{
			base.RefreshByMessenger(pObj, pMessageModel);
			switch (pMessageModel.MessageType)
			{
				case RefreshMessageType.CHANGE_LANGUAGE:
					// The caption span is not bound, so it is rebuilt here in the new language.
					// The tab labels are relabeled separately.
					mvNetEquityLabelSpan.Text = ThemeUtils.GetLabel("LabelNetEquity") + "(" + ThemeUtils.GetLabel("CurrencyLabel" + RuntimeData.GetInstance().GetMarketID().CurrencyCode) + ") ";
					mvViewModel.RefreshPageLabelText();
					mvTabRadioGroup.LanguageChangeForText();
					break;
				// Both message types fall through to the same code: the account theme is
				// reapplied, the span is recolored to match, and the display name is reread from
				// LoginManager.
				case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
				case RefreshMessageType.UPDATE_ACC_DISPLAY_NAME:
					mvViewModel.ChangeAccRealVirtualTheme();
					mvNetEquityLabelSpan.ForegroundColor = mvViewModel.AccRealVirtualFontColor;
					mvViewModel.AccDisplayName = LoginManager.GetInstance().TradingAccDisplayName;
					break;
				case RefreshMessageType.MODIFY_PERSONAL_INFO:
					mvViewModel.LoadUserInfoCommand.Execute(null);
					break;

			}
		}

		/// <summary>
		/// The tapped index is stored, mapped to a news category, and then the news is reloaded. An
		/// index outside 0 to 3 keeps the previous category but still triggers a reload.
		/// </summary>
		private void OnCheckedChanged(object sender, AbsEventArgs<int> e)
		{
			int index = e.Value;
			mvViewModel.TabSelectedIndex = index;
			switch (index)
			{
				case 0:
					mvViewModel.CurrentCategoryType = ReqOrRespArgType.NEWS_CATEGORY_CURRENT;
					break;
				case 1:
					mvViewModel.CurrentCategoryType = ReqOrRespArgType.NEWS_CATEGORY_OUTERDISC;
					break;
				case 2:
					mvViewModel.CurrentCategoryType = ReqOrRespArgType.NEWS_CATEGORY_CELEBRITY;
					break;
				case 3:
					mvViewModel.CurrentCategoryType = ReqOrRespArgType.NEWS_CATEGORY_GANG;
					break;
			}
			mvViewModel.LoadNewsCommand.Execute(null);
		}

		/// <summary>
		/// Advances the banner by one page and wraps to the first page after the last. For example,
		/// with 3 banners, position 2 becomes 0 and position 0 becomes 1. With 0 or 1 banner
		/// nothing moves.
		/// </summary>
		private void OnBannerTask()
		{
			int totalpage = mvBanncerControl.ItemsSource != null ? mvBanncerControl.ItemsSource.Count : 0;
			if (totalpage <= 1)
			{
				return;
			}
			int currentPos = mvBanncerControl.Position;
			if (currentPos >= totalpage - 1)
			{
				currentPos = 0;
			}
			else
			{
				currentPos++;
			}
			mvBanncerControl.SetCurrentPage(currentPos);

		}

		/// <summary>
		/// Setting PullIsRefreshing first shows both spinners before user info, portfolios and news
		/// reload. The spinners stay until PullIsRefreshing is changed again.
		/// </summary>
		private async Task TaskPullToRefresh()
		{
			mvViewModel.PullIsRefreshing = true;
			mvViewModel.LoadUserInfoCommand.Execute(null);
			mvViewModel.LoadPortfoliosCommand.Execute(null);
			mvViewModel.LoadNewsCommand.Execute(null);
		}

		/// <summary>
		/// Shared by the recurring task and OnAppearing, which calls it once directly so the
		/// marquee does not wait a full 2 minutes for data.
		/// </summary>
		private void IndexTask()
		{
			mvViewModel.LoadIndexCommand.Execute(null);
		}
		/// <summary>
		/// Routes each tappable element to a page by sender identity. Senders that match no branch
		/// are ignored.
		/// </summary>
		protected async void OnTappedEvent(object sender, EventArgs e)
		{
			if (sender == mvPersonIcon)
			{
				await OnPageStart("100001", new ArgumentInfo(), PushMode);
			}
			else if (sender == mvSearchImage)
			{
				await OnPageStart("100009", new ArgumentInfo(), PushMode);
			}
			else if (sender == mvAccDisplayName || sender == mvFloatingPLLabel || sender == mvFloatingPLValue || sender == mvNetEquity)
			{
				await OnPageStart("500001", new ArgumentInfo(), PushMode);
			}
			else if (sender == mvForumButton)
			{
				await OnPageStart("400010", new ArgumentInfo(), PushMode);
			}
			else if (sender == mvIllusImage || sender == mvRealTradingLabel || sender == mvGetReadyToTradeLabel || sender == mvIlluLeftLayout)
			{
				// With a verified email, the page with code 100021 opens only when AccOpenIsAllow
				// is true, and otherwise nothing happens. Without a verified email, the page with
				// code 100020 opens instead.
				if (LoginManager.GetInstance().IsEmailVerified)
				{
					if (LoginManager.GetInstance().AccOpenIsAllow)
					{
						await OnPageStart("100021", new ArgumentInfo(), PushMode);
					}
				}
				else
				{
					await OnPageStart("100020", new ArgumentInfo(), PushMode);
				}
			}
		}

		/// <summary>
		/// The message's boolean chooses the action. True reloads portfolios and user info. False
		/// resets P/L, net equity and the avatar URL to placeholders.
		/// </summary>
		public override void OnNotifiabled(INotifyMessage<Boolean> pMessage)
		{
			mvViewModel.AccDisplayName = LoginManager.GetInstance().TradingAccDisplayName;
			mvNetEquityLabelSpan.ForegroundColor = mvViewModel.AccRealVirtualFontColor;
			if (pMessage.GetMessageObject())
			{
				mvViewModel.LoadPortfoliosCommand.Execute(null);
				mvViewModel.LoadUserInfoCommand.Execute(null);
			}
			else
			{
				mvViewModel.FloatingPL = "-";
				mvViewModel.NetEquitySpanText = " - ";
				mvViewModel.PersonIconSourceUrl = string.Empty;
			}
		}

		/// <summary>
		/// Reloads the account data and banners each time the page is shown. News loads only when
		/// the list is empty and nothing is busy, so the chosen tab and any loaded pages survive
		/// navigation.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			mvNetEquityLabelSpan.ForegroundColor = mvViewModel.AccRealVirtualFontColor;
			mvViewModel.LoadPortfoliosCommand.Execute(null);
			mvViewModel.LoadUserInfoCommand.Execute(null);
			if (mvViewModel != null && !mvViewModel.IsBusy)
			{
				if (mvViewModel.NewsOptionItems.Count == 0)
				{
					mvViewModel.LoadNewsCommand.Execute(null);
				}
			}
			mvViewModel.LoadBannersSourceAction();
			// Stopping before starting restarts the 20-second interval from now instead of
			// continuing an older cycle.
			if (mvBannerTask.IsRuning)
			{
				mvBannerTask.Stop();
			}
			mvBannerTask.Start();
			// The flag is cleared before IndexTask runs, so the fresh index data passes the check
			// in ViewModelPropertyChanged.
			mvViewModel.IndexTaskIsStop = false;
			IndexTask();
			if (mvIndexRecurringTask.IsRuning)
			{
				mvIndexRecurringTask.Stop();
			}
			mvIndexRecurringTask.Start();
			// Clears any spinner left from a refresh that was still running when the page was last
			// hidden.
			mvHeadlinesListView.IsRefreshing = false;
			mvPullToRefreshLayout.IsRefreshing = false;
		}

		/// <summary>
		/// Stops both timers while the page is hidden. IndexTaskIsStop is raised before the marquee
		/// is cleared, so late index results are dropped instead of refilling it.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			mvBannerTask.Stop();
			mvViewModel.IndexTaskIsStop = true;
			mvIndexRecurringTask.Stop();
			mvIndexMarqueeView.OnClearChildren();
		}
	}
}
