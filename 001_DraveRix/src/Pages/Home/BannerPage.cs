/*
 * Shows a web page whose address comes from the page argument, with a spinner in its place while
 * it loads. CreateComponents builds a vertical stack holding the spinner and a hidden web view and
 * subscribes to the view's navigation events. OnAppearing then sets the header title and the web
 * view source from the argument. The two navigation handlers swap visibility, so the spinner and
 * the web view are never shown together.
 */
using DraveRix.Models;
using Xamarin.Forms;

namespace DraveRix.Pages.Home
{
    public class BannerPage : AbsPage
    {
        ActivityIndicator mvLoadingIndicator;
        WebView mvBannerWebView;

        public BannerPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            
        }

        public BannerPage()
        {
            
        }

        public override void CreateComponents()
        {
            // Starts visible and running so something is on screen before the first Navigated
            // event; afterwards it is only hidden and shown, never stopped.
            this.mvLoadingIndicator = new ActivityIndicator()
            {
                IsVisible = true,
                IsRunning = true,
                Color = Device.OnPlatform(Color.Black, Color.Default, Color.Default),
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 30,
                HeightRequest = 30,
            };

            // Stays hidden until OnWebViewEndNavigating reveals it.
            this.mvBannerWebView = new WebView()
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 100,
                HeightRequest = 100,
            };
            // Fires for every navigation, including links followed inside the page, so each one
            // hides the content again until Navigated arrives.
            mvBannerWebView.Navigating += OnWebViewStartNavigating;
            mvBannerWebView.Navigated += OnWebViewEndNavigating;

            var contentView = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0),
                Spacing = 0,
                Children =
                {
                    this.mvLoadingIndicator,
                    this.mvBannerWebView
                }
            };

            AddContentView(contentView);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Without an argument no source is set, so no navigation happens and the spinner stays
            // on screen.
            if (mvArgumentInfo != null)
            {
                if (mvArgumentInfo.ArgumentType != null)
                {
                    this.HeaderTitle = mvArgumentInfo.ArgumentType;
                }

                if (mvArgumentInfo.ArgumentValue != null)
                {
                    // This runs on every appearance, so coming back to the page assigns the
                    // address again.
                    this.mvBannerWebView.Source = mvArgumentInfo.ArgumentValue.ToString();
                }
            }

        }

        void OnWebViewStartNavigating(object sender, WebNavigatingEventArgs e)
        {
            this.mvLoadingIndicator.IsVisible = true;
            this.mvBannerWebView.IsVisible = false;
        }

        void OnWebViewEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            this.mvLoadingIndicator.IsVisible = false;
            this.mvBannerWebView.IsVisible = true;
        }
        

    }
}
