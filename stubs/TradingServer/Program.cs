// Stand-in for the DraveRix app's back-end: one 127.0.0.1 server for the main API (under
// /services/), the quote server (under /quote/services/v0/), the update check's version file
// (/release/version.js), the images and pages it hands out (/files/<name>) and the web site's
// information pages (/pages/..., in each language).
//
//   dotnet run --project stubs/TradingServer -- --port 5080
//   options: --port N | --urls URL, --seed FILE, --quote-client-id ID, --quote-token-key KEY
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using TradingServer;

var lvBuilder = WebApplication.CreateBuilder(args);
lvBuilder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var lvConfig = lvBuilder.Configuration;
if (string.IsNullOrEmpty(lvConfig["urls"]))
{
    lvBuilder.WebHost.UseUrls("http://127.0.0.1:" + (lvConfig["port"] ?? "5080"));
}
Store.Load(lvConfig["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
QuoteHandlers.ClientId = lvConfig["quote-client-id"] ?? "draverix-quote";
QuoteHandlers.TokenKey = lvConfig["quote-token-key"] ?? "0123456789abcdef0123456789abcdef";

var lvApp = lvBuilder.Build();
lvApp.Run(Api.Handle);
lvApp.Run();

namespace TradingServer
{
    /// <summary>The main API's reply: code 6 object, 4 array, 3 text; status one of the app's ResponseStatus codes.</summary>
    public record Envelope(
        [property: JsonPropertyName("code")] string Code,
        [property: JsonPropertyName("status")] string Status,
        [property: JsonPropertyName("result")] object Result);

    /// <summary>One request as the handlers see it.</summary>
    public class Req
    {
        public HttpContext Context;
        public string Method;
        /// <summary>Path segments after the base, empty ones kept (the app sends "router/instrument//getSpreadTable").</summary>
        public string[] Seg;
        public Dictionary<string, string> Query, Form;
        public string Body, BaseUrl, SetCookie;
        public Session Session;
        public User User;

        public string Q(string pKey)
        {
            return Query.TryGetValue(pKey, out string lvValue) ? lvValue : "";
        }

        public string F(string pKey)
        {
            return Form.TryGetValue(pKey, out string lvValue) ? lvValue : "";
        }

        /// <summary>The session's current sub-account (login default, changed by TradingAccount/switch).</summary>
        public SubAccount Account
        {
            get { return Store.AccountById(Session?.SubId) ?? Store.AccountById(User?.DefaultSubId); }
        }

        public string FileUrl(string pName)
        {
            return string.IsNullOrEmpty(pName) ? "" : BaseUrl + "/files/" + pName;
        }
    }

    public static class Api
    {
        public const string CookieName = "SESSdraverix";
        const string ApiBase = "/services/";
        const string QuoteBase = "/quote/services/v0/";

        record Route(string Method, string[] Pattern, bool NeedSession, Func<Req, object> Handler);

        static readonly JsonSerializerOptions svJson = new JsonSerializerOptions
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        static readonly List<Route> svRoutes = new();

        static void Add(string pMethod, string pPath, bool pNeedSession, Func<Req, object> pHandler)
        {
            svRoutes.Add(new Route(pMethod, pPath.Split('/'), pNeedSession, pHandler));
        }

        /// <summary>
        /// Every path the app's services build after SERVICE_LOCATION ("*" = one segment, may be
        /// empty). true = the app's session (cookie + X-CSRF-Token) is required.
        /// </summary>
        static Api()
        {
            #region Account
            Add("POST", "v1/user/login", false, AccountHandlers.Login);
            Add("POST", "v1/user/logout", false, AccountHandlers.Logout);
            Add("POST", "v1/user/register", false, AccountHandlers.Register);
            Add("POST", "v1/customer/forgetPassword", false, AccountHandlers.ForgetPassword);
            Add("POST", "v1/customer/resetPassword", false, AccountHandlers.ResetPassword);
            Add("POST", "v1/customer/sign", true, AccountHandlers.SignPromotion);
            Add("GET", "v1/customer/regions/ds", false, AccountHandlers.Regions);
            Add("POST", "v1/customer/*/changePassword", true, AccountHandlers.ChangePassword);
            Add("GET", "v1/customer/*", true, AccountHandlers.UserInfo);
            Add("GET", "v1/customer/*/info", false, AccountHandlers.UserInfo);
            Add("PUT", "v1/customer/*", true, AccountHandlers.UserAmend);
            Add("POST", "v1/lang/*/switch", true, AccountHandlers.Language);
            Add("POST", "v1/customer/*/registerDevice", true, AccountHandlers.RegisterDevice);
            Add("POST", "v1/customer/*/verifyActivate", true, AccountHandlers.VerifyActivate);
            Add("POST", "v1/customer/*/verifyValidate", true, AccountHandlers.VerifyValidate);
            Add("GET", "v1/customer/*/agreement", true, AccountHandlers.QueryPromotion);
            #endregion

            #region Trading
            Add("POST", "router/order", true, TradingHandlers.EnterOrder);
            Add("GET", "router/order", true, TradingHandlers.EnquiryOrder);
            Add("POST", "router/order/*/cancel", true, TradingHandlers.CancelOrder);
            Add("POST", "router/order/*/modify", true, TradingHandlers.ModifyOrder);
            Add("GET", "router/instrument/*", true, TradingHandlers.InstrumentInfo);
            Add("GET", "router/instrument/*/getSpreadTable", false, TradingHandlers.SpreadTable);
            #endregion

            #region Portfolio and watchlists
            Add("GET", "v1/customer/*/portfolios", true, PortfolioHandlers.Portfolios);
            Add("GET", "v1/TradingAccount", true, PortfolioHandlers.TradingAccounts);
            Add("POST", "v1/TradingAccount/switch", true, PortfolioHandlers.SwitchAccount);
            Add("GET", "v1/customer/*/renew", true, PortfolioHandlers.Renew);
            Add("POST", "v1/customer/*/renew", true, PortfolioHandlers.Renew);
            Add("GET", "v1/customer/*/messages", true, PortfolioHandlers.Messages);
            Add("GET", "v1/flag/*/collections", false, PortfolioHandlers.Collections);
            Add("PUT", "v1/flag/watchlist", true, PortfolioHandlers.UpdateWatchlists);
            Add("PUT", "v1/flag/instrument_favorite", true, PortfolioHandlers.OldFavorites);
            Add("POST", "v1/flag", true, PortfolioHandlers.AddWatchlist);
            Add("DELETE", "v1/flag/*", true, PortfolioHandlers.DeleteWatchlist);
            #endregion

            #region Community
            Add("GET", "v1/flag", true, CommunityHandlers.BookMarks);
            Add("POST", "v1/flag/*/toggle", true, CommunityHandlers.Toggle);
            Add("GET", "v1/customer/*/feeds", true, CommunityHandlers.Feeds);
            Add("GET", "v1/customer/*/posts", true, CommunityHandlers.CustomerPosts);
            Add("GET", "v1/content/*", false, CommunityHandlers.PostDetail);
            Add("GET", "v1/message/*", false, CommunityHandlers.PostDetail);
            Add("GET", "v1/content/*/comments", true, CommunityHandlers.AllComments);
            Add("GET", "v1/message/*/comments", true, CommunityHandlers.AllComments);
            Add("POST", "v1/content/*/comment", true, CommunityHandlers.AddComment);
            Add("POST", "v1/entity/*/comment", true, CommunityHandlers.AddComment);
            Add("POST", "v1/comment/*/reply", true, CommunityHandlers.Reply);
            Add("POST", "v1/content/", true, CommunityHandlers.SendPost);
            Add("POST", "v1/file/*/attach/node", true, CommunityHandlers.AttachFile);
            Add("POST", "v1/speech/report", true, CommunityHandlers.Report);
            Add("GET", "v1/speech/spam_options/ds", false, CommunityHandlers.SpamOptions);
            Add("GET", "v1/bulletin", true, CommunityHandlers.Bulletins);
            Add("POST", "v1/bulletin/*/react", true, CommunityHandlers.BulletinRead);
            Add("GET", "v1/advertisement", false, CommunityHandlers.Banners);
            Add("GET", "v1/customer/*/fans", true, CommunityHandlers.Fans);
            Add("GET", "v1/customer/*/follows", true, CommunityHandlers.Follows);
            Add("POST", "v1/customer/*/subscribe/*", true, CommunityHandlers.Subscribe);
            Add("POST", "v1/customer/*/unsubscribe/*", true, CommunityHandlers.Subscribe);
            Add("GET", "v1/portfolio/*/follows", true, CommunityHandlers.PortfolioSubscriptions);
            Add("GET", "search/system", false, CommunityHandlers.Search);
            #endregion

            #region Competition
            Add("GET", "v1/customer/*/games", false, CompetitionHandlers.Games);
            Add("GET", "v1/activity/*", false, CompetitionHandlers.Info);
            Add("POST", "v1/activity/*/participate", true, CompetitionHandlers.Join);
            Add("GET", "v1/customer/*/ladder", false, CompetitionHandlers.Ladder);
            #endregion

            #region Broker
            Add("GET", "v1/customer/*/brokers", true, BrokerHandlers.Brokers);
            Add("GET", "v1/broker/*/config", true, BrokerHandlers.Config);
            Add("POST", "v1/customer/*/bind", true, BrokerHandlers.Bind);
            Add("GET", "v1/fund/context/enquiry", true, BrokerHandlers.FundEnquiry);
            Add("POST", "v1/fund/transfer", true, BrokerHandlers.Transfer);
            #endregion
        }

        #region Replies

        public static Envelope Ok(object pResult)
        {
            return new Envelope("6", "ST200", pResult);
        }

        public static Envelope List(IEnumerable<object> pItems)
        {
            return new Envelope("4", "ST200", pItems.ToList());
        }

        public static Envelope Text(string pText)
        {
            return new Envelope("3", "ST200", pText);
        }

        public static Envelope Error(string pText)
        {
            return new Envelope("3", "ST204", pText);
        }

        public static Envelope InvalidSession()
        {
            return new Envelope("3", "0114", "Invalid Session");
        }

        /// <summary>The 1-based window [(page-1)*size, page*size) the app's list pages expect.</summary>
        public static List<T> Page<T>(IEnumerable<T> pItems, string pPage, string pSize, int pDefaultSize = 20)
        {
            int lvPage = Math.Max(1, int.TryParse(pPage, out int lvP) ? lvP : 1);
            int lvSize = int.TryParse(pSize, out int lvS) && lvS > 0 ? lvS : pDefaultSize;
            return pItems.Skip((lvPage - 1) * lvSize).Take(lvSize).ToList();
        }

        /// <summary>Numbers go out as strings; money with 2 decimals, prices as short as they are.</summary>
        public static string Money(decimal pValue)
        {
            return pValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string Num(decimal pValue)
        {
            return pValue.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion

        #region Request parsing

        /// <summary>
        /// The app builds its bodies and queries as raw "k=v&amp;k=v" with no encoding except the
        /// RSA blobs and the avatar, so: split on '&amp;', glue back a piece that does not start
        /// with "name=" (an '&amp;' typed in free text), and %-decode without turning '+' into a
        /// space (a '+' in an e-mail address stays).
        /// </summary>
        public static Dictionary<string, string> ParsePairs(string pText)
        {
            var lvPairs = new Dictionary<string, string>();
            string lvLastKey = null;
            foreach (string lvPiece in (pText ?? "").TrimStart('?').Split('&'))
            {
                int lvEq = lvPiece.IndexOf('=');
                string lvKey = lvEq > 0 ? lvPiece.Substring(0, lvEq) : "";
                if (lvKey.Length > 0 && lvKey.All(c => char.IsLetterOrDigit(c) || c == '_'))
                {
                    lvLastKey = lvKey;
                    lvPairs[lvKey] = Unescape(lvPiece.Substring(lvEq + 1));
                }
                else if (lvLastKey != null)
                {
                    lvPairs[lvLastKey] += "&" + Unescape(lvPiece);
                }
            }
            return lvPairs;
        }

        static string Unescape(string pText)
        {
            try
            {
                return Uri.UnescapeDataString(pText);
            }
            catch (UriFormatException)
            {
                return pText;
            }
        }

        static Session FindSession(HttpRequest pRequest)
        {
            foreach (string lvPair in pRequest.Headers.Cookie.ToString().Split(';', ','))
            {
                string[] lvParts = lvPair.Trim().Split('=', 2);
                if (lvParts.Length == 2 && lvParts[0] == CookieName && Store.Sessions.TryGetValue(lvParts[1], out Session lvSession))
                {
                    return lvSession;
                }
            }
            return null;
        }

        #endregion

        public static async Task Handle(HttpContext pContext)
        {
            HttpRequest lvRequest = pContext.Request;
            string lvPath = lvRequest.Path.Value ?? "/";
            string lvBody;
            using (var lvReader = new StreamReader(lvRequest.Body, Encoding.UTF8))
            {
                lvBody = await lvReader.ReadToEndAsync();
            }
            var lvReq = new Req
            {
                Context = pContext,
                Method = lvRequest.Method,
                Query = ParsePairs(lvRequest.QueryString.Value),
                Form = (lvRequest.ContentType ?? "").Contains("json") ? new Dictionary<string, string>() : ParsePairs(lvBody),
                Body = lvBody,
                BaseUrl = lvRequest.Scheme + "://" + lvRequest.Host.Value
            };

            object lvResult;
            int lvHttpStatus = 200;
            string lvContentType = "application/json; charset=utf-8";
            lock (Store.Gate)
            {
                if (lvPath.StartsWith(ApiBase))
                {
                    lvReq.Seg = lvPath.Substring(ApiBase.Length).Split('/');
                    lvReq.Session = FindSession(lvRequest);
                    lvReq.User = Store.UserById(lvReq.Session?.UserId);
                    Route lvRoute = svRoutes.FirstOrDefault(r => r.Method == lvReq.Method && Matches(r.Pattern, lvReq.Seg));
                    if (lvRoute == null)
                    {
                        lvHttpStatus = 404;
                        lvResult = Error("Unknown service " + lvReq.Method + " " + lvPath);
                    }
                    else if (lvRoute.NeedSession && (lvReq.User == null || lvRequest.Headers["X-CSRF-Token"] != lvReq.Session.Token))
                    {
                        lvResult = InvalidSession();
                    }
                    else
                    {
                        lvResult = lvRoute.Handler(lvReq);
                    }
                }
                else if (lvPath.StartsWith(QuoteBase))
                {
                    lvReq.Seg = lvPath.Substring(QuoteBase.Length).Split('/');
                    lvResult = QuoteHandlers.Handle(lvReq);
                }
                else if (lvPath == "/release/version.js")
                {
                    lvResult = BrokerHandlers.Version(lvReq);
                }
                else if (lvPath.StartsWith("/pages/") && Store.Data.Pages.TryGetValue(lvPath.Substring(7), out string lvPage))
                {
                    lvResult = lvPage;
                    lvContentType = "text/html; charset=utf-8";
                }
                else if (lvPath.StartsWith("/files/") && Store.Files.TryGetValue(lvPath.Substring(7), out byte[] lvFile))
                {
                    lvResult = lvFile;
                    lvContentType = lvPath.EndsWith(".png") ? "image/png" : lvPath.EndsWith(".html") ? "text/html; charset=utf-8" : "application/octet-stream";
                }
                else
                {
                    lvHttpStatus = 404;
                    lvResult = "";
                }
            }

            if (lvReq.SetCookie != null)
            {
                pContext.Response.Headers.SetCookie = lvReq.SetCookie;
            }
            pContext.Response.StatusCode = lvHttpStatus;
            pContext.Response.ContentType = lvContentType;
            Console.WriteLine($"{lvRequest.Method} {lvPath}{lvRequest.QueryString} -> {lvHttpStatus} {(lvResult as Envelope)?.Status}");
            if (lvResult is byte[] lvBytes)
            {
                await pContext.Response.Body.WriteAsync(lvBytes);
            }
            else
            {
                await pContext.Response.WriteAsync(lvResult as string ?? JsonSerializer.Serialize(lvResult, svJson));
            }
        }

        static bool Matches(string[] pPattern, string[] pSegments)
        {
            if (pPattern.Length != pSegments.Length)
            {
                return false;
            }
            for (int i = 0; i < pPattern.Length; i++)
            {
                if (pPattern[i] != "*" && pPattern[i] != pSegments[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static string Serialize(object pValue)
        {
            return JsonSerializer.Serialize(pValue, svJson);
        }
    }
}
