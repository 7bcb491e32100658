/*
 * Shows the followers of one user as a pull-to-refresh, load-more list with an empty/error prompt,
 * backed by a ListOfFollowerViewModel that also serves as the page's binding context.
 * CreateComponents picks the user, wires the bindings and starts the first load. Tapping a row
 * opens another page for that follower. The empty prompt's button and a true notification both
 * rerun the same load command.
 */
using System;
using Xamarin.Forms;
using DraveRix.Pages;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.ViewModels.Friends;
using DraveRix.ViewModels.Details;
using DraveRix.Controls;
using DraveRix.Interface;
using DraveRix.Common;
using Rg.Plugins.Popup.Pages;
using DraveRix.Runtime;
using System.Dynamic;
using DraveRix.Extensions;
using Newtonsoft.Json;

namespace DraveRix.Pages.Friends
{
	public class ListOfFollowerPage : AbsPage
	{
		/// <summary>
		/// Assigned in CreateComponents; the handlers below dereference it, so they rely on
		/// CreateComponents having run first.
		/// </summary>
		private ListOfFollowerViewModel mvViewModel;

		public ListOfFollowerPage (ArgumentInfo argumentInfo) : base(argumentInfo)	
		{		
			AddLoginListener ();
		}

		public ListOfFollowerPage () {}

		public override void CreateComponents ()
		{		
			string infoUserID = "";
			// A supplied argument value is cast to string, so a non-string value throws here; with
			// no argument, the list belongs to the logged-in user.
			if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null) {
				infoUserID = (string)mvArgumentInfo.ArgumentValue;
			} else {
				infoUserID = LoginManager.GetInstance ().UserID;
			}

			mvViewModel = new ListOfFollowerViewModel (infoUserID);
			mvViewModel.CurrentPage = this;			
			BindingContext = mvViewModel;
			// Binds the page's busy indicator to the view model's IsBusy through the
			// BindingContext set just above.
			this.SetBinding (Page.IsBusyProperty, "IsBusy");

			Label footerStack = new Label {
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor =  ThemeUtils.GetColorByRscId ("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeMicro (),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};

			// No source is given, so FooterText resolves against the label's inherited binding
			// context rather than an explicit mvViewModel source.
			footerStack.SetBinding (Label.TextProperty, "FooterText");

			var dataListView = new EmptyPromptLayout (ListViewCachingStrategy.RecycleElement);

			// The template runs once per created cell; with RecycleElement caching, cells are
			// reused for new rows, so each cell subscribes to the tap handler only once, when it
			// is built.
			dataListView.DataListView.ItemTemplate = new DataTemplate(() => {
				var viewCell = new ListOfFollowerViewCell(ThemeUtils.ListRowHeightM(), PageContentWidth);

				viewCell.FollowerCellTapEvent += OnTappedFollowerCellEvent;
				return viewCell;
			});
			dataListView.DataListView.SeparatorColor = ThemeUtils.SeparatorColor();
			dataListView.DataListView.SetBinding (ListView.ItemsSourceProperty, "FollowersItems");
			dataListView.DataListView.SetBinding (ListView.IsRefreshingProperty, new Binding ("IsRefreshing", BindingMode.OneWay, source: mvViewModel));
			dataListView.DataListView.SetBinding (ListView.RefreshCommandProperty, new Binding ("LoadFollowersCommand", BindingMode.Default, source: mvViewModel));	
			// The list calls LoadMoreFollowers to page in further followers, separately from the
			// pull-to-refresh command.
			dataListView.DataListView.SetBinding (InfiniteListView.LoadMoreCommandProperty, new Binding ("LoadMoreFollowers", BindingMode.Default, source: mvViewModel));
			dataListView.DataListView.Footer = footerStack;

			// These four bindings drive the empty/error overlay's visibility and texts from the
			// view model.
			dataListView.SetBinding (EmptyPromptLayout.IsVisibleEmptyProperty, new Binding ("IsEmpty", BindingMode.OneWay, source: mvViewModel));
			dataListView.SetBinding (EmptyPromptLayout.IsErrorViewProperty, new Binding ("IsError", BindingMode.OneWay, source: mvViewModel));
			dataListView.SetBinding (EmptyPromptLayout.NoticeTextProperty, new Binding ("EmptyNoticeText", BindingMode.OneWay, source: mvViewModel));
			dataListView.SetBinding (EmptyPromptLayout.ButtonTextProperty, new Binding ("EmptyButtonText", BindingMode.OneWay, source: mvViewModel));
			dataListView.ButtonTapEvent += OnTappedEmptyView;

			AddContentView (dataListView);

			// 請求資料
			mvViewModel.LoadFollowersCommand.Execute (null);
		}

		private async void OnTappedFollowerCellEvent(object sender, System.EventArgs e) {

			// Rows whose binding context is not a FollowerItemModel are ignored, so the tap does
			// nothing.
			if (sender is ListOfFollowerViewCell) {
				var cell = sender as ListOfFollowerViewCell;

				if (cell.BindingContext is FollowerItemModel) {
					var item = cell.BindingContext as FollowerItemModel;
					// The row's UserID is passed as the argument, so the opened page receives that
					// follower's ID.
					ArgumentInfo argumentData = new ArgumentInfo (){ ArgumentValue = item.UserID };				
					await base.OnPageStart ("500002", argumentData, this.PushMode);
				}
			}
		}

		private void OnTappedEmptyView(object sender, System.EventArgs e) {
			// Clearing IsEmpty hides the prompt through its IsVisibleEmpty binding before the
			// reload starts.
			mvViewModel.IsEmpty = false;
			var index = (bool)((AbsEventArgs<ArgumentInfo>)e).Value.ArgumentValue;
			mvViewModel.LoadFollowersCommand.Execute (null);
		}

		public override void OnNotifiabled (INotifyMessage<bool> pMessage)
		{
			base.OnNotifiabled (pMessage);
			// Reloads only when the message carries true; otherwise only the base handler runs.
			if (pMessage.GetMessageObject ()) {
				mvViewModel.LoadFollowersCommand.Execute (null);
			}
		}
	}
}
