/*
 * Shows the users that one user follows, as a pull-to-refresh list with an empty/error prompt,
 * backed by a ListOfFollowingViewModel set as the page's binding context. CreateComponents picks
 * whose list to show, wires the bindings and fires the first load. A row tap opens another page
 * with that row's UserID, and both the empty prompt's button and a true notification rerun
 * LoadFollowingCommand. Unlike the follower list, it binds no load-more command, so every load
 * shown here goes through LoadFollowingCommand.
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
	public class ListOfFollowingPage : AbsPage
	{
		/// <summary>
		/// Assigned in CreateComponents, which must run before any handler below uses it.
		/// </summary>
		private ListOfFollowingViewModel mvViewModel;

		public ListOfFollowingPage (ArgumentInfo argumentInfo) : base(argumentInfo)	
		{		
			AddLoginListener ();
		}

		public ListOfFollowingPage () {}

		public override void CreateComponents ()
		{		
			string infoUserID = "";
			// A supplied argument value is cast to string and taken as the user whose follows are
			// listed; a non-string value throws. Without one, the logged-in user's ID is used.
			if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null) {
				infoUserID = (string)mvArgumentInfo.ArgumentValue;
			} else {
				infoUserID = LoginManager.GetInstance ().UserID;
			}

			mvViewModel = new ListOfFollowingViewModel (infoUserID);
			mvViewModel.CurrentPage = this;			
			BindingContext = mvViewModel;
			// Binds the page's busy indicator to IsBusy on the view model just set as
			// BindingContext.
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

			// Bound without an explicit source, so FooterText comes from the label's inherited
			// binding context.
			footerStack.SetBinding (Label.TextProperty, "FooterText");

			var dataListView = new EmptyPromptLayout (ListViewCachingStrategy.RecycleElement);

			// Each built cell subscribes to the tap handler once; RecycleElement reuses cells
			// across rows instead of rebuilding them.
			dataListView.DataListView.ItemTemplate = new DataTemplate(() => {
				var viewCell = new ListOfFollowingViewCell(ThemeUtils.ListRowHeightM(), PageContentWidth);

				viewCell.FollowingCellTapEvent += OnTappedFollowingCellEvent;
				return viewCell;
			});
			dataListView.DataListView.SeparatorColor = ThemeUtils.SeparatorColor();
			// Items come from FollowingItems through the inherited context, while refresh state
			// and command bind explicitly to mvViewModel.
			dataListView.DataListView.SetBinding (ListView.ItemsSourceProperty, "FollowingItems");
			dataListView.DataListView.SetBinding (ListView.IsRefreshingProperty, new Binding ("IsRefreshing", BindingMode.OneWay, source: mvViewModel));
			dataListView.DataListView.SetBinding (ListView.RefreshCommandProperty, new Binding ("LoadFollowingCommand", BindingMode.Default, source: mvViewModel));	
			dataListView.DataListView.Footer = footerStack;

			dataListView.SetBinding (EmptyPromptLayout.IsVisibleEmptyProperty, new Binding ("IsEmpty", BindingMode.OneWay, source: mvViewModel));
			dataListView.SetBinding (EmptyPromptLayout.IsErrorViewProperty, new Binding ("IsError", BindingMode.OneWay, source: mvViewModel));
			dataListView.SetBinding (EmptyPromptLayout.NoticeTextProperty, new Binding ("EmptyNoticeText", BindingMode.OneWay, source: mvViewModel));
			dataListView.SetBinding (EmptyPromptLayout.ButtonTextProperty, new Binding ("EmptyButtonText", BindingMode.OneWay, source: mvViewModel));
			dataListView.ButtonTapEvent += OnTappedEmptyView;

			AddContentView (dataListView);

			// 請求資料
			mvViewModel.LoadFollowingCommand.Execute (null);
		}

		private async void OnTappedFollowingCellEvent(object sender, System.EventArgs e) {

			if (sender is ListOfFollowingViewCell) {
				var cell = sender as ListOfFollowingViewCell;

				// Rows are checked against FollowerItemModel, the same item type the follower list
				// uses; any other context makes the tap do nothing.
				if (cell.BindingContext is FollowerItemModel) {
					var item = cell.BindingContext as FollowerItemModel;
					ArgumentInfo argumentData = new ArgumentInfo (){ ArgumentValue = item.UserID };				
					await base.OnPageStart ("500002", argumentData, this.PushMode);
				}
			}
		}

		private void OnTappedEmptyView(object sender, System.EventArgs e) {
			// Clearing IsEmpty hides the empty prompt through its IsVisibleEmpty binding before
			// the reload starts.
			mvViewModel.IsEmpty = false;
			var index = (bool)((AbsEventArgs<ArgumentInfo>)e).Value.ArgumentValue;
			mvViewModel.LoadFollowingCommand.Execute (null);
		}

		public override void OnNotifiabled (INotifyMessage<bool> pMessage)
		{
			base.OnNotifiabled (pMessage);
			// Only a true message triggers a reload; a false one stops after the base handler.
			if (pMessage.GetMessageObject ()) {
				mvViewModel.LoadFollowingCommand.Execute (null);
			}
		}
	}
}
