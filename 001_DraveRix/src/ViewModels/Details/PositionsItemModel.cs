/*
 * Holds one position row of a portfolio: industry type, instrument, weighting, average value, PL
 * value and quantity, with colors for the row field and the PL text. Values arrive as already
 * formatted strings, and colors are chosen by the caller, so nothing is derived here.
 */
using Xamarin.Forms;

namespace DraveRix.ViewModels.Details
{
    public class PositionsItemModel : BaseDataObject
    {
        /// <summary>
        /// IndustrialType and InstrumentID are auto-properties outside SetProperty.
        /// InstrumentIDAndName holds the combined display text and is set separately.
        /// </summary>
        public string IndustrialType
        {
            get;
            set;
        }

        private Color _fieldColor;
        public Color FieldColor
        {
            get => _fieldColor;
		    set => SetProperty(ref _fieldColor, value);
        }

        public string InstrumentID
        {
            get;
            set;
        }

        private string _instrumentIDAndName;
        public string InstrumentIDAndName
        {
            get => _instrumentIDAndName;
		    set => SetProperty(ref _instrumentIDAndName, value);
        }

        private string _weightingPct;
        public string WeightingPct
        {
            get => _weightingPct;
		    set => SetProperty(ref _weightingPct, value);
        }

        private string _avgValue;
        public string AvgValue
        {
            get => _avgValue;
		    set => SetProperty(ref _avgValue, value);
        }

        private string _pLValue;
        public string PLValue
        {
            get => _pLValue;
		    set => SetProperty(ref _pLValue, value);
        }

        private Color _pLValueColor;
        public Color PLValueColor
        {
            get => _pLValueColor;
		    set => SetProperty(ref _pLValueColor, value);
        }

        private string _qtyValue;
        public string QtyValue
        {
            get => _qtyValue;
		    set => SetProperty(ref _qtyValue, value);
        }
    }
}
