/*
 * Builds a search screen that lists matching stocks and customers for a typed keyword, with
 * section visibility, list contents and sizes all bound to a SearchViewModel created in
 * CreateComponents. Confirming the entry and pulling to refresh both go through LoadSearchData,
 * which copies the entry text into the view model and runs its search command. Taps on the "more"
 * labels, the customer icon layout and instrument cells are routed to handlers that open other
 * pages by id, passing either the keyword or the tapped item's argument. The last tapped
 * instrument model is kept in a field so that the watchlist popup's result can later update its
 * favorite flag. The handlers are attached in CreateComponents and several read fields it sets, so
 * it has to run before them.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.Theme;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Home;
using Xamarin.Forms;
using ImageButton = DraveRix.Controls.ImageButton;

namespace DraveRix.Pages.Home
{
	public class SearchPage : AbsPage
	{
		/// <summary>
		/// Created in CreateComponents and set as BindingContext, so every string binding on this
		/// page resolves against this object's properties.
		/// </summary>
		private SearchViewModel mvViewModel;
		private StackLayout mvHeaderLayout;

		/// <summary>
		/// Fixed heights shared by both section titles and by the one-line "more" and "none"
		/// labels.
		/// </summary>
		private readonly double mvTitleHeight = 30;
		private readonly double mvLabelLineHeight = 38;

		/// <summary>
		/// Replaced on every instrument cell tap and read later by OnRefreshFavoriteStatusEvent, so
		/// the popup's result lands on the row tapped most recently.
		/// </summary>
		private ViewModels.Details.InstrumentItemModel mvCurrentInstrumentItemModel;

		private XFEntry mvSearchEntry;

		private SearchCustomerLayout mvCustomerIconLayout;
		private Label mvMoreInstrument, mvMoreCustomer;

		public SearchPage(ArgumentInfo argumentInfo) : base(argumentInfo)
		{
			// The base page header is hidden because this page draws its own header row with a
			// back button and the search entry.
			HeaderVisible = false;
		}

		public SearchPage()
		{
			HeaderVisible = false;
		}

		public override void CreateComponents()
		{
			mvViewModel = new SearchViewModel();
			mvViewModel.CurrentPage = this;
			this.BindingContext = mvViewModel;

			// Page busy state follows the view model's IsBusy rather than being set here.
			this.SetBinding(IsBusyProperty, new Binding("IsBusy"));

			double anHeaderHeight = 40;

			double anButtonSize = ThemeUtils.MenuIconSizeN;
			ImageButton anBackButton = new ImageButton
			{
				ImageFile = "back",
				DrawableSelector = "header_back_drawable_selector",
				WidthRequest = anButtonSize,
				HeightRequest = anButtonSize,
				VerticalOptions = LayoutOptions.Center
			};
			anBackButton.OnTapEvent += async (sender, e) =>
			{
				await OnPageFinish();

			};

			// The width leaves room for the back button plus 25 more units on the same row; with
			// PageContentWidth 360 and a button size of 30 the entry requests 305.
			mvSearchEntry = new XFEntry
			{
				HeightRequest =ThemeUtils.EntryHeightN(),
				WidthRequest = PageContentWidth - 25 - anButtonSize,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				ImageFile = "trade_seach_bg",
				LeftDrawableFile = "search_enter_icon",
				Keyboard = Keyboard.Default,
				TextColor = ThemeUtils.GetColorByRscId("stock_code_font_color"),
				HorizontalTextAlignment = TextAlignment.Start,
				TextAlign = TextAlignment.Start,
				FontSize = ThemeUtils.FontSizeSSMedium(),
				Padding = new Thickness(2, 0, 0, 0),
				PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
				Placeholder = ThemeUtils.GetLabel("LabelSearchStocksAndPlayers")
			};
			// Completed fires when the user confirms input, so the search runs only then and not
			// on each keystroke.
			mvSearchEntry.Completed += OnSearchCompleted;

			mvHeaderLayout = new StackLayout()
			{
				HeightRequest = anHeaderHeight - 10,
				BackgroundColor = ThemeUtils.HeaderViewColor(),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(5, 5),
				Spacing = 5,
			};
			mvHeaderLayout.Children.Add(anBackButton);
			mvHeaderLayout.Children.Add(mvSearchEntry);

			Label anStockTitleLabel = new Label
			{
				HeightRequest = mvTitleHeight,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = ThemeUtils.FontSizeSmall(),
				TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				Text = ThemeUtils.GetLabel("TitleStock")
			};

			XFListView anInstrumentListView = new XFListView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				BackgroundColor = ThemeUtils.ContentViewColor(),
				SeparatorColor = ThemeUtils.SeparatorColor(),
				IsPullToRefreshEnabled = false,
				ItemTemplate = new DataTemplate(() =>
				{
					// A new cell is made per template use and each one is subscribed; a cell
					// reports both quote taps and favorite taps through this one event, told apart
					// later by ArgumentType.
					InstrumentViewCell anViewCell = new InstrumentViewCell();
					anViewCell.InstrumentCellTapEvent += OnInstrumentCellTapEvent;
					return anViewCell;
				}),
			};
			// Row height and list height both come from the view model, which lets the list sit
			// inside the outer ScrollView at its full size. Binding names are used exactly as the
			// view model spells them.
			anInstrumentListView.SetBinding(ListView.RowHeightProperty, new Binding("InstruemtnRowHeight"));
			anInstrumentListView.SetBinding(HeightRequestProperty, new Binding("InstrumentListViewHeightRequest"));
			// The list shares MoreInstrumentIsVisible with the "more" label, so the two appear and
			// disappear together.
			anInstrumentListView.SetBinding(IsVisibleProperty, new Binding("MoreInstrumentIsVisible"));
			anInstrumentListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("InstrumentItems"));

			mvMoreInstrument = new Label
			{
				HeightRequest = mvLabelLineHeight,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSmall(),
				TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
				Text = ThemeUtils.GetLabel("LabelMoreRelatedStocks"),
			};
			mvMoreInstrument.SetBinding(IsVisibleProperty, new Binding("MoreInstrumentIsVisible"));

			// Both "more" labels and the customer icon layout share OnTappedEvent, which tells
			// them apart by sender.
			TapGestureRecognizer anMoreInstrumentTapGes = new TapGestureRecognizer();
			anMoreInstrumentTapGes.Tapped += OnTappedEvent;
			mvMoreInstrument.GestureRecognizers.Add(anMoreInstrumentTapGes);

			Label anNoInstrumentLabel = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Center,
				HeightRequest = mvLabelLineHeight,
				FontSize = ThemeUtils.FontSizeSmall(),
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
				Text = ThemeUtils.GetLabel("LabelNoStock"),
			};
			anNoInstrumentLabel.SetBinding(IsVisibleProperty, new Binding("NoInstrumentIsVisible"));

			StackLayout anInstrumentLayout = new StackLayout
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10, 0),
				Spacing = 0
			};
			anInstrumentLayout.Children.Add(anStockTitleLabel);
			anInstrumentLayout.Children.Add(new BoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 1,
				BackgroundColor = ThemeUtils.SeparatorColor()
			});
			anInstrumentLayout.Children.Add(anInstrumentListView);
			anInstrumentLayout.Children.Add(mvMoreInstrument);
			anInstrumentLayout.Children.Add(anNoInstrumentLabel);
			// The whole stock block, title and separator included, is toggled by one view model
			// flag.
			anInstrumentLayout.SetBinding(IsVisibleProperty, new Binding("InstrumentLayoutIsVisible"));

			Label anCustomerTitleLabel = new Label
			{
				HeightRequest = mvTitleHeight,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = ThemeUtils.FontSizeSmall(),
				TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				Text = ThemeUtils.GetLabel("TitleCustomer"),
			};

			mvMoreCustomer = new Label
			{
				HeightRequest = mvLabelLineHeight,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSmall(),
				TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
				Text = ThemeUtils.GetLabel("LabelMoreRelatedCustomers"),
			};
			mvMoreCustomer.SetBinding(IsVisibleProperty, new Binding("MoreCustomerIsVisible"));
			TapGestureRecognizer anCusotmerMoreTapGes = new TapGestureRecognizer();
			anCusotmerMoreTapGes.Tapped += OnTappedEvent;
			mvMoreCustomer.GestureRecognizers.Add(anCusotmerMoreTapGes);

			// The layout receives CustomerCount as it is when the page is built.
			mvCustomerIconLayout = new SearchCustomerLayout(mvViewModel.CustomerCount);
			mvCustomerIconLayout.Margin = new Thickness(0, 10);
			// Bound through the string overload to the same flag as the customers "more" label.
			mvCustomerIconLayout.SetBinding(IsVisibleProperty, "MoreCustomerIsVisible");
			mvCustomerIconLayout.SetBinding(SearchCustomerLayout.DataSourceProperty, new Binding("CustomerItems"));
			// Taps on a customer icon arrive as AbsEventArgs<ArgumentInfo>, which OnTappedEvent
			// unwraps.
			mvCustomerIconLayout.CustomerLayoutTapEvent += OnTappedEvent;

			Label anNoCustomerLabel = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HeightRequest = mvLabelLineHeight,
				FontSize = ThemeUtils.FontSizeSmall(),
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
				Text = ThemeUtils.GetLabel("LabelNoCustomer"),
			};
			anNoCustomerLabel.SetBinding(IsVisibleProperty, new Binding("NoCustomerIsVisible"));

			StackLayout anCustomerLayout = new StackLayout
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10, 0),
				Spacing = 0
			};
			anCustomerLayout.Children.Add(anCustomerTitleLabel);
			anCustomerLayout.Children.Add(new BoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 1,
				BackgroundColor = ThemeUtils.SeparatorColor()
			});
			anCustomerLayout.Children.Add(mvCustomerIconLayout);
			anCustomerLayout.Children.Add(new BoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 1,
				BackgroundColor = ThemeUtils.SeparatorColor()
			});
			anCustomerLayout.Children.Add(mvMoreCustomer);
			anCustomerLayout.Children.Add(anNoCustomerLabel);
			anCustomerLayout.SetBinding(IsVisibleProperty, new Binding("CustomerLayoutIsVisible"));

			ScrollView anScroll = new ScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			StackLayout anContentLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
				Padding = new Thickness(0, 2),
				Spacing = 10
			};
			anContentLayout.Children.Add(anInstrumentLayout);
			anContentLayout.Children.Add(anCustomerLayout);
			anScroll.Content = anContentLayout;

			// The pull-to-refresh layout wraps only the scrolling results; its spinner state
			// follows the view model's PullIsRefreshing.
			PullToRefreshLayout anPullToRefreshLayout = new PullToRefreshLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsPullToRefreshEnabled = true,
				RefreshColor = ThemeUtils.GetColorByRscId("pull_to_refresh_color"),
				Content = anScroll
			};
			anPullToRefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, new Binding("PullIsRefreshing"));
			anPullToRefreshLayout.RefreshCommand = new Command(async () => { await TaskPullToRefresh(); });

			// The header row stays fixed above the pull-to-refresh area, so only the results
			// scroll.
			StackLayout anTopLayout = new StackLayout() { Spacing = 0f };
			anTopLayout.BackgroundColor = ThemeUtils.ContentViewColor();
			anTopLayout.Padding = (Thickness)0;
			anTopLayout.Children.Add(mvHeaderLayout);
			anTopLayout.Children.Add(anPullToRefreshLayout);
			Content = anTopLayout;
		}

		/// <summary>
		/// The three checks are independent and match by reference. The "more" links pass the
		/// entry's current text, which can differ from the last searched keyword if the user edited
		/// without confirming. The customer branch expects e to be AbsEventArgs&lt;ArgumentInfo&gt;
		/// and opens its page modally, not with PushMode.
		/// </summary>
		private async void OnTappedEvent(object sender,EventArgs e)
		{
			if (sender == mvMoreInstrument)
			{
				string anKeyWord = mvSearchEntry.Text;
				await OnPageStart("800006", new ArgumentInfo(anKeyWord), PushMode);
			}
			if (sender == mvMoreCustomer)
			{
				string anKeyWord = mvSearchEntry.Text;
				await OnPageStart("800007", new ArgumentInfo(anKeyWord), PushMode);
			}
			if (sender == mvCustomerIconLayout)
			{
				ArgumentInfo anArgumentInfo = (e as AbsEventArgs<ArgumentInfo>).Value;
				await OnPageStart("500002",anArgumentInfo, PagePushMode.PushModalAsync);
			}
		}

		/// <summary>
		/// ArgumentType from the cell picks the action. The quote case opens page 300003 with
		/// market and instrument codes, and the favorite case needs a logged-in user, otherwise the
		/// login page is opened instead.
		/// </summary>
		private async void OnInstrumentCellTapEvent(object sender, EventArgs e)
		{
			if (sender is InstrumentViewCell)
			{
				InstrumentViewCell anViewCell = sender as InstrumentViewCell;
				ArgumentInfo anArgumentInfo = (e as AbsEventArgs<ArgumentInfo>).Value;
				string anArgumentType = anArgumentInfo.ArgumentType;
				mvCurrentInstrumentItemModel = anViewCell.BindingContext as ViewModels.Details.InstrumentItemModel;

				if ("MarketQuoteArgument".Equals(anArgumentType))
				{
					await OnPageStart("300003",
						new Models.ArgumentInfo(mvCurrentInstrumentItemModel.MarketCode, mvCurrentInstrumentItemModel.InstrumentCode), PushMode);
				}

				if ("ChangeFavoriteArgument".Equals(anArgumentType))
				{
					if (!LoginManager.GetInstance().IsLogin())
					{
						await OnLoginPageStart();
					}
					else
					{
						// The popup gets an "instrumentCode:marketCode" key and is sized from the
						// app area; with a 400 by 700 area it requests 280 by 280.
						Pages.Market.SelectWatchlistPopup aPopup = new Pages.Market.SelectWatchlistPopup(
							mvCurrentInstrumentItemModel.InstrumentCode + ":" + mvCurrentInstrumentItemModel.MarketCode,
							App.AppAreaWidth * 0.7, App.AppAreaHeight * 0.4);
						// Subscribed before the push so the popup's result can reach the stored
						// row model.
						aPopup.RefreshFavoriteStatusEvent += OnRefreshFavoriteStatusEvent;
						await Navigation.PushPopupAsync(aPopup);
					}
				}
			}
		}

		/// <summary>
		/// Copies the popup's boolean result onto the stored row model; a null argument or null
		/// value leaves the flag unchanged.
		/// </summary>
		private void OnRefreshFavoriteStatusEvent(object sender, EventArgs e)
		{
			if (sender is Pages.Market.SelectWatchlistPopup)
			{
				ArgumentInfo anArgumentInfo = (e as AbsEventArgs<ArgumentInfo>).Value;
				if (anArgumentInfo != null && anArgumentInfo.ArgumentValue != null)
				{
					// The cast assumes the popup sends a bool as ArgumentValue.
					mvCurrentInstrumentItemModel.IsFavorite = (bool)anArgumentInfo.ArgumentValue;
				}
			}
		}

		/// <summary>
		/// Confirming the entry and pulling to refresh share one search path.
		/// </summary>
		private void OnSearchCompleted(object sender, EventArgs e)
		{
			LoadSearchData();
		}

		/// <summary>
		/// Contains no await, so the search is started synchronously and the returned task is
		/// already complete.
		/// </summary>
		private async System.Threading.Tasks.Task TaskPullToRefresh()
		{
			LoadSearchData();
		}

		private void LoadSearchData()
		{
			// Assigned before Execute because the command is given null, so the entry text can
			// reach it only through this property.
			mvViewModel.SearchKeyWord = mvSearchEntry.Text;
			mvViewModel.SearchCommand.Execute(null);
		}

		protected override void RefreshByMessenger(Object pObj, BaseMessageModel pMessageModel)
		{
			// The base handling runs first; only the account category message needs extra work
			// here, and other message types do nothing further.
			base.RefreshByMessenger(pObj, pMessageModel);

			switch (pMessageModel.MessageType)
			{
				case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
					//改变账户类型时，导航栏颜色需要同步变化
					mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
					break;
			}
		}
	}
}
