/*
 * Android renderer for XFWebView that adds login-cookie seeding, a thin loading progress bar and a
 * refresh hook to the native WebView. OnElementChanged can replace the cookie store with the login
 * cookie for the source URL's host. It then assigns RefreshAction so the shared element can
 * request a reload, and attaches a progress bar driven by ChromeClient. OnRefreshWebView reloads
 * from the element's current source.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Webkit;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(XFWebView), typeof(XFWebViewRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class XFWebViewRenderer : WebViewRenderer
    {

        /// <summary>
        /// Mirrors page load progress (0 to 100) onto the given bar. For example, 40 shows the bar
        /// at 40, and 100 hides it until a later load reports less than 100.
        /// </summary>
        public class ChromeClient : WebChromeClient
        {
            private Android.Widget.ProgressBar mvProgressBar;

            public ChromeClient(Android.Widget.ProgressBar pProgressBar)
            {
                mvProgressBar = pProgressBar;
            }

            public override void OnProgressChanged(Android.Webkit.WebView view, int newProgress)
            {
                if (mvProgressBar != null)
                {
                    if (newProgress == 100)
                    {
                        mvProgressBar.Visibility = Android.Views.ViewStates.Gone;
                    }
                    else
                    {
                        if (mvProgressBar.Visibility == Android.Views.ViewStates.Gone)
                            mvProgressBar.Visibility = Android.Views.ViewStates.Visible;
                        mvProgressBar.Progress = newProgress;
                    }
                }
                base.OnProgressChanged(view, newProgress);
            }
        }

        private XFWebView mvSourceView;
        private Android.Webkit.WebView mvTargetView;
        public XFWebViewRenderer(Context context) : base(context)
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {

            base.OnElementChanged(e);

            if (e.NewElement != null && Control != null)
            {
                mvTargetView = this.Control;
                mvSourceView = e.NewElement as XFWebView;

                #region Cookie Webview  
                // Cookies are seeded only when CookieEnable is on and the source is a URL; HTML
                // sources get no cookie.
                if (mvSourceView.CookieEnable)
                {
                    //Cookies  
                    var src = mvSourceView.Source as UrlWebViewSource;
                    if (src != null)
                    {
                        // new Uri throws for a relative or malformed Url. Only its Host is used,
                        // as the domain for the login cookie.
                        var host = new Uri(src.Url);
                        CookieManager _CookieManager = CookieManager.Instance;
                        _CookieManager.SetAcceptCookie(mvSourceView.CookieEnable);
                        // All existing cookies are removed before the login cookie is set, so no
                        // earlier cookie survives alongside it. Flush then writes the store to
                        // persistent storage.
                        _CookieManager.RemoveAllCookie();
                        _CookieManager.SetCookie(host.Host, DraveRix.Runtime.LoginManager.GetInstance().Cookie);
                        _CookieManager.Flush();
                    }
                }
                #endregion

                // The element can now invoke RefreshAction to reload through OnRefreshWebView.
                mvSourceView.RefreshAction = new Action(OnRefreshWebView);
                var progressBar = new Android.Widget.ProgressBar(Context, null, Android.Resource.Attribute.ProgressBarStyleHorizontal);
                // The bar spans the full width and is 10 pixels high, and is added as a child of
                // the WebView itself.
                progressBar.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, 10);
                mvTargetView.AddView(progressBar);
                // The chrome client holds the bar, so progress callbacks can show, update and hide
                // it.
                mvTargetView.SetWebChromeClient(new ChromeClient(progressBar));
            }
        }

        private void OnRefreshWebView()
        {
            // HTML reloads through LoadDataWithBaseURL as UTF-8, and URL sources through LoadUrl. Any other
            // source does nothing.
            var htmlSource = Element.Source as HtmlWebViewSource;
            if (htmlSource != null)
            {
                if (Control != null)
                {
                    Control.LoadDataWithBaseURL(null, htmlSource.Html, "text/html", "UTF-8", null);
                }
                return;
            }
            var urlSource = Element.Source as UrlWebViewSource;
            if (urlSource != null)
            {
                LoadUrl(urlSource.Url);
            }
        }
    }
}
