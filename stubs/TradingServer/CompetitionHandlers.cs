// Stand-in for the DraveRix app's back-end: trading competitions, joining one (a new virtual
// sub-account with the competition's fund) and the ladder that ranks its players.
namespace TradingServer
{
    public static class CompetitionHandlers
    {
        static string State(Competition pCompetition)
        {
            long lvNow = Store.Now();
            return pCompetition.ActivityStart > lvNow ? "pending" : pCompetition.ActivityEnd > 0 && pCompetition.ActivityEnd < lvNow ? "complete" : "held";
        }

        static string Ms(long pMs)
        {
            return pMs > 0 ? pMs.ToString() : "";
        }

        /// <summary>GET v1/customer/{uid}/games (uid empty when logged out).</summary>
        public static object Games(Req pReq)
        {
            User lvUser = Store.UserById(pReq.Seg[2]);
            return Api.Ok(new
            {
                rows = Store.Data.Competitions.Select(c => new
                {
                    game_id = c.Id,
                    poster = pReq.FileUrl(c.Poster),
                    state = State(c),
                    order = c.Order,
                    title = c.Title,
                    start_time = Ms(c.ActivityStart),
                    end_time = Ms(c.ActivityEnd),
                    participated = lvUser != null && lvUser.Accounts.Any(a => a.CompetitionId == c.Id) ? "Y" : "N",
                    is_support_register = c.SupportRegister
                })
            });
        }

        public static object Info(Req pReq)
        {
            Competition lvCompetition = Store.Data.Competitions.FirstOrDefault(c => c.Id == pReq.Seg[2]);
            if (lvCompetition == null)
            {
                return Api.Error("Competition not found.");
            }
            return Api.Ok(new
            {
                id = lvCompetition.Id,
                title = lvCompetition.Title,
                poster = pReq.FileUrl(lvCompetition.Poster),
                description = lvCompetition.Description,
                trade_products = new[] { new { exchange = lvCompetition.Market } },
                initial_fund = Api.Money(lvCompetition.InitialFund),
                registration_start_time = Ms(lvCompetition.RegistrationStart),
                registration_end_time = Ms(lvCompetition.RegistrationEnd),
                activity_start_time = Ms(lvCompetition.ActivityStart),
                activity_end_time = Ms(lvCompetition.ActivityEnd)
            });
        }

        /// <summary>POST v1/activity/{id}/participate, form type=trading_activity.</summary>
        public static object Join(Req pReq)
        {
            Competition lvCompetition = Store.Data.Competitions.FirstOrDefault(c => c.Id == pReq.Seg[2]);
            long lvNow = Store.Now();
            if (lvCompetition == null || pReq.F("type") != "trading_activity")
            {
                return Api.Error("Competition not found.");
            }
            if (lvCompetition.SupportRegister != "Y" || lvNow < lvCompetition.RegistrationStart || (lvCompetition.RegistrationEnd > 0 && lvNow > lvCompetition.RegistrationEnd))
            {
                return Api.Error("Registration for this competition is closed.");
            }
            if (pReq.User.Accounts.Any(a => a.CompetitionId == lvCompetition.Id))
            {
                return Api.Error("You have already joined this competition.");
            }
            SubAccount lvAccount = Store.AddAccount(pReq.User, "M", lvCompetition.Title, lvCompetition.InitialFund);
            lvAccount.CompetitionId = lvCompetition.Id;
            return Api.Text("You have joined " + lvCompetition.Title + ".");
        }

        /// <summary>
        /// GET v1/customer/{uid}/ladder?duration=all|this_month|last_month&amp;page=&amp;size=&amp;order=asc|desc&amp;event=:
        /// the competition's sub-accounts (every sub-account when event is empty) ranked by return.
        /// When uid is a user, page 1 starts with that user's own row, as the app expects.
        /// </summary>
        public static object Ladder(Req pReq)
        {
            string lvEvent = pReq.Q("event");
            string lvDuration = pReq.Q("duration");
            Func<SubAccount, decimal> lvScore = lvDuration == "this_month" ? Store.MonthPct
                : lvDuration == "last_month" ? a => { Store.RollMonth(a); return a.LastMonthPct; }
                : Store.GrossPct;
            var lvPlayers = Store.Accounts.Values.Where(a => lvEvent.Length == 0 || a.CompetitionId == lvEvent).Select(a => (Account: a, Score: lvScore(a)));
            var lvRanked = (pReq.Q("order") == "asc" ? lvPlayers.OrderBy(p => p.Score) : lvPlayers.OrderByDescending(p => p.Score)).ToList();

            var lvRows = Api.Page(lvRanked.Select((p, i) => Row(pReq, p.Account, p.Score, (i + 1).ToString())), pReq.Q("page"), pReq.Q("size"));
            User lvMe = Store.UserById(pReq.Seg[2]);
            if (lvMe != null && pReq.Q("page") == "1")
            {
                int lvMine = lvRanked.FindIndex(p => p.Account.OwnerId == lvMe.Id);
                lvRows.Insert(0, lvMine >= 0 ? Row(pReq, lvRanked[lvMine].Account, lvRanked[lvMine].Score, (lvMine + 1).ToString())
                    : new { id = lvMe.Id, nick = lvMe.Nick, rank = "-", avatar = pReq.FileUrl(lvMe.Avatar), subscribe = "N", gross_profit = "0.00", trades = "0", fans = "0", acc_open_date = "", broker = "", sub_id = "", sub_name = "" });
            }
            return Api.Ok(new { rows = lvRows, last_time = Store.Now().ToString() });
        }

        static object Row(Req pReq, SubAccount pAccount, decimal pScore, string pRank)
        {
            User lvOwner = Store.UserById(pAccount.OwnerId);
            Broker lvBroker = Store.Data.Brokers.FirstOrDefault(b => b.Id == pAccount.BrokerId);
            return new
            {
                id = lvOwner.Id,
                nick = lvOwner.Nick,
                rank = pRank,
                avatar = pReq.FileUrl(lvOwner.Avatar),
                subscribe = pReq.User != null && pReq.User.Subscriptions.Contains(pAccount.InternalId) ? "Y" : "N",
                gross_profit = Api.Money(pScore),
                trades = pAccount.Trades.ToString(),
                fans = Store.Users.Values.Count(u => u.Subscriptions.Contains(pAccount.InternalId)).ToString(),
                acc_open_date = pAccount.OpenDate,
                broker = pReq.FileUrl(lvBroker?.Logo),
                sub_id = pAccount.InternalId,
                sub_name = pAccount.DisplayName
            };
        }
    }
}
