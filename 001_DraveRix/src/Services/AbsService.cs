/*
 * Sends one HTTP request per service object to the app's server, or to another server, and turns
 * the reply into a response model. A subclass constructor sets mvParameter to a relative path and
 * may clear mvCheckSession. Its Execute calls DoSendRequest, which maps the request model's
 * ReqMode to an HTTP method and calls Build for the body, which may also finish mvParameter. Send
 * then adds headers taken from the LoginManager singleton and returns either the raw reply or an
 * error payload in the expected format. The subclass Extract parses that text through ExtractBy
 * and ParseToList, invalid sessions clear the stored login, and the callback runs on the main
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using Newtonsoft.Json;
using System.Net;
using System.Threading;
using DraveRix.Models.RespModel;
using DraveRix.Interface;
using Xamarin.Forms;
using DraveRix.Interface.Device;
using DraveRix.Extensions;
using DraveRix.Theme;
using DraveRix.Runtime;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;

namespace DraveRix.Services
{
	/// <summary>
	/// 呼叫 Server 的流程 Service
	/// 使用到的 Http Method GET POST PUT DELETE
	/// </summary>
	public abstract class AbsService:IService
	{
		public const string ACCEPT = "Accept";
        public const string COOKIE = "Cookie";
		public const string X_CSRF_TOKEN = "X-CSRF-Token";
		public const string APPLICATION_JSON = "application/json";
		public const string APPLICATION_XML = "application/xml";
        public const string APPLICATION_FORM = "application/x-www-form-urlencoded";
        public const string X_REQUESTED_WTIH = "X-Requested-Wtih";
        /// <summary>
        /// Path pieces that subclasses join into mvParameter; ParameterConnector separates the path
        /// from a query string produced by a request model's ToString.
        /// </summary>
        protected const string ParameterConnector = "?";
        protected const string V1 = "v1/";
        protected const string Router = "router/";

        //=== [Fields of this class] ======================================
        public string ServiceActionName { get; set; }
        /// <summary>
        /// When true, GetServiceUrl uses OTHERSERVER_LOCATION and Send leaves out the Cookie,
        /// X-Requested-Wtih and X-CSRF-Token headers.
        /// </summary>
        protected bool mvCallOtherServer;
        /// <summary>
        /// With the default of true, Send builds no request while LoginManager reports no login and
        /// returns an invalid-session JSON payload instead; services that need no login set this to
        /// false.
        /// </summary>
        protected bool mvCheckSession = true;
        protected string OTHERSERVER_LOCATION = "";
        /// <summary>
        /// Read once per instance at construction and prefixed to mvParameter by plain
        /// concatenation; the subclass paths have no leading slash (for example "v1/flag"), so this
        /// base must end with one.
        /// </summary>
        protected string SERVICE_LOCATION = App.svInstance.GetCompanyProperty<string>("ServiceLocation");
		protected DraveRix.Models.ReqModel.AbsReqModel mvRequestModel;
		/// <summary>
		/// Relative path plus an optional query; it starts empty, is set by subclass constructors,
		/// and some Build overrides append to it or format it.
		/// </summary>
		protected string mvParameter = "";
        protected OnRespCallback OnRespCallback { get; }
		/// <summary>
		/// A null request model is accepted here, but DoSendRequest reads mvRequestModel.ReqMode,
		/// so a model is required before sending; a missing Language is filled with the current
		/// theme language.
		/// </summary>
		public AbsService (AbsReqModel req, OnRespCallback callback)
		{ 
			this.mvRequestModel = req;

            if (mvRequestModel != null)
            {
                if(mvRequestModel.Language == null)
                {
                    mvRequestModel.Language = ThemeUtils.GetCurrentLanguage();
                }
            }
            this.OnRespCallback = callback;
		}

		public abstract Task<AbsRespModel> Execute ();

		/// <summary>
		/// Returns the body text used for non-GET requests; several overrides also complete
		/// mvParameter, which is why DoSendRequest calls it before Send.
		/// </summary>
		public abstract String Build ();

		/// <summary>
		/// Turns the raw reply into a response model; it is called inside a try block, so if it
		/// throws, the model stays null and the callback receives null.
		/// </summary>
		public abstract AbsRespModel Extract (Models.MessageArgs msg);

        /// <summary>
        /// reqMode picks the body content type and respMode picks the Accept header and the error
        /// payload format; any ReqMode other than Post, Put or Delete is sent as GET.
        /// </summary>
        protected async Task<AbsRespModel> DoSendRequest(ParserMode reqMode, ParserMode respMode = ParserMode.Json)
        {
            HttpMethod method = HttpMethod.Get;
            if (mvRequestModel.ReqMode == AbsReqModel.RequstMode.Post)
            {
                method = HttpMethod.Post;
            }
            else if (mvRequestModel.ReqMode == AbsReqModel.RequstMode.Put)
            {
                method = HttpMethod.Put;
            }
            else if (mvRequestModel.ReqMode == AbsReqModel.RequstMode.Delete)
            {
                method = HttpMethod.Delete;
            }
            // Build must run before Send because Send reads mvParameter through GetServiceUrl, and
            // Build may still change it.
            string json = this.Build();
            String payload = await this.Send(method, respMode, json, reqMode);

            AbsRespModel model = null;
            try
            {
                model = this.Extract(new MessageArgs(respMode, payload));
            }
            catch (Exception ex)
            {
            }
            // Runs before the callback so that login state is already cleared when the UI reacts
            // to an invalid-session reply.
            this.CheckServletSession(model);

            //Response Message
            if (OnRespCallback != null)
            {
                // The callback is marshalled to the main thread, while the same model is also
                // returned to whoever awaits this task.
                Device.BeginInvokeOnMainThread(() =>
                {
                    OnRespCallback(model);
                });
            }
            return model;
        }

        /// <summary>
        /// Overload that sends the body as form data.
        /// </summary>
        protected async Task<AbsRespModel> DoSendRequest(ParserMode respMode = ParserMode.Json)
        {
            return await DoSendRequest(ParserMode.Form, respMode);
        }

        /// <summary>
        /// Failures inside the request block come back as a GenErrorString payload rather than as
        /// an exception, so Extract receives a parsable message for network errors, timeouts and
        /// empty replies.
        /// </summary>
        private async Task<string> Send(HttpMethod pHttpMethod, ParserMode respMode, string pPayload, ParserMode reqModel=ParserMode.Form)
        {
            GC.SuppressFinalize(this);
            // Checked before anything is built, so an offline device makes no request.
            if (!DependencyService.Get<IPhoneService>().IsNetworkAvailable.Value)
            {
                return this.GenErrorString(respMode, HttpStatusCode.ExpectationFailed, ThemeUtils.GetLabel("NetworkUnavailable"));
            }
            if (this.mvCheckSession && !LoginManager.GetInstance().IsLogin())
            {
                string message = "Invalid Session";
                // This payload is JSON even when respMode is Xml.
                return "{\"code\":\"" + DraveRix.Enums.String.ResultFormat.String.GetStringValue() + "\",\"status\":\"" + DraveRix.Enums.String.ResponseStatus.InvalidSession.GetStringValue() + "\",\"result\":\"" + message + "\"}";
            }
			using (HttpClientHandler handler = new HttpClientHandler())
			{
				// With automatic cookie handling off, the only Cookie header is the one added by
				// hand from LoginManager below.
				handler.UseCookies = false;
				using (HttpClient httpClient = new HttpClient(handler))
				{
					// The same 30 seconds is used as the HttpClient timeout and as the
					// cancellation token's deadline.
					var httpClientTimeout = new TimeSpan(0, 0, 30);
					Uri uri = new Uri(this.GetServiceUrl());

					// Raises the response buffer limit to the largest int value.
					httpClient.MaxResponseContentBufferSize = 2147483647;
					httpClient.Timeout = httpClientTimeout;

					CancellationTokenSource cts = new CancellationTokenSource();
					cts.CancelAfter(httpClientTimeout);
					try
					{
						httpClient.DefaultRequestHeaders.UserAgent.ParseAdd(App.svInstance.AppUserAgent);
						// The authority includes the port when the URI has one, for example
						// host:8080.
						httpClient.DefaultRequestHeaders.Host = uri.Authority;
						HttpRequestMessage req = new HttpRequestMessage(pHttpMethod, uri);
                        //===[ add httpHeader here ]
                        req.Headers.Add("Services-Customer-Messages-Version", "1.1");
                        req.Headers.Add("Services-Flag-Toggle-Version", "1.1");
                        req.Headers.Add("Services-User-Login-Version", "1.3");
                        req.Headers.Add("Services-Flag-Update-Version", "1.1");
                        req.Headers.Add("Services-Customer-Fans-Version", "1.1");
						// Any respMode other than Json or Xml sends no Accept header.
						if (respMode == ParserMode.Json)
						{
							req.Headers.Add(AbsService.ACCEPT, AbsService.APPLICATION_JSON);
						}
						else if (respMode == ParserMode.Xml)
						{
							req.Headers.Add(AbsService.ACCEPT, AbsService.APPLICATION_XML);
						}
						// The session cookie and the CSRF token are only sent to the app's own
						// server.
						if (!String.IsNullOrEmpty(LoginManager.GetInstance().Cookie)&& !this.mvCallOtherServer)
						{
                            var cook = LoginManager.GetInstance().Cookie;
                            req.Headers.Add(AbsService.COOKIE, cook);
						}
                        if (!this.mvCallOtherServer)
                        {
                            req.Headers.Add(AbsService.X_REQUESTED_WTIH, "TCS_WEBSERVICES");
                        }
						if (!String.IsNullOrEmpty(LoginManager.GetInstance().Token) && !this.mvCallOtherServer)
						{
							req.Headers.Add(AbsService.X_CSRF_TOKEN, LoginManager.GetInstance().Token);
						}

						// A body is attached only when there is text and the method is not GET;
						// GET services carry their parameters in the query of mvParameter.
						if (!String.IsNullOrEmpty(pPayload) && pHttpMethod != HttpMethod.Get)
						{
                            if (reqModel == ParserMode.Json)
                            {
							    req.Content = new StringContent(pPayload, Encoding.UTF8, AbsService.APPLICATION_JSON);
                            }
                            else
                            {
                                req.Content = new StringContent(pPayload, Encoding.UTF8, AbsService.APPLICATION_FORM);
                            }
						}
						// The status code is not checked for success here; a non-empty body is
						// returned whatever the status.
						HttpResponseMessage httpResponse = await httpClient.SendAsync(req, cts.Token);

						if (httpResponse != null)
						{
							string result = await httpResponse.Content.ReadAsStringAsync();

							//設定Cookie取得
							if ("login".Equals(ServiceActionName) || "forgetPassword".Equals(ServiceActionName) || "resetPassword".Equals(ServiceActionName))
							{
								JsonSerializerSettings settings = new JsonSerializerSettings();
								settings.MissingMemberHandling = MissingMemberHandling.Ignore;
                                AbsRespModel loginModel = JsonConvert.DeserializeObject<AbsRespModel>(result, settings);
								if (loginModel.ResponseStatus == ResponseStatus.Success)
								{
                                    // login and forgetPassword store the Set-Cookie value, while a
                                    // successful resetPassword clears the stored cookie.
                                    if ("login".Equals(ServiceActionName) || "forgetPassword".Equals(ServiceActionName))
									{
										this.setCookieInCache(httpResponse);
									}
									else {
										LoginManager.GetInstance().Cookie = null;
									}
								}
							}

							if (String.IsNullOrEmpty(result))
							{
								// An empty body becomes a maintenance error that carries the real
								// HTTP status code.
								return this.GenErrorString(respMode, httpResponse.StatusCode, ThemeUtils.GetLabel("MessageSystemMaintenance"));
							}
							else
							{
								return result;
							}
						}
						else
						{
							HttpStatusCode responseStatusCode = (httpResponse == null) ? HttpStatusCode.ExpectationFailed : httpResponse.StatusCode;

							return this.GenErrorString(respMode, responseStatusCode, ThemeUtils.GetLabel("MessageSystemMaintenance"));
						}
					}
					catch (TaskCanceledException ex)
					{
						if (!cts.Token.IsCancellationRequested)
						{
							return this.GenErrorString(respMode, HttpStatusCode.ExpectationFailed, ThemeUtils.GetLabel("MessageSystemTimeout"));
						}
						else
						{
							return this.GenErrorString(respMode, HttpStatusCode.ExpectationFailed, ThemeUtils.GetLabel("MessageSystemMaintenance"));
						}
					}
					catch (Exception ex)
					{
						// Any other failure during the request or reply reading becomes a
						// maintenance error with ExpectationFailed.
						return this.GenErrorString(respMode, HttpStatusCode.ExpectationFailed, ThemeUtils.GetLabel("MessageSystemMaintenance"));
					}
				}
			} 
        }

        /// <summary>
        /// Plain concatenation: a base ending in "/api/" plus "v1/bulletin" gives a URL ending in
        /// "/api/v1/bulletin".
        /// </summary>
        protected string GetServiceUrl()
        {
            if (this.mvCallOtherServer)
            {
                return this.OTHERSERVER_LOCATION + this.mvParameter;
            }
            else
            {
				return this.SERVICE_LOCATION + this.mvParameter;
            }
        }
        private string UrlFormat(string pUrl)
        {
            pUrl = pUrl.Replace("-", "%2D");
            return pUrl;
        }

        /// <summary>
        /// Acts only on a 200 response; each Set-Cookie value overwrites the previous one, so when
        /// there are several, the last one is kept.
        /// </summary>
        private void setCookieInCache(HttpResponseMessage response)
        {
            if (response != null && HttpStatusCode.OK == response.StatusCode)
            {
				IEnumerable<string> cookies = null;
				if (response.Headers.TryGetValues("Set-Cookie", out cookies))
				{
					foreach (string cook in cookies)
					{
						LoginManager.GetInstance().Cookie = cook; 
					}
				}
            }
        }

        /// <summary>
        /// 檢查session
        /// </summary>
        protected void CheckServletSession(AbsRespModel pRespModel)
        {
            // A null model, as left by a failed Extract, is ignored.
            if (pRespModel == null)
            {
                return;
            }
            try {
                // An invalid-session reply clears the cookie and the current user and saves an
                // empty "auto_ac" shared value; one specific message code is replaced with the
                // text "Invalid Session".
                if (pRespModel.ResponseStatus == DraveRix.Enums.String.ResponseStatus.InvalidSession)
                {
                    LoginManager.GetInstance().Cookie = null;
                    LoginManager.GetInstance().CurrentUser = null;

					DependencyService.Get<ICrossPlatformServices>().SaveUserShared("auto_ac", "");
					if (!string.IsNullOrEmpty(pRespModel.Message))
					{
						if (pRespModel.Message.Equals("0031001"))
						{
							pRespModel.Message = "Invalid Session";
						}
                    }
                }
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds a minimal payload in the same envelope shape as a server reply, so failures go
        /// through the normal Extract path; for Json with error "X" the result is code =
        /// ResultFormat.String value, status = Error value, result = "X"; any other mode yields an
        /// empty string.
        /// </summary>
        protected string GenErrorString(ParserMode mode, HttpStatusCode statusCode, String error = "")
        {
            String jsonRtn = String.Empty;
            String returnCode = DraveRix.Enums.String.ResultFormat.String.GetStringValue();
            String status = DraveRix.Enums.String.ResponseStatus.Error.GetStringValue();

            string errorM = error;

            switch (mode)
            {
                case ParserMode.Json:
                    jsonRtn = "{\"code\":\"" + returnCode + "\",\"status\":\"" + status + "\",\"result\":\"" + errorM + "\"}";
                    break;
                case ParserMode.Xml:
                    jsonRtn = "<Action><returnCode>" + returnCode + "</returnCode><errorMessage>" + errorM + "</errorMessage></Action>";
                    break;
            }

            return jsonRtn;
        }

        /// <summary>
        /// Handles only Json messages, so t is left untouched for any other mode. The envelope is
        /// parsed first; a String result becomes Message, an Array result leaves t as passed, and
        /// an object result is mapped into t as follows.
        /// </summary>
        protected void ExtractBy<T>(MessageArgs msg, ref T t, string pSubNode = "")
        {
            try
            {
                if (msg.Mode == ParserMode.Json)
                {
                    JsonSerializerSettings settings = new JsonSerializerSettings();
                    settings.MissingMemberHandling = MissingMemberHandling.Ignore;
                    AbsRespModel model = JsonConvert.DeserializeObject<AbsRespModel>(msg.Message, settings);
					if (model.ResultFormat == ResultFormat.String)
					{
						model.Message = model.Result.ToString();
					}
					else if(model.ResultFormat != ResultFormat.Array)
                    {
						JObject jsonObj = (JObject)(model.Result);
						JToken data = null;
						// When pSubNode names a property of the result object, only that property
						// is deserialized, and the new object replaces the caller's instance
						// through ref.
						if (jsonObj.TryGetValue(pSubNode, out data))
                        {
                            t = JsonConvert.DeserializeObject<T>(data.ToString());
                        }
                        else
                        {
                            // For a Warning reply, the error list is joined into Message and
                            // ErrorMessage, and the first entry's code becomes ErrorCode; two
                            // errors "A" and "B" give "A\nB". In this case t is not replaced.
                            if (model.ResponseStatus != ResponseStatus.Success && model.ResponseStatus == ResponseStatus.Warning)
                            {
                                try
                                {
                                    ErrorRespModel errModel = JsonConvert.DeserializeObject<ErrorRespModel>(jsonObj.ToString(), settings);
                                    if (errModel.ErrorList != null && errModel.ErrorList.Count > 0)
                                    {
                                        model.ErrorCode = errModel.ErrorList[0].ErrorCode;
                                        StringBuilder strBld = new StringBuilder();
                                        for (int i = 0; i < errModel.ErrorList.Count; i++)
                                        {
                                            ErrorRespModel.ErrorModel err = errModel.ErrorList[i];
                                            if (i == 0)
                                            {
                                                strBld.Append(err.ErrorMsg);
                                            }
                                            else
                                            {
                                                strBld.Append("\n" + err.ErrorMsg);

                                            }
                                        }
                                        model.ErrorMessage = strBld.ToString();
                                        model.Message = strBld.ToString();
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                            else
                            {
                                // Otherwise the whole result object is deserialized into a new T
                                // that replaces the caller's instance.
                                t = JsonConvert.DeserializeObject<T>(jsonObj.ToString(), settings);
                            }
                        }
                    }
                    // Because T was filled from the result part alone, the envelope's code,
                    // status, messages and raw result are copied onto it.
                    if (t is AbsRespModel)
                    {
                        AbsRespModel rspModel = t as AbsRespModel;
                        rspModel.ErrorCode = model.ErrorCode;
                        rspModel.ErrorMessage = model.ErrorMessage;
                        rspModel.Message = model.Message;
                        rspModel.Code = model.Code;
                        rspModel.Status = model.Status;
                        rspModel.Result = model.Result;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception, a T that is a response model gets the unknown-exception label
                // and the Error value as both Code and Status.
                if (t is AbsRespModel)
                {
                    AbsRespModel rspModel = t as AbsRespModel;
                    rspModel.Message = ThemeUtils.GetLabel("MessageUnknownException");
                    rspModel.Code = DraveRix.Enums.String.ResponseStatus.Error.GetStringValue();
                    rspModel.Status = DraveRix.Enums.String.ResponseStatus.Error.GetStringValue();
                }
            }
        }
        /// <summary>
        /// 將Json物件轉為List
        /// <para> T是回傳結果可以顯示的內容 </para>
        /// </summary>
        /// <param name="pJsonObj"></param>
        /// <typeparam name="T">回傳結果可以顯示的內容</typeparam>
        /// <returns>T的List物件 沒資料會是空白list</returns>
        protected List<T> ParseToList<T>(object pJsonObj)
        {
            // A null input gives an empty list, a JArray gives a full list, and a string is parsed
            // as a JSON array, with a parse failure giving an empty list; any other object, such
            // as a single JObject, becomes a one-element list.
            if (pJsonObj == null)
            {
                return new List<T>();
            }
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.MissingMemberHandling = MissingMemberHandling.Ignore;
            if (typeof(JArray) == pJsonObj.GetType())
            {
                return JsonConvert.DeserializeObject<List<T>>(pJsonObj.ToString(), settings);
            }
            else if (pJsonObj is string)
            {
                try
                {
                    return JsonConvert.DeserializeObject<List<T>>(pJsonObj.ToString(), settings);
                }
                catch (Exception ex)
                {
                    return new List<T>();
                }
            }
            else
            {
                return new List<T>() { JsonConvert.DeserializeObject<T>(pJsonObj.ToString(), settings) };
            }

        }
    }
}
