// Stand-in for the Android platform's Forms services (what Xamarin.Forms.Platform.Android gives
// Xamarin.Forms on a phone): the main-thread queue and timers, named sizes, hashes, the app's
// storage folder, the screen's size and the system styles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DraveRix.Host
{
    sealed class PlatformServices : IPlatformServices
    {
        static readonly HttpClient svHttp = new HttpClient();

        public bool IsInvokeRequired
        {
            get { return !DeviceHost.IsMainThread; }
        }

        /// <summary>
        /// RequestedTheme is always Light in this stub. Forms on Android reads the night-mode bits
        /// of the current configuration and can give Dark.
        /// </summary>
        public OSAppTheme RequestedTheme
        {
            get { return OSAppTheme.Light; }
        }

        public string RuntimePlatform
        {
            get { return Device.Android; }
        }

        public void BeginInvokeOnMainThread(Action pAction)
        {
            DeviceHost.Post(pAction);
        }

        public Ticker CreateTicker()
        {
            return new LoopTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
        }

        public string GetHash(string pInput)
        {
            return GetMD5Hash(pInput);
        }

        public string GetMD5Hash(string pInput)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(pInput)));
        }

        /// <summary>
        /// Android's text sizes in dp (Default is the size of a Label or Button).
        /// </summary>
        public double GetNamedSize(NamedSize pSize, Type pTargetElementType, bool pUseOldSizes)
        {
            switch (pSize)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return typeof(InputView).IsAssignableFrom(pTargetElementType) ? 18 : 14;
            }
        }

        public Color GetNamedColor(string pName)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri pUri, CancellationToken pCancellationToken)
        {
            return svHttp.GetStreamAsync(pUri, pCancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AppStorage(Path.Combine(DeviceHost.DataDirectory, "isolated"));
        }

        /// <summary>
        /// This stub only shows a toast with the address. Forms on Android starts an activity with
        /// a view intent for the URI.
        /// </summary>
        public void OpenUriAction(Uri pUri)
        {
            DeviceHost.ShowToast("(opens in the browser) " + pUri);
        }

        public void StartTimer(TimeSpan pInterval, Func<bool> pCallback)
        {
            DeviceHost.StartTimer(pInterval, pCallback);
        }

        public void QuitApplication()
        {
            DeviceHost.Quit();
        }

        /// <summary>
        /// What Android's native views would measure: text by its length and font size, input
        /// fields and buttons with their padding, images of unknown size as nothing.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement pView, double pWidthConstraint, double pHeightConstraint)
        {
            // This stub estimates sizes from text length and fixed paddings, where Forms on
            // Android asks each view's renderer to measure its native view. An element not listed
            // here, such as an Image or ImageButton, measures as zero.
            switch (pView)
            {
                case Label lvLabel:
                    return TextSize(lvLabel.FormattedText?.ToString() ?? lvLabel.Text, lvLabel.FontSize, pWidthConstraint, 0, 0);
                case Button lvButton:
                    return TextSize(lvButton.Text, lvButton.FontSize, pWidthConstraint, 32, 48);
                case Entry lvEntry:
                    return TextSize(string.IsNullOrEmpty(lvEntry.Text) ? lvEntry.Placeholder : lvEntry.Text, lvEntry.FontSize, pWidthConstraint, 16, 45);
                case Editor lvEditor:
                    return TextSize(string.IsNullOrEmpty(lvEditor.Text) ? lvEditor.Placeholder : lvEditor.Text, lvEditor.FontSize, pWidthConstraint, 16, 45);
                case Picker lvPicker:
                    return TextSize(lvPicker.SelectedItem?.ToString() ?? lvPicker.Title, lvPicker.FontSize, pWidthConstraint, 16, 45);
                case DatePicker lvDate:
                    return TextSize(lvDate.Date.ToString(lvDate.Format), lvDate.FontSize, pWidthConstraint, 16, 45);
                case Switch _:
                    return new SizeRequest(new Size(52, 32));
                case ActivityIndicator _:
                    return new SizeRequest(new Size(48, 48));
                default:
                    return new SizeRequest(Size.Zero);
            }
        }

        /// <summary>
        /// Latin characters take about half the font size, others (CJK) the whole; the text wraps
        /// to the width it is given.
        /// </summary>
        static SizeRequest TextSize(string pText, double pFontSize, double pWidthConstraint, double pPadding, double pMinHeight)
        {
            double lvFontSize = pFontSize > 0 ? pFontSize : 14;
            double lvWidth = (pText ?? "").Sum(c => c < 0x2E80 ? 0.55 : 1.0) * lvFontSize + pPadding;
            double lvLines = 1;
            if (!double.IsInfinity(pWidthConstraint) && pWidthConstraint > 0 && lvWidth > pWidthConstraint)
            {
                lvLines = Math.Ceiling(lvWidth / pWidthConstraint);
                lvWidth = pWidthConstraint;
            }
            double lvHeight = Math.Max(pMinHeight, lvLines * lvFontSize * 1.2 + pPadding / 2);
            return new SizeRequest(new Size(Math.Ceiling(lvWidth), Math.Ceiling(lvHeight)));
        }
    }

    /// <summary>
    /// The platform's part of navigation: the modal pages shown over the main page. A new main
    /// page starts without them, as on Android; going from page to page is NavigationPage's part.
    /// </summary>
    sealed class ModalNavigation : INavigation
    {
        const string NotGlobal = " is not supported globally on Android, please use a NavigationPage.";

        readonly List<Page> mvModals;

        public ModalNavigation(IEnumerable<Page> pModals)
        {
            mvModals = new List<Page>(pModals);
        }

        public IReadOnlyList<Page> ModalStack
        {
            get { return mvModals; }
        }

        public IReadOnlyList<Page> NavigationStack
        {
            get { return new Page[0]; }
        }

        public void Clear()
        {
            mvModals.Clear();
        }

        public Task PushModalAsync(Page pPage)
        {
            return PushModalAsync(pPage, true);
        }

        /// <summary>
        /// This stub only adds the page to the list, ignoring pAnimated and showing nothing. Forms
        /// on Android renders the modal page and animates it in.
        /// </summary>
        public Task PushModalAsync(Page pPage, bool pAnimated)
        {
            mvModals.Add(pPage);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            return PopModalAsync(true);
        }

        public Task<Page> PopModalAsync(bool pAnimated)
        {
            var lvPage = mvModals.LastOrDefault();
            mvModals.Remove(lvPage);
            return Task.FromResult(lvPage);
        }

        public void InsertPageBefore(Page pPage, Page pBefore)
        {
            throw new InvalidOperationException("InsertPageBefore" + NotGlobal);
        }

        public Task<Page> PopAsync()
        {
            throw new InvalidOperationException("PopAsync" + NotGlobal);
        }

        public Task<Page> PopAsync(bool pAnimated)
        {
            throw new InvalidOperationException("PopAsync" + NotGlobal);
        }

        public Task PopToRootAsync()
        {
            throw new InvalidOperationException("PopToRootAsync" + NotGlobal);
        }

        public Task PopToRootAsync(bool pAnimated)
        {
            throw new InvalidOperationException("PopToRootAsync" + NotGlobal);
        }

        public Task PushAsync(Page pPage)
        {
            throw new InvalidOperationException("PushAsync" + NotGlobal);
        }

        public Task PushAsync(Page pPage, bool pAnimated)
        {
            throw new InvalidOperationException("PushAsync" + NotGlobal);
        }

        public void RemovePage(Page pPage)
        {
            throw new InvalidOperationException("RemovePage" + NotGlobal);
        }
    }

    /// <summary>
    /// Animation frames, every 16 ms on the main thread while an animation runs.
    /// </summary>
    sealed class LoopTicker : Ticker
    {
        bool mvEnabled;
        bool mvRunning;

        protected override void EnableTimer()
        {
            mvEnabled = true;
            if (mvRunning)
            {
                return;
            }
            mvRunning = true;
            // This stub fires frames from a 16 ms timer. Forms on Android drives its ticker from a
            // ValueAnimator tied to the display's frames.
            DeviceHost.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                if (mvEnabled)
                {
                    SendSignals();
                }
                mvRunning = mvEnabled;
                return mvRunning;
            }, true);
        }

        protected override void DisableTimer()
        {
            mvEnabled = false;
        }
    }

    /// <summary>
    /// The app's private storage: a folder under the data directory.
    /// </summary>
    sealed class AppStorage : IIsolatedStorageFile
    {
        readonly string mvRoot;

        public AppStorage(string pRoot)
        {
            mvRoot = pRoot;
            Directory.CreateDirectory(pRoot);
        }

        string PathOf(string pPath)
        {
            return Path.Combine(mvRoot, pPath.TrimStart('/', '\\'));
        }

        public Task CreateDirectoryAsync(string pPath)
        {
            Directory.CreateDirectory(PathOf(pPath));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string pPath)
        {
            return Task.FromResult(Directory.Exists(PathOf(pPath)));
        }

        public Task<bool> GetFileExistsAsync(string pPath)
        {
            return Task.FromResult(File.Exists(PathOf(pPath)));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string pPath)
        {
            return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(PathOf(pPath))));
        }

        public Task<Stream> OpenFileAsync(string pPath, FileMode pMode, FileAccess pAccess)
        {
            return Task.FromResult<Stream>(new FileStream(PathOf(pPath), pMode, pAccess));
        }

        public Task<Stream> OpenFileAsync(string pPath, FileMode pMode, FileAccess pAccess, FileShare pShare)
        {
            return Task.FromResult<Stream>(new FileStream(PathOf(pPath), pMode, pAccess, pShare));
        }
    }

    /// <summary>
    /// A phone screen of 1080 x 1920 pixels at density 2.0 (320 dpi): 540 x 960 dp.
    /// </summary>
    sealed class PhoneInfo : DeviceInfo
    {
        public const double Density = 2.0;

        /// <summary>
        /// This stub uses a fixed screen size and keeps portrait. Forms on Android reads the
        /// display metrics and updates CurrentOrientation when the device turns.
        /// </summary>
        public PhoneInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize
        {
            get { return new Size(1080, 1920); }
        }

        public override Size ScaledScreenSize
        {
            get { return new Size(PixelScreenSize.Width / Density, PixelScreenSize.Height / Density); }
        }

        public override double ScalingFactor
        {
            get { return Density; }
        }
    }

    /// <summary>
    /// The styles Device.Styles names, with Android's text sizes.
    /// </summary>
    sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // These font sizes are fixed in this stub. Forms on Android builds these styles from
            // the theme's text appearances.
            var lvResources = new ResourceDictionary();
            lvResources[Device.Styles.TitleStyleKey] = TextStyle(24);
            lvResources[Device.Styles.SubtitleStyleKey] = TextStyle(16);
            lvResources[Device.Styles.BodyStyleKey] = TextStyle(16);
            lvResources[Device.Styles.CaptionStyleKey] = TextStyle(12);
            lvResources[Device.Styles.ListItemTextStyleKey] = TextStyle(16);
            lvResources[Device.Styles.ListItemDetailTextStyleKey] = TextStyle(14);
            return lvResources;
        }

        static Style TextStyle(double pFontSize)
        {
            var lvStyle = new Style(typeof(Label));
            lvStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = pFontSize });
            return lvStyle;
        }
    }
}
