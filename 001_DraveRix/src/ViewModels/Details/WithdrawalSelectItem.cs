/*
 * One option in a withdrawal choice list. Display text is kept apart from the underlying value,
 * and IsSelect switches the row background between grey and white.
 */
using Xamarin.Forms;
using DraveRix.Enums.String;
using DraveRix.Theme;

namespace DraveRix.ViewModels.Details
{
    public class WithdrawalSelectItem : BaseDataObject
    {
        private string _itemDisplayText;
        public string ItemDisplayText
        {
            get { return _itemDisplayText; }
            set
            {
                SetProperty(ref _itemDisplayText, value);
            }
        }
        private string _itemValue;
        /// <summary>
        /// Value handed back for the chosen option, apart from the shown text.
        /// </summary>
        public string ItemValue
        {
            get { return _itemValue; }
            set
            {
                SetProperty(ref _itemValue, value);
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
                // Same colours as TradingAccountItem: true gives 240,240,240 grey, false gives
                // white, applied on every set.
                ItemBackgroundColor = _isSelect ? Color.FromRgb(240, 240, 240) : Color.FromRgb(255, 255, 255);
            }
        }
        private Color _itemBackgroundColor;
        public Color ItemBackgroundColor
        {
            get
            {
                return _itemBackgroundColor;
            }
            set
            {
                SetProperty(ref _itemBackgroundColor, value);
            }
        }
    }
}
