/*
 * Holds the label text and the underlying value for one item of a horizontal slide list, both
 * routed through SetProperty.
 */
namespace DraveRix.ViewModels.Details
{
    public class HorizontalSlideItem : BaseDataObject
    {
        private string _displayText;
        public string DisplayText
        {
            get => _displayText;
		    set => SetProperty(ref _displayText, value);
        }

        private string _displayValue;
        public string DisplayValue
        {
            get => _displayValue;
            set => SetProperty(ref _displayValue, value);
        }
    }
}
