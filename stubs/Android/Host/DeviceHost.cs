// Stand-in for the Android platform's Forms services and the phone's screen: what Android and
// Xamarin.Forms.Platform.Android do for a Xamarin.Forms app on a phone (the one UI thread with its
// queue and timers, page lifecycle, back button, alert and action-sheet dialogs, touches), with the
// screen shown as text and touches typed as commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace DraveRix.Host
{
    public static class DeviceHost
    {
        #region Fields

        const string HelpText = "commands: tap N | type N text | enter N | pick N i | toggle N | date N yyyy-mm-dd | scan N file | tab N | back | scroll [N]"
            + " | alert accept|cancel | sheet N | notification N | push token X | push message TEXT | image FILE | wait S | show | quit";

        static readonly object svLock = new object();
        static readonly Queue<Action> svQueue = new Queue<Action>();
        static readonly List<LoopTimer> svTimers = new List<LoopTimer>();
        static readonly AutoResetEvent svWake = new AutoResetEvent(false);
        static readonly Stopwatch svClock = Stopwatch.StartNew();
        static readonly object svSubscriber = new object();

        /// <summary>
        /// Open dialogs, the top one last: AlertArguments or ActionSheetArguments.
        /// </summary>
        static readonly List<object> svDialogs = new List<object>();
        static readonly List<string> svToasts = new List<string>();

        /// <summary>
        /// The last script the app ran in each web view's page.
        /// </summary>
        internal static readonly Dictionary<WebView, string> svScripts = new Dictionary<WebView, string>();

        /// <summary>
        /// What the address of each web view given one answered with; none where it did not answer.
        /// </summary>
        internal static readonly Dictionary<WebView, string> svPages = new Dictionary<WebView, string>();
        static readonly System.Net.Http.HttpClient svBrowser = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        /// <summary>
        /// The status bar's notifications by id: their text, and what tapping one opens.
        /// </summary>
        static readonly SortedDictionary<int, Tuple<string, Action>> svNotifications = new SortedDictionary<int, Tuple<string, Action>>();

        static Thread svMainThread;
        static int svOperations;
        static bool svQuit;
        static List<Page> svShown = new List<Page>();
        static Screen svScreen = new Screen();

        /// <summary>
        /// Set by the platform's Forms.Init: makes the registered renderer of an element being
        /// shown (of a list cell: its cell renderer's view) and gives it the element.
        /// </summary>
        public static Action<Element> CreateRenderer;

        /// <summary>
        /// Set by the phone's push service: delivers a new token ("token") or a message
        /// ("message") to the app.
        /// </summary>
        public static Action<string, string> Push;

        /// <summary>
        /// Set by the platform: the app's own native views shown over its pages (a keypad), each
        /// by its text with what a touch on it does; and a touch on a field's native control
        /// (which takes the focus).
        /// </summary>
        public static Func<IEnumerable<Tuple<string, Action>>> NativeTargets;
        public static Action<VisualElement> TouchNative;

        #endregion

        /// <summary>
        /// The folder that stands for the app's private storage: $DRAVERIX_DATA, else ~/.draverix.
        /// </summary>
        internal static string DataDirectory
        {
            get
            {
                string lvDir = Environment.GetEnvironmentVariable("DRAVERIX_DATA");
                return string.IsNullOrEmpty(lvDir)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".draverix")
                    : lvDir;
            }
        }

        /// <summary>
        /// Set by the platform part: the texts shown by the native view of an element whose own
        /// renderer draws its content; null when the app gives the element no renderer of its own.
        /// </summary>
        public static Func<VisualElement, IEnumerable<string>> NativeTexts;

        internal static bool IsMainThread
        {
            get { return Thread.CurrentThread == svMainThread; }
        }

        #region Forms services

        /// <summary>
        /// What the platform's Forms.Init gives Xamarin.Forms; the calling thread becomes the UI
        /// thread.
        /// </summary>
        public static void InitForms()
        {
            UseCallingThread();
            // An app started again in the same process (as the tests do) begins on a clean phone.
            lock (svLock)
            {
                // Queued work stays (Xamarin.Forms queues its pending layout pass once per process),
                // and so do animation frames: the platform's one animation ticker keeps running.
                svTimers.RemoveAll(t => !t.Frames);
            }
            svDialogs.Clear();
            svToasts.Clear();
            svNotifications.Clear();
            svShown = new List<Page>();
            svQuit = false;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(svSubscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(svSubscriber, Page.ActionSheetSignalName);
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            MessagingCenter.Subscribe<Page, AlertArguments>(svSubscriber, Page.AlertSignalName, (p, a) => svDialogs.Add(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(svSubscriber, Page.ActionSheetSignalName, (p, a) => svDialogs.Add(a));
        }

        /// <summary>
        /// Makes the calling thread the UI thread, with its queue as the thread's context (a start
        /// of the app in a process that has run it before, as the tests do, may be on another).
        /// </summary>
        public static void UseCallingThread()
        {
            svMainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
        }

        /// <summary>
        /// A short message over the screen (what a Toast shows), printed with the next screen.
        /// </summary>
        public static void ShowToast(string pText)
        {
            lock (svLock)
            {
                svToasts.Add(pText);
            }
        }

        /// <summary>
        /// A native dialog of the app, answered like the Forms alerts (its positive button is
        /// accept).
        /// </summary>
        public static void ShowDialog(AlertArguments pDialog)
        {
            svDialogs.Add(pDialog);
        }

        /// <summary>
        /// Shows a notification in the status bar, replacing the one with the same id.
        /// </summary>
        public static void ShowNotification(int pId, string pText, Action pOpen)
        {
            lock (svLock)
            {
                svNotifications[pId] = Tuple.Create(pText, pOpen);
            }
        }

        internal static void Quit()
        {
            svQuit = true;
        }

        internal static void Post(Action pAction)
        {
            lock (svLock)
            {
                svQueue.Enqueue(pAction);
            }
            svWake.Set();
        }

        /// <summary>
        /// pFrames: animation frames, which keep the screen from settling (other timers repeat
        /// for ever and do not).
        /// </summary>
        internal static void StartTimer(TimeSpan pInterval, Func<bool> pCallback, bool pFrames = false)
        {
            lock (svLock)
            {
                svTimers.Add(new LoopTimer { Due = svClock.Elapsed + pInterval, Interval = pInterval, Callback = pCallback, Frames = pFrames });
            }
            svWake.Set();
        }

        #endregion

        #region Main loop

        /// <summary>
        /// Runs the app until quit, Back past the first page, or the end of the input; returns the
        /// exit code (1 when the app crashed).
        /// </summary>
        public static int RunLoop(TextReader pInput, TextWriter pOutput)
        {
            bool lvEcho = !ReferenceEquals(pInput, Console.In) || Console.IsInputRedirected;
            var lvLines = new BlockingCollection<string>();
            var lvReader = new Thread(() =>
            {
                string lvLine;
                while ((lvLine = pInput.ReadLine()) != null)
                {
                    lvLines.Add(lvLine);
                }
                lvLines.CompleteAdding();
            });
            lvReader.IsBackground = true;
            lvReader.Start();
            try
            {
                if (Application.Current == null)
                {
                    pOutput.WriteLine("No application was loaded.");
                    return 1;
                }
                pOutput.Write(Start());
                while (!svQuit)
                {
                    if (!lvEcho)
                    {
                        pOutput.Write("> ");
                        pOutput.Flush();
                    }
                    string lvLine = NextLine(lvLines);
                    if (lvLine == null)
                    {
                        break;
                    }
                    if (lvLine.Trim().Length == 0 || lvLine.TrimStart().StartsWith("#"))
                    {
                        continue;
                    }
                    if (lvEcho)
                    {
                        pOutput.WriteLine("> " + lvLine.Trim());
                    }
                    pOutput.Write(Send(lvLine));
                }
                Application.Current?.SendSleep();
                return 0;
            }
            catch (Exception lvError)
            {
                pOutput.WriteLine("The app stopped: " + (lvError is TargetInvocationException ? lvError.InnerException : lvError));
                return 1;
            }
            finally
            {
                pOutput.Flush();
            }
        }

        /// <summary>
        /// Starts the loaded application on this (the UI) thread and returns its first screen.
        /// </summary>
        public static string Start()
        {
            var lvApp = Application.Current;
            // A view added to a shown page gets its native view at once, as with renderers.
            lvApp.DescendantAdded += (s, e) => EnablePlatform(e.Element);
            var lvModals = new ModalNavigation(lvApp.NavigationProxy.ModalStack);
            lvApp.NavigationProxy.Inner = lvModals;
            lvApp.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    lvModals.Clear();
                }
            };
            lvApp.SendStart();
            Settle(10);
            return Show();
        }

        /// <summary>
        /// Carries out one command on the UI thread and returns the screen after it, or the
        /// message that says why nothing was done.
        /// </summary>
        public static string Send(string pLine)
        {
            string lvAnswer = Execute(pLine);
            if (lvAnswer != null)
            {
                return lvAnswer + Environment.NewLine;
            }
            Settle(10);
            return svQuit ? "" : Show();
        }

        /// <summary>
        /// Waits for the next command line while the UI thread keeps running; null at the end of
        /// the input.
        /// </summary>
        static string NextLine(BlockingCollection<string> pLines)
        {
            while (true)
            {
                RunPending();
                UpdatePages();
                if (pLines.TryTake(out string lvLine, 20))
                {
                    return lvLine;
                }
                if (pLines.IsCompleted || svQuit)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Runs the UI thread until it has been idle for a while: nothing queued or due, no async
        /// handler under way (or only ones waiting for a dialog). Then lays out what is shown.
        /// </summary>
        static void Settle(double pMaxSeconds)
        {
            var lvEnd = svClock.Elapsed + TimeSpan.FromSeconds(pMaxSeconds);
            var lvQuietSince = svClock.Elapsed;
            while (svClock.Elapsed < lvEnd && !svQuit)
            {
                if (RunPending() | UpdatePages())
                {
                    lvQuietSince = svClock.Elapsed;
                }
                bool lvWaiting = svOperations > 0 && svDialogs.Count == 0;
                if (svClock.Elapsed - lvQuietSince >= TimeSpan.FromMilliseconds(lvWaiting ? 1500 : 150))
                {
                    foreach (var lvRoot in Roots())
                    {
                        Arrange(lvRoot);
                    }
                    if (!RunPending())
                    {
                        return;
                    }
                    lvQuietSince = svClock.Elapsed;
                }
                WaitForWork(20);
            }
        }

        static void RunFor(double pSeconds)
        {
            var lvEnd = svClock.Elapsed + TimeSpan.FromSeconds(pSeconds);
            while (svClock.Elapsed < lvEnd && !svQuit)
            {
                RunPending();
                UpdatePages();
                WaitForWork(20);
            }
        }

        /// <summary>
        /// Runs what was queued so far and the timers that are due; true when queued work or an
        /// animation frame ran.
        /// </summary>
        static bool RunPending()
        {
            Action[] lvActions;
            LoopTimer[] lvDue;
            lock (svLock)
            {
                lvActions = svQueue.ToArray();
                svQueue.Clear();
                lvDue = svTimers.Where(t => t.Due <= svClock.Elapsed).ToArray();
                svTimers.RemoveAll(t => lvDue.Contains(t));
            }
            foreach (var lvAction in lvActions)
            {
                lvAction();
            }
            foreach (var lvTimer in lvDue)
            {
                if (lvTimer.Callback())
                {
                    lvTimer.Due = svClock.Elapsed + lvTimer.Interval;
                    lock (svLock)
                    {
                        svTimers.Add(lvTimer);
                    }
                }
            }
            return lvActions.Length > 0 || lvDue.Any(t => t.Frames);
        }

        static void WaitForWork(int pMaxMilliseconds)
        {
            TimeSpan lvWait = TimeSpan.FromMilliseconds(pMaxMilliseconds);
            lock (svLock)
            {
                if (svQueue.Count > 0)
                {
                    return;
                }
                foreach (var lvTimer in svTimers)
                {
                    var lvLeft = lvTimer.Due - svClock.Elapsed;
                    lvWait = lvLeft < lvWait ? lvLeft : lvWait;
                }
            }
            if (lvWait > TimeSpan.Zero)
            {
                svWake.WaitOne(lvWait);
            }
        }

        #endregion

        #region Pages

        /// <summary>
        /// The pages on screen, outermost first: the main page or the top full-screen modal with
        /// the current page of each container inside it, then the popups over it (a popup leaves
        /// the page under it showing).
        /// </summary>
        static List<Page> ShownPages()
        {
            var lvPages = new List<Page>();
            foreach (var lvRoot in Roots())
            {
                for (var lvPage = lvRoot; lvPage != null; lvPage = (lvPage as IPageContainer<Page>)?.CurrentPage)
                {
                    lvPages.Add(lvPage);
                }
            }
            return lvPages;
        }

        static List<Page> Roots()
        {
            var lvRoots = new List<Page>();
            var lvMain = Application.Current?.MainPage;
            if (lvMain == null)
            {
                return lvRoots;
            }
            var lvModals = lvMain.Navigation.ModalStack;
            int lvBase = lvModals.Count - 1;
            while (lvBase >= 0 && IsPopup(lvModals[lvBase]))
            {
                lvBase--;
            }
            lvRoots.Add(lvBase < 0 ? lvMain : lvModals[lvBase]);
            for (int i = lvBase + 1; i < lvModals.Count; i++)
            {
                lvRoots.Add(lvModals[i]);
            }
            return lvRoots;
        }

        internal static bool IsPopup(Page pPage)
        {
            for (var lvType = pPage.GetType(); lvType != null; lvType = lvType.BaseType)
            {
                if (lvType.FullName == "Rg.Plugins.Popup.Pages.PopupPage")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends Disappearing to the pages no longer shown and Appearing to the pages newly shown;
        /// true when anything changed.
        /// </summary>
        static bool UpdatePages()
        {
            var lvPages = ShownPages();
            if (lvPages.SequenceEqual(svShown))
            {
                return false;
            }
            var lvOld = svShown;
            svShown = lvPages;
            for (int i = lvOld.Count - 1; i >= 0; i--)
            {
                if (!lvPages.Contains(lvOld[i]))
                {
                    lvOld[i].SendDisappearing();
                }
            }
            foreach (var lvPage in lvPages.Where(p => !lvOld.Contains(p)))
            {
                lvPage.SendAppearing();
            }
            return true;
        }

        /// <summary>
        /// Gives every element of the page a native view, as the renderers do, and lays the page
        /// out on the screen below the status bar.
        /// </summary>
        static void Arrange(Page pPage)
        {
            EnablePlatform(pPage);
            var lvArea = new Rectangle(0, 0, Device.Info.ScaledScreenSize.Width, Device.Info.ScaledScreenSize.Height - 24);
            if (pPage.Bounds != lvArea)
            {
                pPage.Layout(lvArea);
            }
        }

        internal static void EnablePlatform(Element pElement)
        {
            if (pElement is VisualElement lvVisual && !lvVisual.IsPlatformEnabled)
            {
                CreateRenderer?.Invoke(lvVisual);
                lvVisual.IsPlatformEnabled = true;
                if (pElement is WebView lvWeb)
                {
                    OpenWebView(lvWeb);
                }
            }
            foreach (var lvChild in ((IElementController)pElement).LogicalChildren)
            {
                EnablePlatform(lvChild);
            }
        }

        /// <summary>
        /// The phone's web view: it loads each page it is given, as the platform's web view client
        /// reports it (Navigating, then unless cancelled the address is fetched and Navigated);
        /// scripts the app runs in the page are kept to be shown, and a script's value is
        /// JavaScript's "null".
        /// </summary>
        static void OpenWebView(WebView pWeb)
        {
            pWeb.EvalRequested += (s, e) => svScripts[pWeb] = e.Script;
            pWeb.EvaluateJavaScriptRequested += pScript =>
            {
                svScripts[pWeb] = pScript;
                return System.Threading.Tasks.Task.FromResult("null");
            };
            pWeb.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName)
                {
                    Load(pWeb);
                }
            };
            Load(pWeb);
        }

        static void Load(WebView pWeb)
        {
            var lvSource = pWeb.Source;
            if (lvSource == null)
            {
                return;
            }
            string lvUrl = (lvSource as UrlWebViewSource)?.Url ?? (lvSource as HtmlWebViewSource)?.BaseUrl ?? "";
            Post(() =>
            {
                var lvNavigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, lvSource, lvUrl);
                ((IWebViewController)pWeb).SendNavigating(lvNavigating);
                svPages.Remove(pWeb);
                if (!lvNavigating.Cancel)
                {
                    if (lvSource is UrlWebViewSource)
                    {
                        try
                        {
                            svPages[pWeb] = svBrowser.GetStringAsync(lvUrl).GetAwaiter().GetResult();
                        }
                        catch (Exception lvError) when (lvError is System.Net.Http.HttpRequestException || lvError is OperationCanceledException || lvError is InvalidOperationException)
                        {
                            // The address does not answer: the page shows the address alone.
                        }
                    }
                    ((IWebViewController)pWeb).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, lvSource, lvUrl, WebNavigationResult.Success));
                }
            });
        }

        static string Show()
        {
            var lvOutput = new StringWriter();
            svScreen = new Screen();
            var lvRoots = Roots();
            var lvPages = ShownPages();
            var lvTop = lvPages.LastOrDefault();
            if (lvTop == null)
            {
                return "(blank screen)" + Environment.NewLine;
            }
            var lvNavigation = lvPages.OfType<NavigationPage>().LastOrDefault();
            bool lvCanGoBack = lvNavigation != null && lvNavigation.StackDepth > 1 && lvNavigation.CurrentPage == lvTop && !IsPopup(lvTop);
            string lvHeader = "---- " + (lvCanGoBack ? "< " : "") + (string.IsNullOrEmpty(lvTop.Title) ? "" : lvTop.Title + " ") + "(" + lvTop.GetType().Name + ")";
            if (IsPopup(lvRoots.Last()))
            {
                lvHeader += " over " + ShownPages().TakeWhile(p => !IsPopup(p)).Last().GetType().Name;
            }
            // The busy indicator shows while a shown page is busy (what the platform counts from
            // Page.BusySetSignalName, whose message a page not yet given its native view sends late).
            lvOutput.WriteLine(lvHeader + (svShown.Any(p => p.IsBusy) ? " (busy)" : "") + " ----");
            var lvTabs = Tabs();
            if (lvTabs != null)
            {
                lvOutput.WriteLine("tabs: " + string.Join(" | ", lvTabs.Children.Select((p, i) =>
                    p == lvTabs.CurrentPage ? "[" + (i + 1) + " " + p.Title + "]" : (i + 1) + " " + p.Title)));
            }
            svScreen.Draw(lvTop);
            foreach (var lvNative in NativeTargets?.Invoke() ?? Enumerable.Empty<Tuple<string, Action>>())
            {
                svScreen.AddNative(lvNative.Item1, lvNative.Item2);
            }
            lvOutput.Write(svScreen.Text);
            foreach (var lvDialog in svDialogs)
            {
                if (lvDialog is AlertArguments lvAlert)
                {
                    lvOutput.WriteLine("(alert) " + Join(lvAlert.Title, lvAlert.Message) + "  -> "
                        + (lvAlert.Accept == null ? "" : "alert accept \"" + lvAlert.Accept + "\" | ") + "alert cancel \"" + lvAlert.Cancel + "\"");
                }
                else if (lvDialog is ActionSheetArguments lvSheet)
                {
                    lvOutput.WriteLine("(action sheet) " + lvSheet.Title + "  -> "
                        + string.Join(" | ", SheetOptions(lvSheet).Select((o, i) => "sheet " + (i + 1) + " \"" + o + "\"")));
                }
            }
            lock (svLock)
            {
                foreach (var lvToast in svToasts)
                {
                    lvOutput.WriteLine("(toast) " + lvToast);
                }
                svToasts.Clear();
                foreach (var lvNotification in svNotifications)
                {
                    lvOutput.WriteLine("(notification " + lvNotification.Key + ") " + lvNotification.Value.Item1);
                }
            }
            return lvOutput.ToString();
        }

        /// <summary>
        /// The tab bar on screen: the main page's innermost TabbedPage, unless a modal page or popup
        /// covers it.
        /// </summary>
        static TabbedPage Tabs()
        {
            return Application.Current.MainPage?.Navigation.ModalStack.Count > 0 ? null : ShownPages().OfType<TabbedPage>().LastOrDefault();
        }

        static string Join(string pFirst, string pSecond)
        {
            return string.IsNullOrEmpty(pFirst) ? pSecond : string.IsNullOrEmpty(pSecond) ? pFirst : pFirst + ": " + pSecond;
        }

        static List<string> SheetOptions(ActionSheetArguments pSheet)
        {
            var lvOptions = (pSheet.Buttons ?? Enumerable.Empty<string>()).ToList();
            if (pSheet.Destruction != null)
            {
                lvOptions.Add(pSheet.Destruction);
            }
            if (pSheet.Cancel != null)
            {
                lvOptions.Add(pSheet.Cancel);
            }
            return lvOptions;
        }

        #endregion

        #region Commands

        /// <summary>
        /// What "image FILE" does: the launcher names the picture the phone's camera takes or its
        /// gallery hands back next.
        /// </summary>
        public static Action<string> ImageNamed { get; set; }

        /// <summary>
        /// Carries out one command; returns a message instead of the screen when nothing was done.
        /// </summary>
        static string Execute(string pLine)
        {
            var lvParts = pLine.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
            string lvVerb = lvParts[0].ToLowerInvariant();
            string lvArgument = lvParts.Length > 1 ? lvParts[1] : null;
            switch (lvVerb)
            {
                case "show":
                    return null;
                case "quit":
                    svQuit = true;
                    return null;
                case "help":
                    return HelpText;
                case "wait":
                    if (!double.TryParse(lvArgument, NumberStyles.Float, CultureInfo.InvariantCulture, out double lvSeconds))
                    {
                        return "wait S: seconds";
                    }
                    RunFor(lvSeconds);
                    return null;
                case "back":
                    return Back();
                case "image":
                    if (ImageNamed == null)
                    {
                        return "This phone has no camera.";
                    }
                    ImageNamed(pLine.Trim().Substring(lvVerb.Length).Trim());
                    return null;
                case "alert":
                case "sheet":
                    return AnswerDialog(lvVerb, lvArgument);
            }
            if (lvVerb == "push")
            {
                if (Push == null || lvParts.Length < 3 || lvArgument != "token" && lvArgument != "message")
                {
                    return "push token X | push message TEXT";
                }
                Push(lvArgument, lvParts[2]);
                return null;
            }
            if (lvVerb == "notification")
            {
                return OpenNotification(lvArgument);
            }
            if (svDialogs.Count > 0)
            {
                return "A dialog is open: answer it (alert accept|cancel, sheet N, back).";
            }
            if (lvVerb == "tab")
            {
                var lvTabs = Tabs();
                if (lvTabs == null)
                {
                    return "No tabs on this screen.";
                }
                if (!int.TryParse(lvArgument, out int lvTab) || lvTab < 1 || lvTab > lvTabs.Children.Count)
                {
                    return "tab N: 1 to " + lvTabs.Children.Count;
                }
                lvTabs.CurrentPage = lvTabs.Children[lvTab - 1];
                return null;
            }
            if (lvVerb == "scroll" && lvArgument == null)
            {
                return svScreen.FirstScroller == null ? "Nothing scrolls here." : Scroll(new Target { Element = svScreen.FirstScroller });
            }
            if (!new[] { "tap", "type", "enter", "pick", "toggle", "date", "scan", "scroll" }.Contains(lvVerb))
            {
                return HelpText;
            }
            if (!int.TryParse(lvArgument, out int lvNumber) || lvNumber < 1 || lvNumber > svScreen.Targets.Count)
            {
                return svScreen.Targets.Count == 0 ? "Nothing on this screen has a number." : "N: 1 to " + svScreen.Targets.Count;
            }
            var lvTarget = svScreen.Targets[lvNumber - 1];
            if (lvTarget.Native != null)
            {
                return lvVerb == "tap" ? Tap(lvTarget) : "[" + lvNumber + "] can only be tapped.";
            }
            if (lvTarget.Element is VisualElement lvVisual && !lvVisual.IsEnabled || lvTarget.Element is Cell lvCell && !lvCell.IsEnabled)
            {
                return "[" + lvNumber + "] is disabled.";
            }
            string lvText = lvParts.Length > 2 ? lvParts[2] : "";
            switch (lvVerb)
            {
                case "tap":
                    return Tap(lvTarget);
                case "type":
                    if (!(lvTarget.Element is InputView lvInput))
                    {
                        return "[" + lvNumber + "] takes no text.";
                    }
                    lvInput.Text = lvText;
                    return null;
                case "enter":
                    if (lvTarget.Element is Entry lvEntry)
                    {
                        lvEntry.SendCompleted();
                    }
                    else if (lvTarget.Element is Editor lvEditor)
                    {
                        lvEditor.SendCompleted();
                    }
                    else
                    {
                        return "[" + lvNumber + "] is no text field.";
                    }
                    return null;
                case "pick":
                    return Pick(lvTarget, lvText);
                case "toggle":
                    return lvTarget.Element is Switch || lvTarget.Element is CheckBox ? Tap(lvTarget) : "[" + lvNumber + "] is no switch.";
                case "date":
                    if (!(lvTarget.Element is DatePicker lvDatePicker)
                        || !DateTime.TryParseExact(lvText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime lvDate))
                    {
                        return "date N yyyy-mm-dd on a date field.";
                    }
                    lvDatePicker.Date = lvDate;
                    return null;
                case "scan":
                    if (Screen.ScanMethod(lvTarget.Element) == null || !File.Exists(lvText))
                    {
                        return "scan N file: a camera and an image file (PGM/PPM) for its frame.";
                    }
                    Screen.ScanMethod(lvTarget.Element).Invoke(lvTarget.Element, new object[] { lvText });
                    return null;
                default:
                    return Scroll(lvTarget);
            }
        }

        /// <summary>
        /// A touch: a button's click, a list row's tap (selection, ItemTapped), an item of a row's
        /// long-press menu, a switch or check box flipped, a tap gesture, or the click a custom
        /// renderer reports through OnTapped.
        /// </summary>
        static string Tap(Target pTarget)
        {
            var lvElement = pTarget.Element;
            if (pTarget.Native != null)
            {
                pTarget.Native();
                return null;
            }
            if (pTarget.List != null)
            {
                pTarget.List.NotifyRowTapped(pTarget.Row, (Cell)lvElement);
                return null;
            }
            if (lvElement is MenuItem lvMenuItem)
            {
                ((IMenuItemController)lvMenuItem).Activate();
                return null;
            }
            if (lvElement is Button lvButton)
            {
                lvButton.SendPressed();
                lvButton.SendReleased();
                lvButton.SendClicked();
                return null;
            }
            if (lvElement is Switch lvSwitch)
            {
                lvSwitch.IsToggled = !lvSwitch.IsToggled;
                return null;
            }
            if (lvElement is CheckBox lvCheckBox)
            {
                lvCheckBox.IsChecked = !lvCheckBox.IsChecked;
                return null;
            }
            if (lvElement is ImageButton lvImageButton)
            {
                lvImageButton.SendPressed();
                lvImageButton.SendReleased();
                lvImageButton.SendClicked();
                return null;
            }
            var lvTaps = (lvElement as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() ?? new List<TapGestureRecognizer>();
            if (lvTaps.Count > 0)
            {
                foreach (var lvTap in lvTaps.Where(g => g.NumberOfTapsRequired <= 1).DefaultIfEmpty(lvTaps[0]))
                {
                    lvTap.SendTapped((View)lvElement);
                }
                return null;
            }
            if (lvElement is InputView lvField && TouchNative != null)
            {
                TouchNative(lvField);
                return null;
            }
            var lvOnTapped = Screen.TapMethod(lvElement);
            if (lvOnTapped != null)
            {
                lvOnTapped.Invoke(lvElement, new object[] { EventArgs.Empty });
                return null;
            }
            return "Nothing to tap there.";
        }

        /// <summary>
        /// Chooses item i (from 1) of a picker, or of a slide selector as its renderer does on a
        /// fling (OnSlideValueChanged with the item).
        /// </summary>
        static string Pick(Target pTarget, string pIndex)
        {
            int.TryParse(pIndex, out int lvIndex);
            if (pTarget.Element is Picker lvPicker)
            {
                if (lvIndex < 1 || lvIndex > lvPicker.Items.Count)
                {
                    return "pick N i: i from 1 to " + lvPicker.Items.Count;
                }
                lvPicker.SelectedIndex = lvIndex - 1;
                return null;
            }
            var lvItems = Screen.SlideItems(pTarget.Element);
            if (lvItems == null)
            {
                return "Nothing to pick there.";
            }
            if (lvIndex < 1 || lvIndex > lvItems.Count)
            {
                return "pick N i: i from 1 to " + lvItems.Count;
            }
            var lvChanged = pTarget.Element.GetType().GetMethod("OnSlideValueChanged");
            var lvArgs = Activator.CreateInstance(lvChanged.GetParameters()[0].ParameterType, lvItems[lvIndex - 1]);
            lvChanged.Invoke(pTarget.Element, new[] { lvArgs });
            return null;
        }

        /// <summary>
        /// Scrolls to the end of the list or scroll view holding the element: the last row appears
        /// (so endless lists load more), a scroll view reports its bottom position.
        /// </summary>
        static string Scroll(Target pTarget)
        {
            Element lvElement = pTarget.List ?? pTarget.Element;
            while (lvElement != null && !(lvElement is ListView) && !(lvElement is ScrollView))
            {
                lvElement = lvElement.Parent;
            }
            if (lvElement is ListView lvList)
            {
                var lvItems = lvList.TemplatedItems;
                if (lvItems.Count > 0)
                {
                    lvList.SendCellAppearing(lvItems[lvItems.Count - 1]);
                }
                return null;
            }
            if (lvElement is ScrollView lvScroll)
            {
                ((IScrollViewController)lvScroll).SetScrolledPosition(0, Math.Max(0, lvScroll.ContentSize.Height - lvScroll.Height));
                return null;
            }
            return "Nothing scrolls there.";
        }

        /// <summary>
        /// Android's Back key: closes the top dialog, else asks the top page (which may handle it),
        /// else closes the top modal page or goes back in the navigation, else closes the app.
        /// </summary>
        static string Back()
        {
            if (svDialogs.Count > 0)
            {
                var lvDialog = svDialogs[svDialogs.Count - 1];
                svDialogs.RemoveAt(svDialogs.Count - 1);
                (lvDialog as AlertArguments)?.SetResult(false);
                (lvDialog as ActionSheetArguments)?.SetResult(null);
                return null;
            }
            var lvMain = Application.Current.MainPage;
            if (lvMain == null)
            {
                return "(blank screen)";
            }
            var lvModals = lvMain.Navigation.ModalStack;
            if (lvModals.Count > 0)
            {
                if (!lvModals[lvModals.Count - 1].SendBackButtonPressed())
                {
                    lvMain.Navigation.PopModalAsync();
                }
                return null;
            }
            if (!lvMain.SendBackButtonPressed())
            {
                svQuit = true;
                return "(Back on the first page closes the app.)";
            }
            return null;
        }

        /// <summary>
        /// A tap on a notification: it leaves the status bar and opens what it holds; an activity
        /// that loads a new application starts it.
        /// </summary>
        static string OpenNotification(string pId)
        {
            Tuple<string, Action> lvNotification;
            lock (svLock)
            {
                if (!int.TryParse(pId, out int lvId) || !svNotifications.TryGetValue(lvId, out lvNotification))
                {
                    return "notification N: the N of a (notification N) shown.";
                }
                svNotifications.Remove(lvId);
            }
            var lvApp = Application.Current;
            try
            {
                lvNotification.Item2?.Invoke();
            }
            catch (Exception lvError) when (lvError.GetType().Name == "ActivityNotFoundException")
            {
                return "Nothing on this phone opens it (" + lvError.Message + ").";
            }
            if (Application.Current != lvApp)
            {
                Start();
            }
            return null;
        }

        static string AnswerDialog(string pVerb, string pAnswer)
        {
            var lvDialog = svDialogs.LastOrDefault();
            if (lvDialog is AlertArguments lvAlert && pVerb == "alert")
            {
                if (pAnswer != "accept" && pAnswer != "cancel")
                {
                    return "alert accept|cancel";
                }
                svDialogs.Remove(lvAlert);
                // With only one button, either answer presses it.
                lvAlert.SetResult(pAnswer == "accept" && lvAlert.Accept != null);
                return null;
            }
            if (lvDialog is ActionSheetArguments lvSheet && pVerb == "sheet")
            {
                var lvOptions = SheetOptions(lvSheet);
                if (!int.TryParse(pAnswer, out int lvIndex) || lvIndex < 1 || lvIndex > lvOptions.Count)
                {
                    return "sheet N: 1 to " + lvOptions.Count;
                }
                svDialogs.Remove(lvSheet);
                lvSheet.SetResult(lvOptions[lvIndex - 1]);
                return null;
            }
            return "No " + (pVerb == "alert" ? "alert" : "action sheet") + " is open.";
        }

        #endregion

        sealed class LoopTimer
        {
            public TimeSpan Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
            public bool Frames;
        }

        /// <summary>
        /// The UI thread's context: await continues on the UI thread, and async void handlers are
        /// counted so the screen waits for them.
        /// </summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback pCallback, object pState)
            {
                DeviceHost.Post(() => pCallback(pState));
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref svOperations);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref svOperations);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
