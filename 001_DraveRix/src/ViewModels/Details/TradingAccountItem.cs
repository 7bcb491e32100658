/*
 * Bindable row for one trading account. It holds the account's names, balances, the look of its
 * switch button, a selection highlight and the account's configuration model. Every property
 * notifies through SetProperty. Only IsSelectVisible derives another property, the row background.
 */
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Models.RespModel;
using DraveRix.Enums.String;

namespace DraveRix.ViewModels.Details
{
    public class TradingAccountItem : BaseDataObject
    {
        private string _displayName;
        /// <summary>
        /// Internal identifier, kept apart from the user-facing DisplayName.
        /// </summary>
        private string _internalID;
        private bool _isDefault;
        private AccountCategory _category;
        /// <summary>
        /// Equity and cash are stored as display strings; no arithmetic is done on them here.
        /// </summary>
        private string _netEquity;
        private string _cashBalance;
        /// <summary>
        /// Switch-button state: visibility, text, image file name, drawable-selector name and text
        /// colour are set one by one by the caller.
        /// </summary>
        private bool _isVisibleSwitchBtn;
        private string _switchText;
        private string _switchImageFile;
        private string _switchDrawableSelector;
        private Color _switchTextColor;
        private bool _isSelectVisible;
        private Color _itemBackgroundColor;
        private AccountConfigModel _accountConfig;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                SetProperty(ref _displayName, value);
            }
        }
        public string InternalID
        {
            get
            {
                return _internalID;
            }
            set
            {
                SetProperty(ref _internalID, value);
            }
        }
        public bool IsDefault
        {
            get
            {
                return _isDefault;
            }
            set
            {
                SetProperty(ref _isDefault, value);
            }
        }
        public AccountCategory Category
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
        public string NetEquity
        {
            get
            {
                return _netEquity;
            }
            set
            {
                SetProperty(ref _netEquity, value);
            }
        }

        public string CashBalance
        {
            get
            {
                return _cashBalance;
            }
            set
            {
                SetProperty(ref _cashBalance, value);
            }
        }
        public bool IsVisibleSwitchBtn
        {
            get
            {
                return _isVisibleSwitchBtn;
            }
            set
            {
                SetProperty(ref _isVisibleSwitchBtn, value);
            }
        }

        public string SwitchText
        {
            get
            {
                return _switchText;
            }
            set
            {
                SetProperty(ref _switchText, value);
            }
        }

        public string SwitchImageFile
        {
            get
            {
                return _switchImageFile;
            }
            set
            {
                SetProperty(ref _switchImageFile, value);
            }
        }

        public string SwitchDrawableSelector
        {
            get
            {
                return _switchDrawableSelector;
            }
            set
            {
                SetProperty(ref _switchDrawableSelector, value);
            }
        }
        public Color SwitchTextColor
        {
            get
            {
                return _switchTextColor;
            }
            set
            {
                SetProperty(ref _switchTextColor, value);
            }
        }
        public bool IsSelectVisible
        {
            get
            {
                return _isSelectVisible;
            }
            set
            {
                SetProperty(ref _isSelectVisible, value);
                // Read through the property after SetProperty, so it reflects the new value: true
                // gives light grey (240,240,240), false gives white.
                ItemBackgroundColor = IsSelectVisible ? Color.FromRgb(240, 240, 240) : Color.FromRgb(255, 255, 255);
            }
        }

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

        /// <summary>
        /// Reference to the account's configuration response model, held for later use by the
        /// caller.
        /// </summary>
        public AccountConfigModel AccountConfig
        {
            get
            {
                return _accountConfig;
            }
            set
            {
                SetProperty(ref _accountConfig, value);
            }
        }
    }
}
