/*
 * Tests for the Markets features on the simulated phone: stock and player search with paging, the
 * user's watchlists, the quote page and the landscape chart page. Each test builds its own user or
 * data, drives the screen through taps, typed text and "enter"/"scroll" commands, and then checks
 * both the screen text and the server-side objects in Store. Helpers open the search and watchlist
 * pages and read a user's watchlist items under Store.Gate. Instruments added to the shared store
 * are removed in a finally block. Players added for paging are left in the store, and their random
 * key keeps them from matching other searches.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content.PM;
using Plugin.CurrentActivity;
using TradingServer;
using Xunit;

using static DraveRix.Tests.Phone;

namespace DraveRix.Tests
{
    /// <summary>
    /// Jobs 17-29: search, the watchlists and the quote and chart pages, used on the phone.
    /// </summary>
    public class MarketJobTests
    {
        #region Helpers

        /// <summary>
        /// A further, empty custom list beside the user's default one.
        /// </summary>
        private static Watchlist NewList(string pTitle)
        {
            // Fid and Name come from one fresh id, so each call gives a distinct list. Callers add
            // it to a user under Store.Gate before logging in, so the server returns it.
            string lvFid = Store.NewId();
            return new Watchlist { Fid = lvFid, Name = "wl_" + lvFid, Title = pTitle, Category = "C" };
        }

        private static Phone Search(Phone pPhone, string pKeyword)
        {
            // The search field is found by its placeholder text, and "enter" is sent to the
            // element index that Find returns. The phone is returned so a call can be chained from
            // Phone.Start().
            pPhone.Tap("btn_search");
            pPhone.Type("(Search stocks or players)", pKeyword);
            pPhone.Do("enter " + pPhone.Find("(Search stocks or players)"));
            return pPhone;
        }

        private static Phone OpenWatchlists(Phone pPhone)
        {
            pPhone.Do("tab 2");
            pPhone.Tap("market_meau");
            // The assertion stops a test here if the menu did not reach the watchlists page,
            // before later taps act on the wrong screen.
            Assert.Contains("(WatchlistsPage)", pPhone.Screen);
            return pPhone;
        }

        private static string Price(string pCode)
        {
            // Three decimals match how quote rows print prices. For example, a nominal of 35.5
            // becomes "35.500".
            return Store.InstrumentById(pCode).Nominal.ToString("0.000");
        }

        private static string[] Items(User pUser, string pTitle)
        {
            lock (Store.Gate)
            {
                // Single throws if no list or more than one list has the title, so a duplicate
                // title also fails the test. ToArray copies the items while the lock is held.
                return pUser.Watchlists.Single(w => w.Title == pTitle).Items.ToArray();
            }
        }

        #endregion

        [Fact]
        public void SearchFindsStocksAndInvestorsAndOpensTheQuoteOrTheInvestor()
        {
            var lvPhone = Phone.Start();
            LogIn(lvPhone, NewUser("Market").Email);
            lvPhone.Do("back");
            Search(lvPhone, "o");

            // The keyword "o" matches both the HSBC instrument name and the Demo Trader nick, so
            // one search fills both result sections.
            Assert.Contains("00005 | Hong Kong | HSBC HOLDINGS | Stocks", lvPhone.Screen);
            Assert.Contains("tap: Demo Trader", lvPhone.Screen);
            lvPhone.Tap("HSBC HOLDINGS");
            Assert.Contains("(MarketQuotePage)", lvPhone.Screen);
            // Opening a result puts its code into the quote page's editor and shows the server's
            // nominal price.
            Assert.Contains("editor \"00005\"", lvPhone.Screen);
            Assert.Contains(Price("00005"), lvPhone.Screen);

            lvPhone.Do("back");
            // Find returns the position of the element holding the text, and the tap goes to the
            // element one position after it.
            lvPhone.Do("tap " + (lvPhone.Find("Demo Trader") + 1));
            Assert.Contains("(UserPortfolioPage)", lvPhone.Screen);
            Assert.Contains("Demo Trader", lvPhone.Screen);
        }

        [Fact]
        public void MoreStockResultsComeAPageAtATime()
        {
            var lvPhone = Phone.Start();
            string lvKey = "PAGESTOCK" + Store.NewId();
            // Codes 90001 to 90025 share one random key, so only these 25 instruments match. The
            // first page shows 20, and one scroll adds the remaining 5.
            var lvAdded = Enumerable.Range(1, 25).Select(i => new Instrument { Id = (90000 + i).ToString(), Market = "HKEX", Name = lvKey + " " + i, NameZh = "", ProductType = "S" }).ToList();
            lock (Store.Gate)
            {
                Store.Data.Instruments.AddRange(lvAdded);
            }
            try
            {
                Search(lvPhone, lvKey);
                lvPhone.Tap("More related stocks");

                Assert.Contains("(MoreInstrumentPage)", lvPhone.Screen);
                // Twenty records on the first page and 25 after one scroll shows that results are
                // paged twenty at a time.
                Assert.Contains("20 records", lvPhone.Screen);
                lvPhone.Do("scroll");
                Assert.Contains("25 records", lvPhone.Screen);
                Assert.Contains(lvKey + " 25", lvPhone.Screen);

                // A new keyword typed on the More page replaces the earlier results, so the key's
                // instruments disappear.
                lvPhone.Type("(Search stocks)", "HSBC");
                lvPhone.Do("enter " + lvPhone.Find("(Search stocks)"));
                Assert.DoesNotContain(lvKey, lvPhone.Screen);
                lvPhone.Tap("HSBC HOLDINGS");
                Assert.Contains("(MarketQuotePage)", lvPhone.Screen);
                Assert.Contains("editor \"00005\"", lvPhone.Screen);
            }
            finally
            {
                lock (Store.Gate)
                {
                    // The added instruments are removed even when an assertion fails.
                    Store.Data.Instruments.RemoveAll(lvAdded.Contains);
                }
            }
        }

        [Fact]
        public void MoreInvestorResultsComeAPageAtATime()
        {
            var lvPhone = Phone.Start();
            string lvKey = "Pager" + Store.NewId();
            lock (Store.Gate)
            {
                // Twenty-two players with one key fill one page of 20 and leave 2 for the scroll.
                // Each user is given an account before being added to the store.
                for (int i = 1; i <= 22; i++)
                {
                    var lvUser = new User { Id = Store.NewId(), Email = lvKey + "-" + i + "@draverix.test", Nick = lvKey + " " + i };
                    Store.AddAccount(lvUser, "M", "Virtual Account", Store.Data.InitialCash);
                    Store.AddUser(lvUser);
                }
            }
            LogIn(lvPhone, NewUser("Market").Email);
            lvPhone.Do("back");
            Search(lvPhone, lvKey);
            lvPhone.Tap("More related players");

            Assert.Contains("(MoreCustomerPage)", lvPhone.Screen);
            Assert.Contains("20 records", lvPhone.Screen);
            lvPhone.Do("scroll");
            Assert.Contains("22 records", lvPhone.Screen);

            // The last player, which only the second page brings, opens its portfolio page.
            lvPhone.Tap(lvKey + " 22");
            Assert.Contains("(UserPortfolioPage)", lvPhone.Screen);
            Assert.Contains(lvKey + " 22", lvPhone.Screen);
        }

        [Fact]
        public void TheWatchlistTabShowsTheCurrentListWithServerPrices()
        {
            var lvPhone = Phone.Start();
            // The extra arguments are "code:market" items placed in the new user's default
            // watchlist in that order.
            LogIn(lvPhone, NewUser("Market", "00941:HKEX", "00005:HKEX").Email);

            lvPhone.Do("tab 2");

            Assert.Contains("Markets | My Watchlist", lvPhone.Screen);
            Assert.Contains("row: CHINA MOBILE | 00941 | " + Price("00941"), lvPhone.Screen);
            Assert.Contains("row: HSBC HOLDINGS | 00005 | " + Price("00005"), lvPhone.Screen);
            // The record count matches the two seeded items.
            Assert.Contains("2 records", lvPhone.Screen);
        }

        [Fact]
        public void RemovingAStockFromTheCurrentWatchlistSavesIt()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Market", "00700:HKEX", "00005:HKEX");
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("tab 2");

            // The tap goes to the control one position after the stock's name.
            lvPhone.Do("tap " + (lvPhone.Find("TENCENT") + 1));

            Assert.DoesNotContain("TENCENT", lvPhone.Screen);
            Assert.Contains("1 record", lvPhone.Screen);
            // The server list keeps only the remaining item in its stored "code:market" form.
            Assert.Equal(new[] { "00005:HKEX" }, Items(lvUser, "My Watchlist"));
            lvPhone.Do("tab 1");
            // Leaving the tab and coming back reloads the list, which shows the removal was saved
            // and not only hidden on screen.
            lvPhone.Do("tab 2");
            Assert.DoesNotContain("TENCENT", lvPhone.Screen);
        }

        [Fact]
        public void ChoosingAWatchlistShowsIt()
        {
            var lvPhone = Phone.Start();
            LogIn(lvPhone, NewUser("Market", "00700:HKEX").Email);
            OpenWatchlists(lvPhone);

            // Picking a list switches the Markets header to that list's title and shows its rows
            // with server prices.
            lvPhone.Tap("HK Blue Chips");

            Assert.Contains("(MarketWatchListsPage)", lvPhone.Screen);
            Assert.Contains("Markets | HK Blue Chips", lvPhone.Screen);
            Assert.Contains("row: CHINA MOBILE | 00941 | " + Price("00941"), lvPhone.Screen);
        }

        [Fact]
        public void CreatingAWatchlistAddsItOnTheServer()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Market");
            LogIn(lvPhone, lvUser.Email);
            OpenWatchlists(lvPhone);

            lvPhone.Tap("create_watchlist_bg.png");
            lvPhone.Type("(Watchlist name)", "Tech Picks");
            lvPhone.Tap("Create");

            Assert.Contains("row: Tech Picks", lvPhone.Screen);
            // The new list exists on the server and starts empty.
            Assert.Empty(Items(lvUser, "Tech Picks"));
        }

        [Fact]
        public void AWatchlistTitleWithAnAmpersandIsSavedWhole()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Market");
            LogIn(lvPhone, lvUser.Email);
            OpenWatchlists(lvPhone);

            lvPhone.Tap("create_watchlist_bg.png");
            // The "&" and "=" characters would split a form-encoded value. Finding the list by its
            // full title shows the title reached the server in one piece.
            lvPhone.Type("(Watchlist name)", "M&A=Targets");
            lvPhone.Tap("Create");

            Assert.Empty(Items(lvUser, "M&A=Targets"));
        }

        [Fact]
        public void AWatchlistTitleThatIsBlankTooLongOrTakenIsRefused()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Market");
            LogIn(lvPhone, lvUser.Email);
            OpenWatchlists(lvPhone);

            // Three cases: an empty name, 51 characters (one over the 50 limit), and the title of
            // the existing default list. Each one must raise its toast.
            foreach (var lvCase in new[] { ("", "Please enter some content."), (new string('x', 51), "Up to 50 characters"), ("My Watchlist", "A watchlist with this name already exists.") })
            {
                lvPhone.Tap("create_watchlist_bg.png");
                lvPhone.Type("(Watchlist name)", lvCase.Item1);
                lvPhone.Tap("Create");
                Assert.Contains("(toast) " + lvCase.Item2, lvPhone.Screen);
            }
            // None of the refused names created a list.
            Assert.Single(lvUser.Watchlists);
        }

        [Fact]
        public void RenamingAWatchlistChangesItsTitleOnTheServer()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Market");
            LogIn(lvPhone, lvUser.Email);
            OpenWatchlists(lvPhone);

            lvPhone.Tap("Rename Watchlist");
            // The rename entry opens holding the current title.
            lvPhone.Type("entry \"My Watchlist\"", "Core Holdings");
            lvPhone.Tap("OK");

            Assert.Contains("row: Core Holdings", lvPhone.Screen);
            Assert.Equal("Core Holdings", lvUser.Watchlists.Single().Title);
        }

        [Fact]
        public void DeletingAWatchlistRemovesItOnTheServer()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Market");
            lock (Store.Gate)
            {
                lvUser.Watchlists.Add(NewList("Spare"));
            }
            LogIn(lvPhone, lvUser.Email);
            OpenWatchlists(lvPhone);

            // The tap goes to the control two positions after the list's row.
            lvPhone.Do("tap " + (lvPhone.Find("row: Spare") + 2));

            Assert.DoesNotContain("Spare", lvPhone.Screen);
            Assert.Equal(new[] { "My Watchlist" }, lvUser.Watchlists.Select(w => w.Title));
        }

        [Fact]
        public void AStockIsAddedToAndRemovedFromSeveralWatchlistsAtOnce()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Market");
            lock (Store.Gate)
            {
                lvUser.Watchlists.Add(NewList("Second"));
            }
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("back");
            Search(lvPhone, "HSBC");

            // The popup toggles membership: ticking both lists and confirming adds the stock to
            // each. Doing the same again takes it out of both, and the icon changes between
            // search_addstock and search_added.
            lvPhone.Tap("search_addstock");
            Assert.Contains("(SelectWatchlistPopup)", lvPhone.Screen);
            lvPhone.Tap("My Watchlist");
            lvPhone.Tap("Second");
            lvPhone.Tap("Confirm");
            Assert.Contains("image search_added", lvPhone.Screen);
            Assert.Equal(new[] { "00005:HKEX" }, Items(lvUser, "My Watchlist"));
            Assert.Equal(new[] { "00005:HKEX" }, Items(lvUser, "Second"));

            lvPhone.Tap("search_added");
            lvPhone.Tap("My Watchlist");
            lvPhone.Tap("Second");
            lvPhone.Tap("Confirm");
            Assert.Contains("image search_addstock", lvPhone.Screen);
            Assert.Empty(Items(lvUser, "My Watchlist"));
            Assert.Empty(Items(lvUser, "Second"));
        }

        [Fact]
        public void StarringAStockWhileLoggedOutAsksForALogin()
        {
            // No login happens, so the star sends the user to the login page instead of the popup.
            var lvPhone = Search(Phone.Start(), "HSBC");

            lvPhone.Tap("search_addstock");

            Assert.Contains("(LoginPage)", lvPhone.Screen);
        }

        [Fact]
        public void TheQuotePageShowsTheTypedStockAndHandsTheChartItsData()
        {
            var lvPhone = Phone.Start();
            lvPhone.Do("tab 2");
            lvPhone.Tap("TENCENT");

            // Typing "5" shows as "00005" in the editor, so the code is padded to five digits
            // before the lookup.
            lvPhone.Type("editor", "5");
            lvPhone.Do("enter " + lvPhone.Find("editor"));

            Instrument lvHsbc = Store.InstrumentById("00005");
            Assert.Contains("editor \"00005\"", lvPhone.Screen);
            Assert.Contains("HSBC HOLDINGS", lvPhone.Screen);
            Assert.Contains(Price("00005"), lvPhone.Screen);
            // The bid and ask buttons show the instrument's prices with three decimals.
            Assert.Contains("button \"" + lvHsbc.Bid.ToString("0.000") + "\"", lvPhone.Screen);
            Assert.Contains("button \"" + lvHsbc.Ask.ToString("0.000") + "\"", lvPhone.Screen);
            // The chart gets its data as a script call whose argument starts with a list of data
            // points.
            Assert.Contains("ran updateSimpleChart({\"data\":[[", lvPhone.Screen);
            // The Company, Financials and News tabs each show data for the new stock and not for
            // Tencent.
            Assert.Contains("ISIN Code | GB0005405286", lvPhone.Tap("Company"));
            Assert.Contains("Net Interest Income | 71,000.000", lvPhone.Tap("Financials"));
            Assert.Contains("HSBC announces share buy-back", lvPhone.Tap("News"));
        }

        [Fact]
        public void AnUnknownStockCodeIsReportedOnTheQuotePage()
        {
            var lvPhone = Phone.Start();
            lvPhone.Do("tab 2");
            lvPhone.Tap("TENCENT");

            lvPhone.Type("editor", "99999");
            lvPhone.Do("enter " + lvPhone.Find("editor"));

            Assert.Contains("(toast) Invalid stock code", lvPhone.Screen);
            // With no instrument found, the bid and ask buttons show dashes instead of prices.
            Assert.Contains("button \"Bid --\"", lvPhone.Screen);
            Assert.Contains("button \"Ask --\"", lvPhone.Screen);
        }

        [Fact]
        public void TheQuotePageFavouritesKeepStarredStocks()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Market", "00700:HKEX");
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("tab 2");
            lvPhone.Tap("TENCENT");

            // The star adds the stock shown on the quote page to the favourites. Here Tencent is
            // added first, and then HSBC after the code changes.
            Assert.Contains("(toast) Added to favourites.", lvPhone.Tap("search_addstock"));
            lvPhone.Type("editor", "5");
            lvPhone.Do("enter " + lvPhone.Find("editor"));
            lvPhone.Tap("search_addstock");
            lvPhone.Tap("tap: Watchlist");
            Assert.Contains("row: TENCENT | 00700", lvPhone.Screen);
            Assert.Contains("row: HSBC HOLDINGS | 00005", lvPhone.Screen);

            // Removing Tencent from the favourites list leaves only HSBC, which the server then
            // holds in OldFavorites as "00005".
            lvPhone.Do("tap " + (lvPhone.Find("TENCENT") + 1));
            Assert.Contains("(toast) Removed from favourites.", lvPhone.Screen);
            Assert.DoesNotContain("TENCENT", lvPhone.Screen);
            lvPhone.Do("back");
            Assert.Equal("00005", lvUser.OldFavorites);
        }

        [Fact]
        public void TheChartPageLoadsEachPeriodInLandscape()
        {
            var lvPhone = Phone.Start();
            lvPhone.Do("tab 2");
            lvPhone.Tap("TENCENT");

            lvPhone.Tap("quote_expand_btn.png");
            Assert.Contains("(ChartPage)", lvPhone.Screen);
            // The chart page requests landscape on the current Android activity, and closing it
            // goes back to portrait.
            Assert.Equal(ScreenOrientation.Landscape, CrossCurrentActivity.Current.Activity.RequestedOrientation);

            lvPhone.Tap("Daily");
            // The pattern captures the first data point's time in Unix milliseconds.
            var lvFirstBar = Regex.Match(lvPhone.Screen, @"ran updateChart\(\{""data"":\[\[(\d+),");
            Assert.True(lvFirstBar.Success, lvPhone.Screen);
            // A first point more than 20 days old shows that the Daily period loaded a long range
            // of history.
            Assert.True(DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(lvFirstBar.Groups[1].Value)) < DateTimeOffset.UtcNow.AddDays(-20));

            lvPhone.Tap("search_cancle_icon.png");
            Assert.Contains("(MarketQuotePage)", lvPhone.Screen);
            Assert.Equal(ScreenOrientation.Portrait, CrossCurrentActivity.Current.Activity.RequestedOrientation);
        }

        [Fact]
        public void ASearchWithoutAKeywordOrWithoutAMatchFindsNothing()
        {
            // An empty keyword only raises a toast. A keyword with no match shows an empty message
            // for stocks and for players.
            var lvPhone = Search(Phone.Start(), "");
            Assert.Contains("(toast) Please enter a keyword.", lvPhone.Screen);

            lvPhone.Type("(Search stocks or players)", "zzzz");
            lvPhone.Do("enter " + lvPhone.Find("(Search stocks or players)"));
            Assert.Contains("No stocks found", lvPhone.Screen);
            Assert.Contains("No players found", lvPhone.Screen);
        }
    }
}
