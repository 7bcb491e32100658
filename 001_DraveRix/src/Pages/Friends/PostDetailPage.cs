/*
 * Shows one post followed by its comments in a pull-to-refresh list, with a header back button and
 * a bottom bar holding a comment entry and two tappable reaction images. CreateComponents builds
 * the views and binds them to a PostDetailViewModel created from the post passed in the
 * ArgumentInfo; the view model's commands do the loading, paging, commenting and reactions. The
 * comment entry is not bound, so text moves by hand: it is copied into CommentEntryText before
 * posting, and cleared when the view model blanks that property. Each appearance reloads the data,
 * and disappearing sends the view model's MessageDic once if IsNeedUpdateMsgDic is set.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using DraveRix.Pages;
using DraveRix.Theme;
using DraveRix.ViewModels;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;

using Xamarin.Forms;
using DraveRix.ViewModels.Friends;
using DraveRix.ViewModels.Details;
using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Enums;
using Newtonsoft.Json;

namespace DraveRix.Pages.Friends
{
	public class PostDetailPage : AbsPage, IDataTemplateSelector
	{
		/// <summary>
		/// Character limit for the comment entry, enforced by truncation in OnTextChanged.
		/// </summary>
		private int EntryMaxLenght = 250;
		private PostDetailViewModel mvViewModel;
		/// <summary>
		/// Post handed in through the ArgumentInfo; stays null when no argument value was given,
		/// and the view model is then built with null.
		/// </summary>
		PostDetailItemModel mvPostFirstItemModel;
		private ImageButton mvBackBtn;

		InfiniteListView mvContentListView;
		XFEntry mvWriteCommentEntry;
		XFImage mvFavoriteImage;
		XFImage mvDLikeImage;

		HashSet<string> IconAvatarHashSet = new HashSet<string>();
		List<string> IconAvatarList = new List<string>();
		public PostDetailPage ()
		{
			
		}
		public PostDetailPage (ArgumentInfo argumentInfo) : base (argumentInfo)
		{
			AddLoginListener();
			// The page draws its own title bar in CreateComponents, so the base header is hidden.
			this.HeaderVisible = false;
		}

		public override void CreateComponents ()
		{
			if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
			{
				// Direct cast, so an ArgumentValue of any other type throws InvalidCastException
				// here.
				mvPostFirstItemModel = (PostDetailItemModel)mvArgumentInfo.ArgumentValue;
			}
			mvViewModel = new PostDetailViewModel (mvPostFirstItemModel);
			mvViewModel.CurrentPage = this;
			// Lets the page clear the unbound comment entry when the view model resets
			// CommentEntryText.
			mvViewModel.PropertyChanged += ViewModelPropertyChanged;
			this.BindingContext = mvViewModel;
			this.SetBinding(IsBusyProperty, new Binding("IsBusy"));

			int lvImageSize = ThemeUtils.MenuIconSizeN;
			double lvHeaderHeight = ThemeUtils.PageHeaderHeight;
			double lvRightMargin = lvImageSize;
			// Leaves room for 3-unit padding on each side, the back button and a right margin
			// equal to the button, so the label centres across the page; with width 360 and icon
			// 30 the bar is 360 - 6 - 30 - 30 = 294.
			double lvTitleBarWidth = this.PageContentWidth - 6 - lvImageSize - lvRightMargin;

			mvBackBtn = new ImageButton () {
				VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start,
				ImageFile = "back", DrawableSelector = "header_back_drawable_selector",
				WidthRequest = lvImageSize, HeightRequest = lvImageSize,
			};
			mvBackBtn.OnTapEvent += OnTapEvent;

			Label lvHeaderLabel = new Label () {
				Text = ThemeUtils.GetLabel ("LabelPosts"),
				HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, 
				HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center,
				TextColor = ThemeUtils.GetColorByRscId ("header_title_font_color"),FontSize = ThemeUtils.FontSizeMedium()
			};

			StackLayout lvTitleStayout = new StackLayout () {
				Orientation = StackOrientation.Horizontal, 
				HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, 
				HeightRequest = lvHeaderHeight, WidthRequest = lvTitleBarWidth, 
				Padding = new Thickness (0), Spacing = 0, Margin = new Thickness (0, 0, lvImageSize, 0), 
				Children = { lvHeaderLabel }
			};

			StackLayout lvTitle = new StackLayout () {
				HeightRequest = lvHeaderHeight,BackgroundColor = ThemeUtils.HeaderViewColor(),
				Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness (3, Device.OnPlatform (3.5, 2, 2)), Spacing = 2,
				Children = { mvBackBtn, lvTitleStayout }
			};

			Label lvFooterLabel = new Label () {
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.CenterAndExpand ,
				TextColor = ThemeUtils.GetColorByRscId ("sys_label_font_color"), 
				FontSize = ThemeUtils.FontSizeMicro(),
				HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center
			};
			lvFooterLabel.SetBinding(Label.TextProperty, new Binding("FooterText"));

			// TemplateSelector is this page, so each row's cell comes from SelectTemplate.
			mvContentListView = new InfiniteListView () {
				SeparatorColor = ThemeUtils.SeparatorColor(), 
				HasUnevenRows = true,
				IsPullToRefreshEnabled = true,
				HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, 
				TemplateSelector = this ,
				BackgroundColor = ThemeUtils.ContentViewColor()
			};

			mvContentListView.SetBinding (InfiniteListView.ScrollPositionProperty, new Binding ("ScrollPosition"));
			mvContentListView.SetBinding (ListView.ItemsSourceProperty, new Binding ("OptionItems"));
			mvContentListView.SetBinding (ListView.IsRefreshingProperty, new Binding ("IsRefreshing"));
			// Pull-to-refresh runs LoadPostCommand, the same command RefreshPageData runs, while
			// LoadMoreCommand is bound separately for further pages.
			mvContentListView.SetBinding (ListView.RefreshCommandProperty, new Binding ("LoadPostCommand"));
			mvContentListView.SetBinding (InfiniteListView.LoadMoreCommandProperty, new Binding ("LoadMoreCommand"));

			mvContentListView.Footer = lvFooterLabel;

			// The entry's 9-unit top and bottom margins give it 49 - 18 = 31 height, and its width
			// leaves 120 for the button grid beside it.
			double lvInputHeight = 49;

			mvWriteCommentEntry = new XFEntry(){ 
				ImageFile = "input_box_bg",
				Keyboard = Keyboard.Default,
				HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, 
				TextColor = ThemeUtils.GetColorByRscId ("sys_label_font_color"),
				Margin = new Thickness (10, 9),Padding = new Thickness(10,5),
				BackgroundColor = Color.White,
				HeightRequest = lvInputHeight - 18, WidthRequest = this.PageContentWidth - 120,
				FontSize = ThemeUtils.FontSizeSSmall(),
				Placeholder = ThemeUtils.GetLabel("EntryPostingCommentPlaceholder")
			};
			mvWriteCommentEntry.TextChanged += OnTextChanged;
			this.mvWriteCommentEntry.Completed += OnDoneButtonTapped;

			mvFavoriteImage = new XFImage () {
				IsClickable = true,
				HeightRequest = 30, Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,
			};
			mvFavoriteImage.SetBinding (Image.SourceProperty, new Binding ("FavoriteImageSource"));

			Label lvFavoriteLabel = new Label () { 
				HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment =TextAlignment.Center, 
				TextColor = ThemeUtils.GetColorByRscId ("sys_label_font_color"), FontSize = ThemeUtils.FontSizeNineMicro(),
				Text = ThemeUtils.GetLabel("LabelPostingLike")
			};

			mvDLikeImage = new XFImage () {
				IsClickable = true, 
				HeightRequest = 30, Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,
			};
			mvDLikeImage.SetBinding (Image.SourceProperty, new Binding ("DLikeImageSource"));

			Label lvDLikeLabel = new Label () { 
				HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment =TextAlignment.Center,
				TextColor = ThemeUtils.GetColorByRscId ("sys_label_font_color"), FontSize = ThemeUtils.FontSizeNineMicro(),
				Text = ThemeUtils.GetLabel("LabelMenuFavorite")
			};

			// One recognizer serves both images; OnTappedEvent tells them apart by sender.
			TapGestureRecognizer lvTapRecognizer = new TapGestureRecognizer ();
			lvTapRecognizer.Tapped += OnTappedEvent;
			mvDLikeImage.GestureRecognizers.Add (lvTapRecognizer);
			mvFavoriteImage.GestureRecognizers.Add (lvTapRecognizer);

			Grid lvBtn = new Grid () {
				HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start,
				WidthRequest = 120, HeightRequest = lvInputHeight,
				RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness (0, 5, 15, 0)
			};

			// Grid.Children.Add takes column then row: the images fill row 0, and each label sits
			// in row 1 under the other column's image, so "LabelMenuFavorite" text appears under
			// mvFavoriteImage and "LabelPostingLike" under mvDLikeImage.
			lvBtn.Children.Add (mvFavoriteImage, 0, 0);
			lvBtn.Children.Add (lvFavoriteLabel, 1, 1);
			lvBtn.Children.Add (mvDLikeImage,1,0);
			lvBtn.Children.Add (lvDLikeLabel, 0, 1);

			StackLayout lvInputStayout = new StackLayout () {
				Orientation = StackOrientation.Horizontal, 
				HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.End, 
				HeightRequest = lvInputHeight, WidthRequest = this.PageContentWidth, 
				Padding = new Thickness (0), Spacing = 0, 
				Children = { mvWriteCommentEntry, lvBtn}
			};

			StackLayout lvRoot = new StackLayout () {
				BackgroundColor = ThemeUtils.ContentViewColor(),
				Orientation = StackOrientation.Vertical, 
				HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, 
				Padding = new Thickness (0), Spacing =0,
				Children = { lvTitle, mvContentListView, 
					new BoxView (){ BackgroundColor = ThemeUtils.SeparatorColor(), HeightRequest = 1,WidthRequest = App.AppAreaWidth},
					lvInputStayout
				}
			};

			this.Content = lvRoot;
		}

		/// <summary>
		/// Only blank values are pushed to the entry; non-blank CommentEntryText is never copied
		/// back, since the entry is the source of that text.
		/// </summary>
		void ViewModelPropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals ("CommentEntryText")) {
				if (string.IsNullOrWhiteSpace (mvViewModel.CommentEntryText)) {
					mvWriteCommentEntry.Text = string.Empty;
				}
			}
		}

		/// <summary>
		/// Runs on every appearance, including returns from pages this one pushed, so the post and
		/// comments are reloaded each time.
		/// </summary>
		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			this.RefreshPageData ();
		}

		protected override void OnDisappearing (){
			base.OnDisappearing ();
			// The flag is reset after sending so later disappearances do not resend the same
			// MessageDic with UPDATE_POST_INFOS.
			if (mvViewModel.IsNeedUpdateMsgDic) {
				Messenger.Send<BaseMessageModel> (new BaseMessageModel(RefreshMessageType.UPDATE_POST_INFOS){ MessageValue = mvViewModel.MessageDic},null);
				mvViewModel.IsNeedUpdateMsgDic = false;
			}
		}

		async void OnTapEvent(object sender, EventArgs e)
		{
			if (sender == mvBackBtn) {
				await OnPageFinish ();
			}
		}

		/// <summary>
		/// Whitespace-only text is ignored; otherwise the text is copied into the view model first
		/// because CommentForPostCommand reads CommentEntryText, not the entry.
		/// </summary>
		void OnDoneButtonTapped(object sender,EventArgs e)
		{
			if (!string.IsNullOrWhiteSpace (mvWriteCommentEntry.Text)) {
				mvWriteCommentEntry.Placeholder = string.Empty;
				mvViewModel.CommentEntryText = mvWriteCommentEntry.Text;
				mvViewModel.CommentForPostCommand.Execute (null);
			}
		}

		void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			if (sender == mvWriteCommentEntry) {
				// A 260-character paste is cut to its first 250; assigning Text raises TextChanged
				// again, but the length is then 250 so the second call changes nothing.
				if (mvWriteCommentEntry.Text.Length > EntryMaxLenght) {
					var lvTextValue = mvWriteCommentEntry.Text.Substring (0, EntryMaxLenght);
					mvWriteCommentEntry.Text = lvTextValue;
				}
			}
		}

		void OnTappedEvent(object sender, EventArgs e)
		{
			if (sender == mvDLikeImage) {
				mvViewModel.DLikeCommand.Execute (null);
			}
			else if (sender == mvFavoriteImage) {
				mvViewModel.FavoriteCommand.Execute (null);
			}
		}

		/// <summary>
		/// Only a true message triggers work: when CurrentPageIndex is 1 the whole page reloads and
		/// the entry is cleared, otherwise LoadMoreCommand runs instead.
		/// </summary>
		public override void OnNotifiabled (DraveRix.Interface.INotifyMessage<bool> pMessage)
		{
			base.OnNotifiabled (pMessage);
			if (pMessage.GetMessageObject ()) {
				if (mvViewModel.CurrentPageIndex == 1) {
					this.RefreshPageData ();
				} else {
					mvViewModel.LoadMoreCommand.Execute (null);
				}
			}
		}

		void RefreshPageData ()
		{
			// Clears any unsent comment before the reload starts.
			mvWriteCommentEntry.Text = string.Empty;
			mvViewModel.LoadPostCommand.Execute (null);
		}

		#region IDataTemplateSelector implementation

		/// <summary>
		/// Post items get a PostDetailViewCell wired to PostCellItemTappedEvent, comment items a
		/// CommentDetailViewCell without a tap handler, and any other item or InfoType gets null.
		/// Each template's lambda captures lvOptionItem, so the cell it builds is bound to that
		/// item rather than to the row it lands on.
		/// </summary>
		public DataTemplate SelectTemplate (object pView, object pContextItem)
		{
			if (pContextItem is PostDetailItemModel) {
				PostDetailItemModel lvOptionItem = pContextItem as PostDetailItemModel;
				if (lvOptionItem.InfoType == PostDetailItemModel.PostDetailType.PostsType) {
					return new DataTemplate (() => {
						PostDetailViewCell viewCell = new PostDetailViewCell (App.AppAreaWidth) {
							BindingContext = lvOptionItem,
						};
						viewCell.CellItemTapEvent += PostCellItemTappedEvent;

						return viewCell;
					});
				} else if (lvOptionItem.InfoType == PostDetailItemModel.PostDetailType.CommentType) {
					return new DataTemplate (() => {
						
						CommentDetailViewCell viewCell = new CommentDetailViewCell (App.AppAreaWidth) {
							BindingContext = lvOptionItem,
						};

						return viewCell;
					});
				}
			}
			return null;
		}

		/// <summary>
		/// Only handles taps from post cells whose event type is "ImageToZoomArgument"; e is cast
		/// with as, so event args of another type make the Value access throw
		/// NullReferenceException.
		/// </summary>
		async void PostCellItemTappedEvent(object sender, EventArgs e)
		{
			if (sender is PostDetailViewCell) {
				PostDetailItemModel lvItemModel = (sender as PostDetailViewCell).BindingContext as PostDetailItemModel;

				String lvEventType = (e as AbsEventArgs<ArgumentInfo>).Value.ArgumentType;
				if ("ImageToZoomArgument".Equals (lvEventType)) {
					// Pushes page "400008" in this page's PushMode, passing the tapped post's
					// PostPicAttaches as its argument.
					await this.OnPageStart ("400008", new ArgumentInfo (lvItemModel.PostPicAttaches), this.PushMode);
				}
			}
		}

		#endregion
	}
}
