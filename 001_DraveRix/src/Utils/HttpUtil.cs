/*
 * Sends blocking GET and form-encoded POST requests and turns the response body into an object
 * through XmlUtil or JsonUtil. The four request methods share one HttpClient and handler held in
 * static fields, which Init builds under a lock on first use. Each method waits on the task
 * results synchronously, requires a 2xx status, reads the body as a string and deserializes it.
 * Any exception along the way makes it return default(T), which is null for reference types and
 * zero for numbers.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace DraveRix.Utils
{
    public class HttpUtil
    {
        /// <summary>
        /// Shared by every call and every thread. It stays null until Init first runs.
        /// </summary>
        static HttpClient httpClient;
        static HttpClientHandler handler;
        static readonly object initLock = new object();
        
        public HttpUtil()
        {
           
        }

        /// <summary>
        /// The first call builds the shared handler and client; later calls reuse them.
        /// </summary>
        static void Init()
        {
            // The lock lets only one of several concurrent first calls build the client. The null
            // check inside it turns every later call into an early return.
            lock (initLock)
            {
                if (httpClient != null)
                {
                    return;
                }
                handler = new HttpClientHandler();
                // With redirects off, a 3xx response comes back as is. EnsureSuccessStatusCode in
                // the callers then throws, because only 200-299 count as success, so a redirect
                // ends in default(T).
                handler.AllowAutoRedirect = false;
                // Each call starts with no cookies, as with a handler of its own.
                handler.UseCookies = false;
                httpClient = new HttpClient(handler);
                // 1024 * 250 = 256000 bytes. GetAsync and PostAsync buffer the whole body, so a
                // larger body makes the request fail and the caller returns default(T).
                httpClient.MaxResponseContentBufferSize = 1024 * 250;
                httpClient.DefaultRequestHeaders.Add("user-agent",
                                            "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; WOW64; Trident/6.0)");
            }
        }

        #region Http

        public static T DoGetAsyncForXml<T>(string url)
        {
            try
            {
                Init();
                // A non-2xx status throws HttpRequestException from EnsureSuccessStatusCode, which
                // the first catch handles. A transport failure instead comes out of .Result
                // wrapped in AggregateException and falls to the second catch.
                Task<HttpResponseMessage> respStr = httpClient.GetAsync(url);
                respStr.Result.EnsureSuccessStatusCode();
                // XmlUtil.Deserialize<T>(string) returns default(T) on bad XML instead of
                // throwing, so a malformed body looks the same as a failed request.
                return XmlUtil.Deserialize<T>(respStr.Result.Content.ReadAsStringAsync().Result);
            }
            catch (HttpRequestException)
            {
                return default(T);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public static T DoGetAsyncForJson<T>(string url)
        {
            try
            {
                Init();
                Task<HttpResponseMessage> respStr = httpClient.GetAsync(url);
                respStr.Result.EnsureSuccessStatusCode();
                // JsonUtil.Deserialize throws on malformed JSON, and that exception lands in the
                // general catch below.
                return JsonUtil.Deserialize<T>(respStr.Result.Content.ReadAsStringAsync().Result);
            }
            catch (HttpRequestException)
            {
                return default(T);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public static T DoPostAsyncForXml<T>(string url, Dictionary<string, string> param)
        {
            try
            {
                Init();
                // param becomes an application/x-www-form-urlencoded body of key=value pairs, in
                // the order the dictionary enumerates them.
                Task<HttpResponseMessage> respStr = httpClient.PostAsync(url, new FormUrlEncodedContent(param));
                respStr.Result.EnsureSuccessStatusCode();
                return XmlUtil.Deserialize<T>(respStr.Result.Content.ReadAsStringAsync().Result);
            }
            catch (HttpRequestException)
            {
                return default(T);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public static T DoPostAsyncForJson<T>(string url, Dictionary<string, string> param)
        {
            try
            {
                Init();
                Task<HttpResponseMessage> respStr = httpClient.PostAsync(url, new FormUrlEncodedContent(param));
                respStr.Result.EnsureSuccessStatusCode();
                return JsonUtil.Deserialize<T>(respStr.Result.Content.ReadAsStringAsync().Result);
            }
            catch (HttpRequestException)
            {
                return default(T);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
        #endregion
    }
}
