/*
 * A display entry that also carries a market icon name.
 */
namespace DraveRix.Droid.Controls
{
    public class FingMarketItem :FingItem
    {
        public string MarketIconName { get; set; }
    }
}
