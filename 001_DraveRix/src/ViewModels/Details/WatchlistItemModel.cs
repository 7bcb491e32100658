/*
 * Bindable watchlist entry: category, name, title, the code string, a selection tick and
 * edit/delete permission flags. Only IsSelect derives state, by showing or clearing the tick
 * image.
 */
using Xamarin.Forms;
using DraveRix.Enums.String;
using DraveRix.Theme;

namespace DraveRix.ViewModels.Details
{
    public class WatchlistItemModel : BaseDataObject
    {
        private WatchlistsCategory _category;
        public WatchlistsCategory Category
        {
            get
            {
                return _category;
            }
            set
            {
                SetProperty(ref _category, value);
            }
        }

        private string _name;
        /// <summary>
        /// Identifier, kept apart from the user-facing Title.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty(ref _name, value);
            }
        }
        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                SetProperty(ref _title, value);
            }
        }

        private string _favoriteStockCodes;
        /// <summary>
        /// Codes are held as one string, not a list; the class never splits it.
        /// </summary>
        public string FavoriteStockCodes
        {
            get { return _favoriteStockCodes; }
            set
            {
                SetProperty(ref _favoriteStockCodes, value);
            }
        }

        private bool _isSelect;
        public bool IsSelect
        {
            get
            {
                return _isSelect;
            }
            set
            {
                SetProperty(ref _isSelect, value);
                // Null clears the tick, so an unselected row shows no image at all rather than an
                // empty box.
                SelectImageSource = _isSelect ? ThemeUtils.GetImageSource("market_tick") : null;
            }
        }

        private ImageSource _selectImageSource;
        public ImageSource SelectImageSource
        {
            get
            {
                return _selectImageSource;
            }
            set
            {
                SetProperty(ref _selectImageSource, value);
            }
        }

        private bool _isEnableEditTitle;
        /// <summary>
        /// Permission flags set by the caller; this class does not enforce them.
        /// </summary>
        public bool IsEnableEditTitle
        {
            get
            {
                return _isEnableEditTitle;
            }
            set
            {
                SetProperty(ref _isEnableEditTitle, value);
            }
        }

        private bool _isEnableDelete;
        public bool IsEnableDelete
        {
            get
            {
                return _isEnableDelete;
            }
            set
            {
                SetProperty(ref _isEnableDelete, value);
            }
        }
    }
}
