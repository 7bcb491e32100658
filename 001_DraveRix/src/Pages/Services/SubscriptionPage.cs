/*
 * Shows the user's subscriptions as a pull-to-refresh list driven by a SubscriptionViewModel that
 * CreateComponents creates and sets as the binding context. Every reload goes through the view
 * model's LoadSubscriptionsCommand: when the page appears, when the list is pulled, when the
 * empty-view button is tapped, and when a true notification arrives. Tapping a row whose item is a
 * PortfolioSubscriptionItem opens page "500002" with that item's account and subscription IDs. The
 * handlers that use mvViewModel expect CreateComponents to have run first, because the field
 * starts as null.
 */
using System;
using System.Net.Http.Headers;
using DraveRix.Common;
using DraveRix.Interface;
using DraveRix.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DraveRix.Pages;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Controls;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using DraveRix.ViewModels.Services;
using DraveRix.ViewModels.Details;

namespace DraveRix.Pages.Services
{
    /// <summary>
    /// The page of Subscription
    /// </summary>
    public class SubscriptionPage : AbsPage
    {
        private SubscriptionViewModel mvViewModel = null;

        #region Initializing

        public SubscriptionPage() : base()
        {
          
        }

        public SubscriptionPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            // Only this constructor calls AddLoginListener; the parameterless constructor only
            // calls the base constructor.
            this.AddLoginListener();
        }

        public override void CreateComponents()
        {
            this.mvViewModel = new SubscriptionViewModel();
            this.mvViewModel.CurrentPage = this;
            this.BindingContext = this.mvViewModel;
            this.SetBinding(IsBusyProperty, "IsBusy");

            // With RecycleElement, cells are reused for other items. The tap handler therefore
            // reads the cell's current BindingContext when the tap happens, instead of capturing
            // an item here.
            var mvListViewLayout = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement);

            //带下拉刷新的ListView加载
            mvListViewLayout.DataListView.ItemTemplate = new DataTemplate(() =>
            {
                // Each cell gets the themed medium row height and the page content width, and
                // subscribes to the tap handler once, when the template creates it.
                var vvEmptyCell = new SubscriptionViewCell(ThemeUtils.ListRowHeightM(), this.PageContentWidth);
                vvEmptyCell.CellTapEvent += OnTappedCellEvent;
                return vvEmptyCell;
            });
            mvListViewLayout.DataListView.SeparatorColor = DraveRix.Theme.ThemeUtils.SeparatorColor();
            mvListViewLayout.DataListView.SetBinding(ListView.ItemsSourceProperty, "SubscriptionList");
            mvListViewLayout.DataListView.SetBinding<SubscriptionViewModel>(ListView.IsRefreshingProperty, vm => vm.IsBusy, BindingMode.TwoWay);
            mvListViewLayout.DataListView.SetBinding<SubscriptionViewModel>(ListView.RefreshCommandProperty, vm => vm.LoadSubscriptionsCommand);

            // These two-way bindings let the view model choose between the empty prompt and the
            // error view, and set the notice and button text.
            mvListViewLayout.SetBinding<SubscriptionViewModel>(EmptyPromptLayout.IsVisibleEmptyProperty, vm => vm.IsEmpty, BindingMode.TwoWay);
            mvListViewLayout.SetBinding<SubscriptionViewModel>(EmptyPromptLayout.IsErrorViewProperty, vm => vm.IsError, BindingMode.TwoWay);
            mvListViewLayout.SetBinding<SubscriptionViewModel>(EmptyPromptLayout.NoticeTextProperty, vm => vm.EmptyNoticeText, BindingMode.TwoWay);
            mvListViewLayout.SetBinding<SubscriptionViewModel>(EmptyPromptLayout.ButtonTextProperty, vm => vm.EmptyButtonText, BindingMode.TwoWay);
            // Tapping the prompt's button hides the empty view and reloads (see
            // OnTappedEmptyView).
            mvListViewLayout.ButtonTapEvent += OnTappedEmptyView;

            this.AddContentView(mvListViewLayout);
        }

        /// <summary>
        /// OnTapped event for SubscriptionViewCell
        /// </summary>
        /// <param name="sender">SubscriptionViewCell</param>
        /// <param name="e">Data</param>
        private async void OnTappedCellEvent(object sender, EventArgs e)
        {
            // Taps from any other sender, or on a cell whose item is not a
            // PortfolioSubscriptionItem, do nothing.
            if (sender is SubscriptionViewCell) 
            {
                var vvSubscriptionViewCell = sender as SubscriptionViewCell;
                if (vvSubscriptionViewCell.BindingContext is PortfolioSubscriptionItem) 
                {
                    var vvPortfolioSubscriptionList = vvSubscriptionViewCell.BindingContext as PortfolioSubscriptionItem;
                    // AccountID goes in ArgumentValue and SubID in ArgumentValue2, so the target
                    // page must read them from those slots.
                    ArgumentInfo vvInfo = new ArgumentInfo() { ArgumentValue = vvPortfolioSubscriptionList.AccountID, ArgumentValue2 = vvPortfolioSubscriptionList.SubID };
                    //进入内制组合跟投详情
                    await this.OnPageStart("500002", vvInfo, this.PushMode);
                }
            }
        }
        #endregion

        #region Method

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The list reloads every time the page appears, which includes coming back from the
            // detail page.
            this.mvViewModel.LoadSubscriptionsCommand.Execute(null);
        }

        /// <summary>
        /// OnTapped event for EmptyView
        /// </summary>
        private void OnTappedEmptyView(object sender, EventArgs e) {
            // Clearing IsEmpty first hides the prompt while the reload runs.
            this.mvViewModel.IsEmpty = false;
            // The cast throws InvalidCastException unless EmptyPromptLayout raises
            // ButtonTapEvent with AbsEventArgs<ArgumentInfo>; the unboxing below also throws if
            // ArgumentValue is null or not a bool.
            var vvAgrs = (AbsEventArgs<ArgumentInfo>)e;
            var vvReload = (Boolean)vvAgrs.Value.ArgumentValue;
            this.mvViewModel.LoadSubscriptionsCommand.Execute(null);
        }

        /// <summary>
        /// The observe messages
        /// </summary>
        /// <param name="pMessage">The message</param>
        public override void OnNotifiabled(INotifyMessage<bool> pMessage) 
        {
            base.OnNotifiabled(pMessage);
            // The base handler always runs, but only a true message triggers a reload.
            if (pMessage.GetMessageObject()) 
            {
                this.mvViewModel.LoadSubscriptionsCommand.Execute(null);
            }
        }
        #endregion

    }
}
