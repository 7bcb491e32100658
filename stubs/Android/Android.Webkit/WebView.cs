// Stands in for Android.Webkit (Mono.Android): a web view that takes its page (nothing is drawn,
// so nothing is fetched) and reports it loaded to its chrome client; the cookie store.
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace Android.Webkit
{
    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView pView, int pNewProgress)
        {
        }
    }

    public class WebView : AbsoluteLayout
    {
        private WebChromeClient mvChromeClient;

        public WebView(Context pContext) : base(pContext)
        {
        }

        internal string Url { get; private set; }

        internal string Data { get; private set; }

        public void SetWebChromeClient(WebChromeClient pClient)
        {
            mvChromeClient = pClient;
        }

        public void LoadUrl(string pUrl)
        {
            Url = pUrl;
            Data = null;
            Loaded();
        }

        public void LoadData(string pData, string pMimeType, string pEncoding)
        {
            Url = null;
            Data = pData;
            Loaded();
        }

        public void LoadDataWithBaseURL(string pBaseUrl, string pData, string pMimeType, string pEncoding, string pHistoryUrl)
        {
            LoadData(pData, pMimeType, pEncoding);
        }

        private void Loaded()
        {
            WebChromeClient lvClient = mvChromeClient;
            Post(() => lvClient?.OnProgressChanged(this, 100));
        }
    }

    public class CookieManager : Java.Lang.Object
    {
        private readonly Dictionary<string, List<string>> mvCookies = new Dictionary<string, List<string>>();

        public static CookieManager Instance { get; } = new CookieManager();

        internal bool AcceptCookie { get; private set; } = true;

        public void SetAcceptCookie(bool pAccept)
        {
            AcceptCookie = pAccept;
        }

        public void RemoveAllCookie()
        {
            lock (mvCookies)
            {
                mvCookies.Clear();
            }
        }

        public void SetCookie(string pUrl, string pValue)
        {
            lock (mvCookies)
            {
                if (!mvCookies.TryGetValue(pUrl, out List<string> lvList))
                {
                    mvCookies[pUrl] = lvList = new List<string>();
                }
                lvList.Add(pValue);
            }
        }

        /// <summary>
        /// The cookies set for the address, as one Cookie header ("a=1; b=2"); null when none.
        /// </summary>
        public string GetCookie(string pUrl)
        {
            lock (mvCookies)
            {
                return mvCookies.TryGetValue(pUrl, out List<string> lvList) && lvList.Count > 0 ? string.Join("; ", lvList) : null;
            }
        }

        /// <summary>
        /// The store lives in memory only on this host, so there is nothing to write out.
        /// </summary>
        public void Flush()
        {
        }
    }
}
