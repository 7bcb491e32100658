/*
 * Shows a WebView that fills the app area. The argument's value is cast to a string to give the
 * web source, and the argument's type becomes the header title.
 */
using DraveRix.Models;
using Xamarin.Forms;

namespace DraveRix.Pages.Home
{
    public class WebViewPage : AbsPage
    {
        private WebView mvWebView;

        public WebViewPage() : this(new ArgumentInfo())
        {
        }

        public WebViewPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
        }

        public override void CreateComponents()
        {
            // A value that is not a string makes this cast throw InvalidCastException.
            var source = (string)mvArgumentInfo.ArgumentValue;

            mvWebView = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = App.AppAreaWidth,
                HeightRequest = App.AppAreaHeight,
                Source = source
            };

            AddContentView(mvWebView);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The header is set again from the argument each time the page appears.
            var title = mvArgumentInfo.ArgumentType;
            HeaderTitle = title;
        }
    }
}
