// Stand-in for the DraveRix app's back-end: the whole server state, kept in memory and seeded
// from seed.json at start. Every handler runs under Store.Gate, so nothing here locks itself.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TradingServer
{
    #region Reference data (seed.json)

    public class Instrument
    {
        public string Id, Market, Name, NameZh, Currency, SpreadTable, ProductType, Industry, IndustryDesc;
        public string Suspension = "N";
        public int LotSize;
        public decimal Nominal, PrevClose, Open, High, Low, Bid, Ask, Eps, Dividend, Shares;
        public long Volume, BidQty, AskQty;
        /// <summary>Daily bars, oldest first: open, high, low, close, volume. The last one is today.</summary>
        public List<decimal[]> Bars = new();
        /// <summary>BasicInformation, BalanceSheet, FinancialStatus and FinancialRatio blocks, sent as they are.</summary>
        public JsonObject Details;
    }

    public class SpreadBand
    {
        public string TableCode;
        public decimal FromPrice, ToPrice, Spread;
    }

    public class IndexInfo
    {
        public string Id, Symbol, Desp, DespZh;
        public decimal Last, Open, PrevClose, High, Low, Turnover;
    }

    public class News
    {
        public string NewsId, Category, Market, InstrumentId, Headline, Source, LastUpdate;
        public List<string> Content = new();
    }

    public class Broker
    {
        public string Id, Name, Logo, SupportAccountOpening;
        public Dictionary<string, List<string>> OrderTypes = new();
        public List<string> MultipleMarkets = new();
        public Dictionary<string, string> Bank = new();
    }

    public class BindToken
    {
        public string Token, BrokerId, ClientId, DisplayName, UsedBy;
    }

    public class Competition
    {
        public string Id, Title, Poster, Description, Order, Market, SupportRegister;
        public decimal InitialFund;
        public long RegistrationStart, RegistrationEnd, ActivityStart, ActivityEnd;
    }

    public class Bulletin
    {
        public string Id, Title, Body;
        public long Timestamp;
    }

    public class Banner
    {
        public string Id, Text, Title, Image, Flash, ClickUrl, Display, Placement;
    }

    public class Option
    {
        public string Id, Name;
    }

    public class Seed
    {
        public decimal InitialCash;
        public List<Instrument> Instruments = new();
        public List<SpreadBand> SpreadTable = new();
        public List<IndexInfo> Indexes = new();
        public List<News> News = new();
        public List<Broker> Brokers = new();
        public List<BindToken> BindTokens = new();
        public List<Competition> Competitions = new();
        public List<Bulletin> Bulletins = new();
        public List<Banner> Banners = new();
        public List<Option> SpamOptions = new();
        public List<Option> Regions = new();
        public List<Watchlist> Watchlists = new();
        public List<User> Users = new();
        public List<Node> Nodes = new();
        public List<Comment> Comments = new();
        public Dictionary<string, string> Pages = new();
        public Dictionary<string, string> Files = new();
        public JsonObject Version;
    }

    #endregion

    #region Live state

    public class User
    {
        public string Id, Email, Password, Nick, Avatar = "", Desc = "", Birth = "", Gender = "S", Region = "", Language = "en";
        public string EmailVerified = "N", DefaultSubId, OldFavorites = "";
        public List<SubAccount> Accounts = new();
        public List<Watchlist> Watchlists = new();
        public HashSet<string> Follows = new();
        public HashSet<string> Subscriptions = new();
        public HashSet<string> BulletinsRead = new();
        public Dictionary<string, string> Promotions = new();
        public Dictionary<string, string> Devices = new();
        /// <summary>Broker id to this user's state there (client id, account-opening state).</summary>
        public Dictionary<string, BrokerLink> Brokers = new();
    }

    public class BrokerLink
    {
        public string ClientId = "", AccountState = "";
    }

    public class SubAccount
    {
        public string InternalId, ClientId, OwnerId, Category, DisplayName, BrokerId = "", CompetitionId = "", OpenDate;
        public string State = "1";
        public decimal Cash, InitialFund;
        public int Trades, ProfitableTrades;
        public Dictionary<string, Position> Positions = new();
        /// <summary>Month ("yyyy-MM") whose opening equity is MonthStartEquity; LastMonthPct is the month before.</summary>
        public string MonthKey;
        public decimal MonthStartEquity, LastMonthPct;
    }

    public class Position
    {
        public long Qty;
        /// <summary>Total cost of the shares held; Realized is the profit already taken on sales.</summary>
        public decimal Cost, Realized;
    }

    public class Watchlist
    {
        public string Fid, Name, Title, Category, IsDefault = "N";
        public long Datetime;
        public List<string> Items = new();
    }

    public class Order
    {
        public string GroupId, SubId, InstrumentId, BS, Type, Status;
        /// <summary>Null for a market order.</summary>
        public decimal? Price;
        public long Qty, FilledQty, InputTime, TradeTime;
        public decimal AvgPrice;
    }

    /// <summary>A post (node_posts) or a trading instruction (trading_bs_instructions).</summary>
    public class Node
    {
        public string Id, Kind, OwnerId, SubId = "", Title = "", Body = "", Attaches = "", BS = "", InstrumentId = "";
        public bool IsForum;
        public long Created;
        public HashSet<string> Likes = new();
        public HashSet<string> Favorites = new();
    }

    public class Comment
    {
        public string Cid, NodeId, AuthorId, Content;
        public long Created;
        public HashSet<string> Likes = new();
    }

    /// <summary>A comment or like on someone's item, listed in their comment/like messages.</summary>
    public class Notice
    {
        public string ToUserId, FromUserId, Type, Action, TargetId, TargetDisplay, Msg;
        public long Datetime;
    }

    /// <summary>A filled_instructions message of a sub-account.</summary>
    public class Fill
    {
        public string SubId, Text;
        public long Datetime;
    }

    public class Session
    {
        public string Id, Token, UserId, SubId, ResetUserId, ResetCode;
    }

    public class VerifyRequest
    {
        public string Token, UserId, Email, Code;
    }

    #endregion

    public static class Store
    {
        public static readonly object Gate = new object();
        public static Seed Data;
        public static Dictionary<string, User> Users = new();
        public static Dictionary<string, SubAccount> Accounts = new();
        public static Dictionary<string, Instrument> Instruments = new();
        public static Dictionary<string, Session> Sessions = new();
        public static Dictionary<string, byte[]> Files = new();
        public static List<Order> Orders = new();
        public static List<Node> Nodes = new();
        public static List<Comment> Comments = new();
        public static List<Notice> Notices = new();
        public static List<Fill> Fills = new();
        public static List<VerifyRequest> Verifies = new();
        /// <summary>Deposit/withdrawal requests and content reports, kept as the form fields sent.</summary>
        public static List<Dictionary<string, string>> Transfers = new();
        public static List<Dictionary<string, string>> Reports = new();
        static long svNextId = 10000;

        public static void Load(string pPath)
        {
            var lvOptions = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
            Data = JsonSerializer.Deserialize<Seed>(File.ReadAllText(pPath), lvOptions);
            foreach (Instrument lvInstrument in Data.Instruments)
            {
                Instruments[lvInstrument.Id] = lvInstrument;
            }
            foreach (User lvUser in Data.Users)
            {
                AddUser(lvUser);
            }
            Nodes.AddRange(Data.Nodes);
            Comments.AddRange(Data.Comments);
            foreach (var lvFile in Data.Files)
            {
                Files[lvFile.Key] = Convert.FromBase64String(lvFile.Value);
            }
        }

        public static string NewId()
        {
            return (++svNextId).ToString();
        }

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static string NewSecret()
        {
            return Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        public static string NewCode()
        {
            return System.Security.Cryptography.RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
        }

        public static void AddUser(User pUser)
        {
            Users[pUser.Id] = pUser;
            foreach (SubAccount lvAccount in pUser.Accounts)
            {
                lvAccount.OwnerId = pUser.Id;
                Accounts[lvAccount.InternalId] = lvAccount;
            }
            pUser.DefaultSubId ??= pUser.Accounts[0].InternalId;
            // The profile page sends the region back as a number, so every user has one.
            pUser.Region = pUser.Region.Length > 0 ? pUser.Region : Data.Regions[0].Id;
        }

        /// <summary>
        /// Adds a user as registering makes one: a virtual account and the default watchlist, "My
        /// Watchlist", which it returns.
        /// </summary>
        public static Watchlist AddMember(User pUser)
        {
            AddAccount(pUser, "M", "Virtual Account", Data.InitialCash);
            var lvList = new Watchlist { Fid = NewId(), Name = "wl_" + pUser.Id, Title = "My Watchlist", Category = "C", IsDefault = "Y", Datetime = Now() };
            pUser.Watchlists.Add(lvList);
            AddUser(pUser);
            return lvList;
        }

        public static SubAccount AddAccount(User pUser, string pCategory, string pDisplayName, decimal pFund, string pClientId = null)
        {
            var lvAccount = new SubAccount
            {
                InternalId = NewId(), OwnerId = pUser.Id, Category = pCategory, DisplayName = pDisplayName,
                Cash = pFund, InitialFund = pFund, OpenDate = DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd")
            };
            lvAccount.ClientId = pClientId ?? "C" + lvAccount.InternalId;
            pUser.Accounts.Add(lvAccount);
            Accounts[lvAccount.InternalId] = lvAccount;
            return lvAccount;
        }

        public static User UserByEmail(string pEmail)
        {
            return Users.Values.FirstOrDefault(u => string.Equals(u.Email, pEmail?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public static User UserById(string pId)
        {
            return pId != null && Users.TryGetValue(pId, out User lvUser) ? lvUser : null;
        }

        public static SubAccount AccountById(string pId)
        {
            return pId != null && Accounts.TryGetValue(pId, out SubAccount lvAccount) ? lvAccount : null;
        }

        public static Instrument InstrumentById(string pId)
        {
            return pId != null && Instruments.TryGetValue(pId.Trim(), out Instrument lvInstrument) ? lvInstrument : null;
        }

        public static Node NodeById(string pId)
        {
            if (pId == "forum")
            {
                return Nodes.FirstOrDefault(n => n.IsForum);
            }
            return Nodes.FirstOrDefault(n => n.Id == pId);
        }

        #region Valuation

        public static decimal MarketValue(SubAccount pAccount)
        {
            return pAccount.Positions.Sum(p => p.Value.Qty * InstrumentById(p.Key).Nominal);
        }

        public static decimal Equity(SubAccount pAccount)
        {
            return pAccount.Cash + MarketValue(pAccount);
        }

        /// <summary>Cash not held back for pending buy orders.</summary>
        public static decimal Withdrawable(SubAccount pAccount)
        {
            decimal lvHeld = Orders.Where(o => o.SubId == pAccount.InternalId && o.BS == "B" && TradingHandlers.IsPending(o))
                .Sum(o => (o.Qty - o.FilledQty) * (o.Price ?? 0));
            return pAccount.Cash - lvHeld;
        }

        /// <summary>Shares held and not already offered in pending sell orders.</summary>
        public static long Sellable(SubAccount pAccount, string pInstrumentId, Order pExcept = null)
        {
            long lvHeld = pAccount.Positions.TryGetValue(pInstrumentId, out Position lvPosition) ? lvPosition.Qty : 0;
            long lvOffered = Orders.Where(o => o != pExcept && o.SubId == pAccount.InternalId && o.BS == "S" && o.InstrumentId == pInstrumentId && TradingHandlers.IsPending(o))
                .Sum(o => o.Qty - o.FilledQty);
            return lvHeld - lvOffered;
        }

        public static decimal GrossPct(SubAccount pAccount)
        {
            return pAccount.InitialFund == 0 ? 0 : (Equity(pAccount) - pAccount.InitialFund) / pAccount.InitialFund * 100;
        }

        /// <summary>
        /// Keeps the month-start equity current: the first look in a new month closes the old one
        /// (its return becomes LastMonthPct) and starts the new one at today's equity.
        /// </summary>
        public static void RollMonth(SubAccount pAccount)
        {
            string lvMonth = DateTime.UtcNow.AddHours(8).ToString("yyyy-MM");
            if (pAccount.MonthKey == lvMonth)
            {
                return;
            }
            decimal lvEquity = Equity(pAccount);
            pAccount.LastMonthPct = pAccount.MonthKey == null || pAccount.MonthStartEquity == 0 ? 0
                : (lvEquity - pAccount.MonthStartEquity) / pAccount.MonthStartEquity * 100;
            pAccount.MonthStartEquity = pAccount.MonthKey == null ? pAccount.InitialFund : lvEquity;
            pAccount.MonthKey = lvMonth;
        }

        public static decimal MonthPct(SubAccount pAccount)
        {
            RollMonth(pAccount);
            return pAccount.MonthStartEquity == 0 ? 0 : (Equity(pAccount) - pAccount.MonthStartEquity) / pAccount.MonthStartEquity * 100;
        }

        #endregion
    }
}
