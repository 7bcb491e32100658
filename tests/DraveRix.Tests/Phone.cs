using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using DraveRix.Droid;
using DraveRix.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DraveRix.Tests
{
    /// <summary>
    /// The app on the text phone, started as the device launcher starts it, against the
    /// replacement server (started once, on the address the company config names).
    /// </summary>
    public sealed class Phone
    {
        private static bool svServerStarted;

        public string Screen { get; private set; }

        /// <summary>A fresh phone, or with pDataDir the same phone started again (its stored preferences kept).</summary>
        public static Phone Start(string pDataDir = null)
        {
            StartServer();
            Environment.SetEnvironmentVariable("DRAVERIX_DATA", pDataDir ?? Directory.CreateTempSubdirectory("draverix").FullName);
            // The shared code keeps the session in singletons; a new start on a phone begins without them.
            foreach (var lvType in new[] { typeof(Runtime.LoginManager), typeof(Runtime.RuntimeData) })
            {
                lvType.GetField("svInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
            App.svIsLoginShow = App.svLoginPopupAlert = false;
            Activity.StartFromLauncher(typeof(SplashScreenActivity));
            return new Phone { Screen = DeviceHost.Start() };
        }

        /// <summary>
        /// A fresh user on the server, as registering makes one: one virtual account and the
        /// default watchlist, "My Watchlist", here holding pItems ("code:MARKET").
        /// </summary>
        public static TradingServer.User NewUser(string pNick, params string[] pItems)
        {
            lock (TradingServer.Store.Gate)
            {
                var lvUser = new TradingServer.User { Id = TradingServer.Store.NewId(), Password = "pw", Nick = pNick };
                lvUser.Email = pNick.Replace(" ", "").ToLowerInvariant() + lvUser.Id + "@draverix.test";
                TradingServer.Store.AddMember(lvUser).Items.AddRange(pItems);
                return lvUser;
            }
        }

        /// <summary>
        /// Logs in from the home tab's avatar (the service centre's Log In), with or without the
        /// auto-login box, and closes the bulletins it shows; the phone stays on the service centre.
        /// Returns the screen that the login answered with.
        /// </summary>
        public static string LogIn(Phone pPhone, string pEmail, bool pAutoLogin = true)
        {
            pPhone.Tap("default_icon");
            pPhone.Tap("Log In");
            pPhone.Type("(Email)", pEmail);
            pPhone.Type("(Password)", "pw");
            if (pPhone.Screen.Contains("checkbox on") != pAutoLogin)
            {
                pPhone.Do("toggle " + pPhone.Find("checkbox"));
            }
            string lvAnswer = pPhone.Tap("\"Confirm\"");
            while (pPhone.Screen.Contains("(alert)"))
            {
                pPhone.Do("alert cancel");
            }
            Assert.Contains("(MyServicesCenterPage)", pPhone.Screen);
            return lvAnswer;
        }

        /// <summary>
        /// One launcher command (tap N, type N text, tab N, back, alert accept...).
        /// </summary>
        public string Do(string pCommand)
        {
            Screen = DeviceHost.Send(pCommand);
            return Screen;
        }

        /// <summary>
        /// The number the screen gives the first element whose line holds the text; with pBelow,
        /// the first from the line that holds pBelow on.
        /// </summary>
        public int Find(string pText, string pBelow = null)
        {
            var lvLines = Screen.Split('\n').SkipWhile(l => pBelow != null && !l.Contains(pBelow));
            var lvLine = lvLines.FirstOrDefault(l => Regex.IsMatch(l, @"^\s*\[\d+\]") && l.Contains(pText));
            Assert.True(lvLine != null, "\"" + pText + "\" is not on the screen" + (pBelow == null ? "" : " below \"" + pBelow + "\"") + ":\n" + Screen);
            return int.Parse(Regex.Match(lvLine, @"\[(\d+)\]").Groups[1].Value);
        }

        public string Tap(string pText)
        {
            return Do("tap " + Find(pText));
        }

        /// <summary>
        /// Taps the first element whose line holds pTarget, from the first line that holds pText
        /// on (a button or an image of the list row that shows pText).
        /// </summary>
        public string TapBelow(string pText, string pTarget)
        {
            return Do("tap " + Find(pTarget, pText));
        }

        public string Type(string pField, string pText)
        {
            return Do("type " + Find(pField) + " " + pText);
        }

        private static void StartServer()
        {
            if (svServerStarted)
            {
                return;
            }
            svServerStarted = true;
            string lvPort;
            using (var lvReader = new StreamReader(typeof(App).Assembly.GetManifestResourceStream("DraveRix.Resx.Company.xml")))
            {
                lvPort = Regex.Match(lvReader.ReadToEnd(), @"<ServiceLocation>http://127\.0\.0\.1:(\d+)/").Groups[1].Value;
            }
            var lvServer = new Thread(() => typeof(TradingServer.Store).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "--port", lvPort } }));
            lvServer.IsBackground = true;
            lvServer.Start();
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", int.Parse(lvPort)))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
