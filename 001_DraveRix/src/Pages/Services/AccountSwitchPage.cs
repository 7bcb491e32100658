/*
 * Lists the user's trading accounts in a pull-to-refresh list and switches to a chosen one after
 * confirmation. CreateComponents creates an AccountSwitchViewModel and makes it the binding
 * context. It binds the list and its empty/error prompt to that view model's properties and starts
 * the first load. Tapping a row's switch control asks for confirmation, then stores the account's
 * InternalID in the view model and runs the switch command. The empty-view button and a successful
 * login notification both reload the list through the same LoadTradingAccountCommand.
 */
using System;
using DraveRix.Controls;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Services;
using DraveRix.Common;
using Xamarin.Forms;

namespace DraveRix.Pages.Services
{
	public class AccountSwitchPage : AbsPage
	{
		private AccountSwitchViewModel mvViewModel;


		public AccountSwitchPage(Models.ArgumentInfo argumentInfo) : base(argumentInfo)
		{
			// Only this constructor calls AddLoginListener; the parameterless one does not.
			AddLoginListener();

		}

		public AccountSwitchPage() { }


		/// <summary>
		/// 创建页面组件
		/// </summary>
		public override void CreateComponents()
		{
			mvViewModel = new AccountSwitchViewModel();
			mvViewModel.CurrentPage = this;
			BindingContext = mvViewModel;

			// The page's busy state follows the view model's IsBusy.
			SetBinding(IsBusyProperty, new Binding("IsBusy"));


			// The template runs for every cell the list creates, so each recycled cell carries its
			// own subscription to OnTappedSwitchlEvent.
			var predictionsListView = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement);
			predictionsListView.DataListView.ItemTemplate = new DataTemplate(() =>
			{
				TradingAccountViewCell tradingAccountViewCell = new TradingAccountViewCell();
				tradingAccountViewCell.SwitchlTapEvent += OnTappedSwitchlEvent;
				return tradingAccountViewCell;
			});

			predictionsListView.DataListView.SeparatorColor = ThemeUtils.SeparatorColor();
			predictionsListView.DataListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("AccountList"));


			// Pull-to-refresh shows its spinner while IsBusy is true, and pulling the list runs
			// LoadTradingAccountCommand.
			predictionsListView.DataListView.SetBinding<AccountSwitchViewModel>(Xamarin.Forms.ListView.IsRefreshingProperty,
				vm => vm.IsBusy, BindingMode.OneWay);
			predictionsListView.DataListView.SetBinding<AccountSwitchViewModel>(Xamarin.Forms.ListView.RefreshCommandProperty,
				vm => vm.LoadTradingAccountCommand, BindingMode.Default);


			// The empty/error prompt takes its visibility, error mode and texts from the view
			// model.
			predictionsListView.SetBinding<AccountSwitchViewModel>(EmptyPromptLayout.IsVisibleEmptyProperty, vm => vm.IsEmpty, BindingMode.OneWay);
			predictionsListView.SetBinding<AccountSwitchViewModel>(EmptyPromptLayout.IsErrorViewProperty, vm => vm.IsError, BindingMode.OneWay);
			predictionsListView.SetBinding<AccountSwitchViewModel>(EmptyPromptLayout.NoticeTextProperty, vm => vm.EmptyNoticeText, BindingMode.OneWay);
			predictionsListView.SetBinding<AccountSwitchViewModel>(EmptyPromptLayout.ButtonTextProperty, vm => vm.EmptyButtonText, BindingMode.OneWay);

			predictionsListView.ButtonTapEvent += OnTappedEmptyView;


			var mainLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = { predictionsListView },
				Spacing = 0,
				Padding = 0,
				Margin = 0
			};

			AddContentView(mainLayout);

            if (mvViewModel != null || !mvViewModel.IsBusy) 
            {
                mvViewModel.LoadTradingAccountCommand.Execute(null);
            } 
            

		}
			

		/// <summary>
		/// A switch runs only if all of these hold: the sender is a TradingAccountViewCell, its
		/// item is a TradingAccountItem, no switch is already in progress, and the account has a
		/// non-blank InternalID. The prompt text is the "switch to" label followed by the account's
		/// display name.
		/// </summary>
		private async void OnTappedSwitchlEvent(object sender, EventArgs e)
		{
			if (sender is TradingAccountViewCell)
			{
				TradingAccountViewCell tradingAccountViewCell = sender as TradingAccountViewCell;

				if (tradingAccountViewCell.BindingContext is TradingAccountItem)
				{
					TradingAccountItem lvCurAccountModel = tradingAccountViewCell.BindingContext as TradingAccountItem;

					if (mvViewModel.AccountSwitchIsBusy)
						return;

					if (!string.IsNullOrWhiteSpace(lvCurAccountModel.InternalID))
					{
						var lvTransferConfirmInfo = ThemeUtils.GetLabel("LabelSwitchTo") + lvCurAccountModel.DisplayName;
						var confirm = await DisplayConfirmAlert("", lvTransferConfirmInfo,
							ThemeUtils.GetLabel("LabelConfirm"), ThemeUtils.GetLabel("LabelCancel"));

						if (confirm)
						{
							// The command is run with a null parameter, so the target account
							// reaches it only through InternalID. That is why InternalID must be
							// set before Execute.
							mvViewModel.InternalID = lvCurAccountModel.InternalID;
							mvViewModel.TradingAccountSwitchCommand.Execute(null);
						}
					}

				}
			}
		}

		private void OnTappedEmptyView(object sender, EventArgs e)
		{
			// The cast expects the prompt to raise AbsEventArgs<ArgumentInfo>. Clearing IsEmpty
			// hides the prompt before the reload starts.
			AbsEventArgs<Models.ArgumentInfo> eventArgs = (AbsEventArgs<Models.ArgumentInfo>)e;
			mvViewModel.IsEmpty = false;
			bool isRefresh = (bool)eventArgs.Value.ArgumentValue;

			mvViewModel.LoadTradingAccountCommand.Execute(null);
		}


		/// <summary>
		/// 登陆成功
		/// </summary>
		/// <param name="pMessage">message主体</param>
		public override void OnNotifiabled(Interface.INotifyMessage<bool> pMessage)
		{ 
			base.OnNotifiabled(pMessage);
			// The list is reloaded only on a successful login; a failed login leaves it as it was.
			bool isSuccess = pMessage.GetMessageObject();
			if (isSuccess)
			{				
				 mvViewModel.LoadTradingAccountCommand.Execute(null);
			}

		}

	}
}
