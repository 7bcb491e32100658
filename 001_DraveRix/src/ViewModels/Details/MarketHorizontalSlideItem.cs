/*
 * Adds a MarketID enum value to a horizontal slide item's text and value.
 */
using DraveRix.Enums.Model;

namespace DraveRix.ViewModels.Details
{
    public class MarketHorizontalSlideItem : HorizontalSlideItem
    {
        public MarketID MarketIDEnum
        {
            get;
            set;
        }
    }
}
