/*
 * Represents one order in an order history list: IDs, instrument, side, quantities, price, fee,
 * gross, status, market and order type, plus selection and cancel or modify flags. Every property
 * goes through SetProperty. Two setters derive display values: IsSelected picks the circle image,
 * and BuySellSide picks the side label and a background image whose color depends on the runtime
 * buy-color setting.
 */
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Runtime;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Details
{
    public class OrderHistoryItemModel : BaseDataObject
    {
        private string _orderGroupID;
        public string OrderGroupID
        {
            get => _orderGroupID;
            set => SetProperty(ref _orderGroupID, value);
        }

        private string _orderID;
        public string OrderID
        {
            get => _orderID;
            set => SetProperty(ref _orderID, value);
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            // Only the image follows the flag. CircleIsVisible is separate, so a selected row
            // still needs the circle shown before circle_selected appears.
            set
            {
                SetProperty(ref _isSelected, value);
                CircleImageSource = _isSelected ? ThemeUtils.GetImageSource("circle_selected") : ThemeUtils.GetImageSource("circle");
            }
        }

        private ImageSource _circleImageSource;
        public ImageSource CircleImageSource
        {
            get => _circleImageSource;
            set => SetProperty(ref _circleImageSource, value);
        }

        private bool _circleIsVisible;
        public bool CircleIsVisible
        {
            get => _circleIsVisible;
            set => SetProperty(ref _circleIsVisible, value);
        }

        /// <summary>
        /// IsCancelable and IsModifiable are plain flags set by the caller; nothing here derives
        /// them from the order status.
        /// </summary>
        private bool _isCancelable;
        public bool IsCancelable
        {
            get => _isCancelable;
            set => SetProperty(ref _isCancelable, value);
        }

        private bool _isModifiable;
        public bool IsModifiable
        {
            get => _isModifiable;
            set => SetProperty(ref _isModifiable, value);
        }

        private string _instrumentID;
        public string InstrumentID
        {
            get => _instrumentID;
            set => SetProperty(ref _instrumentID, value);
        }

        private string _instrumentName;
        public string InstrumentName
        {
            get => _instrumentName;
            set => SetProperty(ref _instrumentName, value);
        }

        private Side _buySellSide;
        public Side BuySellSide
        {
            get => _buySellSide;
            // Fetches the side's label text, then chooses the background. For Buy, IsBuyGreen true
            // gives history_buy_sell_blue_bg and false gives the red one. Any other side gets the
            // opposite, so with IsBuyGreen true a sell shows the red background.
            set
            {
                SetProperty(ref _buySellSide, value);
                BuySellSideText = ThemeUtils.GetLabel(_buySellSide.GetLabelID());
                // RuntimeData is read only here, so if the buy-color setting changes later, the
                // image keeps its old color until BuySellSide is set again.
                if (_buySellSide == Side.Buy)
                {
                    BuySellImageSource = RuntimeData.GetInstance().IsBuyGreen() ? ThemeUtils.GetImageSource("history_buy_sell_blue_bg") : ThemeUtils.GetImageSource("history_buy_sell_red_bg");
                }
                else
                {
                    BuySellImageSource = RuntimeData.GetInstance().IsBuyGreen() ? ThemeUtils.GetImageSource("history_buy_sell_red_bg") : ThemeUtils.GetImageSource("history_buy_sell_blue_bg");
                }
            }
        }

        private string _buySellSideText;
        public string BuySellSideText
        {
            get => _buySellSideText;
            set => SetProperty(ref _buySellSideText, value);
        }

        private ImageSource _buySellImageSource;
        public ImageSource BuySellImageSource
        {
            get => _buySellImageSource;
            set => SetProperty(ref _buySellImageSource, value);
        }

        /// <summary>
        /// Quantities, price, fee and gross are stored as already formatted text; no arithmetic is
        /// done on them here.
        /// </summary>
        private string _qty;
        public string Qty
        {
            get => _qty;
            set => SetProperty(ref _qty, value);
        }

        private string _price;
        public string Price
        {
            get => _price;
            set => SetProperty(ref _price, value);
        }

        private string _fee;
        public string Fee
        {
            get => _fee;
            set => SetProperty(ref _fee, value);
        }

        private string _gross;
        public string Gross
        {
            get => _gross;
            set => SetProperty(ref _gross, value);
        }

        private string _filledQty;
        public string FilledQty
        {
            get => _filledQty;
            set => SetProperty(ref _filledQty, value);
        }

        /// <summary>
        /// Setting OrderStatusValue does not update OrderStatusText, so the caller keeps the two in
        /// step.
        /// </summary>
        private OrderStatus _orderStatusValue;
        public OrderStatus OrderStatusValue
        {
            get => _orderStatusValue;
            set => SetProperty(ref _orderStatusValue, value);
        }

        private string _orderStatusText;
        public string OrderStatusText
        {
            get => _orderStatusText;
            set => SetProperty(ref _orderStatusText, value);
        }

        /// <summary>
        /// CurMarketID and CurOrderType keep the raw enums; no display text is derived from them
        /// here.
        /// </summary>
        private MarketID _curMarketID;
        public MarketID CurMarketID
        {
            get => _curMarketID;
            set => SetProperty(ref _curMarketID, value);
        }

        private OrderType _curOrderType;
        public OrderType CurOrderType
        {
            get => _curOrderType;
            set => SetProperty(ref _curOrderType, value);
        }

    }
}
