/*
 * Builds a community feed screen with a header row (back image, title, info and post buttons), a
 * three-item tab strip, and three list panels. Each panel is bound to its own group of view-model
 * properties for items, refresh state, paging, footer text and empty or error prompts. Changing
 * the tab stores the index in the view model and calls LoadPageData, which shows one panel and
 * runs its load command; a true boolean notification and several refresh messages reuse that same
 * path. Taps inside list cells are routed by cell type and by the argument type the cell reports.
 * A routed tap either opens another page with data taken from the tapped item or runs the like
 * command. The tapped item is kept in CurCommunityItemModel so a later UPDATE_POST_INFOS message
 * can patch its counts in place.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Theme;
using DraveRix.Interface;
using DraveRix.Enums;
using DraveRix.ViewModels;
using DraveRix.Pages.Login;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.ViewModels.Friends;
using DraveRix.ViewModels.Details;
using DraveRix.Utils;
using DraveRix.Controls.RadioButton;

namespace DraveRix.Pages.Friends
{
	/// <summary>
	/// The page keeps no list data itself; the view model created in CreateComponents holds the
	/// items, the selected tab and the tapped item, and this class turns taps and messages into
	/// view-model calls.
	/// </summary>
	public class CommunityPage : AbsPage
	{
		public CommunityPage (ArgumentInfo argumentInfo) : base (argumentInfo)
		{
		}

		public CommunityPage () : base ()
		{
		}

		/// <summary>
		/// Kept as a field so a CHANGE_ACCOUNT_CATEGORY message can recolor the header after it is
		/// built.
		/// </summary>
		Grid mvHeaderGrid;
		/// <summary>
		/// Set in CreateComponents and used by every handler below, so those handlers assume
		/// CreateComponents has already run.
		/// </summary>
		CommunityViewModel mvViewModel;
		/// <summary>
		/// The back image and the two buttons are compared by reference in OnTappedEvent to tell
		/// which one was tapped.
		/// </summary>
		XFImage mvBackView;
		ImageButton mvInfoBtn;
		/// <summary>
		/// Kept so its text can be reset from the label resource when the language changes.
		/// </summary>
		Label mvHeaderTitleView;
		ImageButton mvPostBtn;
		/// <summary>
		/// OnCheckedChanged compares its sender against this field and ignores events from any
		/// other group.
		/// </summary>
		CustomRadioGroup mvTabGroup;

		public override void CreateComponents ()
		{			
			// The view model becomes the BindingContext, so every string path bound below is
			// resolved against its properties.
			mvViewModel = new CommunityViewModel ();
			mvViewModel.CurrentPage = this;
			BindingContext = mvViewModel;
			this.SetBinding (IsBusyProperty, "IsBusy");
			AddLoginListener ();

			int backIconSize = ThemeUtils.MenuIconSizeN;
			mvBackView = new XFImage {
				Source = ThemeUtils.GetImageSource ("back"),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = backIconSize,
				HeightRequest = backIconSize,
				Aspect = Aspect.AspectFit
			};

			mvHeaderTitleView = new Label {
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Text = ThemeUtils.GetLabel ("TitleCommunity"),
				TextColor = ThemeUtils.GetColorByRscId ("header_title_font_color"),
				FontSize = ThemeUtils.FontSizeMedium ()
			};

			mvInfoBtn = new ImageButton {
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				ImageFile = "comment_information",
				DrawableSelector = "commentinformation_drawable_selector",
			};

			mvPostBtn = new ImageButton {
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				ImageFile = "comment_posting",
				DrawableSelector = "commentposting_drawable_selector",
			};

			StackLayout rightView = new StackLayout () {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Spacing = 5,
				Padding = 0,
				Margin = 0,
				Children = {
					mvInfoBtn,
					mvPostBtn
				}
			};	

			// The back image, the info button and the post button all share OnTappedEvent, which
			// branches on the sender.
			var leftTap = new TapGestureRecognizer ();
			leftTap.Tapped += OnTappedEvent;
			mvBackView.GestureRecognizers.Add (leftTap);

			mvInfoBtn.OnTapEvent += OnTappedEvent;
			mvPostBtn.OnTapEvent += OnTappedEvent;

			// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
			// vertical padding is 3.5 on iOS and 2 on the others.
			mvHeaderGrid = new Grid {
				BackgroundColor = ThemeUtils.HeaderViewColor (),
				HeightRequest = ThemeUtils.PageHeaderHeight,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness (3, Device.OnPlatform<double> (3.5, 2, 2), 8, Device.OnPlatform<double> (3.5, 2, 2)),
				RowSpacing = 0,
				ColumnSpacing = 0,
				ColumnDefinitions =
				{
					new ColumnDefinition
					{
						// Star widths of 0.22, 0.56 and 0.22 add up to 1, so the title column gets
						// 56% of the width left after padding, and equal side columns keep it
						// centered.
						Width = new GridLength(0.22, GridUnitType.Star)
					},
					new ColumnDefinition
					{
						Width = new GridLength(0.56, GridUnitType.Star)
					},                   
					new ColumnDefinition
					{
						Width = new GridLength(0.22, GridUnitType.Star)
					}                   
				}                    
			};
			mvHeaderGrid.Children.Add (mvBackView, 0, 0);
			mvHeaderGrid.Children.Add (mvHeaderTitleView, 1, 0);
			mvHeaderGrid.Children.Add (rightView, 2, 0);

			double tabHeight = 34;
			// The 20 taken off equals the tab group's 10 left and 10 right padding; for example, a
			// content width of 360 gives (360 - 20) / 3 ≈ 113.3 per tab.
			double tabWidth = (this.PageContentWidth - 20) / 3;
			mvTabGroup = new CustomRadioGroup {
				Padding = new Thickness (10, 0),
				Spacing = 0,
				Orientation = StackOrientation.Horizontal,
				HeightRequest = tabHeight,
				TextColor = ThemeUtils.GetColorByRscId ("radio_home_tabcontroller_font_color"),
				TextColorSelector = ThemeUtils.GetColorByRscId ("radio_home_tabcontroller_select_font_color"),
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ItemsSource = new string[]{
					"TableLatest",
					"TableFollowing",
					"TableTradingInsight",
				},
			}; 
			// Runs over the items present once ItemsSource is assigned, giving each one the same
			// size, font and tab images.
			foreach (var item in mvTabGroup.Items) {
				item.WidthRequest = tabWidth;
				item.HeightRequest = tabHeight;
				item.FontSize = ThemeUtils.FontSizeSSMedium ();
				item.ImageFileNormal = "market_tabcontroller";
				item.ImageFileSelected = "market_tabcontroller_s";
				item.DrawableSelector = "market_tabcontroller_selector";
			}
			// The handler is attached before SelectedIndex is set, so if that assignment raises
			// CheckedChanged, the first load already goes through OnCheckedChanged.
			mvTabGroup.CheckedChanged += OnCheckedChanged; 
			mvTabGroup.SelectedIndex = mvViewModel.CurTabSelectedIndex;

			Label latestFotterLabel = new Label {
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = ThemeUtils.GetColorByRscId ("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeMicro (),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			// The footer under each list shows a text bound to the view model, separate from the
			// empty-prompt notice.
			latestFotterLabel.SetBinding (Label.TextProperty, "LatestFooterText");

			var emptyLatestPrompt = new EmptyPromptLayout ();
			// Each new cell subscribes to OnTappedViewCellEvent, which reads the cell's
			// BindingContext only when a tap happens.
			emptyLatestPrompt.DataListView.ItemTemplate = new DataTemplate (() => {
				CommunityLatestViewCell cell = new CommunityLatestViewCell (App.AppAreaWidth);
				cell.ViewCellTapEvent += OnTappedViewCellEvent;
				return cell;
			});
			emptyLatestPrompt.DataListView.SetBinding (ListView.ItemsSourceProperty, "LatestOptionItems");
			emptyLatestPrompt.DataListView.SetBinding (ListView.IsRefreshingProperty, "IsLatestRefreshing");
			emptyLatestPrompt.DataListView.SetBinding (ListView.RefreshCommandProperty, new Binding ("LoadLatestCommand"));
			// The load-more binding lets the list ask the view model for the next page;
			// OnTappedEmptyView instead resets paging to page 1.
			emptyLatestPrompt.DataListView.SetBinding (InfiniteListView.LoadMoreCommandProperty, new Binding ("LoadMoreLatest"));
			emptyLatestPrompt.DataListView.Footer = latestFotterLabel;

			// Visibility comes from LatestIsVisible, which LoadPageData sets, so only the selected
			// tab's panel shows.
			emptyLatestPrompt.SetBinding (EmptyPromptLayout.IsVisibleProperty, "LatestIsVisible");
			// These bindings are TwoWay, so values the layout writes back to the empty, error,
			// notice and button properties reach the view model.
			emptyLatestPrompt.SetBinding (EmptyPromptLayout.IsVisibleEmptyProperty, new Binding ("IsLatestEmpty", BindingMode.TwoWay));
			emptyLatestPrompt.SetBinding (EmptyPromptLayout.IsErrorViewProperty, new Binding ("IsLatestError", BindingMode.TwoWay));
			emptyLatestPrompt.SetBinding (EmptyPromptLayout.NoticeTextProperty, new Binding ("EmptyLatestNoticeText", BindingMode.TwoWay));
			emptyLatestPrompt.SetBinding (EmptyPromptLayout.ButtonTextProperty, new Binding ("EmptyLatestButtonText", BindingMode.TwoWay));
			// All three empty prompts share one handler, which reloads whichever tab is current,
			// not the panel that was tapped.
			emptyLatestPrompt.ButtonTapEvent += OnTappedEmptyView;   

			Label followingFotterLabel = new Label {
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = ThemeUtils.GetColorByRscId ("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeMicro (),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			followingFotterLabel.SetBinding (Label.TextProperty, "FollowingFooterText");

			// Unlike the other two panels, this one is built with RecycleElement caching; cells
			// are reused for different rows, which is why the tap handler reads the item from
			// BindingContext at tap time.
			var emptyFollowingPrompt = new EmptyPromptLayout (ListViewCachingStrategy.RecycleElement);
			emptyFollowingPrompt.DataListView.ItemTemplate = new DataTemplate (() => {
				// The Following panel reuses the Latest cell type, so its taps go through the same
				// branch of OnTappedViewCellEvent.
				CommunityLatestViewCell cell = new CommunityLatestViewCell (App.AppAreaWidth);
				cell.ViewCellTapEvent += OnTappedViewCellEvent;
				return cell;
			});
			emptyFollowingPrompt.DataListView.SetBinding (ListView.ItemsSourceProperty, "FollowingOptionItems");
			emptyFollowingPrompt.DataListView.SetBinding (ListView.IsRefreshingProperty, "IsFollowingRefreshing");
			emptyFollowingPrompt.DataListView.SetBinding (ListView.RefreshCommandProperty, new Binding ("LoadFollowingCommand"));
			emptyFollowingPrompt.DataListView.SetBinding (InfiniteListView.LoadMoreCommandProperty, new Binding ("LoadMoreFollowing"));
			emptyFollowingPrompt.DataListView.Footer = followingFotterLabel;

			emptyFollowingPrompt.SetBinding (EmptyPromptLayout.IsVisibleProperty, "FollowingIsVisible");
			emptyFollowingPrompt.SetBinding (EmptyPromptLayout.IsVisibleEmptyProperty, new Binding ("IsFollowingEmpty", BindingMode.TwoWay));
			emptyFollowingPrompt.SetBinding (EmptyPromptLayout.IsErrorViewProperty, new Binding ("IsFollowingError", BindingMode.TwoWay));
			emptyFollowingPrompt.SetBinding (EmptyPromptLayout.NoticeTextProperty, new Binding ("EmptyFollowingNoticeText", BindingMode.TwoWay));
			emptyFollowingPrompt.SetBinding (EmptyPromptLayout.ButtonTextProperty, new Binding ("EmptyFollowingButtonText", BindingMode.TwoWay));
			emptyFollowingPrompt.ButtonTapEvent += OnTappedEmptyView;

			Label tradingInsightFotterLabel = new Label {
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = ThemeUtils.GetColorByRscId ("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeMicro (),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			tradingInsightFotterLabel.SetBinding (Label.TextProperty, "TradingInsightFooterText");

			var emptyTradingPrompt = new EmptyPromptLayout ();
			emptyTradingPrompt.DataListView.ItemTemplate = new DataTemplate (() => {
				// Trading cells go to the second branch of OnTappedViewCellEvent, the only one
				// that handles InputOrderArgument.
				CommunityTradingViewCell cell = new CommunityTradingViewCell (App.AppAreaWidth);
				cell.ViewCellTapEvent += OnTappedViewCellEvent;
				return cell;
			});
			emptyTradingPrompt.DataListView.SetBinding (ListView.ItemsSourceProperty, "TradingInsightOptionItems");
			emptyTradingPrompt.DataListView.SetBinding (ListView.IsRefreshingProperty, "IsTradingInsightRefreshing");
			emptyTradingPrompt.DataListView.SetBinding (ListView.RefreshCommandProperty, new Binding ("LoadTradingInsightCommand"));
			emptyTradingPrompt.DataListView.SetBinding (InfiniteListView.LoadMoreCommandProperty, new Binding ("LoadMoreTradingInsight"));
			emptyTradingPrompt.DataListView.Footer = tradingInsightFotterLabel;

			emptyTradingPrompt.SetBinding (EmptyPromptLayout.IsVisibleProperty, "TradingInsightIsVisible");
			emptyTradingPrompt.SetBinding (EmptyPromptLayout.IsVisibleEmptyProperty, new Binding ("IsTradingInsightEmpty", BindingMode.TwoWay));
			emptyTradingPrompt.SetBinding (EmptyPromptLayout.IsErrorViewProperty, new Binding ("IsTradingInsightError", BindingMode.TwoWay));
			emptyTradingPrompt.SetBinding (EmptyPromptLayout.NoticeTextProperty, new Binding ("EmptyTradingInsightNoticeText", BindingMode.TwoWay));
			emptyTradingPrompt.SetBinding (EmptyPromptLayout.ButtonTextProperty, new Binding ("EmptyTradingInsightButtonText", BindingMode.TwoWay));
			emptyTradingPrompt.ButtonTapEvent += OnTappedEmptyView;

			// All three panels are added to the same vertical stack; only their bound visibility
			// decides which one is on screen.
			Content = new StackLayout {				
				BackgroundColor = ThemeUtils.ContentViewColor (),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				Padding = 0,
				Children = {
					mvHeaderGrid,
					mvTabGroup,
					emptyLatestPrompt,
					emptyFollowingPrompt,
					emptyTradingPrompt
				}
			};
		}

		/// <summary>
		/// Records the tapped item in the view model first, then picks an action from ArgumentType;
		/// a sender of another type, or a BindingContext that is not a CommunityItemModel, leaves
		/// everything unchanged.
		/// </summary>
		async void OnTappedViewCellEvent (object sender, EventArgs e)
		{
			if (sender is CommunityLatestViewCell) {
				CommunityLatestViewCell latestViewCell = (sender as CommunityLatestViewCell);
				if (latestViewCell.BindingContext is CommunityItemModel) {
					mvViewModel.CurCommunityItemModel = (latestViewCell.BindingContext as CommunityItemModel);
					// The event args are cast with 'as' to AbsEventArgs<ArgumentInfo>; the
					// ArgumentType string inside chooses one of the branches below, and an
					// unmatched type does nothing.
					ArgumentInfo argumentInfo = (e as AbsEventArgs<ArgumentInfo>).Value;
					string argumentType = argumentInfo.ArgumentType;
					if ("UserPortfoliosArgument".Equals (argumentType)) {
						ArgumentInfo pInfo = new ArgumentInfo ();
						pInfo.ArgumentValue = mvViewModel.CurCommunityItemModel.CustomerId; 
						// Opens page "500002" with only the poster's CustomerId as its argument.
						await OnPageStart ("500002", pInfo, PushMode);
					} else if ("CommentsArgument".Equals (argumentType) && mvViewModel.CurCommunityItemModel.CommentEnable) {
						// Copies the display fields into a new PostDetailItemModel, formatting the
						// long creation time as "yyyy-MM-dd HH:mm", so the detail page starts from
						// the same values the cell showed.
						PostDetailItemModel pDetailitem = new PostDetailItemModel ();
						pDetailitem.InfoType = PostDetailItemModel.PostDetailType.PostsType;
						pDetailitem.CommentId = mvViewModel.CurCommunityItemModel.CommentId;							
						pDetailitem.IconAvatar = mvViewModel.CurCommunityItemModel.IconAvatar;
						pDetailitem.NickName = mvViewModel.CurCommunityItemModel.NickName;
						pDetailitem.CommentTime = Utility.LongTimeFormat (mvViewModel.CurCommunityItemModel.CreateTimeLong, "yyyy-MM-dd HH:mm");
						pDetailitem.CommentCount = mvViewModel.CurCommunityItemModel.CommentsCount;
						pDetailitem.LikeCount = mvViewModel.CurCommunityItemModel.DlikeCounts;
						pDetailitem.Like = mvViewModel.CurCommunityItemModel.Like;
						pDetailitem.FeedsType = mvViewModel.CurCommunityItemModel.FeedsType;
						pDetailitem.PostsOrCommentText = mvViewModel.CurCommunityItemModel.CommentSummaryOrMsg;
						pDetailitem.PostPicAttaches = mvViewModel.CurCommunityItemModel.PicAttaches;
						pDetailitem.Favorite = mvViewModel.CurCommunityItemModel.Favorite;

						ArgumentInfo pInfoItem = new ArgumentInfo ();
						pInfoItem.ArgumentValue = pDetailitem; 
						await OnPageStart ("400006", pInfoItem, PushMode);
					} else if ("LikeArgument".Equals (argumentType)) {
						// CurCommunityItemModel was set just above, so the command runs with the
						// tapped item already recorded in the view model.
						mvViewModel.DLikeCommand.Execute (null);
					} else if ("ImageToZoomArgument".Equals (argumentType)) {						
						// This branch uses PagePushMode.PushAsync directly instead of the page's
						// PushMode.
						await OnPageStart ("400008", new ArgumentInfo (mvViewModel.CurCommunityItemModel.PicAttaches), PagePushMode.PushAsync);
					}
				}
			} else if (sender is CommunityTradingViewCell) {
				CommunityTradingViewCell latestViewCell = (sender as CommunityTradingViewCell);
				if (latestViewCell.BindingContext is CommunityItemModel) {
					// Same routing as the Latest branch, with one more case for InputOrderArgument
					// at the end.
					mvViewModel.CurCommunityItemModel = (latestViewCell.BindingContext as CommunityItemModel);
					ArgumentInfo argumentInfo = (e as AbsEventArgs<ArgumentInfo>).Value;
					string argumentType = argumentInfo.ArgumentType;
					if ("UserPortfoliosArgument".Equals (argumentType)) {
						ArgumentInfo pInfo = new ArgumentInfo ();
						pInfo.ArgumentValue = mvViewModel.CurCommunityItemModel.CustomerId; 
						await OnPageStart ("500002", pInfo, PushMode);
					} else if ("CommentsArgument".Equals (argumentType) && mvViewModel.CurCommunityItemModel.CommentEnable) {
						PostDetailItemModel pDetailitem = new PostDetailItemModel ();
						pDetailitem.InfoType = PostDetailItemModel.PostDetailType.PostsType;
						pDetailitem.CommentId = mvViewModel.CurCommunityItemModel.CommentId;							
						pDetailitem.IconAvatar = mvViewModel.CurCommunityItemModel.IconAvatar;
						pDetailitem.NickName = mvViewModel.CurCommunityItemModel.NickName;
						pDetailitem.CommentTime = Utility.LongTimeFormat (mvViewModel.CurCommunityItemModel.CreateTimeLong, "yyyy-MM-dd HH:mm");
						pDetailitem.CommentCount = mvViewModel.CurCommunityItemModel.CommentsCount;
						pDetailitem.LikeCount = mvViewModel.CurCommunityItemModel.DlikeCounts;
						pDetailitem.Like = mvViewModel.CurCommunityItemModel.Like;
						pDetailitem.FeedsType = mvViewModel.CurCommunityItemModel.FeedsType;
						pDetailitem.PostsOrCommentText = mvViewModel.CurCommunityItemModel.CommentSummaryOrMsg;
						pDetailitem.PostPicAttaches = mvViewModel.CurCommunityItemModel.PicAttaches;
						pDetailitem.Favorite = mvViewModel.CurCommunityItemModel.Favorite;

						ArgumentInfo pInfoItem = new ArgumentInfo ();
						pInfoItem.ArgumentValue = pDetailitem; 
						await OnPageStart ("400006", pInfoItem, PushMode);
					} else if ("LikeArgument".Equals (argumentType)) {
						mvViewModel.DLikeCommand.Execute (null);
					} else if ("ImageToZoomArgument".Equals (argumentType)) {						
						await OnPageStart ("400008", new ArgumentInfo (mvViewModel.CurCommunityItemModel.PicAttaches), PagePushMode.PushAsync);
					} else if ("InputOrderArgument".Equals (argumentType)) {
						ArgumentInfo pInfo = new ArgumentInfo ();
						// The instrument id travels in ArgumentType and RawBS in ArgumentValue3 of
						// the ArgumentInfo given to page "600001".
						pInfo.ArgumentType = mvViewModel.CurCommunityItemModel.RawInstrumentID;
						pInfo.ArgumentValue3 = mvViewModel.CurCommunityItemModel.RawBS;
						await OnPageStart ("600001", pInfo, PushMode);
					}
				}
			}
		}

		void OnTappedEmptyView (object sender, EventArgs e)
		{
			// Before reloading, the current tab's page index is set back to 1; a tab index outside
			// 0 to 2 does nothing.
			switch (mvViewModel.CurTabSelectedIndex) {
			case 0:
				mvViewModel.LatestCurrentPageIndex = 1; 
				mvViewModel.LoadLatestCommand.Execute (null);
				break;
			case 1:
				mvViewModel.FollowingCurrentPageIndex = 1;
				mvViewModel.LoadFollowingCommand.Execute (null);
				break;
			case 2:
				mvViewModel.TradingInsightCurrentPageIndex = 1;
				mvViewModel.LoadTradingInsightCommand.Execute (null);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// For tabs 0 to 2, shows exactly one panel, hides the other two and runs that panel's load
		/// command; any other index leaves visibility as it was and loads nothing.
		/// </summary>
		void LoadPageData ()
		{
			switch (mvViewModel.CurTabSelectedIndex) {
			case 0:
				mvViewModel.LatestIsVisible = true;
				mvViewModel.FollowingIsVisible = false;
				mvViewModel.TradingInsightIsVisible = false;
				mvViewModel.LoadLatestCommand.Execute (null);
				break;
			case 1:
				mvViewModel.LatestIsVisible = false;
				mvViewModel.FollowingIsVisible = true;
				mvViewModel.TradingInsightIsVisible = false;
				mvViewModel.LoadFollowingCommand.Execute (null);
				break;
			case 2:
				mvViewModel.LatestIsVisible = false;
				mvViewModel.FollowingIsVisible = false;
				mvViewModel.TradingInsightIsVisible = true;
				mvViewModel.LoadTradingInsightCommand.Execute (null);
				break;
			default:
				break;
			}

		}

		/// <summary>
		/// The index is stored before LoadPageData runs, because LoadPageData reads
		/// CurTabSelectedIndex to choose the panel.
		/// </summary>
		void OnCheckedChanged (object sender, AbsEventArgs<int> e)
		{
			if (sender == mvTabGroup) {
				mvViewModel.CurTabSelectedIndex = e.Value;					
				LoadPageData ();
			}
		}

		/// <summary>
		/// Back finishes this page; info and post open pages "400004" and "400005" with empty
		/// arguments.
		/// </summary>
		private async void OnTappedEvent (object sender, EventArgs e)
		{
			if (sender == mvBackView) {
				await OnPageFinish ();
			} else if (sender == mvInfoBtn) {
				await OnPageStart ("400004", new ArgumentInfo (), PushMode);
			} else if (sender == mvPostBtn) {
				await OnPageStart ("400005", new ArgumentInfo (), PushMode);
			}
		}

		/// <summary>
		/// The base handler runs first, and the current tab reloads only when the message object is
		/// true.
		/// </summary>
		public override void OnNotifiabled (INotifyMessage<bool> pMessage)
		{
			base.OnNotifiabled (pMessage);
			if (pMessage.GetMessageObject ()) {
				LoadPageData ();
			}
		}

		protected override void RefreshByMessenger (object pObj, BaseMessageModel pMessageModel)
		{
			RefreshMessageType messageType = pMessageModel.MessageType;
			switch (messageType) {
			// A language change resets the title and tab texts, then reloads so the list content
			// follows the new language.
			case RefreshMessageType.CHANGE_LANGUAGE:
				mvHeaderTitleView.Text = ThemeUtils.GetLabel ("TitleCommunity");
				mvTabGroup.LanguageChangeForText ();
				LoadPageData ();
				break;
			// A rise/fall color change and a friend-data refresh both just reload the current tab.
			case RefreshMessageType.CHANGE_RISE_FALL_COLOR:
			case RefreshMessageType.REFRESH_FRIEND_DATA:
				LoadPageData ();
				break;
			case RefreshMessageType.UPDATE_POST_INFOS:
				// Skipped when no item has been tapped yet; otherwise the message value is cast to
				// Dictionary<string, string>, and only the keys present overwrite fields of the
				// tapped item.
				if (mvViewModel.CurCommunityItemModel != null) {
					Dictionary<string, string> pObjInfo = (Dictionary<string, string>)pMessageModel.MessageValue;
					if (pObjInfo.ContainsKey ("CommentCount"))
						mvViewModel.CurCommunityItemModel.CommentsCount = pObjInfo ["CommentCount"];
					if (pObjInfo.ContainsKey ("DlikeCounts"))
						mvViewModel.CurCommunityItemModel.DlikeCounts = pObjInfo ["DlikeCounts"];
					// Like arrives as a string and is converted with Utility.IsBoolean; the two
					// counts are assigned as the strings they arrive as.
					if (pObjInfo.ContainsKey ("Like"))
						mvViewModel.CurCommunityItemModel.Like = Utility.IsBoolean (pObjInfo ["Like"]);
				}
				break;
			case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
				// Only the header color is reapplied; the lists are not reloaded for this message.
				mvHeaderGrid.BackgroundColor = ThemeUtils.HeaderViewColor ();
				break;
			default:
				break;
			}
		}
	}
}
