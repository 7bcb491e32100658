/*
 * Bootstraps the application from embedded XML configuration and keeps itself as the process-wide
 * App instance. The constructor reads Config.xml and the company file that it names into two
 * key/value stores. It then unpacks and selects a theme, resolves a display language, and builds
 * the bottom tab bar from the config entries marked as tabs. Pages are created by reflection from
 * class names in that configuration, and SwitchTo later moves between the tabs. Other code reaches
 * settings through GetInstance and the typed property getters, which return the type's default
 * instead of throwing when a key is missing or holds another type. The class also builds
 * minute-stamped quote tokens, RSA-encrypts values and composes the HTTP user agent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Xamarin.Forms;

using DraveRix.Enums.Model;
using DraveRix.Theme;
using DraveRix.Pages;
using DraveRix.Models;
using DraveRix.Utils.JsonXml;
using DraveRix.Utils;
using DraveRix.Runtime;
using System.IO;
using DraveRix.Interface;
using DraveRix.Interface.Device;
using DraveRix.ViewModels;
using System.Globalization;
using DraveRix.Models.ReqModel;
using DraveRix.Services;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter;
using System.Net.Http;

namespace DraveRix
{
    public class App : Application
    {
        // Tab page
        public List<PageModel> TabFunctions { get; private set; }

        public static int AppAreaHeight = 0, AppAreaWidth = 0, StatusBarHeight = 0;
        public static float AppDensity;

        public static string svDefaultAutoLogin = "Y";
        public static string svDefaultBuyIsGreen = "Y";
        public static string svDefaultUpIsGreen = "N";

        public static bool svOpenSelectionView = false;
        public static bool svViewContainerPageShowed = false;
        public static bool svIsLoginShow = false;

        public static bool svLoginPopupAlert = false;
        public static bool svPopupAlert = false;

        public static string UserAgent = string.Empty;

        /// <summary>
        /// Set by the constructor, so GetInstance returns null until an App has been constructed
        /// and the most recently constructed one after that.
        /// </summary>
        public static App svInstance;

        private Dictionary<String, PageModel> mvNewPageDics;
        /// <summary>
        /// Settings from Config.xml; only DefaultMarket is stored here, read through
        /// GetSysProperty.
        /// </summary>
        private Dictionary<string, object> mvSysProperties;
        /// <summary>
        /// Settings from the company file named by Config.xml, holding strings, string lists,
        /// PageModel lists or a name-to-class dictionary; the constructor may also add
        /// DefaultLangCode from the phone culture.
        /// </summary>
        private Dictionary<string, object> mvCompanyProperties;

        /// <summary>
        /// One instance shared across the app for runtime values such as the unread count set in
        /// SetMainPage.
        /// </summary>
        public static RuntimeViewModel RuntimeModel = new RuntimeViewModel();
        public static INavigation Navigation;

        public App()
        {
            // The stores are created before LoadConfig because LoadConfig clears and fills them,
            // and LoadConfig must run before the language lookup below, which reads
            // DefaultLangCode from the company store.
            mvSysProperties = new Dictionary<string, object>();
            mvCompanyProperties = new Dictionary<string, object>();
            // GetPage, reached from SetMainPage below, calls GetInstance, so svInstance has to be
            // set before that call.
            svInstance = this;
            LoadConfig();
            RuntimeData.GetInstance().IsPreFillLogin = false;
            RuntimeData.GetInstance().LoadSpreadTableData();
            // 判斷 手機的 語系
            // The language last chosen in Settings (ThemeUtils.ChangeLanguage saves it under
            // languagesID) comes before the company's and the phone's.
            string defaultLang = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("languagesID", GetCompanyProperty<string>("DefaultLangCode"));
            // The phone culture decides only when neither the saved choice nor the company default
            // yields a code. zh-HK and zh-TW both map to zh_TW, and any culture not listed falls
            // back to en_US. The chosen code is also stored as DefaultLangCode, so later
            // GetCompanyProperty reads return it.
            if (string.IsNullOrEmpty(defaultLang))
            {
                string cultureName = System.Globalization.CultureInfo.CurrentCulture.Name;
                if ("zh-HK".Equals(cultureName) || "zh-TW".Equals(cultureName))
                {
                    defaultLang = Language.zh_TW.Name;
                    mvCompanyProperties.Add("DefaultLangCode", defaultLang);
                }
                else if ("zh-CN".Equals(cultureName))
                {
                    defaultLang = Language.zh_CN.Name;
                    mvCompanyProperties.Add("DefaultLangCode", defaultLang);
                }
                else if ("vi-VN".Equals(cultureName))
                {
                    defaultLang = Language.vi_VN.Name;
                    mvCompanyProperties.Add("DefaultLangCode", defaultLang);
                }
                else
                {
                    defaultLang = Language.en_US.Name;
                    mvCompanyProperties.Add("DefaultLangCode", defaultLang);
                }
            }
            // Applied on every path, whether the code came from the saved choice, the company file
            // or the culture fallback.
            ThemeUtils.ChangeLanguage(defaultLang);

            // Device registration is only assigned here as a delegate, not run, so other code can
            // invoke it later.
            SendRegistrationToServerAction = RegisterDeviceAction;

            // Runs last, after theme and language are set, because tab titles and bar colours come
            // from ThemeUtils.
            SetMainPage();
        }
        #region Config
        /*
         * Load PageMap valuse
         */
        private void LoadConfig()
        {
            // Any failure here is swallowed by the empty catch, including a missing resource,
            // unparsable XML or an absent node, leaving only what was added before it. Getters
            // then return default values for everything else.
            Stream lvMStream = null;
            try
            {
                mvSysProperties.Clear();
                // Embedded resource names are dotted paths, so this reads Resx/Config.xml from the
                // assembly holding App. A missing resource yields a null stream, and the
                // StreamReader then throws into the catch.
                lvMStream = typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream(string.Format("{0}{1}", "DraveRix.Resx.", "Config.xml"));
                string lvRawData = string.Empty;
                using (StreamReader reader = new StreamReader(lvMStream))
                {
                    lvRawData = reader.ReadToEnd();
                }
                if (string.IsNullOrEmpty(lvRawData))
                {
                    return;
                }
                XMLNode lvConfigMsg = XMLManager.ParseUTF8XML(lvRawData);
                if (lvConfigMsg == null)
                    return;

                // setting
                string compKey = lvConfigMsg.GetChildNode("Include").GetValue();
                string marketCode = lvConfigMsg.GetChildNode("Setting").GetChildNode("DefaultMarket").GetValue();
                mvSysProperties.Add("DefaultMarket", marketCode);
                // The Include value names the company resource file. With no value, neither
                // company settings nor the theme are loaded, and TabFunctions stays unset.
                if (!string.IsNullOrEmpty(compKey))
                {
                    LoadCompanyConfig(compKey);
                    // Runs after LoadCompanyConfig because it reads DefaultThemeID, SupportTheme
                    // and Languages from the company store.
                    InitTheme();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (lvMStream != null)
                    lvMStream.Dispose();
            }
        }

        /// <summary>
        /// Parses the company XML into mvCompanyProperties and builds TabFunctions. Dictionary.Add
        /// throws on a repeated key and the catch is empty, so a duplicate stops parsing at that
        /// point. Two themes with IsDefault true, or two servlets with the same Name, would do
        /// this, and later sections such as LoopFunction and ServletMapping would then never be
        /// stored.
        /// </summary>
        private void LoadCompanyConfig(String pConfigFile)
        {
            Stream lvMStream = null;
            try
            {

                // Cleared first so a reload starts empty; the constructor adds its DefaultLangCode
                // only after this call returns.
                mvCompanyProperties.Clear();
                lvMStream = typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream(string.Format("{0}{1}", "DraveRix.Resx.", pConfigFile));
                string lvRawData = string.Empty;
                using (StreamReader reader = new StreamReader(lvMStream))
                {
                    lvRawData = reader.ReadToEnd();
                }
                if (string.IsNullOrEmpty(lvRawData))
                {
                    return;
                }
                XMLNode lvConfigMsg = XMLManager.ParseUTF8XML(lvRawData);
                if (lvConfigMsg == null)
                    return;

                // service location
                mvCompanyProperties.Add("ServiceLocation", lvConfigMsg.GetChildNode("ServiceLocation").GetValue());
                mvCompanyProperties.Add("QuoteServiceLocation", lvConfigMsg.GetChildNode("QuoteServiceLocation").GetValue());
                mvCompanyProperties.Add("QuoteClientId", lvConfigMsg.GetChildNode("QuoteClientId").GetValue());
                mvCompanyProperties.Add("QuoteTokenKey", lvConfigMsg.GetChildNode("QuoteTokenKey").GetValue());
                mvCompanyProperties.Add("VersionFileLocation", lvConfigMsg.GetChildNode("VersionFileLocation").GetValue());
                mvCompanyProperties.Add("WebSiteLocation", lvConfigMsg.GetChildNode("WebSiteLocation").GetValue());
                // Default language
                string defaultSupportLangCode = lvConfigMsg.GetChildNode("Language").GetValue();
                // Override decides whether the Language value becomes DefaultLangCode; without it,
                // the saved choice or the phone culture decides in the constructor.
                bool isOverrideDefault = Utility.IsBoolean(lvConfigMsg.GetChildNode("Language").GetAttribute("Override"));
                if (isOverrideDefault)
                {
                    mvCompanyProperties.Add("DefaultLangCode", defaultSupportLangCode);
                }

                // Company Info
                XMLNode lvCompanyInfoNode = lvConfigMsg.GetChildNode("CompanyInfo");
                // CompanyInfo, like PriceFormatterInfo below, is optional: a null node skips its
                // keys, and the getters then return null for them.
                if (lvCompanyInfoNode != null)
                {
                    mvCompanyProperties.Add("CompanyShortName", lvCompanyInfoNode.GetChildNode("CompanyShortName").GetValue());
                    mvCompanyProperties.Add("ConsumerID", lvCompanyInfoNode.GetChildNode("ConsumerID").GetValue());
                    mvCompanyProperties.Add("ConsumerSecret", lvCompanyInfoNode.GetChildNode("ConsumerSecret").GetValue());
                }

                // Support theme
                XMLNodeList lvSupportThemeNodeList = lvConfigMsg.GetChildNode("SupportTheme").GetNodeList("Theme");
                List<String> lvSupportTheme = new List<string>();
                foreach (XMLNode node in lvSupportThemeNodeList.Nodes())
                {
                    // Every listed ThemeID is added as supported; IsDefault only also records it
                    // as DefaultThemeID.
                    bool isDefault = Utility.IsBoolean(node.GetAttribute("IsDefault"));
                    string themeId = node.GetAttribute("ThemeID");
                    if (isDefault)
                    {
                        mvCompanyProperties.Add("DefaultThemeID", themeId);
                    }
                    lvSupportTheme.Add(themeId);
                }
                mvCompanyProperties.Add("SupportTheme", lvSupportTheme);

                // price format mapping
                XMLNode lvPriceFormatNode = lvConfigMsg.GetChildNode("PriceFormatterInfo");
                if (lvPriceFormatNode != null)
                {
                    mvCompanyProperties.Add("PriceFormat", lvPriceFormatNode.GetChildNode("PriceFormat").GetValue());
                    mvCompanyProperties.Add("AmountFormat", lvPriceFormatNode.GetChildNode("AmountFormat").GetValue());
                    mvCompanyProperties.Add("AvgPriceFormat", lvPriceFormatNode.GetChildNode("AvgPriceFormat").GetValue());
                }

                // Support language
                XMLNodeList lvSupportLanguageNodeList = lvConfigMsg.GetChildNode("Languages").GetNodeList("LanguageCode");
                List<String> lvSupportLang = new List<string>();
                foreach (XMLNode node in lvSupportLanguageNodeList.Nodes())
                {
                    // Only language codes with Enable true are kept, in document order.
                    bool isActive = Utility.IsBoolean(node.GetAttribute("Enable"));
                    if (isActive)
                    {
                        lvSupportLang.Add(node.GetValue());
                    }
                }
                mvCompanyProperties.Add("Languages", lvSupportLang);

                // Page function
                XMLNodeList lvLoopNodeList = lvConfigMsg.GetChildNode("LoopFunction").GetNodeList("Function");
                PageModel lvPageModel = null;
                List<PageModel> lvNewPageArray = new List<PageModel>();
                // Replaced before the loop so a reload does not keep tabs from an earlier parse.
                TabFunctions = new List<PageModel>();
                foreach (XMLNode node in lvLoopNodeList.Nodes())
                {
                    // Functions without EnableFunction true are dropped entirely, so GetPageInfo
                    // cannot find them and GetPage returns null for their codes.
                    bool isMenu = Utility.IsBoolean(node.GetAttribute("EnableFunction"));
                    if (isMenu)
                    {
                        lvPageModel = new PageModel();
                        lvPageModel.Code = node.GetAttribute("Code");
                        lvPageModel.ClassName = node.GetAttribute("ClassName");
                        lvPageModel.Icon = node.GetAttribute("Icon");
                        lvPageModel.ImageFile = node.GetAttribute("ImageFile");
                        lvPageModel.LabelID = node.GetAttribute("LabelID");
                        lvPageModel.Enable = isMenu; // === Enable
                        lvPageModel.IsLoginrequire = Utility.IsBoolean(node.GetAttribute("Loginrequire"));
                        lvPageModel.Mode = node.GetAttribute("Mode");
                        lvNewPageArray.Add(lvPageModel);
                        // Mode "T" marks a bottom tab. Tabs keep config order and also stay in
                        // LoopFunction, so GetPageInfo still finds them by code.
                        if ("T".Equals(lvPageModel.Mode))
                        {
                            TabFunctions.Add(lvPageModel);
                        }
                    }
                }
                mvCompanyProperties.Add("LoopFunction", lvNewPageArray);

                // Servlet
                XMLNodeList lvServletNodeList = lvConfigMsg.GetChildNode("ServletMapping").GetNodeList("Servlet");
                Dictionary<String, String> lvDicServletMapping = new Dictionary<string, string>();

                foreach (XMLNode node in lvServletNodeList.Nodes())
                {
                    bool isEnable = Utility.IsBoolean(node.GetAttribute("Enable"));

                    if (isEnable)
                    {

                        // Maps a servlet Name to a class name for GetServletClassName; disabled
                        // entries are left out, so lookups for them return null.
                        lvDicServletMapping.Add(node.GetAttribute("Name"), node.GetAttribute("ClassName"));
                    }
                }
                mvCompanyProperties.Add("ServletMapping", lvDicServletMapping);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (lvMStream != null)
                    lvMStream.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Needs LoadCompanyConfig to have filled the company store; any exception, such as from a
        /// null theme list, is swallowed and skips the remaining steps.
        /// </summary>
        private void InitTheme()
        {
            try
            {
                string DefaultTheme = GetCompanyProperty<String>("DefaultThemeID");
                List<string> themes = GetSupportThemes();
                foreach (string item in themes)
                {
                    // Every supported theme is unpacked, not only the one that is chosen.
                    ThemeUtils.UnZipTheme(item);
                }

                String themeID = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("ThemeID", DefaultTheme);
                // A stored ThemeID the company no longer lists is replaced by DefaultThemeID; for
                // example, a stored "B" with supported ["A","C"] gives the default.
                if (!themes.Contains(themeID))
                {
                    themeID = DefaultTheme;
                }
                ThemeUtils.ChangeTheme(themeID);
                // Language resources are read for the enabled codes from the company file.
                ThemeUtils.ReadLanguage(GetLanguages());
            }
            catch (Exception)
            {

            }
        }

        private List<string> GetSupportThemes()
        {
            return GetCompanyProperty<List<String>>("SupportTheme");
        }

        public List<string> GetLanguages()
        {
            return GetCompanyProperty<List<string>>("Languages");
        }

        public string GetDefaultMarketCode()
        {
            return GetSysProperty<string>("DefaultMarket");
        }
        public string GetConsumerID()
        {
            return GetCompanyProperty<string>("ConsumerID");
        }

        public string GetConsumerSecret()
        {
            return GetCompanyProperty<string>("ConsumerSecret");
        }

        public string GetServletClassName(string pServletTabName)
        {
            // Returns null when no mapping was stored or the name has no entry; Dictionary keys
            // match case-sensitively.
            String lvServletClassName = null;
            Dictionary<string, String> lvServletMapping = GetCompanyProperty<Dictionary<string, String>>("ServletMapping");
            if (lvServletMapping != null)
            {
                lvServletMapping.TryGetValue(pServletTabName, out lvServletClassName);
            }
            return lvServletClassName;
        }

        /// <summary>
        /// A missing key leaves value null. For a reference T the cast gives null, while for a
        /// value T it throws and the catch returns default(T), so GetSysProperty&lt;int&gt; on a
        /// missing key returns 0. A stored value of another type also ends in default(T).
        /// </summary>
        public T GetSysProperty<T>(string pKey)
        {
            try
            {
                object value;
                mvSysProperties.TryGetValue(pKey, out value);
                return (T)value;
            }
            catch (Exception)
            {

            }
            return default(T);
        }
        /// <summary>
        /// Same lookup rules as GetSysProperty, applied to the company store.
        /// </summary>
        public T GetCompanyProperty<T>(string pKey)
        {
            try
            {
                object value;
                mvCompanyProperties.TryGetValue(pKey, out value);
                return (T)value;
            }
            catch (Exception)
            {

            }
            return default(T);
        }
        public void SetMainPage()
        {
            // Each tab page is wrapped in its own NavigationPage so pages pushed inside a tab stay
            // on that tab's stack, which SwitchTo pops when switching.
            BottomBarPage tabbedPage = new BottomBarPage();
            tabbedPage.BarBackgroundColor = ThemeUtils.ContentViewColor();
            tabbedPage.BarTheme = BottomBarPage.BarThemeTypes.Light;
            tabbedPage.UnselectedTextColor = ThemeUtils.GetColorByRscId("bottom_bar_unselected_color");
            tabbedPage.BarTextColor = ThemeUtils.GetColorByRscId("bottom_bar_selected_color");
            tabbedPage.FixedMode = true;
            // Depends on TabFunctions from LoadCompanyConfig; when the company file was not
            // loaded, it is null and this call throws.
            List<AbsPage> tabPages = GetTabPage();
            foreach (AbsPage page in tabPages)
            {

                // Device.OnPlatform takes iOS, Android and Windows Phone values in that order, so
                // only iOS gets a 20-unit top inset.
                page.Padding = new Thickness(0, Device.OnPlatform(20, 0, 0), 0, 0);

                tabbedPage.Children.Add(new NavigationPage(page)
                {
                    Title = page.Title,
                    Icon = page.Icon
                });
            }
            App.RuntimeModel.UnReadCount = 14;
            NavigationPage navigationPage = new NavigationPage(tabbedPage);
            navigationPage.BarBackgroundColor = ThemeUtils.HeaderViewColor();
            navigationPage.BarTextColor = ThemeUtils.GetColorByRscId("header_title_font_color");
            // The tab page itself becomes MainPage, so the Navigation stored below belongs to the
            // tab page, not to any one tab's stack.
            Application.Current.MainPage = tabbedPage;
            // store a static reference to the navigation layer
            Navigation = MainPage.Navigation;
        }

        /// <summary>
        /// Selects tab pIndex and passes its root page the page code to show. Nothing happens
        /// unless MainPage is a TabbedPage with more than pIndex children. Because the method is
        /// async void, callers cannot await it, and exceptions after the first await do not reach
        /// them.
        /// </summary>
        public async void SwitchTo(int pIndex, bool pPopToRoot, String pPageCode, ArgumentInfo pArguments)
        {
            if (Application.Current.MainPage is TabbedPage)
            {
                TabbedPage lvTabbedPage = Application.Current.MainPage as TabbedPage;
                if (lvTabbedPage.Children.Count > pIndex)
                {
                    if (pArguments == null)
                    {
                        // A null pArguments is replaced so PageCode can always be set.
                        pArguments = new ArgumentInfo();
                    }
                    pArguments.PageCode = pPageCode;
                    Page lvOldPage = lvTabbedPage.CurrentPage;
                    NavigationPage navigationPage = lvTabbedPage.Children[pIndex] as NavigationPage;
                    AbsPage lvRootPage = (navigationPage.RootPage) as AbsPage;
                    Page lvOldPage2 = navigationPage.CurrentPage;
                    // The target tab is popped to its root first, so after the switch the root
                    // page that received the arguments is the one shown.
                    if (navigationPage.Navigation.NavigationStack.Count > 1)
                    {
                        await navigationPage.PopToRootAsync();
                    }
                    lvRootPage.OnTabNavigationChange(pArguments);
                    lvTabbedPage.CurrentPage = lvTabbedPage.Children[pIndex];
                    // After selection, pPopToRoot pops the selected tab's stack once more.
                    if (pPopToRoot)
                    {
                        await (lvTabbedPage.CurrentPage as NavigationPage).PopToRootAsync();
                    }
                }
            }
        }

        public static App GetInstance()
        {
            return svInstance;
        }

        /// <summary>
        /// Register devices
        /// </summary>
        public Action SendRegistrationToServerAction;
        /// <summary>
        /// Posts the stored notification token together with the user ID, notification type and
        /// device name. Nothing is sent when the stored token is missing or blank, and the null
        /// callback means the reply is not handled here.
        /// </summary>
        void RegisterDeviceAction()
        {
            var token = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("NotificationToken", "");
            if (!String.IsNullOrWhiteSpace(token))
            {
                var req = new RegisterDeviceReqModel();
                req.UserID = LoginManager.GetInstance().UserID;
                req.NotificationType = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("NotificationType", "");
                req.NotificationToken = token;
                req.NotificationModel = DependencyService.Get<IDevice>().Name;
                req.ReqMode = AbsReqModel.RequstMode.Post;
                ServicesDispatcher.GetInstance().SendRequest(req, null);
            }
        }


        /// <summary>
        /// One page per tab function, in config order, each built with a fresh ArgumentInfo.
        /// </summary>
        public List<AbsPage> GetTabPage()
        {
            /*function that has checked "show as tab"*/
            List<AbsPage> resultPages = new List<AbsPage>();
            foreach (PageModel item in TabFunctions)
            {
                resultPages.Add(GetPage(item.Code, new ArgumentInfo()));
            }
            return resultPages;
        }

        public AbsPage GetPage(string pPageCode, ArgumentInfo argumentInfo)
        {
            // Looks the code up among enabled functions only; an unknown code gives null here and
            // a null page below.
            PageModel lvPage = GetInstance().GetPageInfo(pPageCode);
            return GetPage(lvPage, argumentInfo);
        }

        public AbsPage GetPage(PageModel pPageModel, ArgumentInfo argumentInfo)
        {
            if (pPageModel != null)
            {
                // ClassName must be a full type name in the assembly defining AbsPage, with a
                // public constructor taking one ArgumentInfo; otherwise GetType returns null and
                // CreateInstance throws.
                Type lvTargetType = typeof(AbsPage).GetTypeInfo().Assembly.GetType(pPageModel.ClassName);
                object[] args = new object[] { argumentInfo };
                AbsPage lvTargetInstance = (AbsPage)Activator.CreateInstance(lvTargetType, args);
                lvTargetInstance.TitleLabel = pPageModel.LabelID;
                // Title holds the localized text for LabelID while TitleLabel keeps the ID itself;
                // Icon is converted from the file name string.
                lvTargetInstance.Title = ThemeUtils.GetLabel(pPageModel.LabelID);
                lvTargetInstance.PageCode = pPageModel.Code;
                lvTargetInstance.Icon = (FileImageSource)pPageModel.Icon;
                return lvTargetInstance;
            }
            return null;
        }


        private static Random randonGen = new Random();

        public static Color CreateRandomColor()
        {
            // Next(255) returns 0 to 254, so no channel ever reaches 255.
            return Color.FromRgb(randonGen.Next(255), randonGen.Next(255), randonGen.Next(255));
        }

        /// <summary>
        /// Starts App Center crash reporting, with one app identifier per platform in the
        /// "ios=…;android=…" form; OnStart calls it.
        /// </summary>
        private void SetAppCenter()
        {
            // iOS
            string lvAppIDiOS = "<appcenter-ios-app-secret>";
            // Android
            string lvAppIDAndroid = "<appcenter-android-app-secret>";
            AppCenter.Start("ios=" + lvAppIDiOS + ";"
                             + "android=" + lvAppIDAndroid,
                             typeof(Crashes));

        }

        protected override void OnStart()
        {
            // Handle when your app starts
            SetAppCenter();
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        public PageModel GetPageInfo(String pCode)
        {
            // Linear search of the enabled functions; the first case-sensitive Code match wins,
            // and null is returned when none matches.
            PageModel _front_pm = null;
            List<PageModel> pmList = this.GetCompanyProperty<List<PageModel>>("LoopFunction");
            foreach (PageModel item in pmList)
            {
                if (item.Code.Equals(pCode))
                {
                    _front_pm = item;
                    break;
                }
            }
            return _front_pm;
        }

        /// <summary>
        /// URL(SubscribeID, AccountID) for websokect register. 
        /// </summary>
        /// <returns>The token.</returns>
        /// <param name="pClientID">Client identifier.</param>
        /// <param name="pKey">Key.</param>
        /// <param name="pAccID">Account identifier.</param>
        public string GenerateWebServicesToken(String pClientID, String pKey, String pAccID)
        {
            var lvConsumerID = pClientID;
            // The GMT time is cut to the minute, so the input, and therefore the token, changes
            // once a minute. For example, client "Q1" and account "77" give "Q177" followed by the
            // 12-digit stamp, which GenQuoteToken processes with pKey before the result is
            // upper-cased.
            string lvTimeGMT = Utility.ToGMTString("yyyyMMddHHmm");
            var lvSubscribeIdAccID = lvConsumerID + pAccID + lvTimeGMT;
            return DependencyService.Get<ICrossPlatformServices>().GenQuoteToken(lvSubscribeIdAccID, pKey).ToUpper();
        }

        public string GenerateWebServicesToken(String pAccID = "")
        {
            // Uses the company QuoteClientId and QuoteTokenKey; with the default empty account,
            // the input is the client ID plus the time stamp.
            return GenerateWebServicesToken(GetCompanyProperty<string>("QuoteClientId"), GetCompanyProperty<string>("QuoteTokenKey"), pAccID);
        }


        public string Encrypt(string pValue)
        {
            string keyset = "<RSAKeyValue><Modulus>4PsD+HVXnaJeB8i/Egw7eOz3x3ZeIGP3Q6FZ/C3nK/BcH9GzJJwwMxewzq9i+Lflhb1l1THFRZS1rfobVcOemkC+QQTuT96PeSpYq7pLJ2ROFV5pSwyi9sQH/9jDAsZh3BtaCft6yj3fi4zUAsgzCz4rC3pyCgYVSmceH/2Pw4SKJZgECu0iBoKSyh/IBpSo245qMMV60W208wAo2061p87ip+SQKoXFBqPWGMl7rgmAQveV2rxAqq3Te0lnoAlBTx24r00D1oJingIvviPhMKYbMDRMNJUddVdftHt3Xy3zruDYODEHW4ZwVkTuDNB/WfoAqcu1UdRN0RUcAQKzTw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            // RSA-encrypts pValue through the platform service using the fixed key in .NET
            // RSAKeyValue XML form, then URL-encodes the result so it can be placed in a URL.
            return Utility.UrlEncode(DependencyService.Get<ICrossPlatformServices>().RSAEncrypt(keyset, pValue));
        }


        public string AppUserAgent
        {
            // Appends " DraveRix/" and the app version to the static UserAgent. For example,
            // "Mozilla/5.0" with version "2.1" gives "Mozilla/5.0 DraveRix/2.1"; an unset
            // UserAgent leaves a leading space.
            get
            {
                var lvAppVersion = DependencyService.Get<ICrossPlatformServices>().AppVersion;
                return String.Format("{0} DraveRix/{1}", UserAgent, lvAppVersion);
            }
        }
    }
}
