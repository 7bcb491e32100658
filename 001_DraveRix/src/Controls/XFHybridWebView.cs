using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    /// <summary>
    /// WebView whose page can call back into the app with Native(name, data). After each page load
    /// a Native function is injected that navigates to xfhybrid://name?data; that navigation is
    /// cancelled and handed to the callback registered under the name.
    /// </summary>
    public class XFHybridWebView : WebView
    {
        private const string svScheme = "xfhybrid://";
        private const string svNativeScript =
            "window.Native = function(name, data) { window.location.href = '" + svScheme + "' + name + '?' + encodeURIComponent(data == null ? '' : String(data)); };";

        private Dictionary<string, Action<string>> mvCallbacks = new Dictionary<string, Action<string>>(StringComparer.OrdinalIgnoreCase);

        public XFHybridWebView()
        {
            Navigated += OnPageNavigated;
            Navigating += OnPageNavigating;
        }

        /// <summary>
        /// A later registration under the same name replaces the earlier one. The action gets the
        /// data as the page passed it, and may run off the UI thread.
        /// </summary>
        public void RegisterCallback(string pName, Action<string> pAction)
        {
            mvCallbacks[pName] = pAction;
        }

        private async void OnPageNavigated(object sender, WebNavigatedEventArgs e)
        {
            if (e.Result == WebNavigationResult.Success)
            {
                await EvaluateJavaScriptAsync(svNativeScript);
            }
        }

        private void OnPageNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url == null || !e.Url.StartsWith(svScheme, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            e.Cancel = true;
            string lvCall = e.Url.Substring(svScheme.Length);
            int lvQuery = lvCall.IndexOf('?');
            string lvName = lvQuery < 0 ? lvCall : lvCall.Substring(0, lvQuery);
            string lvData = lvQuery < 0 ? string.Empty : Uri.UnescapeDataString(lvCall.Substring(lvQuery + 1));
            Action<string> lvAction;
            if (mvCallbacks.TryGetValue(lvName.TrimEnd('/'), out lvAction))
            {
                lvAction(lvData);
            }
        }
    }
}
