/*
 * Builds, at construction, the list of custom watchlist rows for one stock. It reads the current
 * watchlist name and the custom-watchlist dictionary from RuntimeData. It makes one
 * SelectWatchlistItemModel per dictionary value, pre-checked when the stock already appears in
 * that list's codes. The current watchlist's title is shown in red. The class itself raises no
 * change notifications; only the collection does.
 */
using System;
using DraveRix.Models.RespModel;
using DraveRix.Common;
using DraveRix.Runtime;
using DraveRix.Enums.String;
using Xamarin.Forms;
using DraveRix.Utils;
using DraveRix.Theme;

namespace DraveRix.ViewModels.Details
{
    //添加或删除 SelectWatchlistItemModel 
    public class SelectWatchlistPopModel
    {
        public String CurStockAndMarketCode { get; }

        private ObservableRangeCollection<SelectWatchlistItemModel> _customWatchlists = new ObservableRangeCollection<SelectWatchlistItemModel>();

        public SelectWatchlistPopModel(String pStockAndMarketCode)
        {

            CurStockAndMarketCode = pStockAndMarketCode;

            var curWL = RuntimeData.GetInstance().GetCurWatchlists();

            string curWLName = null;

            // The stored value is expected in a "prefix+name" form, and the part after the first
            // '+' is the name, e.g. "A+B" gives "B" and "A+B+C" also gives "B". A value with no
            // '+' has no index 1.
            if (!string.IsNullOrWhiteSpace(curWL))
            {
                curWLName = curWL.Split('+')[1];
            }

            // Only the custom category is listed, so rows exist only for watchlists in that
            // category.
            var wlDic = RuntimeData.GetInstance().GetWatchlistsDicForCategory(WatchlistsCategory.CustomWatchlists);

            CustomWatchlists.Clear();

            // A null or empty dictionary leaves CustomWatchlists empty.
            if (wlDic != null)
            {
                if (wlDic.Keys.Count > 0)
                {

                    foreach (var temp in wlDic.Values)
                    {

                        var watchlistItemModel = new SelectWatchlistItemModel(pStockAndMarketCode);

                        watchlistItemModel.Name = temp.Name;

                        watchlistItemModel.Title = temp.Title;

                        watchlistItemModel.OldStockCodes = temp.FavoriteStockCodes;

                        // The check state is set only after OldStockCodes, because the membership
                        // test reads that value.
                        watchlistItemModel.IsCheck = Utility.CheckStrIsExistedInStrs(pStockAndMarketCode, watchlistItemModel.OldStockCodes);

                        // When no current watchlist name was found, curWLName is null, Equals
                        // returns false, and no row is highlighted.
                        if (watchlistItemModel.Name.Equals(curWLName))
                        {
                            watchlistItemModel.TitleTextColor = Color.Red;
                        }
                        else
                        {
                            watchlistItemModel.TitleTextColor = ThemeUtils.GetColorByRscId("sys_label_font_color");
                        }
                        CustomWatchlists.Add(watchlistItemModel);

                    }
                }
            }
        }
        /// <summary>
        /// The setter swaps in a new collection without notification, so bindings keep the old
        /// instance.
        /// </summary>
        public ObservableRangeCollection<SelectWatchlistItemModel> CustomWatchlists { get => _customWatchlists; set => _customWatchlists = value; }
    }
}
