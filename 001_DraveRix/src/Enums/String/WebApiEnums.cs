/*
 * Attaches a string code to each member through StringValue and, for most enums, a label key
 * through LabelID; OrderStatus also adds a FontColor key. The codes live in these attributes and
 * have nothing to do with the members' integer values: Side.Sell, for example, has integer 1 but
 * code S. Several enums use the same letters for unrelated meanings, so a code only has meaning
 * together with its enum.
 */
using System;
using DraveRix.Extensions;

namespace DraveRix.Enums.String
{
	/// <summary>
	/// Codes R and M are the same as ACCOUNT_CATEGORY_R and ACCOUNT_CATEGORY_M in ReqOrRespArgType.
	/// </summary>
	public enum AccountCategory
	{
		[LabelID("LabelRealAccount"), StringValue("R")]
		RealAccount,
		[LabelID("LabelVirtualAccount"), StringValue("M")]
		VirtualAccount
	}

	/// <summary>
	/// Codes are lower-case words that differ from the member names: StateOpen carries held and
	/// StateEnded carries complete.
	/// </summary>
	public enum CompetitionState
	{
		[LabelID("LabelStatePending"), StringValue("pending")]
		StatePending,
		[LabelID("LabelStateOpen"), StringValue("held")]
		StateOpen,
		[LabelID("LabelStateEnded"), StringValue("complete")]
		StateEnded
	}
	/// <summary>
	/// Every label key here is a menu or action label; FullyFiled and Favorite both carry code F,
	/// so that code alone does not pick out one member, and Favorited carries Fed.
	/// </summary>
	public enum EndUserStatus
	{
		[LabelID("LabelMenuQueued"), StringValue("P")]
		Pending,
		[LabelID("LabelMenuFullyFilled"), StringValue("F")]
		FullyFiled,
		[LabelID("LabelMenuCancelled"), StringValue("C")]
		Cancelled,
		[LabelID("LabelMenuAll"), StringValue("A")]
		All,
		[LabelID("LabelPriceQuoteBuy"), StringValue("PQB")]
		PriceQuoteBuy,
		[LabelID("LabelSellCurrentHoldings"), StringValue("SCH")]
		SellCurrentHoldings,
		[LabelID("LabelMenuDisfavorite"), StringValue("Fed")]
		Favorited,
		[LabelID("LabelMenuFavorite"), StringValue("F")]
		Favorite,
		[LabelID("LabelMenuReport"), StringValue("R")]
		Report
	}
	/// <summary>
	/// Codes are S, M and F; the first member, Secretv, uses label key LabelSecret and has integer
	/// value 0.
	/// </summary>
	public enum Gender
	{
		[LabelID("LabelSecret"), StringValue("S")]
		Secretv,
		[LabelID("LabelMale"), StringValue("M")]
		Male,
		[LabelID("LabelFemale"), StringValue("F")]
		Female
	}

	/// <summary>
	/// Codes C and P are the first letters of Camera and Photo, and each label key follows the
	/// member name.
	/// </summary>
	public enum MediaType
	{
		[LabelID("LabelCamera"), StringValue("C")]
		Camera,
		[LabelID("LabelPhoto"), StringValue("P")]
		Photo
	}

	/// <summary>
	/// Only StringValue is attached here, with no label key; each code equals its member name
	/// except IOS, whose code is iOS.
	/// </summary>
	public enum NotificationType
	{
		[StringValue("AndroidFCM")]
		AndroidFCM,
		[StringValue("AndroidBaidu")]
		AndroidBaidu,
		[StringValue("iOS")]
		IOS
	}
	/// <summary>
	/// Each status uses one three-letter code in three places: as its StringValue, which equals the
	/// member name, after font_color_ in its FontColor key, and after Status in its LabelID. For
	/// example, CAN gives font_color_CAN and StatusCAN, so adding a status means supplying all
	/// three in the same form.
	/// </summary>
	public enum OrderStatus
	{
		[FontColor("font_color_UND"), StringValue("UND"), LabelID("StatusUND")]
		UND,
		[FontColor("font_color_SOI"), StringValue("SOI"), LabelID("StatusSOI")]
		SOI,
		[FontColor("font_color_IAV"), StringValue("IAV"), LabelID("StatusIAV")]
		IAV,
		[FontColor("font_color_PAI"), StringValue("PAI"), LabelID("StatusPAI")]
		PAI,
		[FontColor("font_color_SOR"), StringValue("SOR"), LabelID("StatusSOR")]
		SOR,
		[FontColor("font_color_PSB"), StringValue("PSB"), LabelID("StatusPSB")]
		PSB,
		[FontColor("font_color_PRB"), StringValue("PRB"), LabelID("StatusPRB")]
		PRB,
		[FontColor("font_color_STB"), StringValue("STB"), LabelID("StatusSTB")]
		STB,
		[FontColor("font_color_BIX"), StringValue("BIX"), LabelID("StatusBIX")]
		BIX,
		[FontColor("font_color_PEX"), StringValue("PEX"), LabelID("StatusPEX")]
		PEX,
		[FontColor("font_color_BPM"), StringValue("BPM"), LabelID("StatusBPM")]
		BPM,
		[FontColor("font_color_BMS"), StringValue("BMS"), LabelID("StatusBMS")]
		BMS,
		[FontColor("font_color_PAP"), StringValue("PAP"), LabelID("StatusPAP")]
		PAP,
		[FontColor("font_color_MPA"), StringValue("MPA"), LabelID("StatusMPA")]
		MPA,
		[FontColor("font_color_MPS"), StringValue("MPS"), LabelID("StatusMPS")]
		MPS,
		[FontColor("font_color_MSD"), StringValue("MSD"), LabelID("StatusMSD")]
		MSD,
		[FontColor("font_color_PXP"), StringValue("PXP"), LabelID("StatusPXP")]
		PXP,
		[FontColor("font_color_EXP"), StringValue("EXP"), LabelID("StatusEXP")]
		EXP,
		[FontColor("font_color_FLL"), StringValue("FLL"), LabelID("StatusFLL")]
		FLL,
		[FontColor("font_color_CPD"), StringValue("CPD"), LabelID("StatusCPD")]
		CPD,
		[FontColor("font_color_CAN"), StringValue("CAN"), LabelID("StatusCAN")]
		CAN,
		[FontColor("font_color_REJ"), StringValue("REJ"), LabelID("StatusREJ")]
		REJ,
		[FontColor("font_color_KLL"), StringValue("KLL"), LabelID("StatusKLL")]
		KLL,
		[FontColor("font_color_CON"), StringValue("CON"), LabelID("StatusCON")]
		CON,
		[FontColor("font_color_COI"), StringValue("COI"), LabelID("StatusCOI")]
		COI,
		[FontColor("font_color_OCO"), StringValue("OCO"), LabelID("StatusOCO")]
		OCO,
		[FontColor("font_color_OCI"), StringValue("OCI"), LabelID("StatusOCI")]
		OCI,
		[FontColor("font_color_DEA"), StringValue("DEA"), LabelID("StatusDEA")]
		DEA,
		[FontColor("font_color_PAD"), StringValue("PAD"), LabelID("StatusPAD")]
		PAD,
		[FontColor("font_color_PRJ"), StringValue("PRJ"), LabelID("StatusPRJ")]
		PRJ,
		[FontColor("font_color_MTS"), StringValue("MTS"), LabelID("StatusMTS")]
		MTS,
		[FontColor("font_color_CDC"), StringValue("CDC"), LabelID("StatusCDC")]
		CDC,
		[FontColor("font_color_CDF"), StringValue("CDF"), LabelID("StatusCDF")]
		CDF,
		[FontColor("font_color_CDE"), StringValue("CDE"), LabelID("StatusCDE")]
		CDE,
		[FontColor("font_color_CDP"), StringValue("CDP"), LabelID("StatusCDP")]
		CDP,
		[FontColor("font_color_SPO"), StringValue("SPO"), LabelID("StatusSPO")]
		SPO,
		[FontColor("font_color_SPP"), StringValue("SPP"), LabelID("StatusSPP")]
		SPP,
		[FontColor("font_color_SPM"), StringValue("SPM"), LabelID("StatusSPM")]
		SPM,
		[FontColor("font_color_SPC"), StringValue("SPC"), LabelID("StatusSPC")]
		SPC,
		[FontColor("font_color_SPJ"), StringValue("SPJ"), LabelID("StatusSPJ")]
		SPJ,
		[FontColor("font_color_SPX"), StringValue("SPX"), LabelID("StatusSPX")]
		SPX,
		[FontColor("font_color_SPF"), StringValue("SPF"), LabelID("StatusSPF")]
		SPF,
		[FontColor("font_color_SPA"), StringValue("SPA"), LabelID("StatusSPA")]
		SPA,
		[FontColor("font_color_SPE"), StringValue("SPE"), LabelID("StatusSPE")]
		SPE,
		[FontColor("font_color_SPL"), StringValue("SPL"), LabelID("StatusSPL")]
		SPL,
		[FontColor("font_color_ALT"), StringValue("ALT"), LabelID("StatusALT")]
		ALT,
		[FontColor("font_color_ALF"), StringValue("ALF"), LabelID("StatusALF")]
		ALF,
		[FontColor("font_color_PAL"), StringValue("PAL"), LabelID("StatusPAL")]
		PAL
	}

	/// <summary>
	/// ODD_LOT_ORDER carries code F, which is not a letter from its name, so codes here can't be
	/// derived from member names.
	/// </summary>
	public enum OrderType
	{
		[LabelID("LabelEnhancedLimitOrder"), StringValue("E")]
		ENHANCED_LIMIT_ORDER,
		[LabelID("LabelMarketOrder"), StringValue("M")]
		MARKET_ORDER,
		[LabelID("LabelOddLotOrder"), StringValue("F")]
		ODD_LOT_ORDER
	}

	/// <summary>
	/// Codes P and Q are the first letters of Price and Quantity.
	/// </summary>
	public enum PlusMinusType
	{
		[LabelID("LabelPrice"), StringValue("P")]
		Price,
		[LabelID("LabelQuantity"), StringValue("Q")]
		Quantity
	}

	/// <summary>
	/// FOREX_PRODUCT is the only member with a two-letter code, FX, which keeps it apart from
	/// FUTURES_PRODUCT's F; ETF_PRODUCT's E repeats OrderType's E for ENHANCED_LIMIT_ORDER.
	/// </summary>
	public enum ProductType
	{
		[LabelID("LabelBondProduct"), StringValue("B")]
		BOND_PRODUCT,
		[LabelID("LabelFuturesProduct"), StringValue("F")]
		FUTURES_PRODUCT,
		[LabelID("LabelOptionsProduct"), StringValue("O")]
		OPTIONS_PRODUCT,
		[LabelID("LabelStockProduct"), StringValue("S")]
		STOCK_PRODUCT,
		[LabelID("LabelCFDProduct"), StringValue("C")]
		CFD_PRODUCT,
		[LabelID("LabelETFProduct"), StringValue("E")]
		ETF_PRODUCT,
		[LabelID("LabelForexProduct"), StringValue("FX")]
		FOREX_PRODUCT
	}

	/// <summary>
	/// Unlike the other enums, LabelID here holds readable place names with spaces rather than
	/// Label-prefixed keys.
	/// </summary>
	public enum Region
	{
		[LabelID("Not Disclosed"), StringValue("N")]
		NotDisclosed,
		[LabelID("Bei jing"), StringValue("B")]
		BeiJing,
		[LabelID("Shang hai"), StringValue("S")]
		ShangHai,
		[LabelID("Guang zhou"), StringValue("G")]
		GuangZhou,
		[LabelID("Shen zhen"), StringValue("S")]
		ShenZhen,
		[LabelID("Hong Kong"), StringValue("H")]
		HongKong
	}

	/// <summary>
	/// Argument values for requests and responses, grouped by name prefix: news categories use
	/// numeric strings 101 to 105, chart periods use PascalCase words, and the rest use snake_case
	/// words or single letters. Letters repeat across groups, e.g. B for both WATCHLIST_CATEGORY_B
	/// and ACCOUNT_CATEGORY_B, so a code maps back to one member only within its group.
	/// </summary>
	public enum ReqOrRespArgType
	{
		[StringValue("")]
		ARG_VALUE_EMPTY,
		[StringValue("101")]
		NEWS_CATEGORY_CURRENT,
		[StringValue("102")]
		NEWS_CATEGORY_DOMESTIC,
		[StringValue("103")]
		NEWS_CATEGORY_OUTERDISC,
		[StringValue("104")]
		NEWS_CATEGORY_GANG,
		[StringValue("105")]
		NEWS_CATEGORY_CELEBRITY,
		[StringValue("instrument")]
		SEARCH_INSTRUMENT,
		[StringValue("client_account")]
		SEARCH_CLIENT_ACCOUNT,
		[StringValue("disclaimer")]
		DISCLAIMER_ACTION,
		[StringValue("privacy")]
		PRIVACY_ACTION,
		[StringValue("about_us")]
		ABOUT_US_ACTION,
		[StringValue("watchlist")]
		WATCHLIST_TEMPLATE,
		/// <summary>
		/// Watchlist category codes C and P are the same as WatchlistsCategory's codes for custom
		/// and predefined lists.
		/// </summary>
		[StringValue("C")]
		WATCHLIST_CATEGORY_C,
		[StringValue("P")]
		WATCHLIST_CATEGORY_P,
		[StringValue("B")]
		WATCHLIST_CATEGORY_B,
		[StringValue("friends")]
		FEEDS_INCLUDE_FRIENDS,
		[StringValue("latest")]
		FEEDS_INCLUDE_LATEST,
		[StringValue("session")]
		FEEDS_INCLUDE_SESSION,
		[StringValue("robots")]
		FEEDS_INCLUDE_ROBOTS,
		[StringValue("node_posts")]
		NODE_POSTS,
		[StringValue("trading_bs_instructions")]
		TRADING_BS_INSTRUCTIONS,
		[StringValue("filled_instructions")]
		FILLED_INSTRUCTIONS,
		[StringValue("comment_messages")]
		COMMENT_MESSAGES,
		[StringValue("like_messages")]
		LIKE_MESSAGES,
		/// <summary>
		/// The two report types join words with a hyphen, unlike the pure snake_case codes around
		/// them.
		/// </summary>
		[StringValue("node-node_posts")]
		POSTS_REPORT_TYPE,
		[StringValue("comment-comment_node_node_posts")]
		COMMENT_REPORT_TYPE,
		[StringValue("comment_node_posts_like")]
		POSTS_COMMENT_LIKE,
		[StringValue("node_posts_like")]
		POSTS_LIKE,
		[StringValue("trading_bs_instructions_like")]
		TRADING_BS_INSTRUCTIONS_LIKE,
		[StringValue("comment_trade_instructions_like")]
		TRADING_INSTRUCTIONS_COMMENTS_LIKE,
		[StringValue("node_posts_favorite")]
		POSTS_FAVORITE,
		[StringValue("trading_bs_instructions_favorite")]
		TRADING_BS_INSTRUCTIONS_FAVORITE,
		/// <summary>
		/// Post inclusion codes are the numeric strings 1, 2 and 3, in declaration order.
		/// </summary>
		[StringValue("1")]
		POST_INCLUDE_COMMENTS,
		[StringValue("2")]
		POST_INCLUDE_REPLY,
		[StringValue("3")]
		POST_INCLUDE_COMMENTS_REPLY,
		[StringValue("field_posts_file")]
		FIELD_POSTS_FILE,
		[StringValue("comment")]
		ACTION_COMMENT,
		[StringValue("like")]
		ACTION_LIKE,
		[StringValue("message")]
		CONTENT_TYPE_MESSAGE,
		/// <summary>
		/// Ladder periods use snake_case words, e.g. last_3_month for THREE_MONTH_LADDER.
		/// </summary>
		[StringValue("all")]
		ALL_LADDER,
		[StringValue("this_month")]
		THIS_MONTH_LADDER,
		[StringValue("last_month")]
		LAST_MONTH_LADDER,
		[StringValue("last_3_month")]
		THREE_MONTH_LADDER,
		[StringValue("asc")]
		ASC,
		[StringValue("desc")]
		DESC,
		[StringValue("forum")]
		HOME_FORUM,
		/// <summary>
		/// Chart period codes are PascalCase words running from OneMinute to Monthly.
		/// </summary>
		[StringValue("OneMinute")]
		CHART_PERIOD_ONEMINUTE,
		[StringValue("FiveMinute")]
		CHART_PERIOD_FIVEMINUTE,
		[StringValue("FifteenMinute")]
		CHART_PERIOD_FIFTEENMINUTE,
		[StringValue("OneHour")]
		CHART_PERIOD_ONEHOUR,
		[StringValue("Daily")]
		CHART_PERIOD_DAILY,
		[StringValue("Monthly")]
		CHART_PERIOD_MONTHLY,
		[StringValue("email")]
		VERIFY_TYPE_EMAIL,
		[StringValue("sms")]
		VERIFY_TYPE_SMS,
		/// <summary>
		/// Account category codes: R and M are the same as AccountCategory's codes, and B repeats
		/// WATCHLIST_CATEGORY_B's letter.
		/// </summary>
		[StringValue("R")]
		ACCOUNT_CATEGORY_R,
		[StringValue("M")]
		ACCOUNT_CATEGORY_M,
		[StringValue("B")]
		ACCOUNT_CATEGORY_B,
		[StringValue("D")]
		DEPOSIT,
		[StringValue("W")]
		WITHDRAWAL,
		[StringValue("client_main")]
		SUBSCRIBE_CLIENT_MAIN,
		[StringValue("client_trading_portfolio")]
		SUBSCRIBE_CLIENT_TRADING_PORTFOLIO,
		[StringValue("trading_activity")]
		JOIN_TRADING_ACTIVITY
	}
	/// <summary>
	/// Codes are strings, so the leading zeros in 0114, 0200 and 0404 are kept; they mix
	/// ST-prefixed forms with four- and five-digit numbers.
	/// </summary>
	public enum ResponseStatus
	{
		[StringValue("ST200")]
		Success,
		[StringValue("ST204")]
		Error,
		[StringValue("ST500")]
		ServerError,
		[StringValue("ST201")]
		Warning,
		[StringValue("0114")]
		InvalidSession,
		[StringValue("0200")]
		NoRecord,
		[StringValue("1001")]
		TimeOut,
		[StringValue("0404")]
		NetworkError,
		[StringValue("30000")]
		InvalidToken,
		[StringValue("30001")]
		InvalidStockCode,
		[StringValue("30002")]
		LimitExceeded,
		[StringValue("32000")]
		ResourcesNotExist
	}

	/// <summary>
	/// Code order differs from declaration order: Object is 6, Array 4 and String 3, while the
	/// members' integers are 0, 1 and 2.
	/// </summary>
	public enum ResultFormat
	{
		[StringValue("6")]
		Object,
		[StringValue("4")]
		Array,
		[StringValue("3")]
		String
	}

	/// <summary>
	/// Codes are B and S; ProductType uses the same letters S and B for stock and bond instead.
	/// </summary>
	public enum Side
	{
		[LabelID("LabelBuy"), StringValue("B")]
		Buy,
		[LabelID("LabelSell"), StringValue("S")]
		Sell
	}

	/// <summary>
	/// Codes C and P are the same as WATCHLIST_CATEGORY_C and WATCHLIST_CATEGORY_P in
	/// ReqOrRespArgType.
	/// </summary>
	public enum WatchlistsCategory
	{
		[LabelID("LabelCustomWatchlists"),StringValue("C")]
		CustomWatchlists,
		[LabelID("LabelPreDefineWatchlists"), StringValue("P")]
		PreDefineWatchlists
	}
}
