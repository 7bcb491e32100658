/*
 * Shows the privacy notice in a WebView sized to the page content area. It loads a URL built from
 * the company's WebSiteLocation setting and the current language code, and the view sits in a
 * plain stack layout with a small top padding.
 */
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Pages.Services
{
    /// <summary>
    /// 隐私声明页面
    /// </summary>
    public class PrivacyNoticePage : AbsPage
    {
        public PrivacyNoticePage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
        }

        public PrivacyNoticePage() : base()
        {
        }

        public override void CreateComponents()
        {
            // The language code fills {0}; with code "en" the path ends
            // "pages/basic_page/en/privacy.html". WebSiteLocation is joined as-is, so it must end
            // with a slash.
            var ltXFCachedWebView = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = PageContentWidth,
                HeightRequest = PageContentHeight,
                Source = string.Format(App.svInstance.GetCompanyProperty<string>("WebSiteLocation") + "pages/basic_page/{0}/privacy.html", ThemeUtils.GetCurrentLanguage().Code)
            };

            // A plain layout with no pull-to-refresh.
            var contentLayout = new StackLayout
            {
                Padding = new Thickness(0, 5, 0, 0),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
                Children = {
                    ltXFCachedWebView,
                }
            };

            // Add refresh box to page
            AddContentView(contentLayout);
        }
    }
}
