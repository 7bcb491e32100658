/*
 * Drives the app through a Phone against the shared in-process server and checks both the screen
 * text and the server's Store. Users, follows, subscriptions, accounts and orders are seeded
 * straight into the Store under Store.Gate. Every test starts a fresh phone, but the server and
 * its data persist from test to test, so counts are read against a baseline rather than assumed.
 * Helpers place orders by calling the server's order handler in-process, open the competition
 * ladder after logging in, read profile header counts from the screen, and format money the way
 * the screen shows it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DraveRix.Runtime;
using TradingServer;
using Xunit;

using static DraveRix.Tests.Phone;

namespace DraveRix.Tests
{
    /// <summary>
    /// The portfolio and people jobs: my portfolio, another investor's page (accounts, follow,
    /// subscribe), subscriptions, personal information and posts, followers and following, the
    /// service centre, the profile and avatar, and switching the active trading account.
    /// </summary>
    public class PortfolioJobTests
    {
        /// <summary>
        /// Ids of seeded server data. Analyst is a user id, since the Follows lists compare it with
        /// user ids. AnalystMain and AnalystGame are that user's account ids, looked up with
        /// Store.AccountById. The ladder is expected to open the analyst on AnalystGame.
        /// </summary>
        const string Analyst = "1002", AnalystMain = "2002", AnalystGame = "2003";

        #region Helpers


        /// <summary>
        /// An order entered on the server for pAccount, as the order page sends it.
        /// </summary>
        static void PlaceOrder(User pUser, SubAccount pAccount, string pBS, string pInstrument, string pQty, string pType, string pPrice)
        {
            // The server answers the phone on its own thread, so every direct touch of Store data,
            // here the order handler, runs under Store.Gate.
            lock (Store.Gate)
            {
                var lvForm = new Dictionary<string, string> { ["BS"] = pBS, ["instrumentID"] = pInstrument, ["qty"] = pQty, ["orderType"] = pType, ["price"] = pPrice };
                // The handler is called in-process with a hand-built request. The session's SubId
                // picks which of the user's accounts gets the order, and the form carries the same
                // fields the order page posts.
                TradingHandlers.EnterOrder(new Req { User = pUser, Session = new Session { SubId = pAccount.InternalId }, Form = lvForm, Query = new Dictionary<string, string>() });
            }
        }

        /// <summary>
        /// Logs in and opens the competition's ladder (the analyst's competition account is on it).
        /// </summary>
        static void OpenLadder(Phone pPhone, User pUser)
        {
            LogIn(pPhone, pUser.Email);
            pPhone.Do("tab 3");
            // The first poster on the third tab opens the competition. The assert makes sure a
            // test that goes on from here is on the ladder.
            pPhone.Tap("poster1.png");
            Assert.Contains("(LadderPage)", pPhone.Screen);
        }

        /// <summary>
        /// The count under pLabel in a profile header ("Following | Followers | ... " below a
        /// row of counts): its element number and the number it shows.
        /// </summary>
        static (int Number, string Count) Count(Phone pPhone, string pLabel)
        {
            var lvLines = pPhone.Screen.Split('\n');
            int lvLabels = Array.FindIndex(lvLines, l => l.Trim().StartsWith("Following | Followers"));
            // The label row must exist and must not be the first line, otherwise there are no
            // count lines above it.
            Assert.True(lvLabels > 0, pPhone.Screen);
            var lvNames = lvLines[lvLabels].Split('|').Select(s => s.Trim()).ToList();
            // The count elements sit on the lines just above the label row, one per label in the
            // same order, so the last lvNames.Count lines before it pair up with the labels.
            // Example: with "[41] tap: 3", "[42] tap: 7", "[43] tap: 2" above "Following |
            // Followers | Posts", Count(phone, "Followers") gives (42, "7").
            var lvTaps = lvLines.Take(lvLabels).Reverse().Take(lvNames.Count).Reverse().ToList();
            // A label missing from the row makes IndexOf return -1 and the indexing throw. A line
            // not in the "[n] tap: text" form leaves the groups empty, and int.Parse throws.
            var lvMatch = Regex.Match(lvTaps[lvNames.IndexOf(pLabel)], @"\[(\d+)\] tap: (.*)$");
            return (int.Parse(lvMatch.Groups[1].Value), lvMatch.Groups[2].Value.Trim());
        }

        static string Money(decimal pValue)
        {
            // Formats as the screen does, whatever the machine's culture: 12345.6 gives
            // "12,345.60" and 0 gives "0.00".
            return pValue.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion

        [Fact]
        public void MyPortfolioShowsAllocationPositionsInstructionsAndFillsAndLinksToMyPeople()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Holder");
            var lvFan = NewUser("HolderFan");
            // The relations are written into the server under its lock before login, so the app
            // first sees them when it loads the profile.
            lock (Store.Gate)
            {
                lvUser.Follows.Add(Analyst);
                lvFan.Follows.Add(lvUser.Id);
            }
            // The first order is expected to fill at once and the second, limited at 50, to stay
            // open. The asserts below look for 00700 in Positions and History, and for 00005 only
            // in Orders.
            PlaceOrder(lvUser, lvUser.Accounts[0], "B", "00700", "100", "M", "");
            PlaceOrder(lvUser, lvUser.Accounts[0], "B", "00005", "400", "E", "50");
            LogIn(lvPhone, lvUser.Email);

            lvPhone.Tap("Trading Account");
            Assert.Contains("My Portfolio | Virtual Account", lvPhone.Screen);
            // The equity is read from the server at assert time, so the check does not rest on
            // prices or fills.
            Assert.Contains(Money(Store.Equity(lvUser.Accounts[0])), lvPhone.Screen);
            Assert.Contains("Cash | Information Technology", lvPhone.Screen);
            lvPhone.Tap("Positions");
            Assert.Contains("00700 TENCENT", lvPhone.Screen);
            Assert.DoesNotContain("00005 HSBC", lvPhone.Screen);
            lvPhone.Tap("Orders");
            Assert.Contains("Buy 400 00005 HSBC HOLDINGS @ 50", lvPhone.Screen);
            Assert.Contains("Buy 100 00700 TENCENT @ market", lvPhone.Screen);
            lvPhone.Tap("History");
            Assert.Contains("Bought 100 00700 TENCENT", lvPhone.Screen);
            Assert.DoesNotContain("00005", lvPhone.Screen);

            // The header counts are tapped by element number, because their visible text is only a
            // number.
            lvPhone.Do("tap " + Count(lvPhone, "Following").Number);
            Assert.Contains("(ListOfFollowingPage)", lvPhone.Screen);
            Assert.Contains("HK Analyst", lvPhone.Screen);
            lvPhone.Do("back");
            lvPhone.Do("tap " + Count(lvPhone, "Followers").Number);
            Assert.Contains("(ListOfFollowerPage)", lvPhone.Screen);
            Assert.Contains("HolderFan", lvPhone.Screen);
            lvPhone.Do("back");
            lvPhone.Do("tap " + Count(lvPhone, "Posts").Number);
            Assert.Contains("(PersonalPostPage)", lvPhone.Screen);
            Assert.Contains("Holder-Posts", lvPhone.Screen);
        }

        [Fact]
        public void AnInvestorsPageShowsTheirProfileAndTheChosenPortfolio()
        {
            var lvPhone = Phone.Start();
            OpenLadder(lvPhone, NewUser("Viewer"));
            // The trailing " |" picks the analyst's ladder row. The page opens on the competition
            // account, AnalystGame, as the equity and position asserts check.
            lvPhone.Tap("HK Analyst |");

            Assert.Contains("(UserPortfolioPage)", lvPhone.Screen);
            Assert.Contains("Description:Hong Kong blue chips, long term", lvPhone.Screen);
            Assert.Contains("tap: Spring Trading Challenge", lvPhone.Screen);
            Assert.Contains(Money(Store.Equity(Store.AccountById(AnalystGame))), lvPhone.Screen);
            Assert.Equal("2", Count(lvPhone, "Posts").Count);
            lvPhone.Tap("Positions");
            Assert.Contains("00941 CHINA MOBILE", lvPhone.Screen);
            Assert.DoesNotContain("00700 TENCENT", lvPhone.Screen);
        }

        [Fact]
        public void PickingAnotherOfTheInvestorsAccountsShowsItsPortfolio()
        {
            var lvPhone = Phone.Start();
            OpenLadder(lvPhone, NewUser("Viewer"));
            lvPhone.Tap("HK Analyst |");
            // Tapping the current account name lists the investor's other accounts as rows.
            lvPhone.Tap("tap: Spring Trading Challenge");
            Assert.Contains("row: Virtual Account", lvPhone.Screen);

            lvPhone.Tap("row: Virtual Account");
            Assert.Contains("tap: Virtual Account", lvPhone.Screen);
            // Once Virtual Account is chosen it becomes the header, and Spring Trading Challenge
            // is no longer offered as a row.
            Assert.DoesNotContain("row: Spring Trading Challenge", lvPhone.Screen);
            Assert.Contains(Money(Store.Equity(Store.AccountById(AnalystMain))), lvPhone.Screen);
            lvPhone.Tap("Positions");
            Assert.Contains("00700 TENCENT", lvPhone.Screen);
            Assert.Contains("00005 HSBC HOLDINGS", lvPhone.Screen);
        }

        [Fact]
        public void FollowingAndUnfollowingAnInvestorMovesTheirFanCount()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Follower");
            OpenLadder(lvPhone, lvUser);
            lvPhone.Tap("HK Analyst |");
            // The fan count is taken as a baseline because the server keeps followers between
            // tests. The checks compare against it rather than a fixed number.
            int lvFans = int.Parse(Count(lvPhone, "Followers").Count);

            lvPhone.Tap("button \"Follow\"");
            Assert.Contains("button \"Following\"", lvPhone.Screen);
            Assert.Equal((lvFans + 1).ToString(), Count(lvPhone, "Followers").Count);
            // lvUser is the server's own object, so the follow is checked where the server stored
            // it, not only on screen.
            Assert.Contains(Analyst, lvUser.Follows);

            lvPhone.Tap("button \"Following\"");
            Assert.Contains("button \"Follow\"", lvPhone.Screen);
            Assert.Equal(lvFans.ToString(), Count(lvPhone, "Followers").Count);
            Assert.DoesNotContain(Analyst, lvUser.Follows);
        }

        [Fact]
        public void SubscribingFromALadderRowAndUnsubscribingOnThePageReachesBoth()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Subscriber");
            OpenLadder(lvPhone, lvUser);

            // TapBelow targets the Subscribe button in the analyst's ladder row, not the first
            // Subscribe on the screen.
            lvPhone.TapBelow("HK Analyst |", "button \"Subscribe\"");
            Assert.Contains("button \"Subscribed\"", lvPhone.Screen);
            Assert.Contains(AnalystGame, lvUser.Subscriptions);
            lvPhone.Tap("HK Analyst |");
            // Counted after subscribing, so it includes this user. For example, 3 here means the
            // page should show "3 | people | subscribed".
            int lvSubscribers = Store.Users.Values.Count(u => u.Subscriptions.Contains(AnalystGame));
            Assert.Contains(lvSubscribers + " | people | subscribed", lvPhone.Screen);

            lvPhone.Tap("button \"Subscribed\"");
            Assert.Contains("button \"Subscribe\"", lvPhone.Screen);
            // Evaluated left to right, the subtraction comes before the string join: 3 - 1 + " |
            // people" gives "2 | people".
            Assert.Contains(lvSubscribers - 1 + " | people | subscribed", lvPhone.Screen);
            Assert.DoesNotContain(AnalystGame, lvUser.Subscriptions);
            // Back on the ladder, the row's button must reflect the unsubscribe made on the
            // investor page.
            lvPhone.Do("back");
            Assert.Contains("(LadderPage)", lvPhone.Screen);
            Assert.Contains("button \"Subscribe\"", lvPhone.Screen);
        }

        [Fact]
        public void MySubscriptionsListThePortfoliosIFollowAndOpenThem()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Reader");
            lock (Store.Gate)
            {
                // The subscription exists only on the server before login, so the list must come
                // from the server.
                lvUser.Subscriptions.Add(AnalystMain);
            }
            LogIn(lvPhone, lvUser.Email);

            lvPhone.Tap("Subscriptions");
            Assert.Contains("(SubscriptionPage)", lvPhone.Screen);
            Assert.Contains("HK Analyst | Virtual Account", lvPhone.Screen);
            lvPhone.Tap("HK Analyst | Virtual Account");
            Assert.Contains("(UserPortfolioPage)", lvPhone.Screen);
            Assert.Contains("tap: Virtual Account", lvPhone.Screen);
            Assert.Contains("button \"Subscribed\"", lvPhone.Screen);
        }

        [Fact]
        public void TheInvestorsAvatarOpensTheirPersonalInformation()
        {
            var lvPhone = Phone.Start();
            OpenLadder(lvPhone, NewUser("Viewer"));
            lvPhone.Tap("HK Analyst |");
            // The first image at or after the Description line is taken as the investor's avatar.
            lvPhone.TapBelow("Description:", "image ");

            Assert.Contains("(PersonalInformationPage)", lvPhone.Screen);
            Assert.Contains("HK Analyst", lvPhone.Screen);
            Assert.Contains("Hong Kong blue chips, long term", lvPhone.Screen);
        }

        [Fact]
        public void AMembersPostsAreListedAndCanBeLikedAndUnliked()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Liker");
            OpenLadder(lvPhone, lvUser);
            lvPhone.Tap("HK Analyst |");
            lvPhone.Do("tap " + Count(lvPhone, "Posts").Number);
            Assert.Contains("HK Analyst-Posts", lvPhone.Screen);
            Assert.Contains("Games revenue should recover this quarter.", lvPhone.Screen);
            Assert.Contains("2 records", lvPhone.Screen);

            // Likes are counted on the seeded post before tapping, since the post may carry likes
            // from earlier tests.
            var lvPost = Store.NodeById("3002");
            int lvLikes = lvPost.Likes.Count;
            // Liking swaps the icon to like_bluehit.png, which is then the element tapped to
            // unlike.
            lvPhone.TapBelow("A yield above 7%", "image like_icon.png");
            Assert.Contains(lvUser.Id, lvPost.Likes);
            Assert.Contains("row: " + (lvLikes + 1) + " | Comment", lvPhone.Screen);
            lvPhone.TapBelow("A yield above 7%", "image like_bluehit.png");
            Assert.DoesNotContain(lvUser.Id, lvPost.Likes);
        }

        [Fact]
        public void MyFollowersAreListedAndOpenTheirPage()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Idol");
            var lvFan = NewUser("IdolFan");
            lock (Store.Gate)
            {
                lvFan.Follows.Add(lvUser.Id);
            }
            LogIn(lvPhone, lvUser.Email);

            lvPhone.Tap("Followers");
            Assert.Contains("(ListOfFollowerPage)", lvPhone.Screen);
            // The idol is a new user followed only by IdolFan, so the list must hold exactly one
            // record.
            Assert.Contains("1 record", lvPhone.Screen);
            lvPhone.Tap("IdolFan");
            Assert.Contains("(UserPortfolioPage)", lvPhone.Screen);
            Assert.Contains("IdolFan", lvPhone.Screen);
        }

        [Fact]
        public void WhoIFollowIsListedAndOpensTheirPage()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Fan");
            lock (Store.Gate)
            {
                lvUser.Follows.Add(Analyst);
            }
            LogIn(lvPhone, lvUser.Email);

            lvPhone.Tap("Following");
            Assert.Contains("(ListOfFollowingPage)", lvPhone.Screen);
            Assert.Contains("HK Analyst | Hong Kong blue chips, long term", lvPhone.Screen);
            lvPhone.Tap("HK Analyst");
            Assert.Contains("(UserPortfolioPage)", lvPhone.Screen);
            Assert.Contains("button \"Following\"", lvPhone.Screen);
        }

        [Fact]
        public void TheServiceCentreShowsMyProfileHeaderAndItsMenuRows()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Centre");
            LogIn(lvPhone, lvUser.Email);

            Assert.Contains("tap: Centre", lvPhone.Screen);
            Assert.Contains("tap: Trading Account | Virtual Account", lvPhone.Screen);
            Assert.Contains("button \"Log Out\"", lvPhone.Screen);
            // Each menu row must open some other page. Back returns to the centre before the next
            // row is tapped.
            foreach (var lvRow in new[] { "Followers", "Following", "Bookmarks", "Subscriptions" })
            {
                lvPhone.Tap("tap: " + lvRow);
                Assert.DoesNotContain("(MyServicesCenterPage)", lvPhone.Screen);
                lvPhone.Do("back");
            }
            lvPhone.Tap("comment_information");
            Assert.Contains("(CommentLikeMessagesPage)", lvPhone.Screen);
            lvPhone.Do("back");
            // The name in the profile header opens the personal settings page.
            lvPhone.Tap("tap: Centre");
            Assert.Contains("(PersonInfoSettingPage)", lvPhone.Screen);
        }

        [Fact]
        public void EditedNicknameGenderRegionBirthdayAndBioAreSavedToTheServer()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Editor");
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Tap("tap: Editor");

            lvPhone.Tap("row: Display Name");
            lvPhone.Type("entry", "Editor Two");
            lvPhone.Do("back");
            // "pick N i" selects entry i of the picker at element N. Entry 3 of the gender picker
            // is expected to save "F", and entry 4 of the region picker to save "4".
            lvPhone.Do("pick " + lvPhone.Find("{1 Not Disclosed") + " 3");
            lvPhone.Do("pick " + lvPhone.Find("{1 Hong Kong") + " 4");
            // The date element is found by its "] date " line and set to 1990-05-06.
            lvPhone.Do("date " + lvPhone.Find("] date ") + " 1990-05-06");
            lvPhone.Tap("row: Description");
            lvPhone.Type("editor", "Value investor");
            lvPhone.Do("back");
            // The new name shows on the settings page before anything is sent. The server changes
            // only on Save.
            Assert.Contains("row: Display Name | Editor Two", lvPhone.Screen);
            lvPhone.Tap("tap: Save");

            Assert.Contains("(toast) Success", lvPhone.Screen);
            Assert.Equal("Editor Two", lvUser.Nick);
            Assert.Equal("F", lvUser.Gender);
            Assert.Equal("4", lvUser.Region);
            // Expected as local midnight of that date in Unix milliseconds. DateTimeOffset takes a
            // DateTime of unspecified kind as local time, so the value depends on the machine's
            // time zone.
            Assert.Equal(new DateTimeOffset(new DateTime(1990, 5, 6)).ToUnixTimeMilliseconds().ToString(), lvUser.Birth);
            Assert.Equal("Value investor", lvUser.Desc);
            lvPhone.Do("back");
            Assert.Contains("tap: Editor Two", lvPhone.Screen);
        }

        [Fact]
        public void AnAvatarFromTheGalleryOrTheCameraIsSavedWithTheProfile()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Face");
            string lvDir = Directory.CreateTempSubdirectory("draverix").FullName;
            string lvGallery = Path.Combine(lvDir, "gallery.png"), lvCamera = Path.Combine(lvDir, "camera.png");
            // The two files hold different bytes, so the byte comparison after each save tells
            // which image reached the server.
            File.WriteAllBytes(lvGallery, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGM4IScHAAK2AQU0pnWqAAAAAElFTkSuQmCC"));
            File.WriteAllBytes(lvCamera, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGOQkzsBAAFiAQURG6MhAAAAAElFTkSuQmCC"));
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Tap("tap: Face");
            try
            {
                // DeviceImagePath is the file the device's media picker hands back. It is static,
                // so the finally block clears it for the tests that run afterwards.
                Android.Provider.MediaStore.DeviceImagePath = lvCamera;
                // The avatar's element number is the one right after the Save link.
                lvPhone.Do("tap " + (lvPhone.Find("tap: Save") + 1));
                // The second sheet option is taken with the camera path set. The preview then
                // shows an image named draverix_..., whereas the gallery option later keeps the
                // name gallery.png.
                lvPhone.Do("sheet 2");
                Assert.Contains("image draverix_", lvPhone.Screen);
                // Backing out with an unsaved avatar asks whether to save, and accepting saves
                // before leaving.
                lvPhone.Do("back");
                Assert.Contains("(alert) Save your changes?", lvPhone.Screen);
                lvPhone.Do("alert accept");
                Assert.Contains("(MyServicesCenterPage)", lvPhone.Screen);
                // After saving, the avatar loads from the local server's address, and the stored
                // file must equal the camera bytes exactly.
                Assert.Contains("image http://127.0.0.1:", lvPhone.Screen);
                Assert.Equal(File.ReadAllBytes(lvCamera), Store.Files[lvUser.Avatar]);

                Android.Provider.MediaStore.DeviceImagePath = lvGallery;
                lvPhone.Tap("tap: Face");
                lvPhone.Do("tap " + (lvPhone.Find("tap: Save") + 1));
                lvPhone.Do("sheet 1");
                Assert.Contains("image gallery.png", lvPhone.Screen);
                lvPhone.Tap("tap: Save");
                Assert.Contains("(toast) Success", lvPhone.Screen);
                Assert.Equal(File.ReadAllBytes(lvGallery), Store.Files[lvUser.Avatar]);
            }
            finally
            {
                Android.Provider.MediaStore.DeviceImagePath = null;
            }
        }

        [Fact]
        public void SwitchingToMyRealAccountMovesOrdersAndPortfolioToIt()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Switcher");
            SubAccount lvReal;
            lock (Store.Gate)
            {
                // The extra account is added on the server before login, so the app learns of it
                // only from the server.
                lvReal = Store.AddAccount(lvUser, "R", "Cash Account", 100000m);
            }
            PlaceOrder(lvUser, lvReal, "B", "00005", "400", "E", "50");
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("tab 4");
            // The order on the real account stays hidden while the virtual account is active.
            Assert.Contains("No records", lvPhone.Screen);
            lvPhone.Do("tab 5");
            lvPhone.Tap("Switch Account");
            Assert.Contains("row: Virtual Account | Current Account", lvPhone.Screen);

            lvPhone.Tap("button \"Switch to Real Account\"");
            Assert.Contains("(alert) Switch to Cash Account", lvPhone.Screen);
            lvPhone.Do("alert accept");
            Assert.Contains("row: Cash Account | Current Account", lvPhone.Screen);
            // The switch must land on both sides: the app's session account and the server's
            // default account.
            Assert.Equal(lvReal.InternalId, LoginManager.GetInstance().TradingAccSubID);
            Assert.Equal(lvReal.InternalId, lvUser.DefaultSubId);
            lvPhone.Do("tab 4");
            Assert.Contains("row: HSBC HOLDINGS | 00005 | Buy", lvPhone.Screen);
            lvPhone.Do("tab 1");
            lvPhone.Tap("Trading Account | Cash Account");
            Assert.Contains("My Portfolio | Cash Account", lvPhone.Screen);
            Assert.Contains(Money(Store.Equity(lvReal)), lvPhone.Screen);
        }

        [Fact]
        public void ABioWithAnAmpersandIsSavedWhole()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Amp");
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Tap("tap: Amp");

            lvPhone.Tap("row: Description");
            // The bio holds '&', '=', '+' and '%'. In a form body these separate pairs, split key
            // from value, or begin escapes unless encoded. The assert needs the whole string to
            // arrive unchanged.
            lvPhone.Type("editor", "P&L=+12% this year");
            lvPhone.Do("back");
            lvPhone.Tap("tap: Save");

            Assert.Equal("P&L=+12% this year", lvUser.Desc);
        }

        [Fact]
        public void LeavingTheProfileKeepsTheServerUnchangedUnlessSavedAndABackedOutPickChangesNothing()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Keeper");
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Tap("tap: Keeper");
            // With no image path the picker returns nothing, so the preview keeps the default
            // icon.
            Android.Provider.MediaStore.DeviceImagePath = null;
            lvPhone.Do("tap " + (lvPhone.Find("tap: Save") + 1));
            lvPhone.Do("sheet 2");
            Assert.Contains("image default_icon.png", lvPhone.Screen);

            lvPhone.Tap("row: Display Name");
            lvPhone.Type("entry", "Changed");
            lvPhone.Do("back");
            // The first back leaves the name editor. The second leaves the profile page with
            // unsaved changes, which asks to save, and cancel discards them.
            lvPhone.Do("back");
            Assert.Contains("(alert) Save your changes?", lvPhone.Screen);
            lvPhone.Do("alert cancel");

            Assert.Contains("tap: Keeper", lvPhone.Screen);
            // Nickname and avatar on the server are still as NewUser set them.
            Assert.Equal("Keeper", lvUser.Nick);
            Assert.Equal("", lvUser.Avatar);
        }

        [Fact]
        public void AnAccountSwitchTheServerRefusesKeepsTheActiveAccount()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Stayer");
            SubAccount lvReal;
            lock (Store.Gate)
            {
                // A zero balance is enough, because the switch is meant to be refused for another
                // reason.
                lvReal = Store.AddAccount(lvUser, "R", "Cash Account", 0m);
            }
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("tab 5");
            lvPhone.Tap("Switch Account");
            lock (Store.Gate)
            {
                // Closed at the broker while the list is on screen.
                lvUser.Accounts.Remove(lvReal);
            }
            // The list still offers the removed account, so the server must be the one to refuse
            // the switch.
            lvPhone.Tap("button \"Switch to Real Account\"");
            lvPhone.Do("alert accept");

            Assert.Contains("(toast) Account not found.", lvPhone.Screen);
            // After the refusal, the virtual account stays current on screen, in the app's session
            // and on the server.
            Assert.Contains("row: Virtual Account | Current Account", lvPhone.Screen);
            Assert.Equal(lvUser.Accounts[0].InternalId, LoginManager.GetInstance().TradingAccSubID);
            Assert.Equal(lvUser.Accounts[0].InternalId, lvUser.DefaultSubId);
        }

        [Fact]
        public void FollowingAndSubscribingNeedALiveSession()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Late");
            // The ladder can be reached without logging in, but subscribing leads to the login
            // page and changes nothing on the server.
            lvPhone.Do("tab 3");
            lvPhone.Tap("poster1.png");
            lvPhone.TapBelow("HK Analyst |", "button \"Subscribe\"");
            Assert.Contains("(LoginPage)", lvPhone.Screen);
            Assert.DoesNotContain(lvUser.Id, Store.Users.Values.Where(u => u.Subscriptions.Contains(AnalystGame)).Select(u => u.Id));
            lvPhone.Do("back");

            // LogIn starts from the home tab's avatar, so the home tab is opened first.
            lvPhone.Do("tab 1");
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("tab 3");
            lvPhone.Tap("HK Analyst |");
            lock (Store.Gate)
            {
                // Removing the user's sessions on the server ends the login the app still holds.
                // ToList copies the keys first, because removing from a dictionary while
                // enumerating it throws.
                foreach (var lvSession in Store.Sessions.Where(e => e.Value.UserId == lvUser.Id).Select(e => e.Key).ToList())
                {
                    Store.Sessions.Remove(lvSession);
                }
            }
            lvPhone.Tap("button \"Follow\"");

            // The refused follow leaves the button, the server's Follows list and the app's login
            // state all showing that no session is live.
            Assert.Contains("button \"Follow\"", lvPhone.Screen);
            Assert.DoesNotContain(Analyst, lvUser.Follows);
            Assert.False(LoginManager.GetInstance().IsLogin());
        }
    }
}
