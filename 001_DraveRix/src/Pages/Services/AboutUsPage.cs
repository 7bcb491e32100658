/*
 * Displays an about page as web content in a WebView that fills the screen. The address combines
 * the company's website location, a fixed path and the current language code.
 */
using System;

using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Models;

namespace DraveRix.Pages.Services
{
	public class AboutUsPage : AbsPage
	{
        public AboutUsPage(ArgumentInfo argumentInfo): base(argumentInfo)
        {
        }

        public AboutUsPage()
        {
        }

        //in Page Life-cycle, just for programmer rebuild ui, easy to track code 
        public override void CreateComponents()
        {
            // The base address is joined with the path before String.Format fills {0}, and no
            // separator is added between them. For example, a base "B/" and language code "en"
            // give "B/pages/basic_page/en/about_us.html", so the base must end with a separator.
            var lvWeb = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 100,
                HeightRequest = 100,
                Source = String.Format(App.svInstance.GetCompanyProperty<string>("WebSiteLocation") + "pages/basic_page/{0}/about_us.html", ThemeUtils.GetCurrentLanguage().Code)
            };
           

            var lvMainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0),
                Spacing = 0
            };

            lvMainLayout.Children.Add(lvWeb);

            AddContentView(lvMainLayout);
        }
	}
}
