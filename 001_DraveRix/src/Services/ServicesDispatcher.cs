/*
 * Sends HTTP requests for the app's service layer and turns failures into error text that the
 * response parsers can read. SendRequest looks up a service name for the request model in
 * ServicesMapping.Model2Service and asks App.svInstance for a class name. It then builds that
 * service by reflection with the request and callback, and awaits its Execute. Send, DoGet, DoPost
 * and GetFile each build a fresh HttpClient with a 10-second timeout and a 256000-byte buffer.
 * Send shares session state with LoginManager: it reads the cookie and CSRF token from it, and
 * after a login call it writes the Set-Cookie value back.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading.Tasks;
using DraveRix.Models;
using DraveRix.Extensions;
using System.Text;
using DraveRix.Models.RespModel;
using System.IO;
using DraveRix.Common;
using ExifLib;
using DraveRix.Models.ReqModel;
using DraveRix.Enums.String;
using System.Net;
using Xamarin.Forms;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using DraveRix.Runtime;

namespace DraveRix.Services
{
    public class ServicesDispatcher
    {
        /// <summary>
        /// Header names and media types used when building requests; APPLICATION_FORM is the
        /// content type of Send's request bodies, while DoPost uses the JSON or XML type instead.
        /// </summary>
        public const String ACCEPT = "Accept";
        public const String COOKIE = "Cookie";
        public const String X_CSRF_TOKEN = "X-CSRF-Token";
        public const String APPLICATION_JSON = "application/json";
        public const String APPLICATION_XML = "application/xml";
        public const String APPLICATION_FORM = "application/x-www-form-urlencoded";

        /// <summary>
        /// Single shared instance, created on the first GetInstance call and returned by every
        /// later one.
        /// </summary>
        private static ServicesDispatcher svInstance;

        private ServicesDispatcher()
        {
        }

        public static ServicesDispatcher GetInstance()
        {
            if (svInstance == null)
            {
                svInstance = new ServicesDispatcher();
            }
            return svInstance;
        }

        /// <summary>
        /// Fire-and-forget entry point: as an async void method it cannot be awaited, so results
        /// reach the caller only through the callback handed to the service. A request whose model
        /// name has no entry in Model2Service, or whose service name resolves to a blank class
        /// name, is dropped here without calling the callback.
        /// </summary>
        public async void SendRequest(AbsReqModel req, OnRespCallback callback, ParserMode respMode = ParserMode.Default)
        {
            String lvServicesName;
            if (!ServicesMapping.Model2Service.TryGetValue(req.Name, out lvServicesName))
            {
                System.Diagnostics.Debug.WriteLine("Request ignored! No service module registered for request model: " + req.Name);
                return;
            }
            String lvClassName = App.svInstance.GetServletClassName(lvServicesName);
            if (String.IsNullOrWhiteSpace(lvClassName))
            {
                return;
            }
            try
            {
                // The service type needs a public constructor taking (AbsReqModel, OnRespCallback)
                // in that order, as WatchlistAddCustomService has; Type.GetType searches only the
                // calling assembly and mscorlib unless the name is assembly-qualified.
                object[] @params = new object[] { req, callback };
                IService svc = (IService)Activator.CreateInstance(Type.GetType(lvClassName), @params);
                await svc.Execute();
            }
            catch (Exception ex)
            {
                // Any failure here is only written to debug output, and the callback is not
                // invoked from this method. That includes Type.GetType returning null for an
                // unknown name, a missing constructor, or an exception thrown by Execute.
                System.Diagnostics.Debug.WriteLine("Exception:\nmessage:{0}\nstacktrace:{1}", ex.Message, ex.StackTrace);
            }
        }

        private String UrlFormat(String pUrl)
        {
            return pUrl;
        }

        /// <summary>
        /// Sends one request built from the request model and returns the raw response body, or an
        /// error string in the shape of respMode. The HTTP verb comes from pReqModel.ReqMode, with
        /// GET for any mode other than Post, Put or Delete. pServicesName is used to detect the
        /// login call and to tag exception messages.
        /// </summary>
        private async Task<String> Send(String pUrl, AbsReqModel pReqModel, ParserMode respMode, String pPayload, String pServicesName)
        {
            HttpResponseMessage response;
            Uri uri;
            uri = new Uri(String.Format(pUrl));
            pUrl = pUrl.Replace("-", "%2D");
            if (pUrl.Contains("getQuote?_type=json"))
            {
                pUrl = pUrl + pPayload;
            }
            // Automatic cookie handling is turned off, so the only cookie sent is the one held by
            // LoginManager, added as a raw header below.
            HttpClientHandler _handler = new HttpClientHandler();
            _handler.UseCookies = false;
            // With the 256000-byte cap, reading a larger body throws, and a request running past
            // 10 seconds is cancelled; both land in the catch block and come back as an error
            // string.
            var client = new HttpClient(_handler)
            {
                MaxResponseContentBufferSize = 256000,
                Timeout = new TimeSpan(0, 0, 10)
            };
            try
            {
                client.DefaultRequestHeaders.Host = uri.Host;
                HttpMethod httpMethod = HttpMethod.Get;
                if (pReqModel.ReqMode == AbsReqModel.RequstMode.Post)
                    httpMethod = HttpMethod.Post;
                else if (pReqModel.ReqMode == AbsReqModel.RequstMode.Put)
                    httpMethod = HttpMethod.Put;
                else if (pReqModel.ReqMode == AbsReqModel.RequstMode.Delete)
                    httpMethod = HttpMethod.Delete;
                var request = new HttpRequestMessage(httpMethod, uri);
                // With ParserMode.Default no Accept header is sent.
                if (respMode == ParserMode.Json)
                {
                    request.Headers.Add(ServicesDispatcher.ACCEPT, ServicesDispatcher.APPLICATION_JSON);
                }
                else if (respMode == ParserMode.Xml)
                {
                    request.Headers.Add(ServicesDispatcher.ACCEPT, ServicesDispatcher.APPLICATION_XML);

                }
                String lvCookieString;
                // The cookie and CSRF token are attached only when LoginManager holds non-empty
                // values, so calls made before login go out without them.
                if (!String.IsNullOrEmpty(LoginManager.GetInstance().Cookie))
                {
                    TimeZoneInfo localZone = TimeZoneInfo.Local;
                    lvCookieString = LoginManager.GetInstance().Cookie;
                    request.Headers.Add(ServicesDispatcher.COOKIE, lvCookieString);
                }
                if (!String.IsNullOrEmpty(LoginManager.GetInstance().Token))
                {
                    request.Headers.Add(ServicesDispatcher.X_CSRF_TOKEN, LoginManager.GetInstance().Token);
                }
                
                // A GET never carries a body. For other verbs a non-empty payload is sent as UTF-8
                // form-urlencoded text, and an empty one leaves the request without content.
                if (!String.IsNullOrEmpty(pPayload) && pReqModel.ReqMode != AbsReqModel.RequstMode.Get)
                {
                    StringContent content = new StringContent(pPayload, Encoding.UTF8, ServicesDispatcher.APPLICATION_FORM);
                    request.Content = content;
                }
                response = await client.SendAsync(request);
                if (response != null)
                {
                    // Only the login service's response updates the cached cookie, which later
                    // calls to Send then put in their Cookie header.
                    if ("HKSMobileLogin".Equals(pServicesName))
                    {
                        this.setCookieInCache(response);
                    }
                    // The body is returned whatever the status code, so a 4xx or 5xx reply that
                    // has a body reaches the parser as is; only an empty body is turned into an
                    // error string.
                    String lvJsonContent = await response.Content.ReadAsStringAsync();
                    if (String.IsNullOrEmpty(lvJsonContent))
                    {
                        return GenErrorString(respMode, response.StatusCode, "unkown exception");
                    }
                    else
                    {
                        return lvJsonContent;
                    }
                }
                else
                {
                    return GenErrorString(respMode, response == null ? HttpStatusCode.ExpectationFailed : response.StatusCode);
                }
            }
            catch (Exception ex)
            {
                // Timeouts, network errors and oversized bodies end here, with the service name
                // appended to the message. For example, a failure on HKSMobileQuote yields a
                // result text ending in ":HKSMobileQuote".
                return GenErrorString(respMode, HttpStatusCode.ExpectationFailed, (ex.Message + ":" + pServicesName));
            }
        }

        /// <summary>
        /// Downloads a file and returns its body as a stream, or null for any non-200 status or any
        /// exception. ResponseHeadersRead lets the call return once headers arrive, so the body is
        /// read from the network as the caller consumes the stream. The Host header uses Authority,
        /// which keeps a non-default port.
        /// </summary>
        public async Task<Stream> GetFile(String pUrl)
        {
            HttpResponseMessage response;
            Uri uri;
            HttpClientHandler _handler = new HttpClientHandler();
            _handler.UseCookies = false;
            var client = new HttpClient(_handler)
            {
                MaxResponseContentBufferSize = 256000,
                Timeout = new TimeSpan(0, 0, 10)
            };
            Stream lvFileStream = null;
            uri = new Uri(String.Format(pUrl));
            try
            {
                client.DefaultRequestHeaders.Host = uri.Authority;
                response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead);
                if (response != null && response.StatusCode == HttpStatusCode.OK)
                {
                    lvFileStream = await response.Content.ReadAsStreamAsync();
                }
                return lvFileStream;
            }
            catch (Exception)
            {
                return lvFileStream;
            }
        }

        /// <summary>
        /// Plain GET without the LoginManager cookie or token headers. Unlike Send, only a 200
        /// response returns its body, and every other status becomes an error string.
        /// </summary>
        private async Task<String> DoGet(String pUrl, ParserMode respMode)
        {
            HttpResponseMessage response;
            Uri uri;
            var client = new HttpClient
            {
                MaxResponseContentBufferSize = 256000,
                Timeout = new TimeSpan(0, 0, 10)
            };
            uri = new Uri(String.Format(pUrl));
            try
            {
                client.DefaultRequestHeaders.Host = uri.Host;
                response = await client.GetAsync(uri);
                if (response != null)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return await response.Content.ReadAsStringAsync();
                    }
                    else
                    {
                        return GenErrorString(respMode, response.StatusCode);
                    }
                }
                else
                {
                    return GenErrorString(respMode, HttpStatusCode.ExpectationFailed);
                }
            }
            catch(Exception ex)
            {
                return GenErrorString(respMode, HttpStatusCode.ExpectationFailed,ex.Message.ToString());
            }
        }

        /// <summary>
        /// POST counterpart of DoGet with the same status handling. The body's content type follows
        /// respMode: JSON for ParserMode.Json and XML for every other mode. A null payload makes
        /// the StringContent constructor throw, which the catch turns into an error string.
        /// </summary>
        private async Task<String> DoPost(String pUrl, ParserMode respMode, String pPayload)
        {
            HttpResponseMessage response;
            Uri uri;
            var client = new HttpClient
            {
                MaxResponseContentBufferSize = 256000,
                Timeout = new TimeSpan(0, 0, 10)
            };
            uri = new Uri(String.Format(pUrl));
            try
            {
                client.DefaultRequestHeaders.Host = uri.Host;
                String lvResTypeStr = ServicesDispatcher.APPLICATION_XML;
                if (respMode == ParserMode.Json)
                {
                    lvResTypeStr = ServicesDispatcher.APPLICATION_JSON;
                }
                StringContent content = new StringContent(pPayload, Encoding.UTF8, lvResTypeStr);
                response = await client.PostAsync(uri, content);
                if (response != null)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return await response.Content.ReadAsStringAsync();
                    }
                    else
                    {
                        return GenErrorString(respMode, response.StatusCode);
                    }
                }
                else
                {
                    return GenErrorString(respMode, HttpStatusCode.ExpectationFailed);
                }
            }
            catch (Exception ex)
            {
                return GenErrorString(respMode, HttpStatusCode.ExpectationFailed, ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds a failure response in the format the caller's parser expects; statusCode is
        /// accepted but does not appear in the text. For Json and message "boom" the result is
        /// {"code":"&lt;ResultFormat.String value&gt;","status":"&lt;ResponseStatus.Error
        /// value&gt;","result":"boom"}. For Xml the code and message go into returnCode and
        /// errorMessage, and ParserMode.Default yields an empty string.
        /// </summary>
        private String GenErrorString(ParserMode mode, System.Net.HttpStatusCode statusCode, String error = "")
        {
            String result = String.Empty;
            String lvResCode = ResultFormat.String.GetStringValue();
            String lvResStatus = ResponseStatus.Error.GetStringValue();
            String lvMessage = error;
            switch (mode)
            {
                case ParserMode.Json:
                    result = "{\"code\":\"" + lvResCode + "\",\"status\":\"" + lvResStatus + "\",\"result\":\"" + lvMessage + "\"}";
                    break;
                case ParserMode.Xml:
                    result = "<Action><returnCode>" + lvResCode + "</returnCode><errorMessage>" + lvMessage + "</errorMessage></Action>";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Stores the login response's Set-Cookie value in LoginManager, and only for a 200
        /// response. When several Set-Cookie headers arrive, each one overwrites the previous, so
        /// only the last is kept and sent on later requests.
        /// </summary>
        private void setCookieInCache(HttpResponseMessage response)
        {
            if (response != null && response.StatusCode == HttpStatusCode.OK)
            {
                IEnumerable<String> values = null;
                if (response.Headers.TryGetValues("Set-Cookie", out values))
                {
                    foreach (String cookieString in values)
                    {
                        LoginManager.GetInstance().Cookie = cookieString;
                    }
                }
            }
        }
    }
}
