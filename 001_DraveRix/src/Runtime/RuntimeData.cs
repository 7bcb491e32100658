/*
 * Keeps the app's shared runtime state in one lazily created instance, and wraps reads and writes
 * of persisted user preferences through the platform's ICrossPlatformServices key/value store,
 * saving flags as "Y"/"N" strings. In memory it holds region and spam-report picker lists, a price
 * spread table grouped by table code, watchlists grouped by category and name, and per-market
 * broker and trade-product configs used to list order types and screen stock codes with regexes.
 * The selected watchlist is persisted as one '+'-joined string of category, name, title and stock
 * codes, which several methods split and rebuild. Recent stock codes are persisted as a
 * comma-joined list.
 */
using System;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using System.Collections.Generic;
using DraveRix.Controls;
using DraveRix.Utils;
using DraveRix.Services;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Theme;
using DraveRix.Enums.Model;
using DraveRix.ViewModels.Details;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace DraveRix.Runtime
{
    /// <summary>
    /// Singleton: it has only a private constructor, so callers reach it through GetInstance.
    /// </summary>
    public class RuntimeData
    {
        /// <summary>
        /// Created by the first GetInstance call and reused after that.
        /// </summary>
        private static RuntimeData svInstance;
        /// <summary>
        /// Maps a spread table code to its price ranges, kept in arrival order. Entries are only
        /// ever added, so repeated saves add to the existing lists.
        /// </summary>
        private Dictionary<string, List<SpreadTableModel>> priceSpreadTable;
        private List<PickerItem> mvRegions;
        private List<PickerItem> mvSpamReports;
        /// <summary>
        /// Static so that it is shared across calls. It is filled by GenChartColorRgbs and read by
        /// index for chart slices.
        /// </summary>
        private static List<int[]> donutChartColorRgbs;

        /// <summary>
        /// Watchlists grouped first by category and then by name. It stays null until
        /// SaveFavoriteDic runs, and the readers check for that.
        /// </summary>
        private Dictionary<WatchlistsCategory, Dictionary<string, WatchlistsModel>> mvWatchlistsDic;
        /// <summary>
        /// Both per-market dictionaries are set to null by ClearAccountTradeDic and rebuilt from
        /// scratch by their Update methods.
        /// </summary>
        private Dictionary<MarketID, BrokerTradingInfoMode> mvAccountTradeBrokerConfigDic;
        private Dictionary<MarketID, TradeProductsModel> mvAccountConfigTradeProductsDic;

        private RuntimeData()
        {
            priceSpreadTable = new Dictionary<string, List<SpreadTableModel>>();
            mvRegions = new List<PickerItem>();
            mvSpamReports = new List<PickerItem>();
        }

        /// <summary>
        /// Creates the instance on first use. On every call it also makes sure the static color
        /// table exists, so later index lookups and GetColorRgbsCount find it filled.
        /// </summary>
        public static RuntimeData GetInstance()
        {
            if (svInstance == null)
            {
                svInstance = new RuntimeData();
            }
            if (donutChartColorRgbs == null)
            {
                GenChartColorRgbs();
            }
            return svInstance;
        }

        /// <summary>
        /// Builds a fixed list of RGB triples (red, green, blue as ints) and replaces any earlier
        /// list.
        /// </summary>
        private static void GenChartColorRgbs()
        {
            donutChartColorRgbs = new List<int[]>();
            donutChartColorRgbs.Add(new int[] { 254, 96, 98 });
            donutChartColorRgbs.Add(new int[] { 194, 124, 152 });
            donutChartColorRgbs.Add(new int[] { 212, 181, 141 });
            donutChartColorRgbs.Add(new int[] { 152, 222, 193 });
            donutChartColorRgbs.Add(new int[] { 255, 168, 139 });
            donutChartColorRgbs.Add(new int[] { 255, 101, 72 });
            donutChartColorRgbs.Add(new int[] { 162, 197, 232 });
            donutChartColorRgbs.Add(new int[] { 254, 197, 195 });
            donutChartColorRgbs.Add(new int[] { 182, 232, 210 });
            donutChartColorRgbs.Add(new int[] { 244, 226, 202 });
            donutChartColorRgbs.Add(new int[] { 17, 135, 212 });
            donutChartColorRgbs.Add(new int[] { 98, 98, 102 });
            donutChartColorRgbs.Add(new int[] { 141, 198, 63 });
            donutChartColorRgbs.Add(new int[] { 197, 182, 160 });
            donutChartColorRgbs.Add(new int[] { 165, 220, 213 });
            donutChartColorRgbs.Add(new int[] { 159, 210, 113 });
            donutChartColorRgbs.Add(new int[] { 255, 214, 86 });
            donutChartColorRgbs.Add(new int[] { 168, 144, 181 });
            donutChartColorRgbs.Add(new int[] { 52, 48, 50 });
            donutChartColorRgbs.Add(new int[] { 255, 244, 76 });
            donutChartColorRgbs.Add(new int[] { 221, 94, 152 });
            donutChartColorRgbs.Add(new int[] { 255, 211, 134 });
            donutChartColorRgbs.Add(new int[] { 152, 255, 154 });
            donutChartColorRgbs.Add(new int[] { 255, 168, 206 });
            donutChartColorRgbs.Add(new int[] { 255, 161, 72 });
            donutChartColorRgbs.Add(new int[] { 129, 232, 255 });
            donutChartColorRgbs.Add(new int[] { 255, 139, 176 });
            donutChartColorRgbs.Add(new int[] { 254, 62, 98 });
            donutChartColorRgbs.Add(new int[] { 84, 225, 210 });
            donutChartColorRgbs.Add(new int[] { 214, 255, 91 });
            donutChartColorRgbs.Add(new int[] { 51, 84, 255 });
            donutChartColorRgbs.Add(new int[] { 144, 144, 119 });
            donutChartColorRgbs.Add(new int[] { 59, 198, 63 });
            donutChartColorRgbs.Add(new int[] { 159, 126, 111 });
            donutChartColorRgbs.Add(new int[] { 74, 177, 212 });
            donutChartColorRgbs.Add(new int[] { 74, 180, 82 });
            donutChartColorRgbs.Add(new int[] { 255, 189, 39 });
            donutChartColorRgbs.Add(new int[] { 212, 181, 249 });
        }

        /// <summary>
        /// Throws if pIndex is negative or not below GetColorRgbsCount(). Callers cycling through
        /// many slices need to wrap the index themselves.
        /// </summary>
        public int[] GetChartColorRgbByIndex(int pIndex)
        {
            if (donutChartColorRgbs == null)
            {
                GenChartColorRgbs();
            }
            return donutChartColorRgbs[pIndex];
        }

        /// <summary>
        /// Relies on GetInstance having already built the table. The count gives the range of valid
        /// indexes for GetChartColorRgbByIndex.
        /// </summary>
        public int GetColorRgbsCount()
        {
            return donutChartColorRgbs.Count;
        }

        /// <summary>
        /// Returns the '|'-separated parts of the stored "auto_ac" value, or null when nothing is
        /// stored. Callers must handle null as well as however many parts the split produces.
        /// </summary>
        public string[] GetAccountInfo()
        {
            string tmpAccountInfo = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("auto_ac", "");
            if (!string.IsNullOrEmpty(tmpAccountInfo))
            {
                return tmpAccountInfo.Split(new char[] { '|' });
            }
            return null;
        }

        /// <summary>
        /// Any stored value other than exactly "Y", including lowercase, counts as false. When
        /// nothing is stored, the app default is used.
        /// </summary>
        public bool IsAutoLogin()
        {
            string isAutoLoginStr = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("IsAutoLogin", App.svDefaultAutoLogin);
            return "Y".Equals(isAutoLoginStr);
        }

        public void SetAutoLogin(bool pVaule)
        {
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("IsAutoLogin", pVaule ? "Y" : "N");
        }

        /// <summary>
        /// Unlike the other flags, the default here is the fixed "N", so the feature is off until
        /// it is set.
        /// </summary>
        public bool IsPreFillLogin
        {
            get
            {
                string tmpPreFill = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("IsPreFillLogin", "N");
                return "Y".Equals(tmpPreFill);
            }
            set
            {
                DependencyService.Get<ICrossPlatformServices>().SaveUserShared("IsPreFillLogin", value ? "Y" : "N");
            }
        }

        /// <summary>
        /// Falls back to the app's default market code when the user has not stored one. Several
        /// members below key their per-market lookups on this value.
        /// </summary>
        public MarketID GetMarketID()
        {
            return MarketID.ValueOf(DependencyService.Get<ICrossPlatformServices>().ReadUserShared("DefaultMarket", App.GetInstance().GetDefaultMarketCode()));
        }

        /// <summary>
        /// The stored "Y"/"N" preference decides whether buy is shown in green. When nothing is
        /// stored, the app default is used.
        /// </summary>
        public bool IsBuyGreen()
        {
            string strIsBuyGreen = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("BuySellColor", App.svDefaultBuyIsGreen);
            return "Y".Equals(strIsBuyGreen);
        }

        public bool IsRiseGreen()
        {
            string strIsRiseGreen = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("RiseFallColor", App.svDefaultUpIsGreen);
            return "Y".Equals(strIsRiseGreen);
        }

        /// <summary>
        /// Replaces the whole region list in place, so anyone holding the Regions list sees the new
        /// items. Each model becomes a PickerItem from its Name and ID.
        /// </summary>
        public void SaveRegions(List<UserRegionModel> pRegionList)
        {
            mvRegions.Clear();
            PickerItem pickerItem = null;
            foreach (UserRegionModel userRegion in pRegionList)
            {
                pickerItem = new PickerItem(userRegion.Name, userRegion.ID);
                mvRegions.Add(pickerItem);
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so the next SaveRegions changes what callers already
        /// hold.
        /// </summary>
        public List<PickerItem> Regions
        {
            get
            {
                return mvRegions;
            }
        }

        /// <summary>
        /// Works like SaveRegions: it clears and refills the same list instance that SpamReports
        /// returns.
        /// </summary>
        public void SaveSpamReports(List<SpamReportOptionsModel> pSpamReportOptions)
        {
            mvSpamReports.Clear();
            PickerItem pickerItem = null;
            foreach (SpamReportOptionsModel spamReport in pSpamReportOptions)
            {
                pickerItem = new PickerItem(spamReport.Name, spamReport.ID);
                mvSpamReports.Add(pickerItem);
            }
        }

        public List<PickerItem> SpamReports
        {
            get
            {
                return mvSpamReports;
            }
        }

        /// <summary>
        /// Sends a JSON get request for the spread tables with an empty client ID and no callback.
        /// Filling priceSpreadTable is left to whatever calls SavePriceSpreadTable with the
        /// response.
        /// </summary>
        public void LoadSpreadTableData()
        {
            SpreadTableReqModel reqModel = new SpreadTableReqModel();
            reqModel.ClientID = string.Empty;
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, null, ParserMode.Json);
        }

        /// <summary>
        /// Groups the models by TableCode. Null or empty input changes nothing. The table is never
        /// cleared here, so saving twice duplicates each range in its list.
        /// </summary>
        public void SavePriceSpreadTable(List<SpreadTableModel> pSpreadTableList)
        {
            if (pSpreadTableList != null && pSpreadTableList.Count > 0)
            {
                foreach (SpreadTableModel model in pSpreadTableList)
                {
                    string key = model.TableCode;
                    if (priceSpreadTable.ContainsKey(key))
                    {
                        priceSpreadTable[key].Add(model);
                    }
                    else
                    {
                        List<SpreadTableModel> spreadTables = new List<SpreadTableModel>();
                        spreadTables.Add(model);
                        priceSpreadTable.Add(key, spreadTables);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the price range for a table code that holds currentPrice. 'L' uses From &lt; price
        /// &lt;= To and 'N' uses From &lt;= price &lt; To, so a price on a boundary picks the lower
        /// or the upper range. Example: with ranges 0–0.25 and 0.25–0.5, a price of 0.25 gives the
        /// first range for 'L' and the second for 'N'. An unknown code, an unmatched price or any
        /// other char gives null.
        /// </summary>
        public SpreadTableModel GetSpreadPriceBy(string spriceTableCode, decimal currentPrice, char nextorLast)
        {
            SpreadTableModel spreadTableModel = null;
            if (string.IsNullOrEmpty(spriceTableCode))
            {
                return null;
            }

            // When no table is loaded at all, it asks for the data and returns null for this call,
            // so callers must accept null and ask again later.
            if (priceSpreadTable.Keys.Count == 0)
            {
                LoadSpreadTableData();
                return null;
            }

            if (nextorLast == 'L')
            {
                if (priceSpreadTable.ContainsKey(spriceTableCode))
                {
                    foreach (SpreadTableModel spreadRange in priceSpreadTable[spriceTableCode])
                    {
                        // FromPrice and ToPrice are strings, parsed again on every comparison.
                        if (currentPrice.CompareTo(Utility.ParseBigDecimal(spreadRange.FromPrice)) > 0
                            && currentPrice.CompareTo(Utility.ParseBigDecimal(spreadRange.ToPrice)) <= 0)
                        {
                            spreadTableModel = spreadRange;
                            break;
                        }
                    }
                }
            }
            else if (nextorLast == 'N')
            {
                if (priceSpreadTable.ContainsKey(spriceTableCode))
                {
                    foreach (SpreadTableModel spreadRange in priceSpreadTable[spriceTableCode])
                    {
                        if (currentPrice.CompareTo(Utility.ParseBigDecimal(spreadRange.FromPrice)) >= 0
                            && currentPrice.CompareTo(Utility.ParseBigDecimal(spreadRange.ToPrice)) < 0)
                        {
                            spreadTableModel = spreadRange;
                            break;
                        }
                    }
                }
            }
            return spreadTableModel;
        }

        /// <summary>
        /// Stores the favorites string under "FavoriteStocks". The watchlist methods below keep
        /// their selection under a separate key.
        /// </summary>
        public void SaveFavoriteStocksOld(string pStocks)
        {
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("FavoriteStocks", pStocks);
        }

        public string GetFavoriteStocksOld()
        {
            return DependencyService.Get<ICrossPlatformServices>().ReadUserShared("FavoriteStocks", string.Empty);
        }

        /// <summary>
        /// Returns the selected watchlist as stored: "category+name+title+codes", or "" when
        /// nothing is stored.
        /// </summary>
        public string GetCurWatchlists()
        {
            return DependencyService.Get<ICrossPlatformServices>().ReadUserShared("CurSelectedWatchlistsNew", "");
        }

        public void SaveCurWatchlists(string pData)
        {
            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("CurSelectedWatchlistsNew", pData);
        }


        /// <summary>
        /// Returns only the fourth '+' segment, the stock codes, and only when the selected
        /// watchlist is in the custom category. In every other case it returns "". Example:
        /// "&lt;custom&gt;+A+My list+0001,0002" yields "0001,0002".
        /// </summary>
        public string GetFavoriteStocks()
        {
            string defaultStockCodes = string.Empty;
            string strCurWatchlists = GetCurWatchlists();
            if (!string.IsNullOrWhiteSpace(strCurWatchlists))
            {
                string[] tmpStrArray = strCurWatchlists.Split(new char[] { '+' });
                string category = tmpStrArray[0];
                if (WatchlistsCategory.CustomWatchlists.GetStringValue().Equals(category) && tmpStrArray.Length > 3)
                {
                    defaultStockCodes = tmpStrArray[3];
                }
            }
            return defaultStockCodes;
        }

        /// <summary>
        /// Returns the live inner dictionary, or null if watchlists were never saved or the
        /// category has none.
        /// </summary>
        public Dictionary<string, WatchlistsModel> GetWatchlistsDicForCategory(WatchlistsCategory pWatchlistsCategory)
        {
            Dictionary<string, WatchlistsModel> tmpDic = null;

            if ((mvWatchlistsDic != null) && mvWatchlistsDic.ContainsKey(pWatchlistsCategory))
            {
                mvWatchlistsDic.TryGetValue(pWatchlistsCategory, out tmpDic);
            }

            return tmpDic;
        }

        /// <summary>
        /// Rebuilds the watchlist dictionary from scratch and then picks which watchlist to persist
        /// as selected. A name that repeats within one category makes Dictionary.Add throw. With
        /// null or empty input, the dictionary is left empty and the stored selection is left
        /// unchanged.
        /// </summary>
        public void SaveFavoriteDic(List<WatchlistsModel> pFavoriteStockList)
        {
            mvWatchlistsDic = new Dictionary<WatchlistsCategory, Dictionary<string, WatchlistsModel>>();
            if (pFavoriteStockList != null && pFavoriteStockList.Count > 0)
            {
                string oldWatchlist = GetCurWatchlists();
                string oldCategory = null;
                string oldName = null;
                string oldTitle = null;
                if (!string.IsNullOrWhiteSpace(oldWatchlist))
                {
                    // This reads the first three parts of the stored selection, so it expects a
                    // string in the "category+name+title+codes" form.
                    string[] tmpArray = oldWatchlist.Split(new char[] { '+' });
                    oldCategory = tmpArray[0];
                    oldName = tmpArray[1];
                    oldTitle = tmpArray[2];
                }

                string watchlistDefaultStockCodes = null;
                WatchlistsModel tmpWatchlistsModel = null;
                for (int i = 0; i < pFavoriteStockList.Count; i++)
                {
                    WatchlistsModel model = pFavoriteStockList[i];
                    Dictionary<string, WatchlistsModel> tmpDic = null;
                    WatchlistsCategory category = StringEnums.GetEnum<WatchlistsCategory>(model.Category);
                    string name = model.Name;
                    if (mvWatchlistsDic.ContainsKey(category))
                    {
                        mvWatchlistsDic.TryGetValue(category, out tmpDic);
                        tmpDic.Add(name, model);
                    }
                    else
                    {
                        tmpDic = new Dictionary<string, WatchlistsModel>();
                        tmpDic.Add(name, model);
                        mvWatchlistsDic.Add(category, tmpDic);
                    }

                    if (i == 0)
                    {
                        tmpWatchlistsModel = model;
                    }
                    // If the old selection still exists, it is kept with its old title but with
                    // the model's current stock codes. When several models match, the last one
                    // wins.
                    if (model.Category.Equals(oldCategory) && name.Equals(oldName))
                    {
                        watchlistDefaultStockCodes = oldCategory + "+" + oldName + "+" + oldTitle + "+" + model.FavoriteStockCodes;
                    }
                }

                // If the previous selection is gone or there never was one, the first model in the
                // list becomes the selected watchlist.
                if (string.IsNullOrWhiteSpace(watchlistDefaultStockCodes))
                {
                    watchlistDefaultStockCodes = tmpWatchlistsModel.Category + "+" + tmpWatchlistsModel.Name + "+" + tmpWatchlistsModel.Title + "+" + tmpWatchlistsModel.FavoriteStockCodes;
                }
                SaveCurWatchlists(watchlistDefaultStockCodes);
            }
        }

        /// <summary>
        /// Updates one custom watchlist in place: its code string becomes pFavoriteStocks, and its
        /// Flaggings keep only the entries whose StockID appears in that string, in the string's
        /// order. IDs that have no existing flagging are dropped. An empty pFavoriteStocks clears
        /// Flaggings. Nothing happens unless custom watchlists were saved.
        /// </summary>
        public void UpdateCustomWatchlistsDic(string pName, string pTitle, string pFavoriteStocks)
        {
            if ((mvWatchlistsDic != null) && mvWatchlistsDic.ContainsKey(WatchlistsCategory.CustomWatchlists))
            {
                string oldWatchlist = GetCurWatchlists();
                string oldCategory = null;
                string oldName = null;
                if (!string.IsNullOrWhiteSpace(oldWatchlist))
                {
                    string[] tmpArray = oldWatchlist.Split(new char[] { '+' });
                    oldCategory = tmpArray[0];
                    oldName = tmpArray[1];
                }

                Dictionary<string, WatchlistsModel> tmpDic = null;
                mvWatchlistsDic.TryGetValue(WatchlistsCategory.CustomWatchlists, out tmpDic);
                if (tmpDic != null && tmpDic.ContainsKey(pName))
                {
                    WatchlistsModel tmpWatchlistsModel = null;
                    tmpDic.TryGetValue(pName, out tmpWatchlistsModel);
                    List<UserFavoriteStockModel> tmpUserFavoriteStockList = new List<UserFavoriteStockModel>();
                    if (!string.IsNullOrWhiteSpace(pFavoriteStocks))
                    {
                        // Example: codes "B,A" with existing flaggings for A and B give the list
                        // [B, A]; a code "C" without a flagging is skipped.
                        string[] stockIDArray = pFavoriteStocks.Split(new char[] { ',' });
                        foreach (string stockID in stockIDArray)
                        {
                            foreach (UserFavoriteStockModel models in tmpWatchlistsModel.Flaggings)
                            {
                                if (models.StockID.Equals(stockID))
                                {
                                    tmpUserFavoriteStockList.Add(models);
                                    break;
                                }
                            }
                        }
                    }
                    tmpWatchlistsModel.Flaggings = tmpUserFavoriteStockList;
                    tmpWatchlistsModel.FavoriteStockCodes = pFavoriteStocks;
                }

                // If this watchlist is the persisted selection, the stored string is rewritten
                // with the new title and codes so that GetFavoriteStocks reflects the change. This
                // holds even when pName was not found in the dictionary.
                if ((WatchlistsCategory.CustomWatchlists.GetStringValue().Equals(oldCategory)) && pName.Equals(oldName))
                {
                    SaveCurWatchlists(oldCategory + "+" + oldName + "+" + pTitle + "+" + pFavoriteStocks);
                }
            }
        }

        /// <summary>
        /// Returns the newest version recorded under "NewAppVersion", or the built-in app version
        /// when nothing is recorded.
        /// </summary>
        public string NewAppVersion
        {
            get
            {
                string buildInVersion = DependencyService.Get<ICrossPlatformServices>().AppVersion;
                return DependencyService.Get<ICrossPlatformServices>().ReadUserShared("NewAppVersion", buildInVersion);
            }
        }

        /// <summary>
        /// Compares the integer after the first '-' in each version string. Example: built-in
        /// "2.1-15" and stored "2.1-17" give true. The text before '-' is ignored. A string without
        /// '-' throws inside the try, and that comes back as false.
        /// </summary>
        public bool HasNewVersion
        {
            get
            {
                string buildInVersion = DependencyService.Get<ICrossPlatformServices>().AppVersion;
                string newVersion = this.NewAppVersion;

                try
                {
                    int buildInVersionCode = Utility.ParseInt(buildInVersion.Split(new char[] { '-' })[1]);
                    int newVersionCode = Utility.ParseInt(newVersion.Split(new char[] { '-' })[1]);
                    return (newVersionCode > buildInVersionCode);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Resets the account-specific trade settings: both configs become null and TradingState
        /// returns to true, so order types come back empty and CheckTradeStockCode allows every
        /// code.
        /// </summary>
        public void ClearAccountTradeDic()
        {
            mvAccountTradeBrokerConfigDic = null;
            mvAccountConfigTradeProductsDic = null;
            TradingState = true;
        }

        /// <summary>
        /// Replaces the broker config map, keyed by MarketID.ValueOf(model.Market). Two configs for
        /// the same market make Add throw. Null input leaves an empty map.
        /// </summary>
        public void UpdateTradeBrokerConfigDic(List<BrokerTradingInfoMode> pTradeBrokerConfigs)
        {
            mvAccountTradeBrokerConfigDic = new Dictionary<MarketID, BrokerTradingInfoMode>();

            if (pTradeBrokerConfigs != null && pTradeBrokerConfigs.Count > 0)
            {
                foreach (BrokerTradingInfoMode model in pTradeBrokerConfigs)
                {
                    MarketID marketID = MarketID.ValueOf(model.Market);
                    mvAccountTradeBrokerConfigDic.Add(marketID, model);
                }
            }
        }

        /// <summary>
        /// Builds a new list on each read. It holds the order types configured for the current
        /// default market, each with a localized label and its string value. The list is empty when
        /// the user is not logged in or no config exists for that market.
        /// </summary>
        public List<HorizontalSlideItem> OrderTypeSlideItems
        {
            get
            {
                List<HorizontalSlideItem> orderTypes = new List<HorizontalSlideItem>();
                HorizontalSlideItem orderType = null;
                if (LoginManager.GetInstance().IsLogin()
                   && null != mvAccountTradeBrokerConfigDic
                   && mvAccountTradeBrokerConfigDic.ContainsKey(GetMarketID()))
                {
                    foreach (string orderTypeStr in mvAccountTradeBrokerConfigDic[GetMarketID()].OrderTypes)
                    {
                        OrderType nOrderType = StringEnums.GetEnum<OrderType>(orderTypeStr);
                        orderType = new HorizontalSlideItem();
                        orderType.DisplayText = ThemeUtils.GetLabel(nOrderType.GetLabelID());
                        orderType.DisplayValue = nOrderType.GetStringValue();
                        orderTypes.Add(orderType);
                    }
                }
                return orderTypes;
            }
        }

        /// <summary>
        /// Replaces the trade product map, keyed by the model's Exchange. As with broker configs, a
        /// repeated market throws on Add.
        /// </summary>
        public void UpdateTradeProductsDic(List<TradeProductsModel> pTradeProducts)
        {
            mvAccountConfigTradeProductsDic = new Dictionary<MarketID, TradeProductsModel>();

            if (pTradeProducts != null && pTradeProducts.Count > 0)
            {
                foreach (TradeProductsModel model in pTradeProducts)
                {
                    MarketID marketID = MarketID.ValueOf(model.Exchange);
                    mvAccountConfigTradeProductsDic.Add(marketID, model);
                }
            }
        }

        /// <summary>
        /// Starts as false until ClearAccountTradeDic or UpdateTradingState sets it.
        /// </summary>
        public bool TradingState { get; private set; }

        /// <summary>
        /// A blank value counts as trading allowed (true). Otherwise only the exact string "1"
        /// gives true.
        /// </summary>
        public void UpdateTradingState(string pTradingState)
        {
            if (string.IsNullOrWhiteSpace(pTradingState))
            {
                TradingState = true;
                return;
            }

            TradingState = pTradingState.Equals("1");
        }

        /// <summary>
        /// Decides whether a stock code may be traded in a market. Whitelist patterns are tried
        /// first: any match returns true at once and skips the blacklist, and a non-empty whitelist
        /// with no match returns false. After that, any blacklist match returns false. With no
        /// config for the market, or with both lists empty, the result is true.
        /// </summary>
        public bool CheckTradeStockCode(MarketID pMarketID, string pStockCode)
        {
            bool isOK = true;
            if ((mvAccountConfigTradeProductsDic != null) && mvAccountConfigTradeProductsDic.ContainsKey(pMarketID))
            {
                TradeProductsModel model = null;
                mvAccountConfigTradeProductsDic.TryGetValue(pMarketID, out model);
                if (model != null)
                {
                    #region Check WhiteList
                    string tmpWhiteList = null;
                    if (!string.IsNullOrWhiteSpace(model.Whitelist))
                    {
                        tmpWhiteList = model.Whitelist;
                        // Each comma-separated entry is used as a regex pattern. IsMatch looks for
                        // a match anywhere in the code, so a pattern like "^8" is needed to test
                        // only the start.
                        List<string> listWhiteRegex = new List<string>(tmpWhiteList.Split(new char[] { ',' }));
                        foreach (string tmpRegex in listWhiteRegex)
                        {
                            Regex whiteRegex = new Regex(tmpRegex);
                            if (whiteRegex.IsMatch(pStockCode))  //check whitelist
                            {
                                return true;
                            }
                            else
                            {
                                isOK = false;
                            }
                        }
                    }
                    if (!isOK)
                    {
                        return isOK;
                    }
                    #endregion
                    #region Check BlackList
                    string tmpBlackList = null;
                    if (!string.IsNullOrWhiteSpace(model.Blacklist))
                    {
                        tmpBlackList = model.Blacklist;
                        List<String> listBlackRegex = new List<String>(tmpBlackList.Split(new char[] { ',' }));
                        foreach (string tmpRegex in listBlackRegex)
                        {
                            Regex blackRegex = new Regex(tmpRegex);
                            if (blackRegex.IsMatch(pStockCode))  //check blacklist
                            {
                                isOK = false;
                                return isOK;
                            }
                            else
                            {
                                isOK = true;
                            }
                        }
                    }
                    #endregion
                }
            }
            return isOK;
        }

        /// <summary>
        /// Reads the stored comma-separated codes and returns them sorted. When pIsFirstEmpty is
        /// set and records exist, an empty string is added first, and sorting keeps it at the front
        /// as the blank entry. With no records, the list is empty even when pIsFirstEmpty is set.
        /// </summary>
        public List<string> UserStockCodeRecords(bool pIsFirstEmpty)
        {
            List<string> userStockCodeList = new List<string>();
            string tmpStockCodes = DependencyService.Get<ICrossPlatformServices>().ReadUserShared("UserStockCodeRecords", string.Empty);
            if (!string.IsNullOrWhiteSpace(tmpStockCodes))
            {
                if (pIsFirstEmpty)
                {
                    userStockCodeList.Add(string.Empty);
                }

                string[] tmpArray = tmpStockCodes.Split(new Char[] { ',' });
                foreach (string stockCode in tmpArray)
                {
                    userStockCodeList.Add(stockCode);
                }
            }

            if (userStockCodeList.Count > 1)
            {
                userStockCodeList.Sort();
            }
            return userStockCodeList;
        }

        /// <summary>
        /// Adds the trimmed code to the sorted history and saves it, unless it is already there.
        /// Lookup is exact and case-sensitive, and no size limit is applied.
        /// </summary>
        public void UpdateStockRecords(string pStockCode)
        {
            List<string> userStockCodeList = this.UserStockCodeRecords(false);
            string tmpStockCode = pStockCode.Trim();
            if (!userStockCodeList.Contains(tmpStockCode))
            {
                userStockCodeList.Add(tmpStockCode);
                string tmpStockCodes = string.Join(",", userStockCodeList.ToArray());
                DependencyService.Get<ICrossPlatformServices>().SaveUserShared("UserStockCodeRecords", tmpStockCodes);
            }
        }

        /// <summary>
        /// Returns false when any recorded code contains the trimmed input as a substring, and true
        /// otherwise, including for blank input. When nothing matches, FirstOrDefault gives null,
        /// reading Index throws, and the catch turns that into -1, which gives true.
        /// </summary>
        public bool VagueCheckpIsFirstEmpty(string pStockCode)
        {
            int hitIndex = -1;
            if (!string.IsNullOrWhiteSpace(pStockCode))
            {
                List<string> userStockCodeList = this.UserStockCodeRecords(false);
                try
                {
                    hitIndex = userStockCodeList.Select((v, i) => new { StockCode = v, Index = i })
                        .FirstOrDefault(s => s.StockCode.Contains(pStockCode.Trim())).Index;
                }
                catch (Exception)
                {
                    hitIndex = -1;
                }
            }
            if (hitIndex != -1)
            {
                return false;
            }
            return true;
        }

    }
}
