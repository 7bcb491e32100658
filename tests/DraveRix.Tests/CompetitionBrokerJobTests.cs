/*
 * Exercises the competitions tab, the broker service screens and QR-code account linking through
 * the scripted Phone, with the Store acting as the server. The helpers seed server state under
 * Store.Gate: an open cash account at broker 1 for a user, an entry in competition 1, or a binding
 * token. A token is then drawn as a grayscale picture and fed to the scanner's camera. Tests reach
 * the Service Center from tab 5 or start page 100015 from the current page. They then tap, type
 * and scan, and check both the screen and what the Store recorded in Transfers, Accounts and
 * Brokers.
 */
using System.IO;
using System.Linq;
using System.Text;
using DraveRix.Models;
using DraveRix.Pages;
using DraveRix.Runtime;
using TradingServer;
using Xamarin.Forms;
using Xunit;

using static DraveRix.Tests.Phone;

namespace DraveRix.Tests
{
    /// <summary>
    /// Issue 13: competitions and their ladder, brokers, account opening, deposits, withdrawals and
    /// linking a broker account by QR code.
    /// </summary>
    public class CompetitionBrokerJobTests
    {
        #region Helpers

        /// <summary>
        /// The user bound to broker 1, as a QR code binds one: a cash account there, open.
        /// </summary>
        static User Linked(User pUser)
        {
            lock (Store.Gate)
            {
                // The same "R" plus user id serves as the account key and the link's ClientId, and
                // tests expect it again in remittance remarks.
                Store.AddAccount(pUser, "R", "Cash Account", 0, "R" + pUser.Id).BrokerId = "1";
                // AccountState "Ready" is the state given to a bound account here.
                pUser.Brokers["1"] = new BrokerLink { ClientId = "R" + pUser.Id, AccountState = "Ready" };
                return pUser;
            }
        }

        /// <summary>
        /// Types into the first entry below the label that holds the text.
        /// </summary>
        static void TypeBelow(Phone pPhone, string pLabel, string pText)
        {
            // Skips to the label's line and then takes the first later entry line, so the label
            // must sit above its entry on screen.
            var lvLines = pPhone.Screen.Split('\n').SkipWhile(l => !l.Contains(pLabel));
            string lvEntry = lvLines.First(l => l.Contains("] entry "));
            // The trimmed entry line is expected to start with [id]; the id between the brackets
            // is sent with the text, e.g. "[7] entry" gives "type 7 Example Bank".
            pPhone.Do("type " + lvEntry.Trim().Substring(1, lvEntry.Trim().IndexOf(']') - 1) + " " + pText);
        }

        /// <summary>
        /// Opens an M account for competition 1 with 500000 passed to AddAccount, then overrides
        /// Cash with pCash; 1,000,000 against the 500,000 initial fund shows as a 100.00% return.
        /// </summary>
        static void JoinOnServer(User pUser, decimal pCash)
        {
            lock (Store.Gate)
            {
                SubAccount lvAccount = Store.AddAccount(pUser, "M", "Spring Trading Challenge", 500000);
                lvAccount.CompetitionId = "1";
                lvAccount.Cash = pCash;
            }
        }

        static void OpenServiceCentre(Phone pPhone)
        {
            pPhone.Do("tab 5");
            // Partner Brokers then Service Center; the Linked helper's account is what that screen
            // is expected to show.
            pPhone.Tap("Partner Brokers");
            pPhone.Tap("Service Center");
        }

        /// <summary>
        /// The brokers page (100015), which nothing in the app opens, started from the More tab by
        /// the app's own page start.
        /// </summary>
        static void OpenBrokersPage(Phone pPhone)
        {
            pPhone.Do("tab 5");
            var lvMore = (AbsPage)((NavigationPage)((TabbedPage)Application.Current.MainPage).CurrentPage).CurrentPage;
            // Starts the page with the current page's own PushMode; show then refreshes the screen
            // text.
            lvMore.OnPageStart("100015", new ArgumentInfo(), lvMore.PushMode);
            pPhone.Do("show");
        }

        /// <summary>
        /// A binary PGM picture of a QR code holding the text, for the scanner's camera.
        /// </summary>
        static string QrPicture(string pText)
        {
            // Renders pText as a 200 by 200 QR code with a margin of 2 into raw pixel data.
            var lvWriter = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.QR_CODE, Options = new ZXing.Common.EncodingOptions { Width = 200, Height = 200, Margin = 2 } };
            var lvPixels = lvWriter.Write(pText);
            // The name embeds the text, so each token gets its own file in the temp folder.
            string lvPath = Path.Combine(Path.GetTempPath(), "j13-" + pText + ".pgm");
            using (var lvFile = File.Create(lvPath))
            {
                // P5 is the binary grayscale PGM form: width, height and maxval 255 in ASCII, then
                // one byte per pixel.
                lvFile.Write(Encoding.ASCII.GetBytes("P5\n" + lvPixels.Width + " " + lvPixels.Height + "\n255\n"));
                for (int i = 0; i < lvPixels.Width * lvPixels.Height; i++)
                {
                    // The pixel data holds four bytes per pixel; only the first channel byte of
                    // each is written, giving one gray byte per pixel.
                    lvFile.WriteByte(lvPixels.Pixels[i * 4]);
                }
            }
            return lvPath;
        }

        /// <summary>
        /// Adds a broker 1 token whose ClientId is "R" plus the token; a pUsedBy user marks it as
        /// already bound, which the refusal test relies on.
        /// </summary>
        static string NewBindToken(User pUsedBy = null)
        {
            lock (Store.Gate)
            {
                string lvToken = "BIND-" + Store.NewId();
                Store.Data.BindTokens.Add(new BindToken { Token = lvToken, BrokerId = "1", ClientId = "R" + lvToken, DisplayName = "Cash Account", UsedBy = pUsedBy?.Id });
                return lvToken;
            }
        }

        #endregion

        #region Competitions

        [Fact]
        public void TheCompetitionsTabListsTheServersCompetitions()
        {
            var lvPhone = Phone.Start();

            lvPhone.Do("tab 3");

            // Each competition row shows its title and the date range in yyyy.MM.dd form.
            Assert.Contains("row: " + Store.Data.Competitions[0].Title + " | 2024.01.01-2030.12.31", lvPhone.Screen);
            Assert.Contains("button \"In Progress\"", lvPhone.Screen);
        }

        [Fact]
        public void TheLadderRanksByPeriodWithTheUsersOwnRowFirst()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Broker Tester");
            JoinOnServer(lvUser, 1000000);
            LogIn(lvPhone, lvUser.Email);

            lvPhone.Do("tab 3");
            lvPhone.Tap("image http");
            // Cash of 1,000,000 set by JoinOnServer gives the 100.00% return on the current
            // period.
            Assert.Contains("My Return | 100.00% | My Ranking | 1", lvPhone.Screen);
            Assert.Contains("HK Analyst | Spring Trading Challenge", lvPhone.Screen);

            // The last round has no gain for this user, so it shows 0.00%.
            lvPhone.Tap("Last Round");
            Assert.Contains("My Return | 0.00% | My Ranking |", lvPhone.Screen);
        }

        [Fact]
        public void TheRulesShowAndJoiningAfterLoggingInOpensTheCompetitionAccount()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Broker Tester");

            lvPhone.Do("tab 3");
            lvPhone.Tap("In Progress");
            Assert.Contains("Initial Fund | 500,000.00HKD", lvPhone.Screen);
            Assert.Contains("Registration | 2024.01.01 to 2030.12.01", lvPhone.Screen);
            // No busy marker confirms loading has finished before Join is tapped.
            Assert.DoesNotContain("(busy)", lvPhone.Screen);
            // Join without a login raises an alert leading to the login form; after Confirm a
            // second alert is cancelled and Join is tapped again.
            lvPhone.Tap("\"Join\"");
            lvPhone.Do("alert accept");
            lvPhone.Type("(Email)", lvUser.Email);
            lvPhone.Type("(Password)", "x");
            lvPhone.Tap("Confirm");
            lvPhone.Do("alert cancel");
            lvPhone.Tap("\"Join\"");

            Assert.Contains("button \"Registered\"", lvPhone.Screen);
            // The new competition account holds the 500,000 initial fund.
            Assert.Equal(500000, lvUser.Accounts.Single(a => a.CompetitionId == "1").Cash);
            lvPhone.Do("back");
            lvPhone.Tap("In Progress");
            Assert.Contains("button \"Registered\"", lvPhone.Screen);
        }

        [Fact]
        public void JoiningACompetitionAlreadyJoinedElsewhereShowsTheServersRefusal()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Broker Tester");
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("tab 3");
            lvPhone.Tap("In Progress");
            // The entry is added on the server after the page has loaded, so the page still offers
            // Join and the server's refusal comes back as a toast.
            JoinOnServer(lvUser, 500000);

            lvPhone.Tap("\"Join\"");

            Assert.Contains("(toast) You have already joined this competition.", lvPhone.Screen);
            Assert.Contains("button \"Join\"", lvPhone.Screen);
            // Single proves no second competition account was created.
            Assert.Single(lvUser.Accounts, a => a.CompetitionId == "1");
        }

        #endregion

        #region Brokers and funding

        [Fact]
        public void OpeningAnAccountSendsAnUnverifiedUserToVerifyTheirEmail()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Broker Tester");
            LogIn(lvPhone, lvUser.Email);

            lvPhone.Do("tab 5");
            lvPhone.Tap("Partner Brokers");
            lvPhone.Tap("row: Open Account");

            // EmailVerified is not set, so Open Account leads to email verification for the user's
            // address.
            Assert.Contains("Verify Email (BindingVertifyPage)", lvPhone.Screen);
            Assert.Contains(lvUser.Email, lvPhone.Screen);
        }

        [Fact]
        public void AccountOpeningShowsTheBrokersFormWithTheSession()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Broker Tester");
            // With EmailVerified "Y", Open Account shows the broker's web form instead of the
            // verification page.
            lvUser.EmailVerified = "Y";
            LogIn(lvPhone, lvUser.Email);

            lvPhone.Do("tab 5");
            lvPhone.Tap("Partner Brokers");
            lvPhone.Tap("row: Open Account");

            Assert.Contains("(web page Account Opening / Fill in the broker's form to open a cash account.)", lvPhone.Screen);
            // The web view's cookie for the server host must equal the session cookie the login
            // produced.
            Assert.Equal(LoginManager.GetInstance().Cookie, Android.Webkit.CookieManager.Instance.GetCookie("127.0.0.1"));
        }

        [Fact]
        public void TheServiceCentreShowsTheAccountAndLeadsToTheDepositGuide()
        {
            var lvPhone = Phone.Start();
            // The seeded user whose account at the broker is open.
            LogIn(lvPhone, "client@draverix.test");

            OpenServiceCentre(lvPhone);
            Assert.Contains("Account Number | R880002", lvPhone.Screen);
            lvPhone.Tap("Deposit Guide");

            Assert.Contains("(web page Deposit Guide / Transfer the money to the broker's bank account", lvPhone.Screen);
        }

        [Fact]
        public void ADepositNotificationShowsTheBankDetailsAndIsRecorded()
        {
            var lvPhone = Phone.Start();
            var lvUser = Linked(NewUser("Broker Tester"));
            LogIn(lvPhone, lvUser.Email);
            OpenServiceCentre(lvPhone);

            lvPhone.Tap("\"Deposit\"");
            Assert.Contains("Bank Account Number | " + Store.Data.Brokers[0].Bank["account"], lvPhone.Screen);
            // Remarks combine "R" plus the user id with the user's name, as Linked set it up.
            Assert.Contains("Remittance Remarks | R" + lvUser.Id + " Broker Tester", lvPhone.Screen);
            lvPhone.Type("(Minimum", "12000");
            lvPhone.Type("editor", "first deposit");
            lvPhone.Tap("Notify");

            Assert.Contains("(toast) Your deposit request of HKD 12000.00 has been received.", lvPhone.Screen);
            Assert.Contains("(ServivceCenterBLPage)", lvPhone.Screen);
            var lvRequest = Store.Transfers.Single(t => t["user"] == lvUser.Id);
            // "D" marks the request as a deposit; the amount is stored as typed, without the two
            // decimals the toast shows.
            Assert.Equal(new[] { "D", "12000", "HKD", "first deposit" }, new[] { lvRequest["type"], lvRequest["amount"], lvRequest["currency"], lvRequest["remark"] });
        }

        [Fact]
        public void TheDepositAmountIsCheckedByThePageAndByTheServer()
        {
            var lvPhone = Phone.Start();
            var lvUser = Linked(NewUser("Broker Tester"));
            LogIn(lvPhone, lvUser.Email);
            OpenServiceCentre(lvPhone);
            lvPhone.Tap("\"Deposit\"");

            lvPhone.Tap("Notify");
            Assert.Contains("(toast) Deposit Amount cannot be empty", lvPhone.Screen);
            // The amount entry filters input: 0 leaves it empty and -5000 keeps 5000, while 5k
            // gets through typing and is refused only on Notify.
            lvPhone.Type("(Minimum", "0");
            Assert.Contains("entry \"\" (Minimum", lvPhone.Screen);
            lvPhone.Type("(Minimum", "-5000");
            Assert.Contains("entry \"5000\" (Minimum", lvPhone.Screen);
            lvPhone.Type("(Minimum", "5k");
            lvPhone.Tap("Notify");

            Assert.Contains("(toast) Please enter a valid amount.", lvPhone.Screen);
            Assert.Contains("(DepositPage)", lvPhone.Screen);
            // Neither the empty nor the invalid amount reached the server.
            Assert.DoesNotContain(Store.Transfers, t => t["user"] == lvUser.Id);
        }

        [Fact]
        public void AWithdrawalToAnOverseasBankIsRecorded()
        {
            var lvPhone = Phone.Start();
            var lvUser = Linked(NewUser("Broker Tester"));
            LogIn(lvPhone, lvUser.Email);
            OpenServiceCentre(lvPhone);

            lvPhone.Tap("Withdrawal");
            Assert.Contains("Remarks | R" + lvUser.Id + " Broker Tester", lvPhone.Screen);
            lvPhone.Tap("Currency");
            lvPhone.Tap("row: HKD");
            // Choosing Overseas Bank brings in the SWIFT field; the request later records country
            // "F".
            lvPhone.Tap("Overseas Bank");
            Assert.Contains("Withdrawal Amount(HKD):", lvPhone.Screen);
            TypeBelow(lvPhone, "Name of Bank", "Example Bank");
            TypeBelow(lvPhone, "SWIFT Code", "EXBKHKHH");
            TypeBelow(lvPhone, "Withdrawal Amount", "2500");
            lvPhone.Tap("Notify");

            Assert.Contains("(toast) Your withdrawal request of HKD 2500.00 has been received.", lvPhone.Screen);
            var lvRequest = Store.Transfers.Single(t => t["user"] == lvUser.Id);
            // "W" marks a withdrawal; institution, SWIFT and amount are stored as typed.
            Assert.Equal(new[] { "W", "F", "Example Bank", "EXBKHKHH", "2500" }, new[] { lvRequest["type"], lvRequest["country"], lvRequest["institution"], lvRequest["swift"], lvRequest["amount"] });
        }

        [Fact]
        public void TheWithdrawalPageChecksEachFieldInTurn()
        {
            var lvPhone = Phone.Start();
            var lvUser = Linked(NewUser("Broker Tester"));
            LogIn(lvPhone, lvUser.Email);
            OpenServiceCentre(lvPhone);
            lvPhone.Tap("Withdrawal");

            // Each Notify reports only the first missing field, in a fixed order.
            lvPhone.Tap("Notify");
            Assert.Contains("(toast) Currency cannot be empty", lvPhone.Screen);
            lvPhone.Tap("Currency");
            lvPhone.Tap("row: HKD");
            lvPhone.Tap("Notify");
            Assert.Contains("(toast) Name of Bank cannot be empty", lvPhone.Screen);
            TypeBelow(lvPhone, "Name of Bank", "Example Bank");
            lvPhone.Tap("Notify");
            Assert.Contains("(toast) Bank Account Number cannot be empty", lvPhone.Screen);
            // After Overseas Bank is chosen, the next missing field is the SWIFT code rather than
            // the account number.
            lvPhone.Tap("Overseas Bank");
            lvPhone.Tap("Notify");
            Assert.Contains("(toast) SWIFT Code cannot be empty", lvPhone.Screen);
            TypeBelow(lvPhone, "SWIFT Code", "EXBKHKHH");
            lvPhone.Tap("Notify");
            Assert.Contains("(toast) Withdrawal Amount cannot be empty", lvPhone.Screen);

            // None of the refused attempts created a transfer.
            Assert.DoesNotContain(Store.Transfers, t => t["user"] == lvUser.Id);
        }

        #endregion

        #region Linking a broker account by QR code

        [Fact]
        public void ScanningTheBrokersQrCodeLinksTheAccount()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Broker Tester");
            string lvToken = NewBindToken();
            LogIn(lvPhone, lvUser.Email);

            OpenBrokersPage(lvPhone);
            lvPhone.Tap("DraveRix Securities | Not Linked");
            lvPhone.Tap("Scan QR Code");
            // scan hands the PGM picture of the token to the camera control found on screen.
            lvPhone.Do("scan " + lvPhone.Find("camera") + " " + QrPicture(lvToken));

            Assert.Contains("Link Result (BindingResultPage)", lvPhone.Screen);
            Assert.Contains("image validation_finish", lvPhone.Screen);
            Assert.Contains("Binding successful.", lvPhone.Screen);
            // The link takes its ClientId from the token, "R" plus the token text.
            Assert.Equal("R" + lvToken, lvUser.Brokers["1"].ClientId);
            lvPhone.Tap("Done");
            // After Done, the broker row reads Linked and leads to a warning page, and Continue
            // goes on to TeachingPage.
            OpenBrokersPage(lvPhone);
            lvPhone.Tap("DraveRix Securities | Linked");
            Assert.Contains("(BindingWarningPage)", lvPhone.Screen);
            lvPhone.Tap("Continue");
            Assert.Contains("(TeachingPage)", lvPhone.Screen);
        }

        [Fact]
        public void CodesTheServerRefusesAreReportedAndScanningGoesOn()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Broker Tester");
            // This token is already bound to a different user.
            string lvUsedToken = NewBindToken(NewUser("Broker Tester"));
            LogIn(lvPhone, lvUser.Email);
            OpenBrokersPage(lvPhone);
            lvPhone.Tap("DraveRix Securities | Not Linked");
            lvPhone.Tap("Scan QR Code");

            // A text that is not a token only brings a toast, and the scanner stays open for
            // another try.
            lvPhone.Do("scan " + lvPhone.Find("camera") + " " + QrPicture("NOT-A-BINDING-CODE"));
            Assert.Contains("(toast) This QR code is not a valid account binding code.", lvPhone.Screen);
            Assert.Contains("(ScanQRCodePage)", lvPhone.Screen);
            lvPhone.Do("scan " + lvPhone.Find("camera") + " " + QrPicture(lvUsedToken));

            Assert.Contains("This account is already bound to a DraveRix user.", lvPhone.Screen);
            // Neither refused code linked anything to this user.
            Assert.Empty(lvUser.Brokers);
        }

        #endregion
    }
}
