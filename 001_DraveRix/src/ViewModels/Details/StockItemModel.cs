/*
 * Bindable quote row for one stock: market, identifier, name, price, change values and colours.
 * Only MarketCode derives anything: its setter resolves the market and sets the matching icon.
 * Price and change fields are pre-formatted strings, and RiseFallColor and the change image are
 * assigned by the caller rather than worked out from the values.
 */
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Enums.Model;

namespace DraveRix.ViewModels.Details
{
    public class StockItemModel : BaseDataObject
    {
        private string _marketCode;
        public string MarketCode
        {
            get
            {
                return _marketCode;
            }
            set
            {
                SetProperty(ref _marketCode, value);
                // The code goes through MarketID.ValueOf, then MarketIcon, then
                // ThemeUtils.GetImageSource. Any direct assignment to MarketImageSource is
                // overwritten the next time MarketCode is set.
                MarketImageSource = ThemeUtils.GetImageSource(MarketID.MarketIcon(MarketID.ValueOf(_marketCode)));
            }
        }

        private ImageSource _marketImageSource;
        public ImageSource MarketImageSource
        {
            get
            {
                return _marketImageSource;
            }
            set
            {
                SetProperty(ref _marketImageSource, value);
            }
        }

        private string _stockID;
        public string StockID
        {
            get
            {
                return _stockID;
            }
            set
            {
                SetProperty(ref _stockID, value);
            }
        }
        private string _stockName;
        public string StockName
        {
            get
            {
                return _stockName;
            }
            set
            {
                SetProperty(ref _stockName, value);
            }
        }
        /// <summary>
        /// Stored as text; this class does no number formatting or parsing.
        /// </summary>
        private string _stockPriceValue;
        public string StockPriceValue
        {
            get
            {
                return _stockPriceValue;
            }
            set
            {
                SetProperty(ref _stockPriceValue, value);
            }
        }
        private ImageSource _changeImageSouce;
        /// <summary>
        /// Change-direction image supplied by the caller, not derived from ChangeValue.
        /// </summary>
        public ImageSource ChangeImageSouce
        {
            get
            {
                return _changeImageSouce;
            }
            set
            {
                SetProperty(ref _changeImageSouce, value);
            }
        }
        private string _changeValue;
        public string ChangeValue
        {
            get
            {
                return _changeValue;
            }
            set
            {
                SetProperty(ref _changeValue, value);
            }
        }
        private string _changePctValue;
        public string ChangePctValue
        {
            get
            {
                return _changePctValue;
            }
            set
            {
                SetProperty(ref _changePctValue, value);
            }
        }
        private Color _riseFallColor;
        /// <summary>
        /// Colour set by the caller; nothing here links it to the sign of the change.
        /// </summary>
        public Color RiseFallColor
        {
            get
            {
                return _riseFallColor;
            }
            set
            {
                SetProperty(ref _riseFallColor, value);
            }
        }
    }
}
