/*
 * Carries the details shown on an order confirmation as public fields, with no base class or
 * SetProperty, so assigning a field raises nothing.
 */
using DraveRix.Enums.String;

namespace DraveRix.ViewModels.Details
{
    public class OrderComfirmModel
    {
        public string AccType;
        public string StockCode;
        public string StockName;
        public string MarketValue;
        public string Price;
        public string Qty;
        public Side BuySell;
        public OrderType OrderTypeValue;
        public bool IsAuctionOrder;
    }
}
