/*
 * Lists brokers from a BrokersViewModel that CreateComponents creates and sets as the binding
 * context. The list rows, the pull-to-refresh spinner and the empty or error prompt are all bound
 * to view model properties. Loading always goes through LoadBrokerCommand, which runs when the
 * page is built, on pull-to-refresh, from the empty prompt's button, and when a true notification
 * arrives. Tapping a broker opens one of two pages modally, depending on whether it has a client
 * ID.
 */
using System;
using System.Collections.Generic;

using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Services;

using Xamarin.Forms;

namespace DraveRix.Pages.Services
{
	public class BrokersPage : AbsPage {

		private BrokersViewModel mvViewModel;


		public BrokersPage() { }

		/// <summary>
		/// Only this constructor registers the login listener; the parameterless one does not.
		/// </summary>
		public BrokersPage(ArgumentInfo argumentInfo) : base(argumentInfo) {
			AddLoginListener();
		}

		public override void CreateComponents() {

			mvViewModel = new BrokersViewModel();
			mvViewModel.CurrentPage = this;
			BindingContext = mvViewModel;

			SetBinding(IsBusyProperty, new Binding("IsBusy"));

			EmptyPromptLayout listContainer = new EmptyPromptLayout(global::Xamarin.Forms.ListViewCachingStrategy.RecycleElement);
			listContainer.DataListView.ItemTemplate = new DataTemplate(() => new BrokerViewCell(PageContentWidth, ThemeUtils.ListRowHeightLN()));
			listContainer.DataListView.SeparatorColor = ThemeUtils.SeparatorColor();
			listContainer.DataListView.ItemTapped += ListItemTapped;
			listContainer.DataListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("BrokerList"));
			// The spinner follows the view model's IsBusy one way, so it stops only when the view
			// model clears IsBusy, not when the user releases the pull.
			listContainer.DataListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
			listContainer.DataListView.SetBinding(ListView.RefreshCommandProperty, new Binding("LoadBrokerCommand"));
			listContainer.SetBinding(EmptyPromptLayout.IsVisibleEmptyProperty, new Binding("IsEmpty", BindingMode.OneWay));
			listContainer.SetBinding(EmptyPromptLayout.IsErrorViewProperty, new Binding("IsError", BindingMode.OneWay));
            listContainer.SetBinding(EmptyPromptLayout.NoticeTextProperty, new Binding("EmptyNoticeText", BindingMode.OneWay));
			listContainer.SetBinding(EmptyPromptLayout.ButtonTextProperty, new Binding("EmptyButtonText", BindingMode.OneWay));
			listContainer.ButtonTapEvent += OnTappedEmptyView;

			AddContentView(listContainer);

			if (mvViewModel != null || !mvViewModel.IsBusy) {
				mvViewModel.LoadBrokerCommand.Execute(null);
			}
		}

		#region UI Event

		private void OnTappedEmptyView(object sender, EventArgs e) {
			mvViewModel.IsEmpty = false;
			// The hard cast requires the prompt to raise AbsEventArgs<ArgumentInfo> holding a bool
			// argument value; any other event args throw InvalidCastException.
			ArgumentInfo argumentInfo = (ArgumentInfo)((AbsEventArgs<ArgumentInfo>)e).Value;
			bool args = (bool)argumentInfo.ArgumentValue;
			mvViewModel.LoadBrokerCommand.Execute(null);
		}

		public override void OnNotifiabled(Interface.INotifyMessage<bool> pMessage) {
			base.OnNotifiabled(pMessage);
			bool messageObject = pMessage.GetMessageObject();
			if (messageObject) {
				mvViewModel.LoadBrokerCommand.Execute(null);
			}
		}

		/// <summary>
		/// Items that are not BrokerItem are ignored. A null or empty ClientID opens page "100012";
		/// any other value opens "100016", both with the tapped item as argument.
		/// </summary>
		private async void ListItemTapped(object sender, ItemTappedEventArgs e) {
			object selectedValue = e.Item;
			// Select an Item on List
			if (selectedValue is BrokerItem) {
				BrokerItem itemModel = selectedValue as BrokerItem;
				if (Utils.Utility.IsNullStr(itemModel.ClientID)) {
					await OnPageStart("100012", new ArgumentInfo(itemModel), PagePushMode.PushModalAsync);
				} else {
					await OnPageStart("100016", new ArgumentInfo(itemModel), PagePushMode.PushModalAsync);
				}
			}
		}
		#endregion
	}
}
