/*
 * Collects the program's fixed strings in one class of public const fields: settings keys,
 * six-digit function IDs, remote service names, two base addresses and a set of page address
 * templates. Nothing here runs. Other code reads each value by name. C# copies const values into
 * every assembly that uses them at build time, so a changed value takes effect elsewhere only
 * after the using code is rebuilt. Several templates hold one {0} slot, which a caller must fill
 * with a composite format call such as string.Format before the text is a usable address.
 */
namespace DraveRix.Utils
{
    /// <summary>
    /// Every member is const, so members are reached through the type name, as in
    /// Constants.CONFIG_FILE, and an instance of the class carries no state.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Template with one {0} slot. For example, string.Format(RESX_TEMPLETE, "Strings") gives
        /// DraveRix.Resx.Strings, a dot-separated name. Used without formatting, the braces stay in
        /// the text.
        /// </summary>
        public const string RESX_TEMPLETE = "DraveRix.Resx.{0}";
        /// <summary>
        /// A bare file name with no folder part, so where it resolves depends on the path the
        /// reading code joins it to.
        /// </summary>
        public const string CONFIG_FILE = "Config.xml";
        public const string THEME_DIR_NAME = "DraveRixTheme"; 
        
        //current Auto login accountInfo;
        public const string AUTO_LOGIN_ACCOUNT_INFO = "auto_ac";
        /// <summary>
        /// The field name and its text differ (LANGUAGE versus languagesID). Lookups see only the
        /// text, so the field can be renamed, but the value must stay the same to match any string
        /// already compared with it.
        /// </summary>
        public const string LANGUAGE = "languagesID";

        public const string IS_AUTO_LOGIN = "IsAutoLogin";

        public const string IS_PREFILL_LOGIN = "IsPreFillLogin";

        public const string AUTO_LOGOUT_TIME_SPAN = "autoLogoutPeriod";

        public const string DEFAULT_MARKET = "DefaultMarket";

		/// <summary>
		/// The texts of this key and the next one have no Green in them, unlike their field names.
		/// Code matching on the string must use the value as written.
		/// </summary>
		public const string BUY_SELL_GREEN_COLOR = "BuySellColor";
		 
		public const string RISE_FALL_GREEN_COLOR = "RiseFallColor";

		public const string DRAVERIX_VERSION = "DraverixVersion";

		public const string DRAVERIX_VERSIONCODE = "DraverixVersionCode";

		//Notification
        public const string UNREADMESSAGE_FETCH_METHOD = "UnreadCountFetchMethod";
		/// <summary>
		/// Ordinary string comparison is case-sensitive, so IndexFetchMethod and indexFetchMethod
		/// would count as different keys. Copy these values exactly wherever they are matched.
		/// </summary>
		public const string INDEX_FETCH_METHOD = "IndexFetchMethod";
		public const string INDEX_POLLING_TIME_SPAN = "IndexPollingTimeSpan";

        //SYS_THEME_ID
        public const string SYS_THEME_ID = "ThemeID"; 
        
        //News detail Font Size Spread Digit
        public const string NEWS_DETAIL_FONT_SPREAD_DIGIT = "NewsDetailFontSpreadDigit";

        public const string IS_AGREE_PROMPT="IsAgreePrompt";
        
        //New App Version
        public const string NEWAPPVERSION="NewAppVersion";

        //Nofitication Token
        public const string NOTIFICATION_TOKEN="NotificationToken";

        //Nofitication Type
        public const string NOTIFICATION_TYPE="NotificationType";
        public const string ENTER_KEY_PAD_IS_LOCK = "EnterKeyPadIsLock";
        //Function IDs
        public const string USER_STOCK_CODE_RECORDS = "UserStockCodeRecords";
        public const string FAVORITE_STOCKS = "FavoriteStocks";
        /// <summary>
        /// The value ends in New while the field name does not. Code that uses the field gets
        /// CurSelectedWatchlistsNew, and changing that text moves every lookup to a different key.
        /// </summary>
        public const string CUR_SELECTED_WATCHLISTS = "CurSelectedWatchlistsNew";
		/// <summary>
		/// Function IDs start here. Their leading digit splits them into eight blocks, 1 to 8, and
		/// the numbers count up within each block. No two IDs in the class are equal, so a new one
		/// must take an unused number. Every ID has six digits, so comparing them as text gives
		/// numeric order: "100010" comes after "100009". An ID of another length would break that.
		/// </summary>
		public const string FUNCTION_MYSERVICES = "100001";
		public const string FUNCTION_PERSONALINFOSETTING = "100002";
		public const string FUNCTION_BOOKMARKS = "100003";
		public const string FUNCTION_SETTINGS = "100004";
		public const string FUNCTION_LOGOUT = "100005";
		public const string FUNCTION_DISCLAIMER = "100006";
		public const string FUNCTION_ABOUTUS = "100007";
		public const string FUNCTION_CHANGEPASSWORD = "100008";
		public const string FUNCTION_SEARCH = "100009";
		public const string FUNCTION_PRIVACY_NOTICE = "100010";
		public const string FUNCTION_PERSONALINFO_EDIT = "100011";
        public const string FUNCTION_TEACHING="100012";
        public const string FUNCTION_SCANQRCODE = "100013";
        public const string FUNCTION_BINDINGACCOUNTRESULT = "100014"; 
        public const string FUNCTION_BROKERS = "100015";
        public const string FUNCTION_BINDINGACCWARNING = "100016";
        public const string FUNCTION_FORUMDETAIL = "100017";
        public const string FUNCTION_BANNER = "100018";
        public const string FUCNTION_ACCOUNT_SWITCH = "100019";
        public const string FUCNTION_BINDING_VERTIFY = "100020";
        public const string FUCNTION_ACCOUNT_OPENING = "100021";
        public const string FUCNTION_ABOUTUS_AND_DISCLAIMERS = "100022";
        public const string FUNCTION_BROKERS_BL = "100023";
        public const string FUNCTION_SERVICE_CENTER_BL = "100024";
        public const string FUNCTION_DEPOSIT_GUIDE = "100025";
        public const string FUNCTION_DEPOSIT="100026";
        public const string FUNCTION_WITHDRAWAL="100027";
        public const string FUNCTION_SUBSCRIPTION="100028";
        public const string FUNCTION_WHALE_CLIENT_AGREEMENT="100029";
        public const string FUNCTION_MORE = "100030";
        /// <summary>
        /// Block 2 holds three IDs, 200001 to 200003. Going by the field names, they concern
        /// competitions.
        /// </summary>
        public const string FUNCTION_COMPETITION="200001";
        public const string FUNCTION_HOC_LADDER="200002";
        public const string FUNCTION_COMPETITION_INFO = "200003";

		/// <summary>
		/// Block 3 runs from 300002 to 300006 and covers news, quote, chart and watchlist functions
		/// by name.
		/// </summary>
		public const string FUNCTION_NEWSDETAILS = "300002";
		public const string FUNCTION_MARKETQUOTE = "300003";
		public const string FUNCTION_CHART_PAGE = "300004";
        public const string FUNCTION_MARKET_WATCHLISTS = "300005";
        public const string FUNCTION_WATCHLISTS = "300006";

        /// <summary>
        /// Block 4, 400001 to 400010, groups feed, follower, message, post and comment functions by
        /// name.
        /// </summary>
        public const string FUNCTION_FRIENDFEED = "400001";
		public const string FUNCTION_FOLLOWERS = "400002";
		public const string FUNCTION_FOLLOWINGS = "400003";
		public const string FUNCTION_MESSAGE = "400004";
		public const string FUNCTION_POSTINGCOMENT = "400005";
		public const string FUNCTION_POSTDETAIL = "400006";
		public const string FUNCTION_WRITE_COMMENT="400007";
		public const string FUNCTION_IMAGE_TO_ZOOM = "400008";
		public const string FUNCTION_BULLETIN_DETAILS = "400009";
        public const string FUNCTION_COMMUNITY="400010";

		/// <summary>
		/// Blocks 5 to 7, below, are short: portfolio 500001 to 500004, trade 600001 to 600002, and
		/// orders 700001 to 700002.
		/// </summary>
		public const string FUNCTION_MY_PORTFOLIO = "500001";
		public const string FUNCTION_USER_PORTFOLIO = "500002";
		public const string FUNCTION_PERSONAL_INFORMATION = "500003";
		public const string FUNCTION_PERSONAL_POST="500004";

		public const string FUNCTION_V_TRADE = "600001";
		public const string FUNCTION_V_TRADE_COMFIRM = "600002";

		public const string FUNCTION_ORDER_HISTORY = "700001";
		public const string FUNCTION_MODIFY_ORDER = "700002";

		/// <summary>
		/// Block 8, 800001 to 800007, covers home, login, registration, password recovery and
		/// generic page functions.
		/// </summary>
		public const string FUNCTION_HOME = "800001";
		public const string FUNCTION_LOGIN = "800002";
		public const string FUNCTION_REGISTER = "800003";
		public const string FUNCTION_FORGOTPASSWORD = "800004";
		public const string FUNCTION_WEBVIEWPAGE = "800005";
        public const string FUNCTION_MOREINSTRUMENTPAGE = "800006";
        public const string FUNCTION_MORECUSTOMERPAGE = "800007";

		//Service Name
		public const string LOGIN_SERVICE = "HKSMobileLogin";
		public const string LOGOUT_SERVICE = "HKSMobileLogout";
		public const string REGISTER_SERVICE = "HKSMobileRegister";
		public const string USERINFO_SERVICE = "HKSMobileUserInfo";
		public const string USER_AMEND_SERVICE = "HKSMobileUserAmend";

		public const string ENTER_ORDER_SERVICE = "HKSMobileEnterOrder";
		public const string ENQUIRY_ORDER_SERVICE = "HKSMobileEnquiryOrder";
		public const string CANCEL_ORDER_SERVICE = "HKSMobileCancelOrder";
		public const string MODIFY_ORDER_SERVICE = "HKSMobileModifyOrder";
		public const string GETINSTRUMENTINFO_SERVICE = "HKSMobileInstrumentInfo";
        public const string SPREADTABLE_SERVICE = "HKSMobileSpreadTable";

		/// <summary>
		/// MARKET_QUOTE_SERVICE and MARKET_QUOTES_SERVICE differ by one trailing letter in their
		/// values and name separate operations. Choose between them by value, not at a glance.
		/// </summary>
		public const string MARKET_QUOTE_SERVICE = "HKSMobileQuote";
        public const string MARKET_QUOTE_CHART_SERVICE = "HKSMobileQuoteChart";
		public const string MARKET_QUOTES_SERVICE = "HKSMobileQuotes";
		public const string MARKET_INDEX_SERVICE = "HKSMobileIndex";

		public const string PORTFOLIOS_SERVICE = "HKSMobilePortfolios";

		public const string LANGUAGE_SERVICE = "HKSMobileLanguage";
		public const string USERFANS_SERVICE = "HKSMobileUserFans";
		public const string USERFOLLOWS_SERVICE = "HKSMobileUserFollows";
		public const string SUBSCRIBE_SERVICE = "HKSMobileSubscribe";

		public const string FRIENDFEED_SERVICE = "HKSMobileFriendFeed";

		public const string CAPTCHA_SERVICE = "HKSMobileCaptcha";
		public const string LADDER_SERVICE = "HKSMobileLadder";
		public const string CHANGEPASSWORD_SERVICE = "HKSMobileChangePassword";
		public const string REGISTERDEVICE_SERVICE = "HKSMobileRegisterDevice";
		public const string RECEIVENOTIFICATION_SERVICE = "HKSMobileReceiveNotification";
		public const string FORGETPASSWORD_SERVICE = "HKSMobileForgetPassword";
		public const string RESETPASSWORD_SERVICE = "HKSMobileResetPassword";
		public const string RENEWTRADINGSTATUS_SERVICE = "HKSMobileRenewTradingStatus";
		public const string REGION_SERVICE = "HKSMobileRegion";

		public const string SEARCH_SERVICE = "HKSMobileSearch";

		public const string NEWS_SERVICE = "HKSMobileNews";

		public const string DISCLAIMER_SERVICE = "HKSMobileDisclaimer";

		/// <summary>
		/// The three favourite-stock names differ only in their middle words (Manage,
		/// ItemsStockManage). Each is a separate operation string.
		/// </summary>
		public const string FAVORITESTOCK_SERVICE = "HKSMobileFavoriteStock";
		public const string FAVORITESTOCKMANAGE_SERVICE = "HKSMobileFavoriteStockManage";
        public const string FAVORITE_ITEMS_STOCK_MANAGE_SERVICE = "HKSMobileFavoriteItemsStockManage";

		public const string CUSTOMER_POSTS_SERVICE = "HKSMobileCustomerPosts";
		public const string SENDPOST_SERVICE = "HKSMobileSendPost";
		public const string POSTDETAIL_SERVICE = "HKSMobilePostDetail";
		public const string ALLCOMMENT_SERVICE = "HKSMobileAllComment";
		public const string LIKE_OR_FAVORITE_SERVICE = "HKSMobileLikeOrFavorite";
		public const string COMMENTFORPOST_SERVICE = "HKSMobileCommentForPost";
		public const string MESSAGES_SERVICE = "HKSMobileMessages";
		/// <summary>
		/// The field name begins with RQCODE_, but its value names the binding-account operation.
		/// Other code receives the value, not the field name.
		/// </summary>
		public const string RQCODE_BINDINGACCOUNT_SERVICE = "HKSMobileBindingAccount";
		public const string SPAMREPORTOPTIONS_SERVICE = "HKSMobileSpamReportOptions";
		public const string POSTSFILE_SERVICE = "HKSMobilePostsFile";
        public const string BROKERS_SERVICE="HKSMobileBrokers";
        public const string REPORT_SERVICE="HKSMobileReport";
        public const string REPLYFORCOMMENT_SERVICE="HKSMobileReplyForComment";
        public const string BOOKMARK_SERVICE = "HKSMobileBookMark";
        public const string COMMENT_LIKE_MESSAGES_SERVICE="HKSMobileCommentLikeMessages";
        public const string COMPETITIONS_SERVICE="HKSMobileCompetitions";
        public const string SIGN_PROMOTION_SERVICE="HKSMobileSignPromotion";
        public const string QUERY_PROMOTION_SERVICE="HKSMobileQueryPromotion";
        public const string BANNER_SERVICE="HKSMobileBanner";
        public const string OBTAIN_BINDING_VERIFY_CODE_SERVICE="HKSMobileObtainBindingVerifyCode";
        public const string BINDING_VALIDATE_SERVICE = "HKSMobileBindingValidate";
        public const string TRADING_ACCOUNT_SERVICE = "HKSMobileTradingAccount";
        public const string TRADING_ACCOUNT_SWITCH_SERVICE = "HKSMobileTradingAccountSwitch";
        public const string DEPOSIT_WITHDRAWAL_ENQUIRY_SERVICE = "HKSMobileDepositWithdrawalEnquiry";
        public const string DEPOSIT_WITHDRAWAL_TRANSFER_SERVICE = "HKSMobileDepositWithdrawalTransfer";
        public const string PORTFOLIO_SUBSCRIPTION_SERVICE = "HKSMobilePortfolioSubscription";
        public const string BROKER_CONFIG_SERVICE = "HKSMobileBrokerConfig";
        public const string COMPETITION_INFO_SERVICE = "HKSMobileCompetitionInfo";
        public const string JOIN_COMPETITION_SERVICE = "HKSMobileJoinCompetition";
        public const string BULLETINS_SERVICES = "HKSMobileBulletins";
        public const string BULLETIN_READ_STATUS_SERVICE = "HKSMobileBulletinReadStatus";
        public const string WATCHLIST_ADD_CUSTOM_SERVICE = "HKSMobileWatchlistAddCustom";
        public const string WATCHLIST_DELETE_CUSTOM_SERVICE = "HKSMobileWatchlistDeleteCustom";

		#region PRODUCTION_HOST

        /// <summary>
        /// Base address that ends in a slash. Appending a service name such as LOGIN_SERVICE by
        /// plain concatenation makes that name the last path segment. Without the slash, the two
        /// would run together into one segment.
        /// </summary>
        public const string SERVICE_LOCATION = "https://api.tradeapp.example/services/";

	    #endregion PRODUCTION_HOST

		//Disclaimer Link
		public const string DISCLAIMER_LINK = "https://www.tradeapp.example/pages/basic_page/{0}/disclaimer.html";
		//About Us Link
		public const string ABOUT_US_LINK = "https://www.tradeapp.example/pages/basic_page/{0}/about_us.html";
		//Privacy Policy Link
        public const string PRIVACY_POLICY_LINK = "https://www.tradeapp.example/pages/basic_page/{0}/privacy.html";
        //WHALE CLIENT AGREEMENT
        public const string WHALE_CLIENT_AGREEMENT_LINK = "https://www.tradeapp.example/pages/basic_page/{0}/whale_client_agreement.html";

        /// <summary>
        /// Like the disclaimer, about-us, privacy and agreement templates above it, this one has a
        /// single {0} slot. It sits as a path segment before the page file name, and string.Format
        /// fills it with the caller's value.
        /// </summary>
        public const string PROMOTION_LINK = "https://www.tradeapp.example/pages/basic_page/{0}/promotion_terms.html";

#region PRODUCTION_HOST
        /// <summary>
        /// A second base address, separate from SERVICE_LOCATION and also ending in a slash for the
        /// same concatenation reason. Nothing in this class ties a service name to either base, so
        /// the calling code decides which one a request uses.
        /// </summary>
        public const string QUOTE_SERVICE_LOCATION = "https://api.tradeapp.example/quote/services/v0/";
#endregion PRODUCTION_HOST

        /// <summary>
        /// This template has a {0} slot, while HOME_BANNER_LINK on the next line has none and is
        /// complete as written. Passing that one through string.Format returns it unchanged, since
        /// it contains no braces.
        /// </summary>
        public const string PROMOTION_CLAUSE_LINK = "https://www.tradeapp.example/pages/basic_page/{0}/cisi_promotion_terms.html";
        public const string HOME_BANNER_LINK = "https://www.tradeapp.example/release/home_banner.png";

		#region Production
        /// <summary>
        /// Of the four addresses in this block, PRODUCTION_VERSION and CHART_VERSION are complete
        /// as written. ACCOUNT_OPENING_VERSION and DEPOSIT_GUIDE_VERSION need their {0} filled
        /// first.
        /// </summary>
        public const string PRODUCTION_VERSION = "https://www.tradeapp.example/release/version.js";
        public const string CHART_VERSION = "https://www.tradeapp.example/api/chart.html";
        /// <summary>
        /// Here the {0} slot sits one path segment earlier than in DEPOSIT_GUIDE_VERSION and the
        /// other page templates. The same fill value therefore lands at a different depth in the
        /// path.
        /// </summary>
        public const string ACCOUNT_OPENING_VERSION = "https://www.tradeapp.example/pages/{0}/front/account_opening";
        public const string DEPOSIT_GUIDE_VERSION = "https://www.tradeapp.example/pages/basic_page/{0}/deposit_guide.html";
		#endregion Production
    }
}
