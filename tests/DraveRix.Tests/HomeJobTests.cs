/*
 * Tests for the app's home tab, run against a simulated phone backed by the in-process trading
 * server store. Each test starts a Phone, sets server data under Store.Gate where needed, then
 * acts through taps and text commands and checks the rendered screen text. Headlines added to the
 * shared store are removed in finally blocks, and a changed index price is put back, so later
 * tests see the seeded data. PassTime uses reflection on DeviceHost's private static timer list to
 * bring timers forward instead of waiting on the clock.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DraveRix.Host;
using TradingServer;
using Xunit;

using static DraveRix.Tests.Phone;

namespace DraveRix.Tests
{
    /// <summary>
    /// The home tab: account figures, news, the index ticker and the banners.
    /// </summary>
    public class HomeJobTests
    {
        /// <summary>
        /// Before login the net equity figure is a dash; after login every figure comes from the
        /// seeded account. For example, if HSBC's nominal were 60, the 4,000 shares are worth
        /// 240,000, the unrealised P/L is 0.00 and net equity is 150,000 + 240,000 = 390,000.00.
        /// </summary>
        [Fact]
        public void HomeShowsTheServersAccountFiguresOnceLoggedInAndOpensPortfolioAndServiceCentre()
        {
            var lvPhone = Phone.Start();
            string lvEmail = NewUserWithHsbcShares(out SubAccount lvAccount);
            Assert.Contains("tap: Net Equity(HKD)  -", lvPhone.Screen);

            LogIn(lvPhone, lvEmail);
            lvPhone.Do("back");

            // The holding's value is computed from whatever nominal price the store holds, so the
            // expected figures follow the server data and are not fixed numbers.
            decimal lvValue = 4000 * Store.InstrumentById("00005").Nominal;
            Assert.Contains("tap: Home Test Account", lvPhone.Screen);
            // Unrealised P/L is market value minus the 240,000 cost set in NewUserWithHsbcShares.
            Assert.Contains("tap: " + Money(lvValue - 240000), lvPhone.Screen);
            Assert.Contains("tap: Net Equity(HKD) " + Money(lvAccount.Cash + lvValue), lvPhone.Screen);
            // The P/L figure can be tapped and opens the portfolio page. The image opens the
            // service centre, which shows the user's nick.
            Assert.Contains("(MyPortfolioPage)", lvPhone.Tap(Money(lvValue - 240000)));
            lvPhone.Do("back");
            Assert.Contains("(MyServicesCenterPage)", lvPhone.Tap("default_icon.png"));
            Assert.Contains("tap: Home Tester", lvPhone.Screen);
        }

        [Fact]
        public void APortfolioReplyTheServerRefusesPutsTheHomeFiguresBackToDashes()
        {
            var lvPhone = Phone.Start();
            string lvEmail = NewUserWithHsbcShares(out SubAccount lvAccount);
            LogIn(lvPhone, lvEmail);
            lvPhone.Do("back");
            Assert.DoesNotContain("tap: Net Equity(HKD)  -", lvPhone.Screen);

            lock (Store.Gate)
            {
                // The change is made under Store.Gate because the server reads the same account
                // object while handling requests.
                lvAccount.OwnerId = "0";
            }
            // Going to tab 2 and back to tab 1 makes the home page request the portfolio again,
            // and the server refuses this request.
            lvPhone.Do("tab 2");
            lvPhone.Do("tab 1");

            // Carriage returns are removed so the multi-line expectation matches either newline
            // style. The bracketed numbers are element positions as the phone prints them.
            Assert.Contains("tap: Unrealised P/L(HKD)\n[5] tap: -\n[6] tap: Net Equity(HKD) -", lvPhone.Screen.Replace("\r", ""));
        }

        [Fact]
        public void NewsHeadlinesFollowTheCategoryTabAndLoadMoreAtTheEnd()
        {
            var lvPhone = Phone.Start();
            // Eleven category-104 headlines dated March 1 to 11 are added to the seeded HK Stocks
            // headline, giving the 12 records checked at the end.
            var lvExtra = Enumerable.Range(1, 11).Select(i => new News
            {
                NewsId = "NH" + i, Category = "104", Market = "", InstrumentId = "", Source = "DraveRix Newsroom",
                Headline = "Southbound wrap " + i, LastUpdate = "2024-03-" + i.ToString("00") + " 17:00:00", Content = new() { "<p>Wrap.</p>" }
            }).ToList();
            lock (Store.Gate)
            {
                Store.Data.News.AddRange(lvExtra);
            }
            try
            {
                // Before any tab is tapped, the list shows the first category's headlines.
                Assert.Contains("Tencent to report first-quarter results next week", lvPhone.Screen);

                Assert.Contains("US stocks edge up ahead of the Fed decision", lvPhone.Tap("Global"));
                // A category tab replaces the list instead of adding to it.
                Assert.DoesNotContain("Tencent to report", lvPhone.Screen);
                Assert.Contains("Fund manager interview: why dividends matter in 2024", lvPhone.Tap("Experts"));

                lvPhone.Tap("HK Stocks");
                Assert.Contains("Southbound Connect flows reach a two-month high", lvPhone.Screen);
                // The trailing space stops "wrap 1" from also matching "wrap 10" or "wrap 11".
                // With the newest first, the first page ends at wrap 3 and the next scroll brings
                // wraps 2 and 1.
                Assert.Contains("Southbound wrap 3 ", lvPhone.Screen);
                Assert.DoesNotContain("Southbound wrap 2 ", lvPhone.Screen);
                Assert.Contains("Southbound wrap 1 ", lvPhone.Do("scroll"));
                Assert.Contains("12 records", lvPhone.Do("scroll"));
            }
            finally
            {
                lock (Store.Gate)
                {
                    // The extra headlines are removed even when an assertion fails, so other tests
                    // that share the store keep the seeded news.
                    Store.Data.News.RemoveAll(lvExtra.Contains);
                }
            }
        }

        [Fact]
        public void AHeadlineOpensItsArticle()
        {
            var lvPhone = Phone.Start();

            lvPhone.Tap("Hang Seng Index closes higher for a fifth day");

            Assert.Contains("(NewsDetailPage)", lvPhone.Screen);
            // The article page heads the content with the source and the update time, then shows
            // the content as a web page.
            Assert.Contains("DraveRix Newsroom | 2024-04-30 16:20:00", lvPhone.Screen);
            Assert.Contains("(web page The Hang Seng Index rose 0.9% as technology shares led gains. / HSI 17,651.15", lvPhone.Screen);
        }

        [Fact]
        public void TheIndexTickerShowsTheServersIndexesAndRefreshesOnItsTimer()
        {
            var lvPhone = Phone.Start();
            IndexInfo lvHsi = Store.Data.Indexes.First(i => i.Id == "HSI");
            // Each ticker entry reads name | last | change from the previous close, and the next
            // index follows it.
            Assert.Contains("Hang Seng Index | " + Money(lvHsi.Last) + " | " + Money(lvHsi.Last - lvHsi.PrevClose) + " | Hang Seng China Enterprises Index", lvPhone.Screen);

            decimal lvLast = lvHsi.Last;
            // The store's index object is changed directly. The screen keeps the old value until
            // the ticker's timer fires, and passing 120 seconds makes it fire.
            lvHsi.Last = lvLast + 100;
            try
            {
                Assert.Contains("Hang Seng Index | " + Money(lvLast), lvPhone.Screen);
                Assert.Contains("Hang Seng Index | " + Money(lvLast + 100), PassTime(lvPhone, 120));
            }
            finally
            {
                // The original price is restored so other tests see the seeded index.
                lvHsi.Last = lvLast;
            }
        }

        [Fact]
        public void BannersRotateAndOnlyOneWithALinkOpensTheBannerPage()
        {
            var lvPhone = Phone.Start();
            Assert.Contains("banner1.png", lvPhone.Screen);

            // Only the first banner has a link: tapping it opens BannerPage with its title and web
            // content. After 20 seconds the second banner shows, tapping it stays on HomePage, and
            // 20 more seconds wrap back to banner1.
            lvPhone.Tap("page 1/2:");
            Assert.Contains("(BannerPage)", lvPhone.Screen);
            Assert.Contains("Join the Spring Trading Challenge", lvPhone.Screen);
            Assert.Contains("(web page Spring Trading Challenge / Trade Hong Kong stocks with HK$500,000 of virtual money.", lvPhone.Screen);
            lvPhone.Do("back");

            Assert.Contains("banner2.png", PassTime(lvPhone, 20));
            Assert.Contains("(HomePage)", lvPhone.Tap("page 2/2:"));
            Assert.Contains("banner1.png", PassTime(lvPhone, 20));
        }

        #region Helpers

        /// <summary>
        /// A new user on the server whose one account holds HK$150,000 and 4,000 HSBC shares bought
        /// for HK$240,000; returns the e-mail address to log in with.
        /// </summary>
        static string NewUserWithHsbcShares(out SubAccount pAccount)
        {
            var lvUser = NewUser("Home Tester");
            // The account fields are set under Store.Gate because the server reads these objects
            // when the phone asks for the portfolio.
            lock (Store.Gate)
            {
                pAccount = lvUser.Accounts[0];
                pAccount.DisplayName = "Home Test Account";
                pAccount.InitialFund = 500000;
                pAccount.Cash = 150000;
                pAccount.Positions["00005"] = new Position { Qty = 4000, Cost = 240000 };
            }
            return lvUser.Email;
        }

        /// <summary>
        /// Lets pSeconds of the phone's clock pass at once (its timers fall due that much sooner)
        /// and returns the screen after.
        /// </summary>
        static string PassTime(Phone pPhone, double pSeconds)
        {
            var lvFlags = BindingFlags.Static | BindingFlags.NonPublic;
            // DeviceHost's private static svLock is held while each entry in svTimers has its
            // public Due field moved earlier by pSeconds. For example, a Due of 100 s becomes -20
            // s after PassTime(120). The "show" command then renders the screen after the timers
            // have run.
            lock (typeof(DeviceHost).GetField("svLock", lvFlags).GetValue(null))
            {
                foreach (object lvTimer in (IList)typeof(DeviceHost).GetField("svTimers", lvFlags).GetValue(null))
                {
                    var lvDue = lvTimer.GetType().GetField("Due");
                    lvDue.SetValue(lvTimer, (TimeSpan)lvDue.GetValue(lvTimer) - TimeSpan.FromSeconds(pSeconds));
                }
            }
            return pPhone.Do("show");
        }

        static string Money(decimal pValue)
        {
            // Uses the invariant culture so the separators do not depend on the test machine. For
            // example, 390000 becomes "390,000.00" and -1234.5 becomes "-1,234.50".
            return pValue.ToString("#,##0.00", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
