/*
 * Describes one instrument row with its market, product type, code, name and favorite state.
 * Setting MarketCode, Product or IsFavorite also fills the matching display text or image names,
 * so callers set the raw values and bind to the derived ones.
 */
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.ViewModels.Details
{
    public class InstrumentItemModel : BaseDataObject
    {
        private string _marketCode;
        public string MarketCode
        {
            get => _marketCode;
            // Turns the code into a MarketID with ValueOf, then into a label ID, then into
            // localized text for MarketText; this runs on every assignment.
            set
            {
                SetProperty(ref _marketCode, value);
                MarketText = ThemeUtils.GetLabel(MarketID.MarketLabelID(MarketID.ValueOf(_marketCode)));
            }
        }

        private ProductType _product;
        public ProductType Product
        {
            get => _product;
            // ProductTypeText is looked up from the product's label ID each time Product is set.
            set
            {
                SetProperty(ref _product, value);
                ProductTypeText = ThemeUtils.GetLabel(_product.GetLabelID());
            }
        }

        private string _productTypeText;
        public string ProductTypeText
        {
            get => _productTypeText;
            set => SetProperty(ref _productTypeText, value);
        }

        private string _marketText;
        public string MarketText
        {
            get => _marketText;
            set => SetProperty(ref _marketText, value);
        }

        private string _instrumentCode;
        public string InstrumentCode
        {
            get => _instrumentCode;
            set => SetProperty(ref _instrumentCode, value);
        }

        private string _instrumentName;
        public string InstrumentName
        {
            get => _instrumentName;
            set => SetProperty(ref _instrumentName, value);
        }

        private bool _isFavorite;

        public bool IsFavorite
        {
            get => _isFavorite;
            // Chooses the image and selector names from the new flag: true gives search_added and
            // search_added_selector, and false gives search_addstock and search_addstock_selector.
            set
            {
                SetProperty(ref _isFavorite, value);
                IsFavoriteImageFile = _isFavorite ? "search_added" : "search_addstock";
                IsFavoriteDrawableSelector = _isFavorite ? "search_added_selector" : "search_addstock_selector";
            }
        }
        private string _isFavoriteImageFile;
        public string IsFavoriteImageFile
        {
            get => _isFavoriteImageFile;
            set => SetProperty(ref _isFavoriteImageFile, value);
        }

        private string _isFavoriteDrawableSelector;
        public string IsFavoriteDrawableSelector
        {
            get => _isFavoriteDrawableSelector;
            set => SetProperty(ref _isFavoriteDrawableSelector, value);
        }

    }
}
