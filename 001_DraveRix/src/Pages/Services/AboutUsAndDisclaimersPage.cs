/*
 * Shows a fixed list of four pages, each looked up by its code through App.svInstance.GetPageInfo.
 * Tapping a row opens the page named by that row's Code. The list does not scroll, so all four
 * rows must fit on screen.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using DraveRix.Controls;
using DraveRix.Models;
using DraveRix.Theme;

namespace DraveRix.Pages.Services
{
	public class AboutUsAndDisclaimersPage : AbsPage
    {
        public AboutUsAndDisclaimersPage(ArgumentInfo argumentInfo): base(argumentInfo)
        {
        }

        public AboutUsAndDisclaimersPage()
        {
        }

        //in Page Life-cycle, just for programmer rebuild ui, easy to track code 
        public override void CreateComponents()
        {
            //Services data
            var lvServicesView = new XFListView()
            {
                SeparatorColor = ThemeUtils.SeparatorColor(),
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HasUnevenRows = true,
                IsPullToRefreshEnabled = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ScrollEnabled = false,
                Margin = new Thickness(0, 10, 0, 0),
                ItemsSource = GetsServivesCellData(),
                ItemTemplate = new DataTemplate(() => {
                    // A new cell is created for each item. The cell is left to read the bound
                    // PageModel for its own display.
                    return new AboutUsAndDisclaimersViewCell();
                })
            };

            // Taps go to OnTappItemEvent, which does the navigation. The list itself has no
            // selection logic.
            lvServicesView.ItemTapped += OnTappItemEvent;


            var lvMainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Spacing = 0
            };

            lvMainLayout.Children.Add(lvServicesView);
           
            AddContentView(lvMainLayout);
        }

        async void OnTappItemEvent(object sender, ItemTappedEventArgs e) {

            var lvItem = e.Item;

            // Items that are not a PageModel are ignored. This includes a null entry from
            // GetPageInfo, because the is-check fails on null.
            if (lvItem is PageModel)
            {
                var lvPageModel = lvItem as PageModel;
                // Opens the tapped entry's page with an empty ArgumentInfo, using this page's
                // PushMode.
                await OnPageStart(lvPageModel.Code, new ArgumentInfo(), PushMode);
            }
        }

        /// <summary>
        /// Builds the list fresh each time it is called. The row order follows the order of the
        /// codes below, and duplicates would show as separate rows.
        /// </summary>
        private List<PageModel> GetsServivesCellData() {
           return new List<PageModel>() {
                App.svInstance.GetPageInfo("100007"),
                App.svInstance.GetPageInfo("100006"),
                App.svInstance.GetPageInfo("100010"),
                App.svInstance.GetPageInfo("100029")
            };
        }
	}
}
