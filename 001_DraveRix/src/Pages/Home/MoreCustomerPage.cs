/*
 * Shows the customers that match a search keyword passed in as the page argument, in a list bound
 * to a MoreCustomerViewModel that supports pull-to-refresh, loading more rows, and an empty or
 * error prompt. CreateComponents creates the view model and sets the bindings. It then copies the
 * keyword into the view model and runs the load command last, so the first query already uses the
 * keyword. Tapping a customer cell opens another page with that customer's id, and the empty
 * prompt's button runs the load again. OnAppearing puts the keyword into the header title.
 */
using System;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Pages.Trade;
using DraveRix.Theme;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DraveRix.Pages.Home
{
    public class MoreCustomerPage : AbsPage
    {
        /// <summary>
        /// Kept so OnAppearing can show it in the title. It stays null when no argument is given,
        /// and then the title simply ends with the colon.
        /// </summary>
        private string mvSearchKeyWord;
        MoreCustomerViewModel mvViewModel;

        public MoreCustomerPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {

        }

        public MoreCustomerPage()
        {

        }

        public override void CreateComponents()
        {
            // The view model is built here rather than in a constructor, so all bindings below
            // resolve against this instance.
            mvViewModel = new MoreCustomerViewModel();
            mvViewModel.CurrentPage = this;
            this.BindingContext = mvViewModel;
            // The page's busy indicator follows the view model's IsBusy.
            this.SetBinding(Xamarin.Forms.Page.IsBusyProperty, new Binding("IsBusy"));

            Label footer = new Label
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            footer.SetBinding(Label.TextProperty, new Binding("FooterText"));

            // With RecycleElement, cells are reused across items, so a cell's item must be read
            // from its BindingContext when it is tapped, not when it is created.
            EmptyPromptLayout dataViewLayout = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement);

            dataViewLayout.DataListView.ItemTemplate = new DataTemplate(() =>
            {
                CustomerViewCell viewCell = new CustomerViewCell();
                // Each cell built by the template subscribes to its own tap event.
                viewCell.CustomerCellTapEvent += CustomerCellTapped;
                return viewCell;
            });

            dataViewLayout.DataListView.SeparatorColor = ThemeUtils.SeparatorColor();
            // These binding paths must match property and command names on MoreCustomerViewModel,
            // or the list silently shows nothing and neither refreshes nor pages.
            dataViewLayout.DataListView.SetBinding(ListView.ItemsSourceProperty, "CustomerItems");
            dataViewLayout.DataListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            dataViewLayout.DataListView.SetBinding(ListView.RefreshCommandProperty, new Binding("LoadCustomersCommand"));
            dataViewLayout.DataListView.SetBinding(InfiniteListView.LoadMoreCommandProperty, new Binding("LoadMoreCustomers"));

            dataViewLayout.DataListView.Footer = footer;

            // TwoWay lets changes made by the layout itself flow back into the view model's prompt
            // state.
            dataViewLayout.SetBinding(EmptyPromptLayout.IsVisibleEmptyProperty, new Binding("IsEmpty", BindingMode.TwoWay));
            dataViewLayout.SetBinding(EmptyPromptLayout.IsErrorViewProperty, new Binding("IsError", BindingMode.TwoWay));
            dataViewLayout.SetBinding(EmptyPromptLayout.NoticeTextProperty, new Binding("EmptyNoticeText", BindingMode.TwoWay));
            dataViewLayout.SetBinding(EmptyPromptLayout.ButtonTextProperty, new Binding("EmptyButtonText", BindingMode.TwoWay));

            dataViewLayout.ButtonTapEvent += OnTappedEmptyView;

            this.AddContentView(dataViewLayout);

            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
            {
                // The argument value is cast directly, so the caller must pass a string keyword.
                mvSearchKeyWord = (string)mvArgumentInfo.ArgumentValue;
                mvViewModel.SearchKeyWord = mvSearchKeyWord;
            }

            // Runs after the keyword is assigned, so the first load is already filtered.
            mvViewModel.LoadCustomersCommand.Execute(null);
        }

        private async void CustomerCellTapped(object sender, EventArgs e)
        {
            if (sender is CustomerViewCell)
            {
                // Reads the item that the recycled cell currently shows.
                CustomerItemModel itemModel = (sender as CustomerViewCell).BindingContext as CustomerItemModel;

                ArgumentInfo argument = new ArgumentInfo()
                {
                    ArgumentValue = itemModel.CustomerId
                };

                // Opens the detail page modally and passes the customer id as its argument value.
                await this.OnPageStart("500002", argument, Enums.PagePushMode.PushModalAsync);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // For a keyword "abc", the title is the two labels joined together, followed by
            // ":abc".
            this.HeaderTitle = ThemeUtils.GetLabel("LabelSearch") + ThemeUtils.GetLabel("TitleCustomer") + ":" + this.mvSearchKeyWord;
        }

        private void OnTappedEmptyView(object sender, EventArgs e)
        {
            // Hides the empty or error prompt before reloading, so the list is shown again while
            // data loads.
            mvViewModel.IsEmpty = false;
            ArgumentInfo argument = (e as AbsEventArgs<ArgumentInfo>).Value;
            bool isNoValue = (bool)argument.ArgumentValue;

            mvViewModel.LoadCustomersCommand.Execute(null);
        }
    }
}
