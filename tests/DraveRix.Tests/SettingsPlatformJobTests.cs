/*
 * Checks the settings screens, the More tab with its information pages, and the Android parts:
 * push notifications, the update check, the code keypad and the custom renderers. Each test drives
 * a phone started by Phone.Start through text commands (Do, Tap, Find) and checks the returned
 * Screen text, the server-side user made by NewUser, or the shared Store. Store.Data is global, so
 * any test that changes it does so under Store.Gate and puts it back. The helpers read preferences
 * through DependencyService and walk the Xamarin.Forms element tree to find live views by type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Activity = Android.App.Activity;
using DraveRix.Controls;
using DraveRix.Droid;
using DraveRix.Droid.Renderer;
using DraveRix.Host;
using DraveRix.Interface;
using DraveRix.Theme;
using TradingServer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

using static DraveRix.Tests.Phone;

namespace DraveRix.Tests
{
    /// <summary>
    /// Settings, the More tab and its information pages, and the Android-only parts: push
    /// notifications, the update check, the stock-code keypad and the custom renderers.
    /// </summary>
    public class SettingsPlatformJobTests
    {
        [Fact]
        public void ChangingTheLanguageTellsTheServerRenamesEveryScreenAndIsKeptForTheNextStart()
        {
            var lvUser = NewUser("Settings");
            var lvPhone = Phone.Start();
            LogIn(lvPhone, lvUser.Email);

            lvPhone.Do("tab 5");
            lvPhone.Tap("Settings");
            // Tapping the circle image in Settings switches the language. The assertions below
            // check all three places it lands: the tab titles, the server's user record
            // ("zh-hant") and the stored "languagesID" preference ("zh_TW").
            lvPhone.Tap("image circle.png");

            Assert.Contains("tabs: [1 首頁] | 2 市場 | 3 比賽 | 4 訂單 | 5 更多", lvPhone.Screen);
            Assert.Equal("zh-hant", lvUser.Language);
            Assert.Equal("zh_TW", Prefs().ReadUserShared("languagesID", ""));
            // The phone's next start comes up in the chosen language.
            Activity.StartFromLauncher(typeof(SplashScreenActivity));
            Assert.Contains("tabs: [1 首頁]", DeviceHost.Start());
        }

        [Fact]
        public void TheColourSchemesRecolourThePricesOfTheQuotePage()
        {
            var lvPhone = Phone.Start();
            lvPhone.Do("tab 2");
            lvPhone.Tap("TENCENT");
            // The last price and the ask both read "350.200", but one is a Label and the other a
            // Button, so the type keeps the two lookups apart.
            var lvLast = Views<Label>().First(l => l.Text == "350.200");
            var lvBid = Views<Button>().First(b => b.Text == "350.000");
            var lvAsk = Views<Button>().First(b => b.Text == "350.200");
            Color lvBidBefore = lvBid.TextColor, lvAskBefore = lvAsk.TextColor;
            Assert.Equal(ThemeUtils.GetColorByRscId("raise_fall_red_font_color"), lvLast.TextColor);

            lvPhone.Do("tab 5");
            lvPhone.Tap("Settings");
            // Find locates a Y/N selector by its current choice, which is shown in brackets, and
            // "pick" then sets it by position (1 = Y, 2 = N).
            lvPhone.Do("pick " + lvPhone.Find("selector {[1 Y] | 2 N}") + " 2");
            lvPhone.Do("pick " + lvPhone.Find("selector {1 Y | [2 N]}") + " 1");
            lvPhone.Do("tab 2");

            Assert.Equal(ThemeUtils.GetColorByRscId("raise_fall_green_font_color"), lvLast.TextColor);
            // The bid and ask colours are swapped by the change of scheme. The NotEqual check
            // makes sure that swap can be seen at all: if the two colours were equal, the two
            // lines before it would pass even without a swap.
            Assert.Equal(lvAskBefore, lvBid.TextColor);
            Assert.Equal(lvBidBefore, lvAsk.TextColor);
            Assert.NotEqual(lvBidBefore, lvAskBefore);
        }

        [Fact]
        public void ANewerVersionOnTheServerIsOfferedAtStartAndInSettingsAndItsApkDownloaded()
        {
            // Store.Data is shared by every test, so it is only changed under Store.Gate. The
            // finally block restores build 1 / "1.0" so that other tests, such as the next one,
            // see no newer version.
            lock (Store.Gate)
            {
                Store.Data.Version["build"] = 2;
                Store.Data.Version["version"] = "1.1";
            }
            try
            {
                var lvPhone = Phone.Start();
                Assert.Contains("(alert) A new version is available. Update now?", lvPhone.Screen);
                lvPhone.Do("alert cancel");

                lvPhone.Do("tab 5");
                lvPhone.Tap("Settings");
                // The Settings row shows the server's version and build joined by a hyphen, here
                // "1.1" and 2 give "1.1-2"; tapping it asks to update.
                lvPhone.Tap("1.1-2");
                lvPhone.Do("alert accept");
                // The pause gives the download time to finish before the notification text is
                // checked.
                lvPhone.Do("wait 1");

                Assert.Contains("(notification 999) Downloading update: Download complete, tap to install.", lvPhone.Screen);
                // The saved APK must match the server's file byte for byte.
                string lvApk = Path.Combine(Environment.GetEnvironmentVariable("DRAVERIX_DATA"), "sdcard", "download", "draverix.apk");
                Assert.Equal(Store.Files["draverix.apk"], File.ReadAllBytes(lvApk));
                // No installer on this phone: the notification's install intent finds no app.
                Assert.StartsWith("Nothing on this phone opens it", lvPhone.Do("notification 999"));
            }
            finally
            {
                lock (Store.Gate)
                {
                    Store.Data.Version["build"] = 1;
                    Store.Data.Version["version"] = "1.0";
                }
            }
        }

        [Fact]
        public void AVersionNoNewerThanTheAppIsNeitherOfferedNorShown()
        {
            // The store holds "1.0" build 1, which matches the app's own "1.0-1" shown in
            // Settings, so no update alert appears at start.
            var lvPhone = Phone.Start();
            Assert.DoesNotContain("(alert)", lvPhone.Screen);

            lvPhone.Do("tab 5");
            lvPhone.Tap("Settings");

            Assert.Contains("DraveRix | 1.0-1", lvPhone.Screen);
            Assert.DoesNotContain("New", lvPhone.Screen);
        }

        [Fact]
        public void AboutUsAndDisclaimersOpenEachPageInTheCurrentLanguage()
        {
            var lvPhone = Phone.Start();
            lvPhone.Do("tab 5");
            lvPhone.Tap("About Us and Disclaimers");
            var lvPages = new[] { "About Us", "Disclaimer", "Privacy Notice", "Client Agreement" };
            // WebPage goes back after each page, so all four rows are tapped from the same list.
            var lvTexts = lvPages.Select(p => WebPage(lvPhone, "row: " + p)).ToList();

            Assert.Equal("About Us / DraveRix is a practice trading app with a community around it.", lvTexts[0]);
            Assert.Equal("Disclaimer / Prices and news are for practice only and are not investment advice.", lvTexts[1]);
            Assert.Equal("Privacy Notice / Your e-mail address is used only to sign in and to send verification codes.", lvTexts[2]);
            Assert.Equal("Client Agreement / Orders are placed on virtual accounts only; no real money changes hands.", lvTexts[3]);

            // Going back to the More tab and switching the language makes the row titles Chinese.
            // Only the "title / " prefix of each page is checked there.
            lvPhone.Do("back");
            lvPhone.Tap("Settings");
            lvPhone.Tap("image circle.png");
            lvPhone.Do("tab 5");
            lvPhone.Tap("關於我們及免責聲明");
            foreach (string lvPage in new[] { "關於我們", "免責聲明", "私隱聲明", "客戶協議" })
            {
                Assert.StartsWith(lvPage + " / ", WebPage(lvPhone, "row: " + lvPage));
            }
        }

        [Fact]
        public void TheMoreTabListsItsRowsAndOpensThemAskingForALogInWhereNeeded()
        {
            var lvPhone = Phone.Start();
            lvPhone.Do("tab 5");
            // Find only checks that each row is present; its result is discarded.
            foreach (string lvRow in new[] { "Community", "DraveRix Partner Brokers", "Switch Account", "About Us and Disclaimers", "Change Password", "Verify Email", "Settings" })
            {
                lvPhone.Find("tap: " + lvRow);
            }

            Assert.Contains("(SettingPage)", lvPhone.Tap("Settings"));
            lvPhone.Do("back");
            Assert.Contains("(CommunityPage)", lvPhone.Tap("Community"));
            lvPhone.Do("back");
            // The phone starts logged out, so this row asks for a log-in instead of opening a
            // page.
            Assert.Contains("(alert) Please log in to continue.", lvPhone.Tap("Change Password"));
            lvPhone.Do("alert cancel");
        }

        [Fact]
        public void APushTokenReachesTheServerOnceLoggedInAndAMessageNotifiesAndOpensTheApp()
        {
            var lvUser = NewUser("Settings");
            // A random token keeps this test's devices apart from those of other runs on the
            // shared server data.
            string lvToken = "tok-" + Guid.NewGuid().ToString("N");
            var lvPhone = Phone.Start();

            lvPhone.Do("push token " + lvToken + "-a");
            // A token received before log-in is not sent yet. It is registered at log-in with an
            // "AndroidFCM " value, and any later token is sent straight away.
            Assert.Empty(lvUser.Devices);
            LogIn(lvPhone, lvUser.Email);
            Assert.StartsWith("AndroidFCM ", lvUser.Devices[lvToken + "-a"]);
            lvPhone.Do("push token " + lvToken + "-b");
            Assert.True(lvUser.Devices.ContainsKey(lvToken + "-b"));

            // The current Application is kept so the test can show that tapping the notification
            // starts a new one.
            var lvApp = Application.Current;
            Assert.Contains("(notification 0) DraveRix: Your order was filled", lvPhone.Do("push message Your order was filled"));
            lvPhone.Do("notification 0");

            Assert.NotSame(lvApp, Application.Current);
            Assert.Contains("(HomePage)", lvPhone.Screen);
            Assert.DoesNotContain("(notification 0)", lvPhone.Screen);
        }

        [Fact]
        public void TheKeypadTypesACodeFromItsKeysOrItsWheelAndItsLockKeepsItOpen()
        {
            var lvPhone = Phone.Start();
            lvPhone.Do("tab 2");
            lvPhone.Tap("TENCENT");
            lvPhone.Tap("editor \"00700\"");
            // "AC" clears the field that the editor tap opened the keypad on.
            lvPhone.Tap("key \"AC\"");
            foreach (string lvKey in new[] { "0", "0", "0", "0", "5" })
            {
                lvPhone.Tap("key \"" + lvKey + "\"");
            }
            // Leading zeros are kept: the five taps give "00005".
            Assert.Contains("editor \"00005\"", lvPhone.Screen);
            lvPhone.Tap("key \"Quote\"");
            Assert.Contains("HSBC HOLDINGS", lvPhone.Screen);
            // Without the lock, "Quote" loads the code and closes the keypad.
            Assert.DoesNotContain("key \"Quote\"", lvPhone.Screen);

            lvPhone.Tap("editor \"00005\"");
            lvPhone.Tap("wheel \"00700\"");
            Assert.Contains("editor \"00700\"", lvPhone.Screen);
            // The btn_period key toggles the lock. After "Quote" the keypad stays open, and the
            // state is saved as "Y" under "EnterKeyPadIsLock".
            lvPhone.Tap("key (btn_period)");
            lvPhone.Tap("key \"Quote\"");

            Assert.Contains("TENCENT", lvPhone.Screen);
            Assert.Contains("key \"Quote\"", lvPhone.Screen);
            Assert.Equal("Y", Prefs().ReadUserShared("EnterKeyPadIsLock", "N"));
        }

        [Fact]
        public void TheCodeKeypadTakesAtMostFiveDigitsAndIgnoresQuoteOnAnEmptyField()
        {
            var lvPhone = Phone.Start();
            lvPhone.Do("tab 2");
            lvPhone.Tap("TENCENT");
            lvPhone.Tap("editor \"00700\"");
            lvPhone.Tap("key \"AC\"");
            lvPhone.Tap("key \"Quote\"");
            // "Quote" on a cleared field does nothing, so the keypad stays open.
            Assert.Contains("key \"Quote\"", lvPhone.Screen);

            foreach (string lvKey in new[] { "1", "2", "3", "4", "5", "6" })
            {
                lvPhone.Tap("key \"" + lvKey + "\"");
            }

            // The sixth digit is dropped: typing 1 to 6 leaves "12345".
            Assert.Contains("editor \"12345\"", lvPhone.Screen);
        }

        [Fact]
        public void EachShownElementGetsItsRegisteredRenderer()
        {
            var lvPhone = Phone.Start();
            lvPhone.Do("tab 2");
            lvPhone.Tap("TENCENT");
            // Single also checks that exactly one keypad editor is on the screen.
            Assert.IsType<XFKeyPadEditorRenderer>(Platform.GetRenderer(Views<XFKeyPadEditor>().Single()));
            Assert.IsType<NavigationPageRenderer>(Platform.GetRenderer(Views<NavigationPage>().First()));

            lvPhone.Do("tab 5");
            lvPhone.Tap("Settings");
            Assert.All(Views<HorizontalSlideSelector>(), s => Assert.IsType<HorizontalSlideSelectorRenderer>(Platform.GetRenderer(s)));
            Assert.All(Views<XFLabel>(), l => Assert.IsType<XFLabelRenderer>(Platform.GetRenderer(l)));
        }

        #region Helpers

        private static ICrossPlatformServices Prefs()
        {
            // Returns the service registered with DependencyService; the tests read user
            // preferences through its ReadUserShared with a default value.
            return DependencyService.Get<ICrossPlatformServices>();
        }

        /// <summary>
        /// Opens the row's page and goes back; what its web view shows.
        /// </summary>
        private static string WebPage(Phone pPhone, string pRow)
        {
            // The screen text is taken before going back, because the web view line is only on the
            // opened page.
            string lvScreen = pPhone.Tap(pRow);
            pPhone.Do("back");
            string lvLine = lvScreen.Split('\n').First(l => l.Contains("(web page "));
            // The line is trimmed, the "(web page " prefix is cut and the closing parenthesis is
            // removed. For example "  (web page About Us / text)" becomes "About Us / text".
            return lvLine.Trim().Substring("(web page ".Length).TrimEnd(')');
        }

        /// <summary>
        /// The views of type T on the shown pages.
        /// </summary>
        private static List<T> Views<T>() where T : Element
        {
            var lvFound = new List<T>();
            var lvRoots = new List<Element> { Application.Current.MainPage };
            // Pages shown modally are walked as roots of their own, next to MainPage.
            lvRoots.AddRange(Application.Current.MainPage.Navigation.ModalStack);
            foreach (var lvRoot in lvRoots)
            {
                Collect(lvRoot, lvFound);
            }
            return lvFound;
        }

        private static void Collect<T>(Element pElement, List<T> pFound) where T : Element
        {
            // A pre-order walk: each element is added before its children, so First() in the tests
            // returns the match met earliest from the top. The children of a match are still
            // searched.
            if (pElement is T lvMatch)
            {
                pFound.Add(lvMatch);
            }
            foreach (var lvChild in ((IElementController)pElement).LogicalChildren)
            {
                Collect(lvChild, pFound);
            }
        }

        #endregion
    }
}
