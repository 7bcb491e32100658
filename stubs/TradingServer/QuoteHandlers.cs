// Stand-in for the DraveRix app's back-end: the quote server (getQuote single / multi=1 / chart
// with period, getIndex, getNews). No envelope here: the app reads these bodies directly.
using System.Security.Cryptography;
using System.Text;

namespace TradingServer
{
    public static class QuoteHandlers
    {
        /// <summary>Settings the app's App.GenerateWebServicesToken must share (--quote-client-id, --quote-token-key).</summary>
        public static string ClientId, TokenKey;
        const int NewsPageSize = 10;

        public static object Handle(Req pReq)
        {
            if (!TokenValid(pReq.Q("token")))
            {
                return Fail("30000", "Invalid token");
            }
            switch (pReq.Seg[0])
            {
                case "getQuote":
                    return pReq.Query.ContainsKey("period") ? Chart(pReq) : pReq.Q("multi") == "1" ? Quotes(pReq) : Quote(pReq);
                case "getIndex":
                    return Indexes(pReq);
                case "getNews":
                    return NewsList(pReq);
            }
            return Fail("32000", "Unknown service");
        }

        /// <summary>
        /// An error as every quote service reads one: Quote, Quotes, Chart and Index look at
        /// errorCode/errorMessage, News at status/result. Codes are the app's ResponseStatus ones.
        /// </summary>
        static object Fail(string pCode, string pText)
        {
            return new { errorCode = pCode, errorMessage = pText, status = pCode, result = pText };
        }

        /// <summary>
        /// The app's token: upper-case hex of AES (ECB, PKCS7, key = UTF-8 bytes of the key
        /// setting, 32 chars = AES-256) over clientId + accId + "yyyyMMddHHmm" in UTC+8. Valid
        /// when it decrypts, starts with our client id and its minute is within 5 minutes of now.
        /// </summary>
        static bool TokenValid(string pToken)
        {
            try
            {
                using Aes lvAes = Aes.Create();
                lvAes.Key = Encoding.UTF8.GetBytes(TokenKey);
                string lvPlain = Encoding.UTF8.GetString(lvAes.DecryptEcb(Convert.FromHexString(pToken), PaddingMode.PKCS7));
                DateTime lvStamp = DateTime.ParseExact(lvPlain.Substring(lvPlain.Length - 12), "yyyyMMddHHmm", System.Globalization.CultureInfo.InvariantCulture);
                return lvPlain.StartsWith(ClientId) && Math.Abs((DateTime.UtcNow.AddHours(8) - lvStamp).TotalMinutes) <= 5;
            }
            catch (Exception lvEx) when (lvEx is FormatException || lvEx is CryptographicException || lvEx is ArgumentException)
            {
                return false;
            }
        }

        static bool Chinese(Req pReq)
        {
            return pReq.Q("language").StartsWith("zh");
        }

        static string UpdateTime()
        {
            return DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd HH:mm:ss");
        }

        static string Average(Instrument pInstrument, int pDays)
        {
            return pInstrument.Bars.Count < pDays ? "" : Api.Num(Math.Round(pInstrument.Bars.TakeLast(pDays).Average(b => b[3]), 3));
        }

        /// <summary>The 5 price levels from the best one, a spread-table tick apart.</summary>
        static List<string> Levels(Instrument pInstrument, decimal pBest, int pDirection)
        {
            var lvLevels = new List<string>();
            decimal lvPrice = pBest;
            for (int i = 0; i < 5 && lvPrice > 0; i++)
            {
                lvLevels.Add(Api.Num(lvPrice));
                SpreadBand lvBand = Store.Data.SpreadTable.FirstOrDefault(b => b.TableCode == pInstrument.SpreadTable && b.FromPrice <= lvPrice && lvPrice <= b.ToPrice);
                lvPrice += pDirection * (lvBand?.Spread ?? 0.01m);
            }
            return lvLevels;
        }

        static Dictionary<string, object> QuoteRow(Req pReq, Instrument pInstrument)
        {
            decimal lvChange = pInstrument.Nominal - pInstrument.PrevClose;
            var lvRow = new Dictionary<string, object>
            {
                ["Symbol"] = pInstrument.Id,
                ["Desp"] = Chinese(pReq) ? pInstrument.NameZh : pInstrument.Name,
                ["IndustryDesp"] = pInstrument.IndustryDesc,
                ["Nominal"] = Api.Num(pInstrument.Nominal),
                ["Last"] = Api.Num(pInstrument.Nominal),
                ["Bid"] = Levels(pInstrument, pInstrument.Bid, -1),
                ["Ask"] = Levels(pInstrument, pInstrument.Ask, 1),
                ["Open"] = Api.Num(pInstrument.Open),
                ["PrevClose"] = Api.Num(pInstrument.PrevClose),
                ["High"] = Api.Num(pInstrument.High),
                ["Low"] = Api.Num(pInstrument.Low),
                ["Volume"] = pInstrument.Volume.ToString(),
                ["Turnover"] = Api.Money(pInstrument.Volume * pInstrument.Nominal),
                ["EPS"] = Api.Num(pInstrument.Eps),
                ["Yield"] = Api.Money(pInstrument.Dividend / pInstrument.Nominal * 100),
                ["PERatio"] = pInstrument.Eps == 0 ? "" : Api.Money(pInstrument.Nominal / pInstrument.Eps),
                ["Dividend"] = Api.Num(pInstrument.Dividend),
                ["MarketCap"] = Api.Money(pInstrument.Shares * pInstrument.Nominal),
                ["LotSize"] = pInstrument.LotSize.ToString(),
                ["Change"] = Api.Num(lvChange),
                ["PctChange"] = Api.Money(pInstrument.PrevClose == 0 ? 0 : lvChange / pInstrument.PrevClose * 100),
                ["Suspension"] = pInstrument.Suspension,
                ["Currency"] = pInstrument.Currency,
                ["BidBestPrice"] = Api.Num(pInstrument.Bid),
                ["AskBestPrice"] = Api.Num(pInstrument.Ask),
                ["BidBestQty"] = pInstrument.BidQty.ToString(),
                ["AskBestQty"] = pInstrument.AskQty.ToString(),
                ["W52High"] = Api.Num(pInstrument.Bars.Max(b => b[1])),
                ["W52Low"] = Api.Num(pInstrument.Bars.Min(b => b[2])),
                ["MA10"] = Average(pInstrument, 10),
                ["MA20"] = Average(pInstrument, 20),
                ["MA50"] = Average(pInstrument, 50),
                ["MA250"] = Average(pInstrument, 250),
                ["UpdateTime"] = UpdateTime()
            };
            // showDetail=BI,BS,FS,FR asks for the company blocks held in the seed.
            string[] lvBlocks = { "BI", "BasicInformation", "BS", "BalanceSheet", "FS", "FinancialStatus", "FR", "FinancialRatio" };
            string[] lvAsked = pReq.Q("showDetail").Split(',');
            for (int i = 0; i < lvBlocks.Length; i += 2)
            {
                if (lvAsked.Contains(lvBlocks[i]) && pInstrument.Details?[lvBlocks[i + 1]] != null)
                {
                    lvRow[lvBlocks[i + 1]] = pInstrument.Details[lvBlocks[i + 1]].DeepClone();
                }
            }
            return lvRow;
        }

        static Instrument Find(Req pReq, string pId)
        {
            Instrument lvInstrument = Store.InstrumentById(pId);
            return lvInstrument != null && lvInstrument.Market == pReq.Q("marketID") ? lvInstrument : null;
        }

        static object Quote(Req pReq)
        {
            Instrument lvInstrument = Find(pReq, pReq.Q("instrumentID"));
            return lvInstrument == null ? Fail("30001", "Invalid stock code") : QuoteRow(pReq, lvInstrument);
        }

        static object Quotes(Req pReq)
        {
            var lvRows = pReq.Q("instrumentID").Split(',').Select(i => Find(pReq, i)).Where(i => i != null).Select(i => QuoteRow(pReq, i));
            return new { List = lvRows, UpdateTime = UpdateTime() };
        }

        /// <summary>
        /// {"data":[[epochMs, open, high, low, close, volume], ...]} for the chart page. The seed
        /// holds one series of bars per instrument; they are laid out at the requested period
        /// (OneMinute ... Monthly), the last one ending now, and start=yyyy-MM-dd drops earlier ones.
        /// </summary>
        static object Chart(Req pReq)
        {
            Instrument lvInstrument = Find(pReq, pReq.Q("instrumentID"));
            if (lvInstrument == null)
            {
                return Fail("30001", "Invalid stock code");
            }
            DateTime lvNow = DateTime.UtcNow;
            Func<int, DateTime> lvAt = pReq.Q("period") switch
            {
                "OneMinute" => i => lvNow.AddMinutes(-i),
                "FiveMinute" => i => lvNow.AddMinutes(-5 * i),
                "FifteenMinute" => i => lvNow.AddMinutes(-15 * i),
                "OneHour" => i => lvNow.AddHours(-i),
                "Monthly" => i => lvNow.AddMonths(-i),
                _ => i => lvNow.AddDays(-i)
            };
            long lvStart = DateTime.TryParseExact(pReq.Q("start"), "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out DateTime lvDay)
                ? new DateTimeOffset(lvDay, TimeSpan.FromHours(8)).ToUnixTimeMilliseconds() : 0;
            int lvCount = lvInstrument.Bars.Count;
            var lvData = lvInstrument.Bars.Select((b, i) => new object[] { new DateTimeOffset(lvAt(lvCount - 1 - i)).ToUnixTimeMilliseconds(), b[0], b[1], b[2], b[3], b[4] })
                .Where(b => (long)b[0] >= lvStart).ToList();
            return new { data = lvData };
        }

        static object Indexes(Req pReq)
        {
            var lvRows = pReq.Q("indexID").Split(',').Select(i => Store.Data.Indexes.FirstOrDefault(x => x.Id == i)).Where(i => i != null).Select(i => new
            {
                ID = i.Id,
                Symbol = i.Symbol,
                Desp = Chinese(pReq) ? i.DespZh : i.Desp,
                Last = Api.Num(i.Last),
                Open = Api.Num(i.Open),
                Close = Api.Num(i.Last),
                PrevClose = Api.Num(i.PrevClose),
                High = Api.Num(i.High),
                Low = Api.Num(i.Low),
                Turnover = Api.Num(i.Turnover),
                Change = Api.Num(i.Last - i.PrevClose),
                PctChange = Api.Money(i.PrevClose == 0 ? 0 : (i.Last - i.PrevClose) / i.PrevClose * 100)
            });
            return new { List = lvRows, UpdateTime = UpdateTime() };
        }

        /// <summary>
        /// newsID given: that item (Headline, Source, LastUpdate, Content). Otherwise the list for
        /// category / instrumentID, newest first, 10 a page (page 0 or 1 = the first).
        /// </summary>
        static object NewsList(Req pReq)
        {
            if (pReq.Q("newsID").Length > 0)
            {
                News lvNews = Store.Data.News.FirstOrDefault(n => n.NewsId == pReq.Q("newsID"));
                if (lvNews == null)
                {
                    return new { status = "ST204", result = "News not found" };
                }
                return new { NewsID = lvNews.NewsId, Headline = lvNews.Headline, Source = lvNews.Source, LastUpdate = lvNews.LastUpdate, Content = lvNews.Content };
            }
            string lvCategory = pReq.Q("category"), lvInstrument = pReq.Q("instrumentID"), lvMarket = pReq.Q("marketID");
            var lvItems = Store.Data.News.Where(n => (lvCategory.Length == 0 || n.Category == lvCategory)
                    && (lvInstrument.Length == 0 || n.InstrumentId == lvInstrument)
                    && (lvMarket.Length == 0 || n.Market == lvMarket))
                .OrderByDescending(n => n.LastUpdate);
            var lvPage = Api.Page(lvItems, pReq.Q("page"), NewsPageSize.ToString(), NewsPageSize);
            return new { List = lvPage.Select(n => new { NewsID = n.NewsId, Headline = n.Headline, Source = n.Source, LastUpdate = n.LastUpdate }), UpdateTime = UpdateTime() };
        }
    }
}
