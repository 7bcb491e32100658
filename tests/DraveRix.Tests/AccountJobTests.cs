/*
 * These xUnit tests drive the app through a scripted Phone by tapping, typing, toggling, switching
 * tabs and answering alerts. Each test checks the text on screen and also the in-process
 * TradingServer Store, which holds users, sessions, reset and verify codes, promotions and
 * bulletins read. Most tests start a fresh Phone and make a fresh user with NewUser, so they do
 * not depend on each other's accounts. The helpers at the end open the register, forgot-password
 * and More-tab pages, and read the auto_ac preference or the server state under Store.Gate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DraveRix.Interface;
using DraveRix.Runtime;
using TradingServer;
using Xamarin.Forms;
using Xunit;

using static DraveRix.Tests.Phone;

namespace DraveRix.Tests
{
    /// <summary>
    /// Issue 7, account and session: log in, auto-login, guest, register, terms, password reset,
    /// log out, change password, e-mail verification, login bulletin, re-login.
    /// </summary>
    public class AccountJobTests
    {
        #region Jobs

        /// <summary>
        /// The checkbox is not toggled here, so the auto_ac preference is expected to hold the
        /// account. The LogInRefuses test toggles the same checkbox and expects "" instead.
        /// </summary>
        [Fact]
        public void LogInOpensTheAccountAndTheAutoLoginBoxStoresIt()
        {
            var lvPhone = Phone.Start();
            string lvEmail = NewUser("Account").Email;

            LogIn(lvPhone, lvEmail);

            Assert.Contains("My Account (MyServicesCenterPage)", lvPhone.Screen);
            Assert.Contains("Trading Account | Virtual Account", lvPhone.Screen);
            Assert.Contains("button \"Log Out\"", lvPhone.Screen);
            // Only the prefix "email|" is checked, so the test does not fix what follows the bar.
            Assert.StartsWith(lvEmail + "|", Preference("auto_ac"));
            Assert.NotEmpty(SessionsOf(lvEmail));
        }

        [Fact]
        public void AtTheNextStartTheStoredAccountLogsInByItself()
        {
            var lvPhone = Phone.Start();
            string lvEmail = NewUser("Account").Email;
            LogIn(lvPhone, lvEmail);
            // The session count is taken after the first log-in, so the count after the second
            // start can be compared against it.
            int lvSessions = SessionsOf(lvEmail).Count;

            // This start is the only one that passes the DRAVERIX_DATA environment variable. It
            // relies on the auto_ac stored by the log-in above still being there, with no taps
            // needed to log in.
            lvPhone = Phone.Start(Environment.GetEnvironmentVariable("DRAVERIX_DATA"));
            // The assertions below read the screen only after this wait step.
            lvPhone.Do("wait 1");

            Assert.Contains("Home (HomePage)", lvPhone.Screen);
            Assert.Contains("Net Equity(HKD) 1,000,000.00", lvPhone.Screen);
            Assert.True(LoginManager.GetInstance().IsLogin());
            // An auto-login must add exactly one new session rather than reuse the earlier one.
            // For example, 1 session before the restart must become 2.
            Assert.Equal(lvSessions + 1, SessionsOf(lvEmail).Count);
        }

        [Fact]
        public void BrowseFirstLeavesTheLoginPageAsAGuest()
        {
            var lvPhone = Phone.Start();
            lvPhone.Tap("default_icon");
            lvPhone.Tap("Log In");

            lvPhone.Tap("Browse first");

            Assert.Contains("Home (HomePage)", lvPhone.Screen);
            // A guest sees " -" after the label. The two spaces are part of the expected text.
            Assert.Contains("Net Equity(HKD)  -", lvPhone.Screen);
            Assert.False(LoginManager.GetInstance().IsLogin());
        }

        [Fact]
        public void RegisterMakesTheAccountAndLogsIn()
        {
            string lvEmail = "j7reg" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@draverix.test";
            var lvPhone = OpenRegister();

            lvPhone.Type("(Email)", lvEmail);
            lvPhone.Type("(Password)", "abc123");
            lvPhone.Type("(Confirm Password)", "abc123");
            // Find locates the page's checkbox, and Do toggles it before Confirm is tapped.
            lvPhone.Do("toggle " + lvPhone.Find("checkbox"));
            lvPhone.Tap("\"Confirm\"");
            // The alert shown after registering is dismissed, so the next assertion sees the Home
            // page.
            lvPhone.Do("alert cancel");

            Assert.Contains("Home (HomePage)", lvPhone.Screen);
            Assert.Contains("Net Equity(HKD) 1,000,000.00", lvPhone.Screen);
            // Store is read under Store.Gate, so this read cannot overlap any other code that
            // holds the same lock.
            lock (Store.Gate)
            {
                Assert.Equal("Y", Store.UserByEmail(lvEmail).Promotions["register"]);
            }
            Assert.NotEmpty(SessionsOf(lvEmail));
        }

        [Fact]
        public void TheSignUpTermsOpenTheirPagesInTheWebView()
        {
            var lvPhone = OpenRegister();

            // Each pair holds a link text and the tail of its page text. The page must be a
            // WebViewPage whose title is the link text and whose text ends just before ")". "back"
            // returns to the register page so the next link can be tapped.
            foreach (var lvLink in new[] { ("Disclaimer", "are not investment advice."), ("Privacy Notice", "to send verification codes."), ("Promotion Terms", "virtual money to practise with.") })
            {
                lvPhone.Tap(lvLink.Item1);
                Assert.Contains("(WebViewPage)", lvPhone.Screen);
                Assert.Contains("(web page " + lvLink.Item1 + " / ", lvPhone.Screen);
                Assert.Contains(lvLink.Item2 + ")", lvPhone.Screen);
                lvPhone.Do("back");
            }
        }

        [Fact]
        public void AMailedCodeResetsAForgottenPassword()
        {
            var lvPhone = OpenForgotPassword();
            string lvEmail = NewUser("Account").Email;

            lvPhone.Type("(Email)", lvEmail);
            lvPhone.Tap("\"Confirm\"");
            // The code is taken from the server's sessions through ResetCodeOf rather than from a
            // message.
            lvPhone.Type("(Verification Code)", ResetCodeOf(lvEmail));
            lvPhone.Type("(New Password)", "new123");
            lvPhone.Type("(Confirm Password)", "new123");
            lvPhone.Tap("\"Confirm\"");

            Assert.Contains("(toast) Success", lvPhone.Screen);
            Assert.Contains("Log In (LoginPage)", lvPhone.Screen);
            lock (Store.Gate)
            {
                // Only a change away from "pw" is checked, so the form in which "new123" is stored
                // is not fixed by this test.
                Assert.NotEqual("pw", Store.UserByEmail(lvEmail).Password);
                // After a successful reset, no session may still hold a reset code for this user.
                Assert.DoesNotContain(Store.Sessions.Values, s => s.ResetCode != null && Store.UserById(s.ResetUserId)?.Email == lvEmail);
            }
        }

        [Fact]
        public void LogOutEndsTheSessionOnBothSidesAndForgetsTheAutoLogin()
        {
            var lvPhone = Phone.Start();
            string lvEmail = NewUser("Account").Email;
            LogIn(lvPhone, lvEmail);

            lvPhone.Tap("Log Out");
            Assert.Contains("(alert) Are you sure you want to log out?", lvPhone.Screen);
            // Accepting the confirm alert performs the log-out. Cancelling it would leave the
            // assertions below unmet.
            lvPhone.Do("alert accept");

            Assert.Contains("Home (HomePage)", lvPhone.Screen);
            Assert.False(LoginManager.GetInstance().IsLogin());
            // Ending the session on both sides means the phone reports no log-in and the server
            // keeps no session for the user.
            Assert.Empty(SessionsOf(lvEmail));
            Assert.Equal("", Preference("auto_ac"));
        }

        [Fact]
        public void ChangePasswordSendsTheNewPassword()
        {
            var lvPhone = OpenFromMore("Change Password", out string lvEmail);

            lvPhone.Type("(Current Password)", "old123");
            lvPhone.Type("(New Password)", "new123");
            lvPhone.Type("(Confirm Password)", "new123");
            lvPhone.Tap("\"Confirm\"");

            Assert.Contains("(toast) Success", lvPhone.Screen);
            // An empty New Password entry after success shows that the form is cleared.
            Assert.Contains("entry \"\" (New Password)", lvPhone.Screen);
            lock (Store.Gate)
            {
                Assert.NotEqual("pw", Store.UserByEmail(lvEmail).Password);
            }
        }

        [Fact]
        public void AMailedCodeVerifiesTheEmailAddress()
        {
            var lvPhone = OpenFromMore("Verify Email", out string lvEmail);
            // The page must show the logged-in user's own address before a code is asked for.
            Assert.Contains(lvEmail, lvPhone.Screen);

            lvPhone.Tap("Get Code");
            // VerifyCodeOf takes the last entry for the user, so the code from this Get Code tap
            // is the one typed.
            lvPhone.Type("(Enter verification code)", VerifyCodeOf(lvEmail));
            lvPhone.Tap("\"Verify\"");

            Assert.Contains("Binding successful.", lvPhone.Screen);
            lock (Store.Gate)
            {
                Assert.Equal("Y", Store.UserByEmail(lvEmail).EmailVerified);
            }
        }

        [Fact]
        public void TheLoginBulletinShowsAndIsMarkedRead()
        {
            var lvPhone = Phone.Start();
            string lvEmail = NewUser("Account").Email;

            // LogIn returns screen text, and the bulletin alert must be in it.
            Assert.Contains("(alert) Welcome to DraveRix: Practise trading", LogIn(lvPhone, lvEmail));

            lock (Store.Gate)
            {
                // Assert.Equal on sequences compares order as well as content. BulletinsRead must
                // list every bulletin id in the same order as Store.Data.Bulletins.
                Assert.Equal(Store.Data.Bulletins.Select(b => b.Id), Store.UserByEmail(lvEmail).BulletinsRead);
            }
        }

        [Fact]
        public void ALoginOnlyPageOrAnEndedSessionLeadsToTheLoginPage()
        {
            var lvPhone = Phone.Start();
            // As a guest, tab 5 is opened and a row that needs a log-in is tapped, which must
            // bring up the log-in prompt.
            lvPhone.Do("tab 5");
            lvPhone.Tap("Change Password");
            Assert.Contains("(alert) Please log in to continue. Log in now?", lvPhone.Screen);
            lvPhone.Do("alert accept");
            Assert.Contains("Log In (LoginPage)", lvPhone.Screen);

            // back_hit leaves the log-in page before a new Phone and user are made for the second
            // half.
            lvPhone.Tap("back_hit");
            lvPhone = OpenFromMore("Change Password", out string lvEmail);
            lock (Store.Gate)
            {
                // The user's sessions are removed from the server under the lock, while nothing on
                // the phone side changes. The next Confirm then meets an ended session. SessionsOf
                // takes Store.Gate again on the same thread, which is allowed because C# locks are
                // reentrant. Because SessionsOf returns a separate List, removing entries from
                // Store.Sessions does not disturb the loop.
                SessionsOf(lvEmail).ForEach(s => Store.Sessions.Remove(s.Id));
            }
            lvPhone.Type("(Current Password)", "old123");
            lvPhone.Type("(New Password)", "new123");
            lvPhone.Type("(Confirm Password)", "new123");
            lvPhone.Tap("\"Confirm\"");
            // The ended session must lead to the same prompt that a guest gets.
            Assert.Contains("(alert) Please log in to continue. Log in now?", lvPhone.Screen);
            lvPhone.Do("alert accept");
            Assert.Contains("Log In (LoginPage)", lvPhone.Screen);
        }

        #endregion

        #region Rules and error paths

        [Fact]
        public void LogInRefusesBadInputAndUnknownUsersAndWithoutTheAutoLoginBoxStoresNoAccount()
        {
            var lvPhone = Phone.Start();
            string lvEmail = NewUser("Account").Email;
            lvPhone.Tap("default_icon");
            lvPhone.Tap("Log In");
            // With the checkbox toggled, the successful log-in at the end must leave auto_ac as
            // "".
            lvPhone.Do("toggle " + lvPhone.Find("checkbox"));

            // Pressing enter in the Email entry checks, in order, for an empty address, then a
            // badly formed one, then a missing password. Each check returns its toast in the text
            // that Do gives back.
            Assert.Contains("(toast) Please enter your email address.", lvPhone.Do("enter " + lvPhone.Find("(Email)")));
            lvPhone.Type("(Email)", "not-an-address");
            Assert.Contains("(toast) Please enter a valid email address.", lvPhone.Do("enter " + lvPhone.Find("(Email)")));
            lvPhone.Type("(Email)", "nobody7@draverix.test");
            Assert.Contains("(toast) Please enter your password.", lvPhone.Do("enter " + lvPhone.Find("(Email)")));

            lvPhone.Type("(Password)", "abc123");
            lvPhone.Tap("\"Confirm\"");
            // An unknown address must give a refusal, leave the page on Log In and leave the phone
            // not logged in.
            Assert.Contains("(toast) Incorrect e-mail address or password.", lvPhone.Screen);
            Assert.Contains("Log In (LoginPage)", lvPhone.Screen);
            Assert.False(LoginManager.GetInstance().IsLogin());

            lvPhone.Type("(Email)", lvEmail);
            lvPhone.Tap("\"Confirm\"");
            // The alert shown after a successful log-in is dismissed before the log-in state is
            // checked.
            lvPhone.Do("alert cancel");
            Assert.True(LoginManager.GetInstance().IsLogin());
            Assert.Equal("", Preference("auto_ac"));
        }

        [Fact]
        public void RegisterRefusesAMissingOrInvalidEmailDifferingPasswordsAndATakenEmail()
        {
            var lvPhone = OpenRegister();
            string lvTaken = NewUser("Account").Email;

            // Each refusal shows an alert, which is cancelled before the next input is tried. The
            // page must stay on Register with no log-in.
            lvPhone.Tap("\"Confirm\"");
            Assert.Contains("(alert) Error: Please enter your email address.", lvPhone.Screen);
            lvPhone.Do("alert cancel");
            lvPhone.Type("(Email)", "not-an-address");
            Assert.Contains("(alert) Error: Please enter a valid email address.", lvPhone.Tap("\"Confirm\""));
            lvPhone.Do("alert cancel");
            lvPhone.Type("(Email)", lvTaken);
            lvPhone.Type("(Password)", "abc123");
            lvPhone.Type("(Confirm Password)", "abc124");
            // The address here is already taken, yet the mismatch message is expected. So
            // differing passwords are reported before the taken-address check.
            Assert.Contains("(alert) Error: The passwords do not match.", lvPhone.Tap("\"Confirm\""));
            lvPhone.Do("alert cancel");

            lvPhone.Type("(Confirm Password)", "abc123");
            Assert.Contains("(alert) Error: This e-mail address is already registered.", lvPhone.Tap("\"Confirm\""));
            lvPhone.Do("alert cancel");
            Assert.Contains("Register (RegisterPage)", lvPhone.Screen);
            Assert.False(LoginManager.GetInstance().IsLogin());
        }

        [Fact]
        public void ResetRefusesAnUnknownEmailDifferingPasswordsAndAWrongCode()
        {
            var lvPhone = OpenForgotPassword();
            string lvEmail = NewUser("Account").Email;

            lvPhone.Type("(Email)", "nobody7@draverix.test");
            // An unknown address must stop at the first step, so the Verification Code field never
            // appears.
            Assert.Contains("(toast) No account uses this e-mail address.", lvPhone.Tap("\"Confirm\""));
            Assert.DoesNotContain("(Verification Code)", lvPhone.Screen);

            lvPhone.Type("(Email)", lvEmail);
            lvPhone.Tap("\"Confirm\"");
            // Picks a code that is always wrong: "000000", or "111111" when the real code happens
            // to be "000000".
            lvPhone.Type("(Verification Code)", ResetCodeOf(lvEmail) == "000000" ? "111111" : "000000");
            lvPhone.Type("(New Password)", "new123");
            lvPhone.Type("(Confirm Password)", "new124");
            // Both inputs are wrong here, and the mismatch toast comes first. Only after the
            // passwords agree is the wrong code reported.
            Assert.Contains("(toast) The passwords do not match.", lvPhone.Tap("\"Confirm\""));
            lvPhone.Type("(Confirm Password)", "new123");
            Assert.Contains("(toast) The verification code is not correct.", lvPhone.Tap("\"Confirm\""));
            Assert.Contains("Forgot Password (ForgotPasswordPage)", lvPhone.Screen);
            lock (Store.Gate)
            {
                // The refusal tests expect an untouched user's stored password to read "pw".
                Assert.Equal("pw", Store.UserByEmail(lvEmail).Password);
            }
        }

        [Fact]
        public void ChangePasswordRefusesAnEmptyCurrentPasswordAndDifferingNewOnes()
        {
            var lvPhone = OpenFromMore("Change Password", out string lvEmail);

            // With every field empty, the missing current password is the first thing refused.
            Assert.Contains("(toast) Please enter your current password.", lvPhone.Tap("\"Confirm\""));
            lvPhone.Type("(Current Password)", "old123");
            lvPhone.Type("(New Password)", "new123");
            lvPhone.Type("(Confirm Password)", "new124");
            // With differing new passwords the stored password must stay unchanged.
            Assert.Contains("(toast) The passwords do not match.", lvPhone.Tap("\"Confirm\""));
            lock (Store.Gate)
            {
                Assert.Equal("pw", Store.UserByEmail(lvEmail).Password);
            }
        }

        [Fact]
        public void VerifyEmailAsksForACodeFirstAndRefusesAWrongOne()
        {
            var lvPhone = OpenFromMore("Verify Email", out string lvEmail);

            // Tapping Verify before Get Code must be refused with a toast.
            Assert.Contains("(toast) Please get a verification code first.", lvPhone.Tap("\"Verify\""));
            lvPhone.Tap("Get Code");
            // The same always-wrong choice is used as in the reset test, based on the latest code
            // sent.
            lvPhone.Type("(Enter verification code)", VerifyCodeOf(lvEmail) == "000000" ? "111111" : "000000");
            Assert.Contains("(toast) The verification code is not correct.", lvPhone.Tap("\"Verify\""));
            lock (Store.Gate)
            {
                // After a wrong code, EmailVerified must still be "N".
                Assert.Equal("N", Store.UserByEmail(lvEmail).EmailVerified);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Reaches the Register page as a guest, by way of default_icon and the Log In page.
        /// </summary>
        private static Phone OpenRegister()
        {
            var lvPhone = Phone.Start();
            lvPhone.Tap("default_icon");
            lvPhone.Tap("Log In");
            lvPhone.Tap("Register");
            return lvPhone;
        }

        /// <summary>
        /// Reaches the Forgot Password page as a guest, by way of default_icon and the Log In page.
        /// </summary>
        private static Phone OpenForgotPassword()
        {
            var lvPhone = Phone.Start();
            lvPhone.Tap("default_icon");
            lvPhone.Tap("Log In");
            lvPhone.Tap("Forgot Password");
            return lvPhone;
        }

        /// <summary>A fresh user logged in, then the row of the More tab.</summary>
        private static Phone OpenFromMore(string pRow, out string pEmail)
        {
            // A new Phone and a new user are made for each call, so every caller gets its own
            // logged-in account.
            var lvPhone = Phone.Start();
            pEmail = NewUser("Account").Email;
            LogIn(lvPhone, pEmail);
            lvPhone.Do("tab 5");
            lvPhone.Tap(pRow);
            return lvPhone;
        }

        private static string Preference(string pKey)
        {
            // A key that is missing reads as "", which is the value the log-out and no-auto-login
            // tests compare with.
            return DependencyService.Get<ICrossPlatformServices>().ReadUserShared(pKey, "");
        }

        /// <summary>
        /// ToList copies the matching sessions while the lock is held, so callers can count the
        /// copy or loop over it after the lock is released.
        /// </summary>
        private static List<Session> SessionsOf(string pEmail)
        {
            lock (Store.Gate)
            {
                string lvId = Store.UserByEmail(pEmail).Id;
                return Store.Sessions.Values.Where(s => s.UserId == lvId).ToList();
            }
        }

        /// <summary>The code the server's stand-in mail sent, read from its state.</summary>
        private static string ResetCodeOf(string pEmail)
        {
            lock (Store.Gate)
            {
                string lvId = Store.UserByEmail(pEmail).Id;
                // Single throws when no session, or more than one, carries a reset for this user.
                // Callers therefore also require exactly one pending reset.
                return Store.Sessions.Values.Single(s => s.ResetUserId == lvId).ResetCode;
            }
        }

        private static string VerifyCodeOf(string pEmail)
        {
            lock (Store.Gate)
            {
                string lvId = Store.UserByEmail(pEmail).Id;
                // Last throws when the user has no verify entry. When there are several, the
                // latest one is taken.
                return Store.Verifies.Last(v => v.UserId == lvId).Code;
            }
        }

        #endregion
    }
}
