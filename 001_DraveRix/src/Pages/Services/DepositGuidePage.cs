/*
 * Fills the page with a WebView showing a deposit guide HTML page chosen by the current UI
 * language.
 */
using DraveRix.Models;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Pages.Services
{

    /// <summary>
    /// 『入金指南』页
    /// </summary>
    public class DepositGuidePage : AbsPage
    {
        public DepositGuidePage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
        }

        public DepositGuidePage()
        {

        }

        public override void CreateComponents()
        {
            // The URL is plain concatenation, so the WebSiteLocation value must end with a slash:
            // base "X/" and code "en" give "X/pages/basic_page/en/deposit_guide.html". The 100×100
            // request is only a minimum; FillAndExpand stretches it.
            var mvWebView = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 100d,
                HeightRequest = 100d,
                Source = App.svInstance.GetCompanyProperty<string>("WebSiteLocation") + $"pages/basic_page/{ThemeUtils.GetCurrentLanguage().Code}/deposit_guide.html"
            };

            var lvMainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0),
                Spacing = 0.0,
                Children =
                {
                    mvWebView
                }
            };
            AddContentView(lvMainLayout);
        }
    }
}
