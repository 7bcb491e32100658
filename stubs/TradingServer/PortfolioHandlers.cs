// Stand-in for the DraveRix app's back-end: portfolios, trading (sub-)accounts, trading and
// fill messages, and watchlists (custom and predefined collections, the old favourites list).
using System.Text.Json.Nodes;

namespace TradingServer
{
    public static class PortfolioHandlers
    {
        public static object AccountConfig()
        {
            return new { trade_products = new[] { new { exchange = "HKEX", whitelist = "", blacklist = "" } } };
        }

        /// <summary>GET v1/customer/{userId}/portfolios?marketID=&amp;language=&amp;sub_id= (any user's sub-account).</summary>
        public static object Portfolios(Req pReq)
        {
            SubAccount lvAccount = Store.AccountById(pReq.Q("sub_id"));
            if (lvAccount == null || lvAccount.OwnerId != pReq.Seg[2])
            {
                return Api.Error("Portfolio not found.");
            }
            Store.RollMonth(lvAccount);
            decimal lvMarketValue = Store.MarketValue(lvAccount);
            decimal lvEquity = lvAccount.Cash + lvMarketValue;
            decimal lvGross = lvEquity - lvAccount.InitialFund;
            decimal lvDaily = lvAccount.Positions.Sum(p => p.Value.Qty * (Store.InstrumentById(p.Key).Nominal - Store.InstrumentById(p.Key).PrevClose));
            decimal lvMonthly = lvEquity - lvAccount.MonthStartEquity;
            var lvBest = lvAccount.Positions.Select(p => new { Instrument = Store.InstrumentById(p.Key), Profit = p.Value.Realized + p.Value.Qty * Store.InstrumentById(p.Key).Nominal - p.Value.Cost })
                .OrderByDescending(p => p.Profit).FirstOrDefault(p => p.Profit > 0);
            var lvRows = lvAccount.Positions.Where(p => p.Value.Qty > 0).Select(p =>
            {
                Instrument lvInstrument = Store.InstrumentById(p.Key);
                decimal lvValue = p.Value.Qty * lvInstrument.Nominal;
                decimal lvFloating = lvValue - p.Value.Cost;
                return new
                {
                    instrumentID = lvInstrument.Id,
                    instrumentShortName = lvInstrument.Name,
                    instrumentChineseShortName = lvInstrument.NameZh,
                    industrialType = lvInstrument.Industry,
                    industrialDesc = lvInstrument.IndustryDesc,
                    qty = p.Value.Qty.ToString(),
                    totalAverageCost = (p.Value.Cost / p.Value.Qty).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture),
                    floatingPL = Api.Money(lvFloating),
                    tradingPL = Api.Money(p.Value.Realized),
                    marketValue = Api.Money(lvValue),
                    percent = Api.Money(p.Value.Cost == 0 ? 0 : lvFloating / p.Value.Cost * 100)
                };
            }).ToList();
            // GPR: the share of all sub-accounts whose return is below this one's.
            decimal lvPct = Store.GrossPct(lvAccount);
            int lvBelow = Store.Accounts.Values.Count(a => Store.GrossPct(a) < lvPct);
            return Api.Ok(new
            {
                draverixPortfolioResp = new
                {
                    grossProfit = Api.Money(lvGross),
                    grossProfitPercentage = Api.Money(lvAccount.InitialFund == 0 ? 0 : lvGross / lvAccount.InitialFund * 100),
                    dailyReturn = Api.Money(lvDaily),
                    dailyReturnPercentage = Api.Money(lvEquity - lvDaily == 0 ? 0 : lvDaily / (lvEquity - lvDaily) * 100),
                    monthlyReturn = Api.Money(lvMonthly),
                    monthlyReturnPercentage = Api.Money(Store.MonthPct(lvAccount)),
                    totalMarketValue = Api.Money(lvMarketValue),
                    withdrawableBalance = Api.Money(Store.Withdrawable(lvAccount)),
                    netEquity = Api.Money(lvEquity),
                    numberOfTotalTrades = lvAccount.Trades.ToString(),
                    numberOfProfitableTrades = lvAccount.ProfitableTrades.ToString(),
                    mostProfitableInstrumentID = lvBest?.Instrument.Id ?? "",
                    mostProfitableInstrumentShortName = lvBest?.Instrument.Name ?? "",
                    mostProfitableInstrumentChineseShortName = lvBest?.Instrument.NameZh ?? "",
                    portfolioList = lvRows
                },
                subscribe = pReq.User.Subscriptions.Contains(lvAccount.InternalId) ? "Y" : "N",
                fans_count = Store.Users.Values.Count(u => u.Subscriptions.Contains(lvAccount.InternalId)).ToString(),
                GPR = (Store.Accounts.Count == 0 ? 0 : lvBelow * 100 / Store.Accounts.Count) + "%"
            });
        }

        static object AccountRow(SubAccount pAccount, bool pIsDefault, int pSequence)
        {
            return new
            {
                sequence = pSequence.ToString(),
                display_name = pAccount.DisplayName,
                internal_id = pAccount.InternalId,
                is_default = pIsDefault ? "Y" : "N",
                state = pAccount.State,
                category = pAccount.Category,
                account_details = new { net_equity = Api.Money(Store.Equity(pAccount)), cash_balance = Api.Money(pAccount.Cash) },
                account_config = AccountConfig()
            };
        }

        /// <summary>GET v1/TradingAccount?category=B&amp;include_details=Y&amp;uuid= (empty uuid: the session user).</summary>
        public static object TradingAccounts(Req pReq)
        {
            User lvUser = pReq.Q("uuid").Length == 0 ? pReq.User : Store.UserById(pReq.Q("uuid"));
            if (lvUser == null)
            {
                return Api.Error("User not found.");
            }
            string lvDefault = lvUser == pReq.User ? pReq.Account.InternalId : lvUser.DefaultSubId;
            return Api.List(lvUser.Accounts.Select((a, i) => AccountRow(a, a.InternalId == lvDefault, i + 1)));
        }

        public static object SwitchAccount(Req pReq)
        {
            SubAccount lvAccount = pReq.User.Accounts.FirstOrDefault(a => a.InternalId == pReq.F("id"));
            if (lvAccount == null)
            {
                return Api.Error("Account not found.");
            }
            pReq.Session.SubId = lvAccount.InternalId;
            pReq.User.DefaultSubId = lvAccount.InternalId;
            return Api.Ok(new
            {
                internal_id = lvAccount.InternalId,
                display_name = lvAccount.DisplayName,
                category = lvAccount.Category,
                broker_id = lvAccount.BrokerId,
                state = lvAccount.State,
                account_config = AccountConfig()
            });
        }

        public static object Renew(Req pReq)
        {
            SubAccount lvAccount = pReq.Account;
            return Api.Ok(new
            {
                client_id = lvAccount.ClientId,
                acc_open_date = lvAccount.OpenDate,
                internal_id = lvAccount.InternalId,
                display_name = lvAccount.DisplayName,
                category = lvAccount.Category,
                broker_id = lvAccount.BrokerId
            });
        }

        /// <summary>
        /// GET v1/customer/{id}/messages?type=&amp;page=&amp;size=[&amp;sub_id=]. Trading and fill
        /// messages belong to a sub-account (anyone's portfolio page shows them); comment and like
        /// messages to the session user.
        /// </summary>
        public static object Messages(Req pReq)
        {
            string lvType = pReq.Q("type");
            if (lvType == "trading_bs_instructions" || lvType == "filled_instructions")
            {
                string lvSubId = pReq.Q("sub_id");
                var lvItems = lvType == "filled_instructions"
                    ? Store.Fills.Where(f => f.SubId == lvSubId).Select(f => (f.Text, f.Datetime))
                    : Store.Nodes.Where(n => n.Kind == lvType && n.SubId == lvSubId).Select(n => (n.Body, n.Created));
                var lvRows = lvItems.OrderByDescending(i => i.Item2).ToList();
                return Api.Ok(new { rows = Api.Page(lvRows, pReq.Q("page"), pReq.Q("size")).Select(i => new { message = i.Item1, datetime = i.Item2.ToString() }), count = lvRows.Count.ToString() });
            }
            string lvAction = lvType == "comment_messages" ? "comment" : lvType == "like_messages" ? "like" : null;
            if (lvAction == null)
            {
                return Api.Error("Unknown message type.");
            }
            var lvNotices = Store.Notices.Where(n => n.ToUserId == pReq.User.Id && n.Action == lvAction).OrderByDescending(n => n.Datetime).ToList();
            return Api.Ok(new
            {
                rows = Api.Page(lvNotices, pReq.Q("page"), pReq.Q("size")).Select(n => new
                {
                    type = n.Type,
                    action = n.Action,
                    datetime = n.Datetime.ToString(),
                    target_id = n.TargetId,
                    target_display = n.TargetDisplay,
                    uuid = n.FromUserId,
                    nick = Store.UserById(n.FromUserId)?.Nick,
                    msg = n.Msg
                }),
                count = lvNotices.Count.ToString()
            });
        }

        #region Watchlists

        static object WatchlistRow(Watchlist pList)
        {
            return new
            {
                fid = pList.Fid,
                name = pList.Name,
                title = pList.Title,
                category = pList.Category,
                datetime = pList.Datetime.ToString(),
                is_default = pList.IsDefault,
                is_title_editable = pList.Category == "C" ? "Y" : "N",
                is_deletable = pList.Category == "C" ? "Y" : "N",
                flaggings = pList.Items.Select(i => i.Split(':')).Select(i => new
                {
                    id = i[0],
                    market = i.Length > 1 ? i[1] : "HKEX",
                    name = Store.InstrumentById(i[0])?.Name ?? i[0],
                    type = Store.InstrumentById(i[0])?.ProductType ?? "S"
                })
            };
        }

        /// <summary>GET v1/flag/{uid}/collections?category=B|P&amp;template=watchlist: custom lists of uid (B only) then the predefined ones.</summary>
        public static object Collections(Req pReq)
        {
            User lvUser = Store.UserById(pReq.Seg[2]);
            var lvLists = new List<Watchlist>();
            if (pReq.Q("category") != "P" && lvUser != null)
            {
                lvLists.AddRange(lvUser.Watchlists);
            }
            lvLists.AddRange(Store.Data.Watchlists);
            return Api.List(lvLists.Select(WatchlistRow));
        }

        /// <summary>PUT v1/flag/watchlist, JSON {"return":"Y","data":[{"name","items"|"title"}]}: replaces items or title of the user's lists.</summary>
        public static object UpdateWatchlists(Req pReq)
        {
            JsonNode lvBody;
            try
            {
                lvBody = JsonNode.Parse(pReq.Body);
            }
            catch (System.Text.Json.JsonException)
            {
                return Api.Error("Invalid request.");
            }
            var lvChanged = new List<Watchlist>();
            foreach (JsonNode lvItem in lvBody?["data"]?.AsArray() ?? new JsonArray())
            {
                Watchlist lvList = pReq.User.Watchlists.FirstOrDefault(w => w.Name == (string)lvItem["name"]);
                if (lvList == null)
                {
                    return Api.Error("This watchlist cannot be changed.");
                }
                if (lvItem["items"] != null)
                {
                    lvList.Items = ((string)lvItem["items"]).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Distinct().ToList();
                }
                if (lvItem["title"] != null)
                {
                    lvList.Title = (string)lvItem["title"];
                }
                lvChanged.Add(lvList);
            }
            bool lvReturn = (string)lvBody?["return"] == "Y";
            return Api.List(lvReturn ? lvChanged.Select(w => new { name = w.Name, title = w.Title, items = string.Join(",", w.Items) }) : new object[0]);
        }

        /// <summary>PUT v1/flag/instrument_favorite, form ids=: the old single favourites list.</summary>
        public static object OldFavorites(Req pReq)
        {
            pReq.User.OldFavorites = pReq.F("ids");
            return Api.Text(pReq.User.OldFavorites);
        }

        /// <summary>POST v1/flag, form language, template=watchlist, title, token, id: a new custom list.</summary>
        public static object AddWatchlist(Req pReq)
        {
            if (pReq.F("title").Trim().Length == 0)
            {
                return Api.Error("Please enter a title.");
            }
            var lvList = new Watchlist { Fid = Store.NewId(), Title = pReq.F("title").Trim(), Category = "C", Datetime = Store.Now() };
            lvList.Name = "wl_" + lvList.Fid;
            lvList.IsDefault = pReq.User.Watchlists.Count == 0 ? "Y" : "N";
            pReq.User.Watchlists.Add(lvList);
            return Api.Text(lvList.Name);
        }

        /// <summary>DELETE v1/flag/{listName}?template=watchlist&amp;id=.</summary>
        public static object DeleteWatchlist(Req pReq)
        {
            Watchlist lvList = pReq.User.Watchlists.FirstOrDefault(w => w.Name == pReq.Seg[2]);
            if (lvList == null)
            {
                return Api.Error("This watchlist cannot be deleted.");
            }
            pReq.User.Watchlists.Remove(lvList);
            if (lvList.IsDefault == "Y" && pReq.User.Watchlists.Count > 0)
            {
                pReq.User.Watchlists[0].IsDefault = "Y";
            }
            return Api.Text("Deleted");
        }

        #endregion
    }
}
