/*
 * Gives configuration tag names, text keys, order-status keys, resource names and argument keys
 * symbolic names, so code can refer to each string through one constant instead of repeating the
 * literal. Nothing here runs: the class has no fields, methods or state, only compile-time string
 * constants sorted into regions by kind. C# copies a const value into every place that uses it
 * when that code is compiled. So editing a value here only reaches another assembly after that
 * assembly is rebuilt, and until then the two sides can disagree. Any lookup sees the value, never
 * the constant's name, and several values do not follow their names.
 */
using System;

namespace DraveRix.Utils
{
	/// <summary>
	/// The class is non-static but holds only const members. Consts are implicitly static, so they
	/// are always read as TagName.NAME and an instance has nothing to offer. String resolves to
	/// System.String through the using directive above, so removing that directive breaks every
	/// declaration here unless they change to the string keyword. Because every member is const,
	/// each one can be a switch case label or an attribute argument, which a static readonly field
	/// could not be.
	/// </summary>
	public class TagName
	{

		#region starup
		/// <summary>
		/// The CONFIG_ values are bare PascalCase words with no prefix, unlike the Label, Title and
		/// Status keys further down. The value is the exact text that gets matched, so renaming a
		/// constant is only a source refactor. Changing a value changes what is matched, and in
		/// other assemblies only once they are recompiled.
		/// </summary>
		public const String CONFIG_DRAVERIX = "Draverix";
		/// <summary>
		/// Include is a single word with no qualifier. Any comparison against it behaves like one
		/// against the other one-word values in this group, such as Setting, Theme, Mode and Name.
		/// </summary>
		public const String CONFIG_INCLUDE = "Include";
		public const String CONFIG_SETTING = "Setting";
		/// <summary>
		/// DefaultMarket is distinct from LabelDefaultMarket in the label region. The two strings
		/// differ, so a value meant for one group never equals a key from the other.
		/// </summary>
		public const String CONFIG_DEFAULT_MARKET = "DefaultMarket";
		public const String CONFIG_SERVICE_LOCATION = "ServiceLocation";
		public const String CONFIG_LANGUAGE = "Language";
		/// <summary>
		/// CompanyInfo and the three values after it form a small set. Only CompanyShortName keeps
		/// the Company word; the identifier values drop it.
		/// </summary>
		public const String CONFIG_COMPANY_INFO = "CompanyInfo";
		public const String CONFIG_COMPANY_SHORT_NAME = "CompanyShortName";
		/// <summary>
		/// The value is plain ConsumerID, not CompanyConsumerID as the constant's name suggests.
		/// The next value is likewise plain ConsumerSecret. Matching follows the value, so search
		/// for these exact strings.
		/// </summary>
		public const String CONFIG_COMPANY_CONSUMER_ID = "ConsumerID";
		public const String CONFIG_COMPANY_CONSUMER_SECRET = "ConsumerSecret";
		/// <summary>
		/// Override stands alone with no qualifier, so any comparison against it is against exactly
		/// these eight characters.
		/// </summary>
		public const String CONFIG_OVERRIDE = "Override";
		/// <summary>
		/// DefaultLangCode uses the short form Lang. The separate value LanguageCode below spells
		/// the word out, and the two strings are different keys.
		/// </summary>
		public const String CONFIG_DEFAULT_LANG_CODE = "DefaultLangCode";
		/// <summary>
		/// SupportTheme, Theme, IsDefault, ThemeID and DefaultThemeID sit together in this group.
		/// ThemeID and DefaultThemeID end in uppercase ID, so a case-sensitive comparison would not
		/// treat ThemeId as the same string.
		/// </summary>
		public const String CONFIG_SUPPORT_THEME = "SupportTheme";
		public const String CONFIG_THEME = "Theme";
		public const String CONFIG_IS_DEFAULT = "IsDefault";
		public const String CONFIG_THEME_ID = "ThemeID";
		public const String CONFIG_DEFAULT_THEME_ID = "DefaultThemeID";
		/// <summary>
		/// PriceFormatterInfo is followed by three format values: PriceFormat, AvgPriceFormat and
		/// AmountFormat. Each is its own exact string, and only AvgPriceFormat uses the
		/// abbreviation Avg.
		/// </summary>
		public const String CONFIG_PRICE_FORMATTER_INFO = "PriceFormatterInfo";
		public const String CONFIG_PRICE_FORMAT = "PriceFormat";
		public const String CONFIG_AVG_PRICE_FORMAT = "AvgPriceFormat";
		public const String CONFIG_AMOUNT_FORMAT = "AmountFormat";
		/// <summary>
		/// Languages, the plural, and Language, declared earlier, differ only by the final s. A
		/// comparison must use the exact value, not a near match.
		/// </summary>
		public const String CONFIG_LANGUAGES = "Languages";
		public const String CONFIG_LANGUAGECODE = "LanguageCode";
		/// <summary>
		/// Enable and EnableFunction are separate values, as are Function and LoopFunction. A
		/// prefix or substring test would confuse each pair, while an equality test keeps them
		/// apart.
		/// </summary>
		public const String CONFIG_ENABLE = "Enable";
		public const String CONFIG_LOOP_FUNCTION = "LoopFunction";
		public const String CONFIG_FUNCTION = "Function";
		public const String CONFIG_ENABLE_FUNCTION = "EnableFunction";
		/// <summary>
		/// Code, ClassName, Icon, ImageFile and LabelID follow one another here. LabelID is a
		/// CONFIG_ value even though it begins with Label like the keys in the next region, so a
		/// test on the Label prefix alone would also catch it.
		/// </summary>
		public const String CONFIG_CODE = "Code";
		public const String CONFIG_CLASS_NAME = "ClassName";
		public const String CONFIG_ICON = "Icon";
		public const String CONFIG_IMAGE_FILE = "ImageFile";
		public const String CONFIG_LABEL_ID = "LabelID";
		/// <summary>
		/// The value is Loginrequire with a lowercase r, unlike the PascalCase around it. A
		/// case-sensitive comparison against LoginRequire would not match.
		/// </summary>
		public const String CONFIG_LOGIN_REQUIRE = "Loginrequire";
		public const String CONFIG_MODE = "Mode";
		/// <summary>
		/// ServletMapping, Servlet and Name close the group. Servlet is a prefix of ServletMapping,
		/// so only a full-string comparison tells them apart.
		/// </summary>
		public const String CONFIG_SERVLET_MAPPING = "ServletMapping";
		public const String CONFIG_SERVLET = "Servlet";
		public const String CONFIG_NAME = "Name";
		#endregion

		#region label



		/// <summary>
		/// The label region holds keys, not wording: none of the text these keys stand for appears
		/// in this file. Most values start with Label, Title, Table, Tab, Head, Message, Alert or
		/// Entry. The constant's prefix usually matches its value's prefix but not always, so
		/// search by value when tracing a key. This first value puts the digits 52W straight after
		/// Label.
		/// </summary>
		public const String LABEL_52W_LH = "Label52WLH";
		public const String LABEL_DIV_PAYOUT = "LabelDivPayout";
		public const String LABEL_EPS = "LabelEPS";
		public const String LABEL_FOLLOWERS = "LabelFollowers";
		public const String LABEL_GROSS_PROFIT = "LabelGrossProfit";
		/// <summary>
		/// LabelLH is a separate key from Label52WLH above, even though one value is contained in
		/// the other. A contains or ends-with test would link the two.
		/// </summary>
		public const String LABEL_LH = "LabelLH";
		public const String LABEL_LOT_SIZE = "LabelLotSize";
		public const String LABEL_MARKET_CAP = "LabelMarketCap";
		public const String LABEL_NET_EQUITY = "LabelNetEquity";
		public const String LABEL_PE = "LabelPE";
		/// <summary>
		/// LabelQuote, LabelMarketQuote, LabelQuoteOpen and LabelQuotePrevClose are different keys
		/// in this region. The chart variants LabelQuoteChartOpen and LabelQuoteChartPrevClose come
		/// later and are different strings again.
		/// </summary>
		public const String LABEL_QUOTE = "LabelQuote";
		public const String LABEL_SEARCH_STOCK = "LabelSearchStock";
		public const String LABEL_TURNOVER = "LabelTurnover";
		public const String LABEL_VOLUME = "LabelVolume";
		public const String LABEL_YIELD = "LabelYield";
		/// <summary>
		/// TITLE_ constants hold values that begin with Title. In this region they sit among the
		/// Label values rather than in a block of their own.
		/// </summary>
		public const String TITLE_FRIENDS_FEED = "TitleFriendsFeed";
		public const String TITLE_HEADLINES = "TitleHeadlines";
		public const String LABEL_MARKET_QUOTE = "LabelMarketQuote";
		public const String TITLE_MY_PORTFOLIO = "TitleMyPortfolio";
		public const String TITLE_MY_SERVICE_CENTER = "TitleMyServiceCenter";
		public const String LABEL_SEARCH_STOCKS_AND_PLAYERS = "LabelSearchStocksAndPlayers";
		/// <summary>
		/// LabelFollow and LabelFollowing are separate keys, and LabelFollowing1 further down is a
		/// third. An equality test keeps all three apart.
		/// </summary>
		public const String LABEL_FOLLOW = "LabelFollow";
		public const String LABEL_FOLLOWING = "LabelFollowing";
		public const String LABEL_CONFIRM_PASSWORD = "LabelConfirmPassword";
		public const String LABEL_PASSWORD = "LabelPassword";
		public const String LABEL_CONFIRM = "LabelConfirm";
		public const String LABEL_FORGOT_PASSWORD = "LabelForgotPassword";
		public const String LABEL_LOGIN = "LabelLogin";
		public const String LABEL_REGISTERED = "LabelRegistered";
		public const String TITLE_FINAL_LADDER = "TitleFinalLadder";
		public const String TITLE_V_TRADE = "TitleVTrade";
		public const String TITLE_DISCLAIMER = "TitleDisclaimer";
		public const String LABEL_BOOKMARKS = "LabelBookmarks";
		/// <summary>
		/// The value is LabelAboutus with a lowercase u. LabelAboutUsAndDisclaimers later in the
		/// region uses an uppercase U, so the two do not share a prefix under a case-sensitive
		/// comparison.
		/// </summary>
		public const String LABEL_ABOUT_US = "LabelAboutus";
		public const String LABEL_LOGOUT = "LabelLogout";
		public const String LABEL_DISPLAY_NAME = "LabelDisplayName";
		public const String LABEL_DESCRIPTION = "LabelDescription";
		public const String LABEL_GENDER = "LabelGender";
		public const String LABEL_REGION = "LabelRegion";
		public const String LABEL_DATE_OF_BIRTH = "LabelDateOfBirth";
		/// <summary>
		/// This value starts with lowercase labelSetting, unlike every other Label value nearby. A
		/// case-sensitive lookup must use exactly this spelling, and a test for the Label prefix
		/// with an uppercase L would not match it.
		/// </summary>
		public const String LABEL_SETTING = "labelSetting";
		public const String LABEL_BUY = "LabelBuy";
		public const String LABEL_SELL = "LabelSell";
		public const String LABEL_PRICE = "LabelPrice";
		public const String LABEL_QUANTITY = "LabelQuantity";
		public const String LABEL_MY_GROSS_PROFIT = "LabelMyGrossProfit";
		public const String TITLE_ORDER_HISTORY = "TitleOrderHistory";
		public const String LABEL_EDIT_ORDERS = "LabelEditOrders";
		/// <summary>
		/// Both the constant and its value use the spelling Lable here: the value is LableQty. It
		/// is a different key from LabelQuantity and from HeadQty, which also appear in this class.
		/// </summary>
		public const String LABLE_QTY = "LableQty";
		public const String LABEL_MODIFY_BUY = "LabelModifyBuy";
		public const String LABEL_MODIFY_SELL = "LabelModifySell";
		/// <summary>
		/// LabelBuySellColor and LabelRiseFallColor below are separate keys. LabelColor, declared
		/// much later, is a third string.
		/// </summary>
		public const String LABEL_BUY_SELL_COLOR = "LabelBuySellColor";
		public const String LABEL_DEFAULT_MARKET = "LabelDefaultMarket";
		public const String LABEL_FALL = "LabelFall";
		public const String LABEL_LANGUAGE = "LabelLanguage";
		public const String LABEL_RISE_FALL_COLOR = "LabelRiseFallColor";
		public const String LABEL_RISE = "LabelRise";
		public const String LABEL_CANCEL = "LabelCancel";
		public const String LABEL_CANCEL_ORDER_ALERT_CONTENT = "LabelCancelOrderAlertContent";
		public const String LABEL_BACK = "LabelBack";
		public const String LABEL_HOME = "LabelHome";
		/// <summary>
		/// The LABEL_MENU_ constants from here to LabelMenuReport keep Menu in their values. Some
		/// later LABEL_MENU_ constants do not.
		/// </summary>
		public const String LABEL_MENU_ALL = "LabelMenuAll";
		public const String LABEL_MENU_CANCELLED = "LabelMenuCancelled";
		public const String LABEL_MENU_FULLY_FILLED = "LabelMenuFullyFilled";
		public const String LABEL_MENU_QUEUED = "LabelMenuQueued";
		public const String LABEL_MENU_FAVORITE = "LabelMenuFavorite";
		public const String LABEL_MENU_REPORT = "LabelMenuReport";
		public const String LABEL_NO_LOGIN = "LabelNoLogin";
		/// <summary>
		/// Billion, Million, TenMillion, Thousand and TenThousand each get their own key.
		/// TenThousand and TenMillion are not built from Thousand and Million; they are whole
		/// strings of their own.
		/// </summary>
		public const String LABEL_BILLION = "LabelBillion";
		public const String LABEL_MILLION = "LabelMillion";
		public const String LABEL_TENMILLION = "LabelTenMillion";
		public const String LABEL_THOUSAND = "LabelThousand";
		public const String LABEL_TENTHOUSAND = "LabelTenThousand";
		/// <summary>
		/// The constant is named LABEL_MENU_CAMERA, but its value is LabelCamera, without Menu. The
		/// same holds for LabelPhoto on the next line, so a search for LabelMenu skips both.
		/// </summary>
		public const String LABEL_MENU_CAMERA = "LabelCamera";
		public const String LABEL_MENU_PHOTO = "LabelPhoto";
		public const String LABEL_ACCOUNT_OPENING_DATE = "LabelAccountOpeningDate";
		public const String LABEL_SUBSCRIBER = "LabelSubscriber";
		/// <summary>
		/// LabelFollowing1 is a key of its own, not an index into LabelFollowing. The trailing
		/// digit is part of the exact string.
		/// </summary>
		public const String LABEL_FOLLOWING1 = "LabelFollowing1";
		public const String LABEL_NO_OF_TRADE = "LabelNoOfTrade";
		public const String LABEL_NEW_PASSWORD = "LabelNewPassword";
		public const String LABEL_ORIGINAL_PASSWORD = "LabelOriginalPassword";
		public const String LABEL_CASH = "LabelCash";
		public const String LABEL_VERIFICATION_CODE = "LabelVerificationCode";
		public const String LABEL_USER_NO_ACTIVE = "LabelUserNoActive";
		public const String LABEL_CANCEL_ORDER_SUCCESS = "LabelCancelOrderSuccess";
		/// <summary>
		/// The keys ending in EmptyMsg follow one pattern: Label, a field name, then EmptyMsg. The
		/// odd one out is the next value but one after the password pair, which omits the Label
		/// prefix.
		/// </summary>
		public const String LABEL_CAPTCHA_EMPTY_MSG = "LabelCaptchaEmptyMsg";
		public const String LABEL_CONFIRM_PASSWORD_EMPTY_MSG = "LabelConfirmPasswordEmptyMsg";
		public const String LABEL_EMAIL_EMPTY_MSG = "LabelEmailEmptyMsg";
		public const String LABEL_INSTRUCTION_HAS_BEEN_SENT = "LabelInstructionHasBeenSent";
		public const String LABEL_NEW_PASSWORD_EMPTY_MSG = "LabelNewPasswordEmptyMsg";
		public const String LABEL_OLD_PASSWORD_EMPTY_MSG = "LabelOldPasswordEmptyMsg";
		public const String LABEL_PASSWORD_EMPTY_MSG = "LabelPasswordEmptyMsg";
		/// <summary>
		/// The value is PasswordInconsistencyMsg with no Label prefix, although the constant is
		/// named LABEL_. Code that checks for or adds the Label prefix would not produce this key.
		/// </summary>
		public const String LABEL_PASSWORD_INCONSISTENCY_MSG = "PasswordInconsistencyMsg";
		public const String LABEL_ORDERS_HAVE_BEEN_SENT = "LabelOrdersHaveBeenSent";
		public const String LABEL_PRICE_EMPTY_MSG = "LabelPriceEmptyMsg";
		public const String LABEL_QUANTITY_EMPTY_MSG = "LabelQuantityEmptyMsg";
		public const String LABEL_STOCK_CODE_EMPTY_MSG = "LabelStockCodeEmptyMsg";
		public const String LABEL_VERIFY_PASSWORD_EMPTY_MSG = "LabelVerifyPasswordEmptyMsg";
		/// <summary>
		/// LabelThisProductIsProhibitedMsg ends in Msg like the empty-field keys, but it does not
		/// follow the field-name-then-EmptyMsg pattern.
		/// </summary>
		public const String LABEL_THIS_PRODUCT_IS_PROHIBITED_MSG = "LabelThisProductIsProhibitedMsg";
		public const String LABEL_TRADE_ACC = "LabelTradeAcc";
		public const String LABEL_AUTO_LOGIN = "LabelAutoLogin";
		public const String LABEL_EMAIL = "LabelEmail";
		public const String LABEL_LOGOUT_MSG = "LabelLogoutMsg";
		public const String LABEL_NO = "LabelNo";
		public const String LABEL_YES = "LabelYes";
		public const String LABEL_KEYWORDS_EMPTY_MSG = "LabelKeywordsEmptyMsg";
		public const String LABEL_SEARCH = "LabelSearch";
		public const String LABEL_MORE_RELATED_CUSTOMERS = "LabelMoreRelatedCustomers";
		public const String LABEL_MORE_RELATED_STOCKS = "LabelMoreRelatedStocks";
		public const String LABEL_NO_CUSTOMER = "LabelNoCustomer";
		public const String LABEL_NO_STOCK = "LabelNoStock";
		public const String TITLE_CUSTOMER = "TitleCustomer";
		public const String TITLE_STOCK = "TitleStock";
		/// <summary>
		/// LabelRedirectToLoginMsg and, later, LabelPleaseToLoginMsg are two distinct keys that
		/// both end in LoginMsg.
		/// </summary>
		public const String LABEL_REDIRECT_TO_LOGIN_MSG = "LabelRedirectToLoginMsg";
		public const String LABEL_MOST_PROFITABLE_STOCK = "LabelMostProfitableStock";
		/// <summary>
		/// The value is LabelUnKnowError with an uppercase K and no n before Error.
		/// MessageUnknownException later is spelled differently and is a separate key.
		/// </summary>
		public const String LABEL_UNKNOW_ERROR = "LabelUnKnowError";
		/// <summary>
		/// These three constants are named LABEL_MENU_, but their values are LabelSecret, LabelMale
		/// and LabelFemale, without Menu. They are still grouped with the gender key by name only.
		/// </summary>
		public const String LABEL_MENU_SECRET = "LabelSecret";
		public const String LABEL_MENU_MALE = "LabelMale";
		public const String LABEL_MENU_FEMALE = "LabelFemale";
		public const String LABEL_MONTHLY_PROFIT = "LabelMonthlyProfit";
		public const String LABEL_DAILY_PROFIT = "LabelDailyProfit";
		public const String LABEL_PRICE_QTY_NOT_MODIFIED = "LabelPriceQtyNotModified";
		public const String LABEL_LOADING_DATA = "LabelLoadingData";
		public const String TITLE_PRIVACY_NOTICE = "TitlePrivacyNotice";
		public const String TITLE_WHALE_CLIENT_AGREEMENT = "TitleWhaleClientAgreement";
		/// <summary>
		/// LabelAllTime, LabelThisTime and LabelLastTime are three separate keys that share only
		/// the Time ending.
		/// </summary>
		public const String LABEL_ALL_TIME = "LabelAllTime";
		public const String LABEL_THIS_TIME = "LabelThisTime";
		public const String LABEL_LAST_TIME = "LabelLastTime";
		/// <summary>
		/// TABLE_ values begin with Table. The exception is TABLE_INSTRUCTIONS below, whose value
		/// begins with Tab, the prefix used by the chart interval keys.
		/// </summary>
		public const String TABLE_HISTORY = "TableHistory";
		public const String TABLE_POSITIONS = "TablePositions";
		public const String TABLE_PORTFOLIO = "TablePortfolio";
		/// <summary>
		/// The value is TabInstructions, not TableInstructions. It shares the Tab prefix with
		/// TabDaily, TabMonthly and the minute and hour keys, so a search for Table misses it.
		/// </summary>
		public const String TABLE_INSTRUCTIONS = "TabInstructions";
		/// <summary>
		/// HEAD_ values begin with Head. HeadPLPercent and HeadWeightingPercent spell out Percent,
		/// while HeadAvg and HeadQty use abbreviations.
		/// </summary>
		public const String HEAD_AVG = "HeadAvg";
		public const String HEAD_PL_PERCENT = "HeadPLPercent";
		public const String HEAD_QTY = "HeadQty";
		public const String HEAD_WEIGHTING_PERCENT = "HeadWeightingPercent";
		public const String LABEL_QUOTE_DELAYED_NOTICE = "LabelQuoteDelayedNotice";
		public const String LABEL_NO_TRANSACTION_RECORD = "LabelNoTransactionRecord";
		public const String LABEL_FEE = "LabelFee";
		public const String LABEL_FILLED_QTY = "LabelFilledQty";
		public const String LABEL_GROSS = "LabelGross";
		/// <summary>
		/// MESSAGE_ values begin with Message. This group of three sits among Label values and has
		/// no separate region.
		/// </summary>
		public const String MESSAGE_SYSTEM_MAINTENANCE = "MessageSystemMaintenance";
		public const String MESSAGE_SYSTEM_TIMEOUT = "MessageSystemTimeout";
		public const String MESSAGE_UNKNOWN_EXCEPTION = "MessageUnknownException";
		public const String LABEL_REGISTER_NOTICE1 = "LabelRegisterNotice1";
		/// <summary>
		/// The value NetworkUnavailable has none of the prefixes used around it. It matches only
		/// this exact string.
		/// </summary>
		public const String NETWORK_UNAVAILABLE = "NetworkUnavailable";
		/// <summary>
		/// MessageRemoveFavoriteStocks and MessageAddFavoriteStocks are paired keys that differ
		/// only in Remove versus Add.
		/// </summary>
		public const String MESSAGE_REMOVE_FAVORITE_STOCKS = "MessageRemoveFavoriteStocks";
		public const String MESSAGE_ADD_FAVORITE_STOCKS = "MessageAddFavoriteStocks";
		public const String LABEL_DONE = "LabelDone";
		public const String LABEL_POWERED_BY_NOTICE = "LabelPoweredByNotice";
		public const String LABEL_PRICE_QUOTE_BUY = "LabelPriceQuoteBuy";
		public const String LABEL_SELL_CURRENT_HOLDINGS = "LabelSellCurrentHoldings";
		public const String LABEL_MAX_FONT_SIZE = "LabelMaxFontSize";
		public const String LABEL_MIN_FONT_SIZE = "LabelMinFontSize";
		/// <summary>
		/// LabelNewTab1 to LabelNewTab4 are four separate keys. The digit is part of each string,
		/// not a parameter.
		/// </summary>
		public const String LABEL_NEW_TAB1 = "LabelNewTab1";
		public const String LABEL_NEW_TAB2 = "LabelNewTab2";
		public const String LABEL_NEW_TAB3 = "LabelNewTab3";
		public const String LABEL_NEW_TAB4 = "LabelNewTab4";
		public const String LABEL_WATCHLIST = "LabelWatchlist";
		/// <summary>
		/// ALERT_ values begin with Alert. AlertCameraAuthorizationStatusAlertMessage repeats the
		/// word Alert inside the value.
		/// </summary>
		public const String ALERT_CAMERA_AUTHORIZATION_STATUS_ALERT_MESSAGE = "AlertCameraAuthorizationStatusAlertMessage";
		public const String ALERT_DETERMINE = "AlertDetermine";
		public const String LABEL_USER_INFO = "LabelUserInfo";
		public const String LABEL_COMMENT = "LabelComment";
		/// <summary>
		/// This value uses the Entry prefix, which no other key in the class uses.
		/// </summary>
		public const String ENTRY_POSTING_COMMENT_PLACEHOLDER = "EntryPostingCommentPlaceholder";
		public const String LABEL_POSTING_LIKE = "LabelPostingLike";
		public const String LABEL_POSTING_COMMENT = "LabelPostingComment";
		/// <summary>
		/// LabelMoments and LabelMyMoments are separate keys. The resource names moments_fold and
		/// momentfold_drawable_selector later in the class are unrelated strings in another naming
		/// scheme.
		/// </summary>
		public const String LABEL_MOMENTS = "LabelMoments";
		public const String LABEL_MY_MOMENTS = "LabelMyMoments";
		public const String LABEL_MESSAGE = "LabelMessage";
		public const String TITLE_POST = "TitlePost";
		public const String LABEL_SEND = "LabelSend";
		public const String LABEL_POST_PLACEHOLDER = "LabelPostPlaceholder";
		public const String LABEL_POST_CONTENT_TIP = "LabelPostContentTip";
		public const String LABEL_PERSONALINFO_EDIT = "LabelPersonalInfoEdit";
		/// <summary>
		/// LabelChangePctPrice is a different key from LabelChangePct further down. One is a prefix
		/// of the other, so only an equality test separates them.
		/// </summary>
		public const String LABEL_CHANGE_PCT_PRICE = "LabelChangePctPrice";
		public const String LABEL_LAST_PRICE = "LabelLastPrice";
		public const String LABEL_REF_BUY_QTY = "LabelRefBuyQty";
		public const String LABEL_BUY_PRICE = "LabelBuyPrice";
		public const String LABEL_PER_LOT_SIZE = "LabelPerLotSize";
		public const String LABEL_SELL_PRICE = "LabelSellPrice";
		public const String LABEL_AVAILABLE_FUNDS = "LabelAvailableFunds";
		public const String LABEL_REFERENCE_AMOUNT = "LabelReferenceAmount";
		public const String LABEL_PRICE_ERROR_MSG = "LabelPriceErrorMsg";
		public const String LABEL_QUANTITY_ERROR_MSG = "LabelQuantityErrorMsg";
		public const String LABEL_STOCK = "LabelStock";
		public const String LABEL_DELETE = "LabelDelete";
		public const String LABEL_MAX_SELL_QTY = "LabelMaxSellQty";
		/// <summary>
		/// TitleWelcomeDraverix contains the program's own name as part of the key.
		/// </summary>
		public const String TITLE_WELCOME_DRAVERIX = "TitleWelcomeDraverix";
		public const String LABEL_RESET_PASSWORD_HINT = "LabelResetPasswordHint";
		public const String LABEL_SAVE = "LabelSave";
		public const String LABEL_MY_RANKING = "LabelMyRanking";
		public const String LABEL_QUOTE_OPEN = "LabelQuoteOpen";
		public const String LABEL_QUOTE_PREV_CLOSE = "LabelQuotePrevClose";
		public const String TABLE_NEWS = "TableNews";
		/// <summary>
		/// LabelBuy1 and LabelSell1 are distinct from LabelBuy and LabelSell declared earlier; the
		/// trailing 1 is part of each key.
		/// </summary>
		public const String LABEL_BUY1 = "LabelBuy1";
		public const String LABEL_SELL1 = "LabelSell1";
		public const String LABEL_BINDING = "LabelBinding";
		public const String LABEL_IN_BINDING = "LabelInBinding";
		/// <summary>
		/// LabelBoardLot is a different key from LabelLotSize and LabelPerLotSize elsewhere in this
		/// region.
		/// </summary>
		public const String LABEL_BOARD_LOT = "LabelBoardLot";
		public const String LABEL_DIVIDEND_PER_SHARE = "LabelDividendPerShare";
		public const String LABEL_EARNINGS_PER_SHARE = "LabelEarningsPerShare";
		public const String LABEL_FISCAL_YEAR = "LabelFiscalYear";
		public const String LABEL_FISCAL_YEAR_CLOSING_DATE = "LabelFiscalYearClosingDate";
		public const String LABEL_ISIN_CODE = "LabelIsinCode";
		public const String LABEL_LATEST_PERFORMANCE = "LabelLatestPerformance";
		public const String LABEL_LISTING_DATE = "LabelListingDate";
		public const String LABEL_TRADING_STATUS = "LabelTradingStatus";
		public const String LABEL_MORE = "LabelMore";
		public const String LABEL_NET_ASSET_VALUE_PER_SHARE = "LabelNetAssetValuePerShare";
		public const String LABEL_REPORTING_CURRENCY = "LabelReportingCurrency";
		public const String LABEL_REPORTING_TYPE = "LabelReportingType";
		public const String LABEL_REPORTING_UNIT = "LabelReportingUnit";
		/// <summary>
		/// LabelInstrumentCode differs from LabelStockCode later and from the value instrument in
		/// the MORE_ group at the end of the class.
		/// </summary>
		public const String LABEL_INSTRUMENT_CODE = "LabelInstrumentCode";
		public const String LABEL_SHORT_SELLING = "LabelShortSelling";
		public const String LABEL_TRADE_CURRENCY = "LabelTradeCurrency";
		public const String TABLE_COMPANY_INFO = "TableCompanyInfo";
		/// <summary>
		/// The value is spelled TableFinanacialInfo, and the constant's name matches that spelling.
		/// A search for Financial, as used in TitleFinancialStatus and TitleFinancialRatio, will
		/// not find it.
		/// </summary>
		public const String TABLE_FINANACIAL_INFO = "TableFinanacialInfo";
		/// <summary>
		/// TitleBasicData, TitleStockInfo, TitleFinancialStatus and TitleProfitLoss head the block
		/// of financial statement keys that follows.
		/// </summary>
		public const String TITLE_BASIC_DATA = "TitleBasicData";
		public const String TITLE_STOCK_INFO = "TitleStockInfo";
		public const String TITLE_FINANCIAL_STATUS = "TitleFinancialStatus";
		public const String TITLE_PROFIT_LOSS = "TitleProfitLoss";
		/// <summary>
		/// From here to LabelTotalOperatingExpenses, each value is Label followed by a PascalCase
		/// line-item name. Each is an independent key with no shared suffix.
		/// </summary>
		public const String LABEL_CASH_HAND_AND_SHORT_FUNDS = "LabelCashHandAndShortFunds";
		public const String LABEL_CUSTOMER_DEPOSITS = "LabelCustomerDeposits";
		public const String LABEL_DERIVATIVE_INSTRUMENT = "LabelDerivativeInstrument";
		public const String LABEL_FIXED_ASSETS = "LabelFixedAssets";
		public const String LABEL_IMPAIRMENT_LOSSES_AND_RESERVES = "LabelImpairmentLossesAndReserves";
		public const String LABEL_INTANGIBLE_ASSETS = "LabelIntangibleAssets";
		public const String LABEL_LOANS_AND_ADVANCES_TO_CUSTOMERS = "LabelLoansAndAdvancesToCustomers";
		public const String LABEL_NET_INSURANCE_CLAIMS = "LabelNetInsuranceClaims";
		public const String LABEL_NET_INTEREST_INCOME = "LabelNetInterestIncome";
		public const String LABEL_OPERATING_PROFIT = "LabelOperatingProfit";
		public const String LABEL_OTHER_ASSETS = "LabelOtherAssets";
		public const String LABEL_OTHER_LIABILITIES = "LabelOtherLiabilities";
		public const String LABEL_OTHER_OPERATING_INCOME = "LabelOtherOperatingIncome";
		public const String LABEL_PROFIT_ATTRIBUTABLE_TO_SHAREHOLDERS = "LabelProfitAttributableToShareholders";
		public const String LABEL_PROFIT_BEFORE_TAX = "LabelProfitBeforeTax";
		public const String LABEL_SHAREHOLDER_FUNDS = "LabelShareholderFunds";
		public const String LABEL_SPECIAL_PROJECT = "LabelSpecialProject";
		public const String LABEL_TOTAL_ASSETS = "LabelTotalAssets";
		public const String LABEL_TOTAL_OPERATING_EXPENSES = "LabelTotalOperatingExpenses";
		/// <summary>
		/// LabelBindingContent, LabelBinding and LabelInBinding are three separate keys.
		/// LabelBinding is a prefix of LabelBindingContent.
		/// </summary>
		public const String LABEL_BINDING_CONTENT = "LabelBindingContent";
		public const String LABEL_VERIFY_QR_CODE = "LabelVerifyQRCode";
		public const String TITLE_ACCOUNT_BINDING = "TitleAccountBinding";
		public const String LABEL_SCAN_QR_CODE_TIP = "LabelScanQRCodeTip";
		public const String TITLE_SCAN_QR_CODE = "TitleScanQRCode";
		public const String LABEL_PASSWORD_RULE_HINTS = "LabelPasswordRuleHints";
		public const String TITLE_BINDING_ACCOUNT_RESULT = "TitleBindingAccountResult";
		public const String LABEL_BINDING_SUCCESS = "LabelBindingSuccess";
		/// <summary>
		/// LabelReBinding has an uppercase B after Re, so a case-sensitive comparison would not
		/// match LabelRebinding.
		/// </summary>
		public const String LABEL_REBINDING = "LabelReBinding";
		public const String TITLE_MY_COMPETITION = "TitleMyCompetition";
		public const String LABEL_SUCCESS = "LabelSuccess";
		public const String LABEL_PROMPT = "LabelPrompt";
		/// <summary>
		/// This value mixes underscores and case: LabelCamera_Permission_request. Only this exact
		/// spelling matches it, and it shares the LabelCamera prefix with the camera key above.
		/// </summary>
		public const String LABEL_CAMERA_PERMISSION_REQUEST = "LabelCamera_Permission_request";
		public const String LABEL_PLEASE_TO_LOGIN_MSG = "LabelPleaseToLoginMsg";
		public const String LABEL_UPDATE = "LabelUpdate";
		/// <summary>
		/// LabelUpdate2 is a key of its own next to LabelUpdate. The trailing digit is part of the
		/// string.
		/// </summary>
		public const String LABEL_UPDATE2 = "LabelUpdate2";
		public const String LABEL_POST = "LabelPost";
		public const String TITLE_BROKERS = "TitleBrokers";
		/// <summary>
		/// The constant is LABEL_MENU_DISFAVORITE, and its value keeps Menu, unlike the earlier
		/// LABEL_MENU_ constants whose values dropped it.
		/// </summary>
		public const String LABEL_MENU_DISFAVORITE = "LabelMenuDisfavorite";
		public const String LABEL_POSTS = "LabelPosts";
		public const String TABLE_COMMENT = "TableComment";
		/// <summary>
		/// The value is TableDlike, with a lowercase l after D. A case-sensitive lookup for
		/// TableDLike would not find it.
		/// </summary>
		public const String TABLE_DLIKE = "TableDlike";
		public const String LABEL_ACTION_COMMENT = "LabelActionComment";
		public const String LABEL_ACTION_LIKE = "LabelActionLike";
		public const String LABEL_YOUR_POSTS = "LabelYourPosts";
		public const String LABEL_YOUR_TRADING_INSTRUCTIONS = "LabelYourTradingInstructions";
		public const String LABEL_PROMOTION_HINT = "LabelPromotionHint";
		public const String LABEL_PROMOTION_DISCLAIMER = "LabelPromotionDisclaimer";
		public const String LABEL_AGREE = "LabelAgree";
		public const String LABEL_PROMOTION_TITLE = "LabelPromotionTitle";
		public const String LABEL_LATER = "LabelLater";
		/// <summary>
		/// LabelLater1 is distinct from LabelLater; the digit belongs to the key.
		/// </summary>
		public const String LABEL_LATER1 = "LabelLater1";
		public const String LABEL_NO_RECORD = "LabelNoRecord";
		public const String LABEL_REFRESH = "LabelRefresh";
		public const String LABEL_HISTORY_ORDERS = "LabelHistoryOrders";
		public const String LABEL_POST_SEND = "LabelPostSend";
		public const String TITLE_BINDING_ACC_WARNING = "TitleBindingAccWarning";
		public const String LABEL_BINDING_ACC_WARNING = "LabelBindingAccWarning";
		public const String LABEL_CONTINUE = "LabelContinue";
		public const String LABEL_INFORMATION = "LabelInformation";
		public const String LABEL_PERSONAL_INTRODUCTION = "LabelPersonalIntroduction";
		public const String LABEL_RECORDS = "LabelRecords";
		public const String LABEL_OUTPERFORM2 = "LabelOutperform2";
		public const String TITLE_ERROR = "TitleError";
		/// <summary>
		/// The value is LabelRegisteLoginHins, spelled exactly like that. Searches for Register or
		/// Hints will not find it.
		/// </summary>
		public const String LABEL_REGISTE_LOGIN_HINS = "LabelRegisteLoginHins";
		/// <summary>
		/// From here to LabelReturnOnTotalAssets, each key names one ratio. Pe and Yoy are written
		/// in mixed case inside the values, such as LabelHighestPeWithinTheCoveredPeriod.
		/// </summary>
		public const String LABEL_AVERAGE_LIQUIDITY_RATIO = "LabelAverageLiquidityRatio";
		public const String LABEL_CAPITAL_ADEQUACY_RATIO = "LabelCapitalAdequacyRatio";
		public const String LABEL_COST_TO_INCOME = "LabelCostToIncome";
		public const String LABEL_DEPOSITS_TOTAL_ASSETS = "LabelDepositsTotalAssets";
		public const String LABEL_DEPOSITS_TOTAL_EQUITY = "LabelDepositsTotalEquity";
		public const String LABEL_DEPOSITS_YOY_GROWTH = "LabelDepositsYoyGrowth";
		public const String LABEL_DIVIDEND_PAYOUT = "LabelDividendPayout";
		public const String LABEL_HIGHEST_PE_WITHIN_THE_COVERED_PERIOD = "LabelHighestPeWithinTheCoveredPeriod";
		public const String LABEL_HIGHEST_YIELD_WITHIN_THE_COVERED_PERIOD = "LabelHighestYieldWithinTheCoveredPeriod";
		public const String LABEL_LIQUID_FUND_DEPOSITS = "LabelLiquidFundDeposits";
		public const String LABEL_LOANS_DEPOSITS = "LabelLoansDeposits";
		public const String LABEL_LOANS_TOTAL_ASSETS = "LabelLoansTotalAssets";
		public const String LABEL_LOANS_TOTAL_EQUITY = "LabelLoansTotalEquity";
		public const String LABEL_LOANS_YOY_GROWTH = "LabelLoansYoyGrowth";
		public const String LABEL_LOWEST_PE_WITHIN_THE_COVERED_PERIOD = "LabelLowestPeWithinTheCoveredPeriod";
		public const String LABEL_LOWEST_YIELD_WITHIN_THE_COVERED_PERIOD = "LabelLowestYieldWithinTheCoveredPeriod";
		public const String LABEL_RETURN_ON_AVERAGE_DEPOSITS = "LabelReturnOnAverageDeposits";
		public const String LABEL_RETURN_ON_AVERAGE_LOANS = "LabelReturnOnAverageLoans";
		public const String LABEL_RETURN_ON_EQUITY = "LabelReturnOnEquity";
		public const String LABEL_RETURN_ON_TOTAL_ASSETS = "LabelReturnOnTotalAssets";
		public const String TITLE_FINANCIAL_RATIO = "TitleFinancialRatio";
		public const String LABEL_STOCK_FORUM_AREA = "LabelStockForumArea";
		/// <summary>
		/// These values use underscores after Label, for example Label_Complete and
		/// Label_Version_update_message. They still begin with Label, but they do not follow the
		/// joined PascalCase form of most keys.
		/// </summary>
		public const String LABEL_COMPLETE = "Label_Complete";
		public const String LABEL_DOWNLOADING = "Label_Downloading";
		public const String LABEL_NOW = "Label_Now";
		public const String LABEL_VERSION_UPDATE_MESSAGE = "Label_Version_update_message";
		public const String LABEL_VERSION = "Label_Version";
		public const String LABEL_NEW_VERSION = "Label_New_Version";
		/// <summary>
		/// TitleForum sits among the underscore-style keys. The forum area key LabelStockForumArea
		/// above uses the joined style.
		/// </summary>
		public const String TITLE_FORUM = "TitleForum";
		public const String LABEL_COMPLETE_INSTALL = "Label_Complete_Install";
		public const String LABEL_DOWNLOAD_UPGRADE = "Label_Download_Upgrade";
		public const String TITLE_ACCOUNT_SWITCH = "TitleAccountSwitch";
		public const String LABEL_QUICK_START = "LabelQuickStart";
		public const String LABEL_DRAVERIX_COOPERATION_BROKER = "LabelDraverixCooperationBroker";
		public const String LABEL_EMAIL_ILLEGAL_MSG = "LabelEmailIllegalMsg";
		public const String LABEL_MARKET = "LabelMarket";
		public const String LABEL_STOCK_CODE = "LabelStockCode";
		public const String LABEL_STOCK_NAME = "LabelStockName";
		/// <summary>
		/// The value is TitleBuyOrderConfrim, while the sell counterpart on the next line is
		/// TitleSellOrderConfirm. The two differ in more than Buy versus Sell, so neither can be
		/// built from the other by swapping that word.
		/// </summary>
		public const String TITLE_BUY_ORDER_CONFRIM = "TitleBuyOrderConfrim";
		public const String TITLE_SELL_ORDER_CONFIRM = "TitleSellOrderConfirm";
		public const String LABEL_ACC_TYPE = "LabelAccType";
		public const String LABEL_POSITIONS = "LabelPositions";
		/// <summary>
		/// The value is LabelHightest. The later LabelHight is spelled the same way, and both
		/// differ from LabelLowest and LabelLow, which they pair with.
		/// </summary>
		public const String LABEL_HIGHTEST = "LabelHightest";
		public const String LABEL_LOWEST = "LabelLowest";
		/// <summary>
		/// TAB_ values use the Tab prefix for chart intervals. TABLE_CHART in the middle of the
		/// group has the value TableChart, with the longer prefix.
		/// </summary>
		public const String TAB_FIFTEEN_MINUTE = "TabFifteenMinute";
		public const String TAB_FIVE_MINUTE = "TabFiveMinute";
		public const String TAB_MONTHLY = "TabMonthly";
		public const String TAB_ONE_HOUR = "TabOneHour";
		public const String TAB_ONE_MINUTE = "TabOneMinute";
		public const String TABLE_CHART = "TableChart";
		public const String TAB_DAILY = "TabDaily";
		/// <summary>
		/// LabelNoData is separate from LabelNoRecord and LabelNoTransactionRecord elsewhere in
		/// this region.
		/// </summary>
		public const String LABEL_NO_DATA = "LabelNoData";
		public const String LABEL_REGISTERED_EMAIL = "LabelRegisteredEmail";
		public const String TITLE_ACCOUNT_OPENING = "TitleAccountOpening";
		public const String TITLE_MAILBOX_BINDING = "TitleMailboxBinding";
		public const String LABEL_QUOTE_CHART_OPEN = "LabelQuoteChartOpen";
		public const String LABEL_QUOTE_CHART_PREV_CLOSE = "LabelQuoteChartPrevClose";
		public const String LABEL_ENTER_VERIFICATION_CODE = "LabelEnterVerificationCode";
		/// <summary>
		/// LabelGetVerificationCode and LabelGetVerificationCodeMsg are different keys. The first
		/// is a prefix of the second, so only an equality test tells them apart.
		/// </summary>
		public const String LABEL_GET_VERIFICATION_CODE = "LabelGetVerificationCode";
		public const String LABEL_VERIFICATION = "LabelVerification";
		public const String LABEL_NOT_AVALID_EMAIL = "LabelNotAvalidEmail";
		public const String LABEL_REGISTER_AGAIN = "LabelRegisterAgain";
		public const String LABEL_SECOND = "LabelSecond";
		public const String LABEL_GET_VERIFICATION_CODE_MSG = "LabelGetVerificationCodeMsg";
		public const String LABEL_GET_READY_TO_TRADE_STOCKS = "LabelGetReadyToTradeStocks";
		public const String LABEL_REAL_TRADING_COMING_SOON = "LabelRealTradingComingSoon";
		/// <summary>
		/// LabelRealAccount, LabelVirtualAccount and LabelCurrentAccount are three separate keys.
		/// The real and virtual resource names later in the class are lowercase strings in another
		/// scheme.
		/// </summary>
		public const String LABEL_REAL_ACCOUNT = "LabelRealAccount";
		public const String LABEL_VIRTUAL_ACCOUNT = "LabelVirtualAccount";
		public const String LABEL_CURRENT_ACCOUNT = "LabelCurrentAccount";
		public const String LABEL_SWITCH_TO = "LabelSwitchTo";
		public const String LABEL_ABOUT_US_AND_DISCLAIMERS = "LabelAboutUsAndDisclaimers";
		public const String LABEL_SAVE_MODIFIED_INFORMATION = "LabelSaveModifiedInformation";
		public const String LABEL_ACCOUNT_INFORMATION = "LabelAccountInformation";
		public const String LABEL_ACCOUNT_NAME = "LabelAccountName";
		public const String LABEL_ACCOUNT_NUMBER = "LabelAccountNumber";
		/// <summary>
		/// LabelAccountNumber2 sits beside LabelAccountNumber. Several more keys below end in 2 as
		/// well: LabelNameOfBank2, LabelRemittanceRemarks2, LabelGrossProfit2, LabelCurrency2,
		/// LabelOrderType2 and LabelOrderValidity2. Each is an independent string.
		/// </summary>
		public const String LABEL_ACCOUNT_NUMBER2 = "LabelAccountNumber2";
		public const String LABEL_ADDRESS = "LabelAddress";
		public const String LABEL_BANK_ADDRESS = "LabelBankAddress";
		/// <summary>
		/// LabelServiceCenterBL and LabelServiceCenter are distinct keys. The second is a prefix of
		/// the first.
		/// </summary>
		public const String LABEL_SERVICE_CENTER_BL = "LabelServiceCenterBL";
		public const String LABEL_DEPOSIT_GUIDE_TITLE = "LabelDepositGuideTitle";
		public const String LABEL_DEPOSIT = "LabelDeposit";
		public const String LABEL_DEPOSIT_AMOUNT = "LabelDepositAmount";
		public const String LABEL_DEPOSIT_GUIDE = "LabelDepositGuide";
		public const String LABEL_DEPOSIT_HKD = "LabelDepositHKD";
		public const String LABEL_MINIMUM_INITIAL_DEPOSIT_IS_USD5K = "LabelMinimumInitialDepositIsUSD5K";
		public const String LABEL_MY_ACCOUNT_INFORMATION = "LabelMyAccountInformation";
		public const String LABEL_NAME_OF_BANK = "LabelNameOfBank";
		public const String LABEL_DEPOSIT_WITHDRAWAL_NOTIFY = "LabelDepositWithdrawalNotify";
		public const String LABEL_OPEN_ACCOUNT = "LabelOpenAccount";
		public const String LABEL_PLEASE_FILL_THE_INFORMATION = "LabelPleaseFillTheInformation";
		public const String LABEL_REMARKS = "LabelRemarks";
		public const String LABEL_REMITTANCE_REMARKS = "LabelRemittanceRemarks";
		public const String LABEL_SERVICE_CENTER = "LabelServiceCenter";
		public const String LABEL_SWIFT_CODE = "LabelSwiftCode";
		public const String LABEL_UP_TO_50_WORDS = "LabelUpTo50Words";
		public const String LABEL_WITHDRAWAL = "LabelWithdrawal";
		public const String LABEL_BANK_NUMBER = "LabelBankNumber";
		public const String LABEL_BRANCH_NAME_NOTICE = "LabelBranchNameNotice";
		public const String LABEL_CURRENCY = "LabelCurrency";
		public const String LABEL_FILL_THE_INFORMATION_OF_REMITTANCE = "LabelFillTheInformationOfRemittance";
		public const String LABEL_FILL_THE_INFORMATION_OF_WITHDRAWAL = "LabelFillTheInformationOfWithdrawal";
		/// <summary>
		/// LabelForeignBank, LabelHKBank and LabelMainlandBank form a set of bank-category keys,
		/// each its own string.
		/// </summary>
		public const String LABEL_FOREIGN_BANK = "LabelForeignBank";
		public const String LABEL_HK_BANK = "LabelHKBank";
		public const String LABEL_MAINLAND_BANK = "LabelMainlandBank";
		public const String LABEL_NAME_OF_BANK2 = "LabelNameOfBank2";
		public const String LABEL_REMITTANCE_REMARKS2 = "LabelRemittanceRemarks2";
		public const String LABEL_SWIFT_CODE_NOTICE = "LabelSwiftCodeNotice";
		public const String LABEL_WITHDRAWAL_AMOUNT = "LabelWithdrawalAmount";
		/// <summary>
		/// LabelIsEmpty is a single key. It is not joined to the field-specific EmptyMsg keys
		/// earlier in the region.
		/// </summary>
		public const String LABEL_IS_EMPTY = "LabelIsEmpty";
		public const String LABEL_DAY_ORDER = "LabelDayOrder";
		public const String LABEL_ORDER_AMOUNT_NOTICE = "LabelOrderAmountNotice";
		public const String LABEL_ORDER_TYPE = "LabelOrderType";
		public const String LABEL_ORDER_VALIDITY = "LabelOrderValidity";
		public const String LABEL_FLOATING_PL = "LabelFloatingPL";
		public const String LABEL_GROSS_PROFIT2 = "LabelGrossProfit2";
		/// <summary>
		/// LabelHaveSubscribed, LabelSubscribe, LabelSubscribed and LabelSubscription are four
		/// distinct keys that share the Subscri stem.
		/// </summary>
		public const String LABEL_HAVE_SUBSCRIBED = "LabelHaveSubscribed";
		public const String LABEL_PEOPLE = "LabelPeople";
		public const String LABEL_SUBSCRIBE = "LabelSubscribe";
		public const String LABEL_SUBSCRIBED = "LabelSubscribed";
		public const String LABEL_DELETE_ORDERS = "LabelDeleteOrders";
		public const String LABEL_SUBSCRIPTION = "LabelSubscription";
		/// <summary>
		/// LabelEnhancedLimitOrder, LabelMarketOrder, LabelAuctionOrder and LabelOddLotOrder are
		/// separate order-kind keys declared in different places within this region.
		/// </summary>
		public const String LABEL_ENHANCED_LIMIT_ORDER = "LabelEnhancedLimitOrder";
		public const String LABEL_MARKET_ORDER = "LabelMarketOrder";
		public const String LABEL_MARKET_PRICE = "LabelMarketPrice";
		public const String TITLE_MODIFY_ORDER = "TitleModifyOrder";
		public const String LABEL_ORDER_ID = "LabelOrderID";
		public const String LABEL_UPDATE_TIME = "LabelUpdateTime";
		public const String TITLE_COMPETITION_INFO = "TitleCompetitionInfo";
		public const String LABEL_TRANSACTION = "LabelTransaction";
		public const String LABEL_COMPETITION_REGISTERED = "LabelCompetitionRegistered";
		public const String LABEL_COMPETITION_RULES = "LabelCompetitionRules";
		public const String LABEL_INFO = "LabelInfo";
		public const String LABEL_INITIAL_FUND = "LabelInitialFund";
		public const String LABEL_INTRODUCTION = "LabelIntroduction";
		public const String LABEL_JOIN = "LabelJoin";
		public const String LABEL_PERMANENT = "LabelPermanent";
		public const String LABEL_REGISTRATION = "LabelRegistration";
		/// <summary>
		/// LabelStatePending, LabelStateOpen and LabelStateEnded are the State keys. They belong to
		/// the label region and are unrelated to the Status values in the string region.
		/// </summary>
		public const String LABEL_STATE_PENDING = "LabelStatePending";
		public const String LABEL_STATE_OPEN = "LabelStateOpen";
		public const String LABEL_STATE_ENDED = "LabelStateEnded";
		public const String LABEL_SCHEDULE = "LabelSchedule";
		public const String LABEL_TO = "LabelTo";
		public const String LABEL_TYPE_OF_PRODUCTS = "LabelTypeOfProducts";
		public const String LABEL_RECORD = "LabelRecord";
		public const String LABEL_ODD_LOT_ORDER = "LabelOddLotOrder";
		public const String LABEL_COLOR = "LabelColor";
		/// <summary>
		/// The value is LabelLivetradingDetailsNotice, with a lowercase t in Livetrading. A
		/// case-sensitive comparison against LabelLiveTradingDetailsNotice would fail.
		/// </summary>
		public const String LABEL_LIVE_TRADING_DETAILS_NOTICE = "LabelLivetradingDetailsNotice";
		/// <summary>
		/// LabelKeyPadAC, LabelKeyPadOK and LabelKeyPadQuote share the KeyPad stem. They differ
		/// from the keyboard resource names later, which use lowercase keyboard_.
		/// </summary>
		public const String LABEL_KEY_PAD_AC = "LabelKeyPadAC";
		public const String LABEL_KEY_PAD_OK = "LabelKeyPadOK";
		public const String LABEL_KEY_PAD_QUOTE = "LabelKeyPadQuote";
		public const String TABLE_BULLETIN = "TableBulletin";
		public const String LABEL_BULLETIN = "LabelBulletin";
		public const String LABEL_TO_ADD_FAVORITE = "LabelToAddFavorite";
		public const String LABEL_WILL_SHOW_FAVORITE = "LabelWillShowFavorite";
		public const String LABEL_ADD_FAVORITE = "LabelAddFavorite";
		public const String TITLE_MARKETS = "TitleMarkets";
		/// <summary>
		/// The three LabelWatchlistPopupView keys share one stem and end in Title, Entry and
		/// Create.
		/// </summary>
		public const String LABEL_WATCHLIST_POPUP_VIEW_TITLE = "LabelWatchlistPopupViewTitle";
		public const String LABEL_WATCHLIST_POPUP_VIEW_ENTRY = "LabelWatchlistPopupViewEntry";
		public const String LABEL_WATCHLIST_POPUP_VIEW_CREATE = "LabelWatchlistPopupViewCreate";
		/// <summary>
		/// The value is LabelDefalutWatchlistTitle, spelled exactly like that. It sits next to the
		/// repeat and rename watchlist title keys.
		/// </summary>
		public const String LABEL_DEFALUT_WATCHLIST_TITLE = "LabelDefalutWatchlistTitle";
		public const String LABEL_REPEAT_WATCHLIST_TITLE = "LabelRepeatWatchlistTitle";
		public const String LABEL_RENAME_WATCHLIST_TITLE = "LabelRenameWatchlistTitle";
		public const String LABEL_CUSTOM_WATCHLISTS = "LabelCustomWatchlists";
		public const String LABEL_PRE_DEFINE_WATCHLISTS = "LabelPreDefineWatchlists";
		public const String LABEL_BID = "LabelBid";
		public const String LABEL_ASK = "LabelAsk";
		public const String LABEL_CHANGE = "LabelChange";
		/// <summary>
		/// LabelHight is the counterpart of LabelLow on the line after next, spelled as shown.
		/// </summary>
		public const String LABEL_HIGHT = "LabelHight";
		public const String LABEL_CHANGE_PCT = "LabelChangePct";
		public const String LABEL_LOW = "LabelLow";
		public const String LABEL_CURRENCY2 = "LabelCurrency2";
		public const String LABEL_UPDATED = "LabelUpdated";
		public const String LABEL_QUICK_TRADE = "LabelQuickTrade";
		public const String LABEL_ORDER_TYPE2 = "LabelOrderType2";
		public const String LABEL_AUCTION_ORDER = "LabelAuctionOrder";
		/// <summary>
		/// LabelTPlus, LabelUneffectiveTrade and LabelStopTrigger are separate keys that follow the
		/// order-type keys.
		/// </summary>
		public const String LABEL_T_PLUS = "LabelTPlus";
		public const String LABEL_UNEFFECTIVE_TRADE = "LabelUneffectiveTrade";
		public const String LABEL_STOP_TRIGGER = "LabelStopTrigger";
		public const String LABEL_ORDER_VALIDITY2 = "LabelOrderValidity2";
		public const String LABEL_PLACE_ORDER = "LabelPlaceOrder";
		public const String TITLE_COMMUNITY = "TitleCommunity";
		/// <summary>
		/// TableLatest, TableFollowing and TableTradingInsight use the Table prefix. TableFollowing
		/// is distinct from LabelFollowing.
		/// </summary>
		public const String TABLE_LATEST = "TableLatest";
		public const String TABLE_FOLLOWING = "TableFollowing";
		public const String TABLE_TRADING_INSIGHT = "TableTradingInsight";
		public const String LABEL_TODAY = "LabelToday";
		public const String LABEL_COPY_BUY = "LabelCopyBuy";
		public const String LABEL_COPY_SELL = "LabelCopySell";
		public const String LABEL_ADD_TO_WATCHLIST = "LabelAddToWatchlist";
		/// <summary>
		/// The product-type keys all end in Product. CFD, ETF and Forex keep their own casing
		/// inside the values, for example LabelCFDProduct.
		/// </summary>
		public const String LABEL_BOND_PRODUCT = "LabelBondProduct";
		public const String LABEL_FUTURES_PRODUCT = "LabelFuturesProduct";
		public const String LABEL_OPTIONS_PRODUCT = "LabelOptionsProduct";
		public const String LABEL_STOCK_PRODUCT = "LabelStockProduct";
		public const String LABEL_CFD_PRODUCT = "LabelCFDProduct";
		public const String LABEL_ETF_PRODUCT = "LabelETFProduct";
		public const String LABEL_FOREX_PRODUCT = "LabelForexProduct";

		#endregion

		#region

		/// <summary>
		/// InvalidToken sits alone in an unnamed region and has none of the prefixes used by the
		/// label keys.
		/// </summary>
		public const String INVALID_TOKEN = "InvalidToken";

		#endregion

		#region string
		/// <summary>
		/// The value is MarketLable, while CurrencyLabel on the next line spells Label. Code that
		/// builds one key from the other by swapping Market and Currency would not produce these
		/// values.
		/// </summary>
		public const String MARKET_LABEL = "MarketLable";
		public const String CURRENCY_LABEL = "CurrencyLabel";
		/// <summary>
		/// This is the only value in the class that ends with an underscore. Whatever is joined
		/// onto it follows that underscore directly.
		/// </summary>
		public const String MARKET_ICON = "market_icon_";

		/// <summary>
		/// There are 48 STATUS_ values. Each is Status followed by the same three uppercase letters
		/// as the constant's suffix. The FONTCOLOR_ group further down uses the same 48 suffixes in
		/// the same order, so a code added here has no font colour key unless one is added there
		/// too.
		/// </summary>
		public const String STATUS_UND = "StatusUND";
		public const String STATUS_SOI = "StatusSOI";
		public const String STATUS_IAV = "StatusIAV";
		public const String STATUS_PAI = "StatusPAI";
		public const String STATUS_SOR = "StatusSOR";
		public const String STATUS_PSB = "StatusPSB";
		public const String STATUS_PRB = "StatusPRB";
		public const String STATUS_STB = "StatusSTB";
		public const String STATUS_BIX = "StatusBIX";
		public const String STATUS_PEX = "StatusPEX";
		public const String STATUS_BPM = "StatusBPM";
		public const String STATUS_BMS = "StatusBMS";
		public const String STATUS_PAP = "StatusPAP";
		public const String STATUS_MPA = "StatusMPA";
		public const String STATUS_MPS = "StatusMPS";
		public const String STATUS_MSD = "StatusMSD";
		public const String STATUS_PXP = "StatusPXP";
		public const String STATUS_EXP = "StatusEXP";
		/// <summary>
		/// StatusFLL, StatusCPD, StatusCAN and StatusREJ are four separate keys. Only the last
		/// three letters of each value distinguish them.
		/// </summary>
		public const String STATUS_FLL = "StatusFLL";
		public const String STATUS_CPD = "StatusCPD";
		public const String STATUS_CAN = "StatusCAN";
		public const String STATUS_REJ = "StatusREJ";
		public const String STATUS_KLL = "StatusKLL";
		public const String STATUS_CON = "StatusCON";
		public const String STATUS_COI = "StatusCOI";
		public const String STATUS_OCO = "StatusOCO";
		public const String STATUS_OCI = "StatusOCI";
		public const String STATUS_DEA = "StatusDEA";
		public const String STATUS_PAD = "StatusPAD";
		public const String STATUS_PRJ = "StatusPRJ";
		public const String STATUS_MTS = "StatusMTS";
		public const String STATUS_CDC = "StatusCDC";
		public const String STATUS_CDF = "StatusCDF";
		public const String STATUS_CDE = "StatusCDE";
		public const String STATUS_CDP = "StatusCDP";
		/// <summary>
		/// The SP codes, from StatusSPO to StatusSPL, run as a block of ten. Their FONTCOLOR_
		/// counterparts appear in the same order.
		/// </summary>
		public const String STATUS_SPO = "StatusSPO";
		public const String STATUS_SPP = "StatusSPP";
		public const String STATUS_SPM = "StatusSPM";
		public const String STATUS_SPC = "StatusSPC";
		public const String STATUS_SPJ = "StatusSPJ";
		public const String STATUS_SPX = "StatusSPX";
		public const String STATUS_SPF = "StatusSPF";
		public const String STATUS_SPA = "StatusSPA";
		public const String STATUS_SPE = "StatusSPE";
		public const String STATUS_SPL = "StatusSPL";
		/// <summary>
		/// StatusALT, StatusALF and StatusPAL end the status list. The font colour list also ends
		/// with ALT, ALF and PAL.
		/// </summary>
		public const String STATUS_ALT = "StatusALT";
		public const String STATUS_ALF = "StatusALF";
		public const String STATUS_PAL = "StatusPAL";

		/// <summary>
		/// RSC_ values are lowercase snake_case names. This first one, setting, differs from the
		/// CONFIG_SETTING value Setting only by letter case, so the two collide under a
		/// case-insensitive comparison.
		/// </summary>
		public const String RSC_SETTING = "setting";
		public const String RSC_CHANGE_PASSWORD = "change_password";
		/// <summary>
		/// The value is personal_followering, spelled like that. It differs from personal_followers
		/// on the next line, which pairs with it.
		/// </summary>
		public const String RSC_PERSONAL_FOLLOWERING = "personal_followering";
		public const String RSC_PERSONAL_FOLLOWERS = "personal_followers";
		/// <summary>
		/// back and back_hit form a pair in which the second adds _hit. The header tab names below
		/// use the same _hit suffix.
		/// </summary>
		public const String RSC_BACK = "back";
		public const String RSC_BACK_HIT = "back_hit";
		public const String RSC_ARROW_LEFT = "arrow_left";
		public const String RSC_ARROW_RIGHT = "arrow_right";
		/// <summary>
		/// The constant is named RSC_COMPETITION, but its value is my_competition.
		/// </summary>
		public const String RSC_COMPETITION = "my_competition";
		public const String RSC_PERSONAL = "personal";
		/// <summary>
		/// The values profolioladder, pofolio and later tranc_pofoli_img are spelled as shown. A
		/// search for portfolio finds none of them, only the portfolio_header_ names.
		/// </summary>
		public const String RSC_PROFOLIOLADDER = "profolioladder";
		public const String RSC_FRIFEED = "frifeed";
		public const String RSC_MENU_ICON_CLICK = "menuicon_clicked";
		public const String RSC_ABOUTUS = "aboutus";
		public const String RSC_BROKERS = "brokers_icon";
		public const String RSC_ACC_SWITCH = "acc_switch";
		public const String RSC_EMAILBIND_ICON = "emailbind_icon";
		public const String RSC_DISCLAIMERS_ICON = "disclaimers_icon";
		public const String RSC_PRIVACYPOLICY_ICON = "privacypolicy_icon";
		public const String RSC_TORROREN_ICON = "torroren_icon";
		/// <summary>
		/// home_illu_pic ends in pic. Other image names here end in img, bg or icon, so no single
		/// suffix identifies the images.
		/// </summary>
		public const String RSC_HOME_ILLU_PIC = "home_illu_pic";
		public const String RSC_SEARCH_BG = "search_bg";
		public const String RSC_INDEX = "index";
		public const String RSC_POFOLIO = "pofolio";
		public const String RSC_HEADLINE = "headline";
		/// <summary>
		/// stock_raise_green, stock_raise_red, stock_fall_red and stock_fall_green cover each
		/// direction in both colours. The small fall variants follow the same scheme later.
		/// </summary>
		public const String RSC_STOCK_RAISE_GREEN = "stock_raise_green";
		public const String RSC_STOCK_RAISE_RED = "stock_raise_red";
		public const String RSC_STOCK_FALL_RED = "stock_fall_red";
		public const String RSC_STOCK_FALL_GREEN = "stock_fall_green";
		public const String RSC_TRADE_SEACH_BG = "trade_seach_bg";
		/// <summary>
		/// The constant ends in SMALL, but the value is quote_search_enterframe with no size word.
		/// Only the big variant on the next line carries a suffix.
		/// </summary>
		public const String RSC_QUOTE_SEARCH_ENTERFRAME_SMALL = "quote_search_enterframe";
		public const String RSC_QUOTE_SEARCH_ENTERFRAME_BIG = "quote_search_enterframe_big";
		public const String RSC_TRADE_DATA_BG = "trade_data_bg";
		public const String RSC_TRADE_NUMENTER_BG = "trade_numenter_bg";
		/// <summary>
		/// home_tabcontroller and home_tabcontroller_s form a pair marked by the _s suffix. The
		/// same suffix appears in market_tabcontroller_s, deposit_tab_s and bookmark_s.
		/// </summary>
		public const String RSC_HOME_TABCONTROLLER = "home_tabcontroller";
		public const String RSC_HOME_TABCONTROLLER_S = "home_tabcontroller_s";
		public const String RSC_APPLOGO = "applogo";
		public const String RSC_USERPROFILE_REGION_BG = "userprofile_region_bg";
		/// <summary>
		/// These three values start with comfirm, not confirm. The matching selectors later,
		/// comfirm_bg_drawable_selector and comfirm_long_bg_drawable_selector, use the same
		/// spelling.
		/// </summary>
		public const String RSC_CONFIRM_BG = "comfirm_bg";
		public const String RSC_CONFIRM_LONG_BG = "comfirm_long_bg";
		public const String RSC_CONFIRM_LONG_DIS_BG = "comfirm_long_dis_bg";
		public const String RSC_BUTTON_BG = "button_bg";
		public const String RSC_USERPROFILE_DESCRIPTION_BG = "userprofile_description_bg";
		/// <summary>
		/// The constant is named RSC_MENU_ME, but its value is news.
		/// </summary>
		public const String RSC_MENU_ME = "news";
		public const String RSC_BTN_SEARCH = "btn_search";
		public const String RSC_MARKET_TICK = "market_tick";
		/// <summary>
		/// The value is market_meau, and its selector later is market_meau_selector with the same
		/// spelling.
		/// </summary>
		public const String RSC_MARKET_MEAU = "market_meau";
		public const String RSC_CREATE_WATCHLIST_BG = "create_watchlist_bg";
		public const String RSC_VTRADE = "vtrade";
		public const String RSC_ORDER_HISTORY = "order_history";
		public const String RSC_CHECKMORE = "checkmore";
		public const String RSC_CHECKMORE_BG = "checkmore_bg";
		public const String RSC_BOOKMARK_S = "bookmark_s";
		/// <summary>
		/// t_increase and t_reduce have selectors named by appending _drawable_selector, as
		/// t_increase_drawable_selector shows.
		/// </summary>
		public const String RSC_T_INCREASE = "t_increase";
		public const String RSC_T_REDUCE = "t_reduce";
		public const String RSC_USERPROFILE_FOLLOW_BG = "userprofile_follow_bg";
		public const String RSC_USERPROFILE_FOLLOW_BG_CLICKED = "userprofile_follow_bg_clicked";
		/// <summary>
		/// vtrade_plus, vtrade_minus and their _dis forms make four names. Each has a matching
		/// _drawable_selector value later.
		/// </summary>
		public const String RSC_VTRADE_PLUS = "vtrade_plus";
		public const String RSC_VTRADE_MINUS = "vtrade_minus";
		public const String RSC_VTRADE_PLUS_DIS = "vtrade_plus_dis";
		public const String RSC_VTRADE_MINUS_DIS = "vtrade_minus_dis";
		/// <summary>
		/// Each buy_sell background exists in a blue and a red form: price, plain and history. Only
		/// blue and red appear in this family.
		/// </summary>
		public const String RSC_BUY_SELL_PRICE_BLUE_BG = "buy_sell_price_blue_bg";
		public const String RSC_BUY_SELL_PRICE_RED_BG = "buy_sell_price_red_bg";
		public const String RSC_BUY_SELL_BLUE_BG = "buy_sell_blue_bg";
		public const String RSC_BUY_SELL_RED_BG = "buy_sell_red_bg";
		public const String RSC_HISTORY_BUY_SELL_BLUE_BG = "history_buy_sell_blue_bg";
		public const String RSC_HISTORY_BUY_SELL_RED_BG = "history_buy_sell_red_bg";
		public const String RSC_INPUT_BOX_BG = "input_box_bg";
		public const String RSC_REGISTER_INPUT_BOX_BG = "register_input_box_bg";
		public const String RSC_CIRCLE = "circle";
		public const String RSC_CIRCLE_SELECTED = "circle_selected";
		public const String RSC_HEADER_MENU = "header_menu";
		public const String RSC_SEARCH_ENTER_ICON = "search_enter_icon";
		/// <summary>
		/// The value is search_cancle_icon, spelled like that. The keyboard names below use cancle
		/// too.
		/// </summary>
		public const String RSC_SEARCH_CANCLE_ICON = "search_cancle_icon";
		public const String RSC_SEARCH_ADDSTOCK = "search_addstock";
		public const String RSC_SEARCH_ADDED = "search_added";
		public const String RSC_HEADER_ADDSTOCK = "header_addstock";
		public const String RSC_HEADER_ADDED = "header_added";
		/// <summary>
		/// like_icon pairs with like_bluehit, which has no underscore before hit, while
		/// comment_icon pairs with comment_hit_icon in another order. The hit marker sits in a
		/// different place in each name.
		/// </summary>
		public const String RSC_LIKE_ICON = "like_icon";
		public const String RSC_LIKE_BLUEHIT = "like_bluehit";
		public const String RSC_COMMENT_ICON = "comment_icon";
		public const String RSC_COMMENT_HIT_ICON = "comment_hit_icon";
		/// <summary>
		/// The constant is RSC_COMMENT_FOLD, but its value is moments_fold. The related selector
		/// later is momentfold_drawable_selector, with no underscore and no s.
		/// </summary>
		public const String RSC_COMMENT_FOLD = "moments_fold";
		public const String RSC_FEED_POST_LIKE = "feed_post_like";
		public const String RSC_FEED_POST_LIKE_HIT = "feed_post_like_hit";
		public const String RSC_FEED_POST_FAV = "feed_post_fav";
		public const String RSC_FEED_POST_FAV_HIT = "feed_post_fav_hit";
		public const String RSC_COMMENT_BG = "comment_bg";
		/// <summary>
		/// personalInfo_bg has an uppercase I, unlike the other lowercase resource names. Its
		/// selector keeps the same casing.
		/// </summary>
		public const String RSC_PERSONALINFO_BG = "personalInfo_bg";
		/// <summary>
		/// There are 12 header_tab_ names here: left, right and middle, each in blue and red, each
		/// plain and with _hit. The selectors later cover only the six plain names, each with
		/// _selector appended.
		/// </summary>
		public const String RSC_HEADER_TAB_LEFT_BLUE = "header_tab_left_blue";
		public const String RSC_HEADER_TAB_LEFT_BLUE_HIT = "header_tab_left_blue_hit";
		public const String RSC_HEADER_TAB_RIGHT_BLUE = "header_tab_right_blue";
		public const String RSC_HEADER_TAB_RIGHT_BLUE_HIT = "header_tab_right_blue_hit";
		public const String RSC_HEADER_TAB_MIDDLE_BLUE = "header_tab_middle_blue";
		public const String RSC_HEADER_TAB_MIDDLE_BLUE_HIT = "header_tab_middle_blue_hit";
		public const String RSC_HEADER_TAB_LEFT_RED = "header_tab_left_red";
		public const String RSC_HEADER_TAB_LEFT_RED_HIT = "header_tab_left_red_hit";
		public const String RSC_HEADER_TAB_RIGHT_RED = "header_tab_right_red";
		public const String RSC_HEADER_TAB_RIGHT_RED_HIT = "header_tab_right_red_hit";
		public const String RSC_HEADER_TAB_MIDDLE_RED = "header_tab_middle_red";
		public const String RSC_HEADER_TAB_MIDDLE_RED_HIT = "header_tab_middle_red_hit";
		/// <summary>
		/// comment_information and comment_posting keep the underscore. Their selectors are
		/// commentinformation_drawable_selector and commentposting_drawable_selector, without it.
		/// </summary>
		public const String RSC_COMMENT_INFORMATION = "comment_information";
		public const String RSC_COMMENT_POSTING = "comment_posting";
		/// <summary>
		/// following, following_n, subscribe_n and subscribe are two pairs marked by _n. Each of
		/// the four has its own _selector value later.
		/// </summary>
		public const String RSC_FOLLOWING = "following";
		public const String RSC_FOLLOWING_N = "following_n";
		public const String RSC_SUBSCRIBE_N = "subscribe_n";
		public const String RSC_SUBSCRIBE = "subscribe";
		/// <summary>
		/// These two names differ only in disable and enable. A matching button selector and font
		/// colours for both states appear further down.
		/// </summary>
		public const String RSC_CANCEL_MODIFY_ORDER_DISABLE_BG = "cancel_modify_order_disable_bg";
		public const String RSC_CANCEL_MODIFY_ORDER_ENABLE_BG = "cancel_modify_order_enable_bg";
		public const String RSC_INPUT_KEY = "input_key";
		public const String RSC_INPUT_ACCOUNT = "input_account";
		public const String RSC_VALIDATION_FINISH = "validation_finish";
		public const String RSC_MOMENT_POST_PIC_ICON = "moment_post_pic_icon";
		public const String RSC_HOME_FORUM_BG = "home_forum_bg";
		public const String RSC_HOME_FORUM_TRANGLE_ICON = "home_forum_trangle_icon";
		public const String RSC_COOPERATIVE_BROKER_ICON = "cooperative_broker_icon";
		public const String RSC_TRANC_HISTORY_IMG = "tranc_history_img";
		public const String RSC_TRANC_POFOLI_IMG = "tranc_pofoli_img";
		public const String RSC_QUOTE_EXPAND_BTN = "quote_expand_btn";
		/// <summary>
		/// switch_to_virtual_bg and switch_to_real_bg pair with selectors that append
		/// _drawable_selector.
		/// </summary>
		public const String RSC_SWITCH_TO_VIRTUAL_BG = "switch_to_virtual_bg";
		public const String RSC_SWITCH_TO_REAL_BG = "switch_to_real_bg";
		public const String RSC_PORTFOLIO_HEADER_PULLDOWN = "portfolio_header_pulldown";
		public const String RSC_PORTFOLIO_HEADER_PULLUP = "portfolio_header_pullup";
		public const String RSC_PORTFOLIO_ACC_SELECT = "portfolio_acc_select";
		/// <summary>
		/// deposit_btn, deposit_btn_blue and deposit_btn_confirm each have a selector that appends
		/// only _selector. deposit_tab follows the same form.
		/// </summary>
		public const String RSC_DEPOSIT_BTN = "deposit_btn";
		public const String RSC_DEPOSIT_BTN_BLUE = "deposit_btn_blue";
		public const String RSC_DEPOSIT_BTN_CONFIRM = "deposit_btn_confirm";
		public const String RSC_DEPOSIT_ENTERFRAME = "deposit_enterframe";
		public const String RSC_DEPOSIT_ENTERFRAME_BIGSIZE = "deposit_enterframe_bigsize";
		public const String RSC_DEPOSIT_TAB = "deposit_tab";
		public const String RSC_DEPOSIT_TAB_S = "deposit_tab_s";
		public const String RSC_UNFOLD_IMG = "unfold_img";
		public const String RSC_BACK_BTN_BG = "back_btn_bg";
		/// <summary>
		/// stock_fall_small_green and stock_fall_small_red are fall-only. No small raise variant is
		/// declared here.
		/// </summary>
		public const String RSC_STOCK_FALL_SMALL_GREEN = "stock_fall_small_green";
		public const String RSC_STOCK_FALL_SMALL_RED = "stock_fall_small_red";
		/// <summary>
		/// The value keyboard_defalut and its selector keyboard_defalut_drawable_selector share
		/// that spelling.
		/// </summary>
		public const String RSC_KEYBOARD_DEFALUT = "keyboard_defalut";
		public const String RSC_KEYBOARD_CANCLE = "keyboard_cancle";
		public const String RSC_KEYBOARD_OK = "keyboard_ok";
		public const String RSC_KEYBOARD_LOCK = "keyboard_lock";
		public const String RSC_KEYBOARD_UNLOCK = "keyboard_unlock";
		public const String RSC_MARKET_TABCONTROLLER = "market_tabcontroller";
		public const String RSC_MARKET_TABCONTROLLER_S = "market_tabcontroller_s";
		public const String RSC_QUOTE_ADDSTOCK_BG = "quote_addstock_bg";
		public const String RSC_QUOTE_PLUS_ICON = "quote_plus_icon";
		/// <summary>
		/// place_order_long_bg, place_order_dis_bg and place_order_short_bg make three names. Only
		/// the long and short ones get a drawable selector.
		/// </summary>
		public const String RSC_PLACE_ORDER_LONG_BG = "place_order_long_bg";
		public const String RSC_PLACE_ORDER_DIS_BG = "place_order_dis_bg";
		public const String RSC_PLACE_ORDER_SHORT_BG = "place_order_short_bg";
		public const String RSC_CHECKED_CHECKBOX = "checked_checkbox";
		public const String RSC_UNCHECKED_CHECKBOX = "unchecked_checkbox";
		public const String RSC_ALERT_TEXTFIELD_BG = "alert_textfield_bg";
		public const String RSC_QUOTE_UPFOLD_BG = "quote_upfold_bg";
		public const String RSC_QUOTE_FOLD_BG = "quote_fold_bg";
		public const String RSC_LOGIN_LOGO_IMG = "login_logo_img";
		/// <summary>
		/// From here to account_real_grid_background_color, the values name colours and mostly end
		/// in _color. They share the lowercase scheme of the image names.
		/// </summary>
		public const String RSC_SYS_FONT_COLOR = "sys_font_color";
		public const String RSC_SECOND_SYS_FONT_COLOR = "second_sys_font_color";
		/// <summary>
		/// The value repeats the word color: sys_button_color_color.
		/// </summary>
		public const String RSC_SYS_BUTTON_COLOR_COLOR = "sys_button_color_color";
		/// <summary>
		/// The value is sys_edit_hin_font_color, spelled with hin.
		/// </summary>
		public const String RSC_SYS_EDIT_HIN_FONT_COLOR = "sys_edit_hin_font_color";
		public const String RSC_SYS_LABEL_FONT_COLOR = "sys_label_font_color";
		public const String RSC_SYS_VALUE_FONT_COLOR = "sys_value_font_color";
		public const String RSC_SECOND_IMPORTANT_FONT_COLOR = "second_important_font_color";
		public const String RSC_THIRD_IMPORTANT_FONT_COLOR = "third_important_font_color";
		public const String RSC_HEADER_TITLE_FONT_COLOR = "header_title_font_color";
		public const String RSC_THEME_FONT_COLOR = "theme_font_color";
		public const String RSC_SEPARATOR_LINE_COLOR = "separator_line_color";
		public const String RSC_HEADTAB_NORMAL_FONT_COLOR = "headtab_normal_font_color";
		public const String RSC_HEADTAB_SELECT_FONT_COLOR = "headtab_select_font_color";
		public const String RSC_RADIO_TIMETAB_NORMAL_FONT_COLOR = "radio_timetab_normal_font_color";
		public const String RSC_RADIO_HOME_TABCONTROLLER_FONT_COLOR = "radio_home_tabcontroller_font_color";
		public const String RSC_RADIO_HOME_TABCONTROLLER_SELECT_FONT_COLOR = "radio_home_tabcontroller_select_font_color";
		public const String RSC_STOCK_CODE_FONT_COLOR = "stock_code_font_color";
		/// <summary>
		/// price_green_font_color, price_blue_font_color and price_red_font_color make three price
		/// colours. The buy_sell colours below come only in blue and red.
		/// </summary>
		public const String RSC_PRICE_GREEN_FONT_COLOR = "price_green_font_color";
		public const String RSC_PRICE_BLUE_FONT_COLOR = "price_blue_font_color";
		public const String RSC_PRICE_RED_FONT_COLOR = "price_red_font_color";
		public const String RSC_BUY_SELL_BLUE_FONT_COLOR = "buy_sell_blue_font_color";
		public const String RSC_BUY_SELL_RED_FONT_COLOR = "buy_sell_red_font_color";
		/// <summary>
		/// The raise_fall font colours come in green and red. The buy_sell font colours just above
		/// them come in blue and red.
		/// </summary>
		public const String RSC_RAISE_FALL_GREEN_FONT_COLOR = "raise_fall_green_font_color";
		public const String RSC_RAISE_FALL_RED_FONT_COLOR = "raise_fall_red_font_color";
		public const String RSC_ICON_MONTH_FONT_COLOR = "icon_month_font_color";
		public const String RSC_PULL_TO_REFRESH_COLOR = "pull_to_refresh_color";
		public const String RSC_ALERT_TITLE_COLOR = "alert_title_color";
		public const String RSC_ALERT_CANCEL_COLOR = "alert_cancel_color";
		public const String RSC_ALERT_DETERMINE_COLOR = "alert_determine_color";
		public const String RSC_ALERT_BACKGROUND_COLOR = "alert_background_color";
		/// <summary>
		/// The buy_sell background colours come in plain, light and circle forms, each in blue and
		/// red.
		/// </summary>
		public const String RSC_BUY_SELL_BLUE_BACKGROUND_COLOR = "buy_sell_blue_background_color";
		public const String RSC_BUY_SELL_RED_BACKGROUND_COLOR = "buy_sell_red_background_color";
		public const String RSC_BUY_SELL_LIGHT_BLUE_BACKGROUND_COLOR = "buy_sell_light_blue_background_color";
		public const String RSC_BUY_SELL_LIGHT_RED_BACKGROUND_COLOR = "buy_sell_light_red_background_color";
		public const String RSC_BUY_SELL_CIRCLE_BLUE_BACKGROUND_COLOR = "buy_sell_circle_blue_background_color";
		public const String RSC_BUY_SELL_CIRCLE_RED_BACKGROUND_COLOR = "buy_sell_circle_red_background_color";
		public const String RSC_KEYBOARD_BACKGROUND_COLOR = "keyboard_background_color";
		public const String RSC_PAGE_BACKGROUND_COLOR = "page_background_color";
		public const String RSC_AUXILIARY_COLOR = "auxiliary_color";
		public const String RSC_BOTTOM_BAR_UNSELECTED_COLOR = "bottom_bar_unselected_color";
		public const String RSC_BOTTOM_BAR_SELECTED_COLOR = "bottom_bar_selected_color";
		public const String RSC_CANCEL_MODIFY_ORDER_DISABLE_FONT_COLOR = "cancel_modify_order_disable_font_color";
		public const String RSC_CANCEL_MODIFY_ORDER_ENABLE_FONT_COLOR = "cancel_modify_order_enable_font_color";
		public const String RSC_ACCOUNT_TYPE_FONT_COLOR = "account_type_font_color";
		public const String RSC_ACCOUNT_TYPE_BG_COLOR = "account_type_bg_color";
		public const String RSC_ACCOUNT_VIRTUAL_FONT_COLOR = "account_virtual_font_color";
		public const String RSC_ACCOUNT_REAL_FONT_COLOR = "account_real_font_color";
		public const String RSC_HEADTAB_ACCOUNT_VIRTUAL_NORMAL_FONT_COLOR = "headtab_account_virtual_normal_font_color";
		public const String RSC_HEADTAB_ACCOUNT_REAL_NORMAL_FONT_COLOR = "headtab_account_real_normal_font_color";
		/// <summary>
		/// These two values begin with rsc_, unlike every other resource name in this group. The
		/// grid background colours after them do not have that prefix.
		/// </summary>
		public const String RSC_ACCOUNT_VIRTUAL_BACKGROUND_COLOR = "rsc_account_virtual_background_color";
		public const String RSC_ACCOUNT_REAL_BACKGROUND_COLOR = "rsc_account_real_background_color";
		public const String RSC_ACCOUNT_VIRTUAL_GRID_BACKGROUND_COLOR = "account_virtual_grid_background_color";
		public const String RSC_ACCOUNT_REAL_GRID_BACKGROUND_COLOR = "account_real_grid_background_color";
		/// <summary>
		/// FONTCOLOR_ values are font_color_ followed by the same three-letter code as the matching
		/// STATUS_ constant. All 48 codes appear in the same order, so the two groups correspond
		/// one to one by suffix.
		/// </summary>
		public const String FONTCOLOR_UND = "font_color_UND";
		public const String FONTCOLOR_SOI = "font_color_SOI";
		public const String FONTCOLOR_IAV = "font_color_IAV";
		public const String FONTCOLOR_PAI = "font_color_PAI";
		public const String FONTCOLOR_SOR = "font_color_SOR";
		public const String FONTCOLOR_PSB = "font_color_PSB";
		public const String FONTCOLOR_PRB = "font_color_PRB";
		public const String FONTCOLOR_STB = "font_color_STB";
		public const String FONTCOLOR_BIX = "font_color_BIX";
		public const String FONTCOLOR_PEX = "font_color_PEX";
		public const String FONTCOLOR_BPM = "font_color_BPM";
		public const String FONTCOLOR_BMS = "font_color_BMS";
		public const String FONTCOLOR_PAP = "font_color_PAP";
		public const String FONTCOLOR_MPA = "font_color_MPA";
		public const String FONTCOLOR_MPS = "font_color_MPS";
		public const String FONTCOLOR_MSD = "font_color_MSD";
		public const String FONTCOLOR_PXP = "font_color_PXP";
		public const String FONTCOLOR_EXP = "font_color_EXP";
		public const String FONTCOLOR_FLL = "font_color_FLL";
		public const String FONTCOLOR_CPD = "font_color_CPD";
		public const String FONTCOLOR_CAN = "font_color_CAN";
		public const String FONTCOLOR_REJ = "font_color_REJ";
		public const String FONTCOLOR_KLL = "font_color_KLL";
		public const String FONTCOLOR_CON = "font_color_CON";
		public const String FONTCOLOR_COI = "font_color_COI";
		public const String FONTCOLOR_OCO = "font_color_OCO";
		public const String FONTCOLOR_OCI = "font_color_OCI";
		public const String FONTCOLOR_DEA = "font_color_DEA";
		public const String FONTCOLOR_PAD = "font_color_PAD";
		public const String FONTCOLOR_PRJ = "font_color_PRJ";
		public const String FONTCOLOR_MTS = "font_color_MTS";
		public const String FONTCOLOR_CDC = "font_color_CDC";
		public const String FONTCOLOR_CDF = "font_color_CDF";
		public const String FONTCOLOR_CDE = "font_color_CDE";
		public const String FONTCOLOR_CDP = "font_color_CDP";
		public const String FONTCOLOR_SPO = "font_color_SPO";
		public const String FONTCOLOR_SPP = "font_color_SPP";
		public const String FONTCOLOR_SPM = "font_color_SPM";
		public const String FONTCOLOR_SPC = "font_color_SPC";
		public const String FONTCOLOR_SPJ = "font_color_SPJ";
		public const String FONTCOLOR_SPX = "font_color_SPX";
		public const String FONTCOLOR_SPF = "font_color_SPF";
		public const String FONTCOLOR_SPA = "font_color_SPA";
		public const String FONTCOLOR_SPE = "font_color_SPE";
		public const String FONTCOLOR_SPL = "font_color_SPL";
		public const String FONTCOLOR_ALT = "font_color_ALT";
		public const String FONTCOLOR_ALF = "font_color_ALF";
		public const String FONTCOLOR_PAL = "font_color_PAL";
		/// <summary>
		/// The selector values end in _selector. Most end in _drawable_selector, but the header
		/// tab, search added, deposit, following, subscribe, market and quote ones append only
		/// _selector. search_drawable_selector does not repeat the _bg of search_bg.
		/// </summary>
		public const String RSC_SEARCH_DRAWABLE_SELECTOR = "search_drawable_selector";
		public const String RSC_HOME_TABCONTROLLER_SELECTOR = "home_tabcontroller_selector";
		public const String RSC_T_INCREASE_DRAWABLE_SELECTOR = "t_increase_drawable_selector";
		public const String RSC_T_REDUCE_DRAWABLE_SELECTOR = "t_reduce_drawable_selector";
		/// <summary>
		/// These selectors keep the comfirm spelling of the backgrounds they are named after.
		/// </summary>
		public const String RSC_COMFIRM_BG_DRAWABLE_SELECTOR = "comfirm_bg_drawable_selector";
		public const String RSC_COMFIRM_LONG_BG_DRAWABLE_SELECTOR = "comfirm_long_bg_drawable_selector";
		public const String RSC_BUTTON_DRAWABLE_SELECTOR = "button_drawable_selector";
		public const String RSC_HEADER_BACK_DRAWABLE_SELECTOR = "header_back_drawable_selector";
		public const String RSC_VTRADE_MINUS_DRAWABLE_SELECTOR = "vtrade_minus_drawable_selector";
		public const String RSC_VTRADE_PLUS_DRAWABLE_SELECTOR = "vtrade_plus_drawable_selector";
		public const String RSC_VTRADE_MINUS_DIS_DRAWABLE_SELECTOR = "vtrade_minus_dis_drawable_selector";
		public const String RSC_VTRADE_PLUS_DIS_DRAWABLE_SELECTOR = "vtrade_plus_dis_drawable_selector";
		public const String RSC_USERPROFILE_FOLLOW_BG_DRAWABLE_SELECTOR = "userprofile_follow_bg_drawable_selector";
		public const String RSC_CANCEL_MODIFY_ORDER_BUTTON_DRAWABLE_SELECTOR = "cancel_modify_order_button_drawable_selector";
		public const String RSC_HEADER_MENU_DRAWABLE_SELECTOR = "header_menu_drawable_selector";
		public const String RSC_BUTTON_FINISH_DRAWABLE_SELECTOR = "button_finish_drawable_selector";
		/// <summary>
		/// These six header tab selectors cover the plain left, right and middle names in blue and
		/// red. No selector value is declared for the _hit names.
		/// </summary>
		public const String RSC_HEADER_TAB_LEFT_BLUE_SELECTOR = "header_tab_left_blue_selector";
		public const String RSC_HEADER_TAB_RIGHT_BLUE_SELECTOR = "header_tab_right_blue_selector";
		public const String RSC_HEADER_TAB_MIDDLE_BLUE_SELECTOR = "header_tab_middle_blue_selector";
		public const String RSC_HEADER_TAB_LEFT_RED_SELECTOR = "header_tab_left_red_selector";
		public const String RSC_HEADER_TAB_RIGHT_RED_SELECTOR = "header_tab_right_red_selector";
		public const String RSC_HEADER_TAB_MIDDLE_RED_SELECTOR = "header_tab_middle_red_selector";
		public const String RSC_SEARCH_ADDSTOCK_SELECTOR = "search_addstock_selector";
		public const String RSC_SEARCH_ADDED_SELECTOR = "search_added_selector";
		public const String RSC_HEADER_ADDSTOCK_SELECTOR = "header_addstock_selector";
		public const String RSC_HEADER_ADDED_SELECTOR = "header_added_selector";
		public const String RSC_PERSONALINFO_BG_DRAWABLE_SELECTOR = "personalInfo_bg_drawable_selector";
		public const String RSC_COMMENT_BG_DRAWABLE_SELECTOR = "comment_bg_drawable_selector";
		/// <summary>
		/// The value is momentfold_drawable_selector, with no underscore inside momentfold, while
		/// the background it sits beside is named moments_fold.
		/// </summary>
		public const String RSC_MOMENT_FOLD_DRAWABLE_SELECTOR = "momentfold_drawable_selector";
		public const String RSC_COMMENT_INFORMATION_DRAWABLE_SELECTOR = "commentinformation_drawable_selector";
		public const String RSC_COMMENT_POSTING_DRAWABLE_SELECTOR = "commentposting_drawable_selector";
		public const String RSC_BUY_SELL_BLUE_DRAWABLE_SELECTOR = "buy_sell_blue_drawable_selector";
		public const String RSC_BUY_SELL_RED_DRAWABLE_SELECTOR = "buy_sell_red_drawable_selector";
		public const String RSC_BUY_SELL_BLUE_PRICE_DRAWABLE_SELECTOR = "buy_sell_blue_price_drawable_selector";
		public const String RSC_BUY_SELL_RED_PRICE_DRAWABLE_SELECTOR = "buy_sell_red_price_drawable_selector";
		public const String RSC_MOMENT_POST_PIC_ICON_DRAWABLE_SELECTOR = "moment_post_pic_icon_drawable_selector";
		public const String RSC_HOME_FORUM_DRAWABLE_SELECTOR = "home_forum_drawable_selector";
		public const String RSC_SWITCH_TO_VIRTUAL_BG_DRAWABLE_SELECTOR = "switch_to_virtual_bg_drawable_selector";
		public const String RSC_SWITCH_TO_REAL_BG_DRAWABLE_SELECTOR = "switch_to_real_bg_drawable_selector";
		/// <summary>
		/// The deposit selectors append only _selector to the button and tab names:
		/// deposit_btn_selector, deposit_btn_blue_selector, deposit_btn_confirm_selector and
		/// deposit_tab_selector.
		/// </summary>
		public const String RSC_DEPOSIT_BTN_SELECTOR = "deposit_btn_selector";
		public const String RSC_DEPOSIT_BTN_BLUE_SELECTOR = "deposit_btn_blue_selector";
		public const String RSC_DEPOSIT_BTN_CONFIRM_SELECTOR = "deposit_btn_confirm_selector";
		public const String RSC_DEPOSIT_TAB_SELECTOR = "deposit_tab_selector";
		public const String RSC_FOLLOWING_SELECTOR = "following_selector";
		public const String RSC_FOLLOWING_N_SELECTOR = "following_n_selector";
		public const String RSC_SUBSCRIBE_SELECTOR = "subscribe_selector";
		public const String RSC_SUBSCRIBE_N_SELECTOR = "subscribe_n_selector";
		public const String RSC_BACK_BTN_BG_DRAWABLE_SELECTOR = "back_btn_bg_drawable_selector";
		public const String RSC_KEYBOARD_DEFALUT_DRAWABLE_SELECTOR = "keyboard_defalut_drawable_selector";
		public const String RSC_KEYBOARD_CANCLE_DRAWABLE_SELECTOR = "keyboard_cancle_drawable_selector";
		public const String RSC_KEYBOARD_OK_DRAWABLE_SELECTOR = "keyboard_ok_drawable_selector";
		public const String RSC_KEYBOARD_LOCK_DRAWABLE_SELECTOR = "keyboard_lock_drawable_selector";
		public const String RSC_KEYBOARD_UNLOCK_DRAWABLE_SELECTOR = "keyboard_unlock_drawable_selector";
		/// <summary>
		/// market_meau_selector keeps the meau spelling of market_meau.
		/// </summary>
		public const String RSC_MARKET_MEAU_SELECTOR = "market_meau_selector";
		public const String RSC_MARKET_TABCONTROLLER_SELECTOR = "market_tabcontroller_selector";
		public const String RSC_QUOTE_ADDSTOCK_BG_SELECTOR = "quote_addstock_bg_selector";
		public const String RSC_PLACE_ORDER_LONG_BG_DRAWABLE_SELECTOR = "place_order_long_bg_drawable_selector";
		public const String RSC_PLACE_ORDER_SHORT_BG_DRAWABLE_SELECTOR = "place_order_short_bg_drawable_selector";
		/// <summary>
		/// check_box_button_drawable_selector splits checkbox into two words, while the images it
		/// sits with, checked_checkbox and unchecked_checkbox, keep it as one.
		/// </summary>
		public const String RSC_CHECK_BOX_BUTTON_DRAWABLE_SELECTOR = "check_box_button_drawable_selector";
		/// <summary>
		/// MORE_ values are single lowercase words: instrument, portfolios and customer. portfolios
		/// is plural while the other two are singular.
		/// </summary>
		public const String MORE_INSTRUMENT = "instrument";
		public const String MORE_PORTFOLIOS = "portfolios";
		public const String MORE_CUSTOMER = "customer";
		/// <summary>
		/// The remaining values are PascalCase names ending in Argument, each its own exact string.
		/// LadderArgument is a prefix of LadderDetailsArgument, so only an equality test separates
		/// them.
		/// </summary>
		public const String USER_PORTFOLIOS_ARGUMENT = "UserPortfoliosArgument";
		public const String FAVORITE_REPORT_ARGUMENT = "FavoriteReportArgument";
		public const String COMMENTS_ARGUMENT = "CommentsArgument";
		public const String LIKE_ARGUMENT = "LikeArgument";
		public const String WRITE_COMMENTS_ARGUMENT = "WriteCommentsArgument";
		public const String IMAGE_TO_ZOOM_ARGUMENT = "ImageToZoomArgument";
		public const String SUBSCRIBE_ARGUMENT = "SubscribeArgument";
		public const String INPUT_ORDER_ARGUMENT = "InputOrderArgument";
		public const String MARKET_QUOTE_ARGUMENT = "MarketQuoteArgument";
		public const String CHANGE_FAVORITE_ARGUMENT = "ChangeFavoriteArgument";
		public const String LADDER_ARGUMENT = "LadderArgument";
		public const String LADDER_DETAILS_ARGUMENT = "LadderDetailsArgument";
        #endregion
    }
}
