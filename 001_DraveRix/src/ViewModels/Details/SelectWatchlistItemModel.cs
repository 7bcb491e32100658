/*
 * One selectable row in a watchlist picker, tied to a single stock-and-market code. IsCheck swaps
 * the checkbox image. NewStockCodes works out what the watchlist's code string would become if the
 * current check state were applied to OldStockCodes.
 */
using System;
using Xamarin.Forms.Internals;
using DraveRix.Theme;
using DraveRix.Utils;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Details
{
    public class SelectWatchlistItemModel : BaseDataObject
    {
        /// <summary>
        /// Fixed at construction; it is the code that NewStockCodes adds or removes.
        /// </summary>
        private string mvStockAndMarketCode;
        public SelectWatchlistItemModel(String pStockAndMarketCode) : base()
        {
            mvStockAndMarketCode = pStockAndMarketCode;
        }
        /// <summary>
        /// Plain identifier; SelectWatchlistPopModel compares it with the current watchlist name to
        /// choose the title colour.
        /// </summary>
        public string Name { get; set; }

        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }
        private Color _titleTextColor;
        public Color TitleTextColor
        {
            get
            {
                return _titleTextColor;
            }
            set
            {
                SetProperty(ref _titleTextColor, value);
            }
        }

        private bool _isCheck;
        public bool IsCheck
        {
            get
            {
                return _isCheck;
            }
            set
            {
                SetProperty(ref _isCheck, value);
                // The checkbox image follows every set, including the initial one made when the
                // row is built.
                IsCheckImageSource = _isCheck ? ThemeUtils.GetImageSource("checked_checkbox") : ThemeUtils.GetImageSource("unchecked_checkbox");
            }
        }

        private ImageSource _isCheckImageSource;

        public ImageSource IsCheckImageSource
        {
            get
            {
                return _isCheckImageSource;
            }
            set
            {
                SetProperty(ref _isCheckImageSource, value);
            }
        }

        /// <summary>
        /// The watchlist's code string as loaded; NewStockCodes never changes it.
        /// </summary>
        private string _oldStockCodes;
        public string OldStockCodes
        {
            get
            {
                return _oldStockCodes;
            }
            set
            {
                SetProperty(ref _oldStockCodes, value);
            }
        }

        /// <summary>
        /// Computed on every read, with no notification. Checked and present gives OldStockCodes
        /// unchanged; checked and absent adds the code; unchecked and present removes it; unchecked
        /// and absent gives OldStockCodes unchanged. A caller can compare the result with
        /// OldStockCodes to see whether this row changed anything.
        /// </summary>
        public String NewStockCodes
        {
            get
            {
                Boolean _isExist = Utility.CheckStrIsExistedInStrs(mvStockAndMarketCode, OldStockCodes);
                if (IsCheck == true)
                {
                    //判断股票是否存在于自选股中
                    return (_isExist) ? OldStockCodes : Utility.AddStrToStrs(mvStockAndMarketCode, OldStockCodes);
                }
                else
                {
                    return (_isExist) ? Utility.RemoveStrFromStrs(mvStockAndMarketCode, OldStockCodes) : OldStockCodes;
                }
            }
        }
    }

}
