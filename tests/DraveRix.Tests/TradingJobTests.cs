/*
 * Drives the app's trading screens through a Phone, whose static members LogIn and NewUser are
 * imported, and asserts on the screen's text dump. Some orders and follows are set up directly on
 * the server by calling TradingHandlers and changing Store under Store.Gate. Server results are
 * checked on the Order objects themselves. Screens are found by the editor numbers, tap labels and
 * sheet items that Phone prints.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TradingServer;
using Xunit;

using static DraveRix.Tests.Phone;

namespace DraveRix.Tests
{
    /// <summary>
    /// The trading jobs: entering and placing an order, the order list and its filter, cancelling
    /// and modifying a queued order, and orders opened from a portfolio or a community trade.
    /// </summary>
    public class TradingJobTests
    {
        #region Helpers


        /// <summary>
        /// An order entered on the server for the user's account, as the order page sends it.
        /// </summary>
        static Order PlaceOrder(User pUser, string pBS, string pInstrument, string pQty, string pPrice)
        {
            // Holding Store.Gate across EnterOrder and the read of the newest order keeps any
            // other entry from landing in between, so the order returned is the one entered here.
            lock (Store.Gate)
            {
                var lvForm = new Dictionary<string, string> { ["BS"] = pBS, ["instrumentID"] = pInstrument, ["qty"] = pQty, ["orderType"] = "E", ["price"] = pPrice };
                TradingHandlers.EnterOrder(new Req { User = pUser, Form = lvForm, Query = new Dictionary<string, string>() });
                return Store.Orders.Last();
            }
        }

        static List<Order> OrdersOf(User pUser)
        {
            lock (Store.Gate)
            {
                // Selecting by the user's default sub-account keeps orders other tests put into
                // the shared Store out of the result.
                return Store.Orders.Where(o => o.SubId == pUser.DefaultSubId).ToList();
            }
        }

        /// <summary>
        /// Opens TENCENT's quote from the Markets tab and taps its ask: the order page opens at that price.
        /// </summary>
        static void OpenOrderPageFromQuote(Phone pPhone)
        {
            pPhone.Do("tab 2");
            pPhone.Tap("TENCENT | 00700");
            // 350.200 is TENCENT's ask in the quote; tapping it opens the order page with that
            // price filled in.
            pPhone.Tap("button \"350.200\"");
            Assert.Contains("(InputOrderPageNew)", pPhone.Screen);
        }

        /// <summary>
        /// The number of the n-th (from 1) editor on the screen: on the order page 1 is the price, 2 the quantity.
        /// </summary>
        static int Editor(Phone pPhone, int pIndex)
        {
            // The screen labels editors as "[n] editor"; this returns n from the pIndex-th match.
            // For example, pIndex 2 reads the second match. Fewer editors than pIndex throws
            // ArgumentOutOfRangeException.
            return int.Parse(Regex.Matches(pPhone.Screen, @"\[(\d+)\] editor")[pIndex - 1].Groups[1].Value);
        }

        static void TypeIn(Phone pPhone, int pIndex, string pText)
        {
            pPhone.Do("type " + Editor(pPhone, pIndex) + " " + pText);
        }

        /// <summary>
        /// Sets the order list's filter to the sheet item given (1 Queued, 2 Filled, 3 Cancelled, 4 All).
        /// </summary>
        static void ShowOrders(Phone pPhone, int pFilter)
        {
            // The header menu opens the filter sheet, and "sheet n" picks its n-th item.
            pPhone.Tap("header_menu");
            pPhone.Do("sheet " + pFilter);
        }

        #endregion

        [Fact]
        public void AnOrderEnteredFromAQuoteIsCheckedOnThePageAndGoesToTheConfirmPage()
        {
            var lvPhone = Phone.Start();
            LogIn(lvPhone, NewUser("Entry", "00700:HKEX").Email);
            lvPhone.Do("back");
            OpenOrderPageFromQuote(lvPhone);
            Assert.Contains("00700 | TENCENT", lvPhone.Screen);
            Assert.Contains("editor \"350.200\"", lvPhone.Screen);
            // Place Order stays disabled until a quantity has been entered.
            Assert.Contains("button \"Place Order\" (disabled)", lvPhone.Screen);

            // A zero price or quantity is refused on the page.
            TypeIn(lvPhone, 1, "0");
            TypeIn(lvPhone, 2, "100");
            lvPhone.Tap("Place Order");
            Assert.Contains("(toast) Please enter a valid price.", lvPhone.Screen);
            TypeIn(lvPhone, 2, "0");
            // After the zero price, tapping Ask puts back a valid price, so only the zero quantity
            // is refused next.
            lvPhone.Tap("tap: Ask");
            lvPhone.Tap("Place Order");
            Assert.Contains("(toast) Please enter a valid quantity.", lvPhone.Screen);
            Assert.Contains("(InputOrderPageNew)", lvPhone.Screen);

            lvPhone.Tap("tap: Sell");
            lvPhone.Tap("tap: Bid | 350.000");
            // With Bid 350.000 picked, plus raises the price one tick, back to 350.200.
            lvPhone.Tap("image vtrade_plus");
            TypeIn(lvPhone, 2, "300");
            Assert.Contains("editor \"350.200\"", lvPhone.Screen);
            // Reference Amount is price times quantity: 350.200 × 300 = 105,060.000.
            Assert.Contains("Reference Amount: 105,060.000", lvPhone.Screen);

            lvPhone.Tap("Place Order");
            Assert.Contains("(OrderConfirmPage)", lvPhone.Screen);
            Assert.Contains("Confirm Sell Order", lvPhone.Screen);
            Assert.Contains("Price | 350.200", lvPhone.Screen);
            Assert.Contains("Quantity | 300", lvPhone.Screen);
            // Order type and validity are not set on the page; these are the values the confirm
            // page shows for them.
            Assert.Contains("Order Type | Enhanced Limit Order", lvPhone.Screen);
            Assert.Contains("Validity | Day Order", lvPhone.Screen);
        }

        [Fact]
        public void ThePriceWheelIsRebuiltAroundThePickedPriceOnlyNearItsEnds()
        {
            var lvPhone = Phone.Start();
            LogIn(lvPhone, NewUser("Wheel", "00700:HKEX").Email);
            lvPhone.Do("back");
            OpenOrderPageFromQuote(lvPhone);
            // Tapping the price editor opens the wheel. Its lowest value, 348.200, is 2.000 below
            // 350.200, which is ten ticks of 0.200.
            lvPhone.Do("tap " + Editor(lvPhone, 1));
            Assert.Contains("wheel \"348.200\"", lvPhone.Screen);

            lvPhone.Tap("wheel \"350.600\"");
            Assert.Contains("editor \"350.600\"", lvPhone.Screen);
            // 350.600 is well inside the wheel, so it is not rebuilt and still starts at 348.200.
            Assert.Contains("wheel \"348.200\"", lvPhone.Screen);

            lvPhone.Tap("wheel \"348.600\"");
            Assert.Contains("editor \"348.600\"", lvPhone.Screen);
            // 348.600 is near the wheel's lower end, so the wheel is rebuilt to start 2.000 below
            // it, at 346.600.
            Assert.Contains("wheel \"346.600\"", lvPhone.Screen);
        }

        [Fact]
        public void ConfirmingPlacesTheOrderOnTheServerAndShowsTheOrdersTabAfterItsRefusals()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Placer", "00700:HKEX");
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("back");
            OpenOrderPageFromQuote(lvPhone);

            // What the server refuses stays on the confirm page as a toast.
            foreach (var (lvPrice, lvQty, lvMessage) in new[]
            {
                ("350.1", "100", "The price is not on a valid tick of the spread table."),
                ("350.2", "150", "The quantity must be a multiple of the lot size (100)."),
                ("350.2", "10000", "Insufficient buying power.")
            })
            {
                // Both editors are retyped on each pass, because back returns to the order page
                // with the previous values still in place.
                TypeIn(lvPhone, 1, lvPrice);
                TypeIn(lvPhone, 2, lvQty);
                lvPhone.Tap("Place Order");
                lvPhone.Tap("button \"Confirm\"");
                Assert.Contains("(toast) " + lvMessage, lvPhone.Screen);
                Assert.Contains("(OrderConfirmPage)", lvPhone.Screen);
                lvPhone.Do("back");
            }
            // None of the three refusals left an order on the server.
            Assert.Empty(OrdersOf(lvUser));

            // The price is still 350.2 from the last pass, and 100 shares cost 35,020, which the
            // account can buy.
            TypeIn(lvPhone, 2, "100");
            lvPhone.Tap("Place Order");
            lvPhone.Tap("button \"Confirm\"");

            Assert.Contains("(toast) Order sent!", lvPhone.Screen);
            Assert.Contains("[4 Orders]", lvPhone.Screen);
            Assert.Contains("(OrderHistoryPage)", lvPhone.Screen);
            var lvOrder = Assert.Single(OrdersOf(lvUser));
            // The order is bought at the quote's ask and is stored with status FLL.
            Assert.Equal(("B", "00700", 100L, 350.2m, "FLL"), (lvOrder.BS, lvOrder.InstrumentId, lvOrder.Qty, lvOrder.Price.Value, lvOrder.Status));

            // The order pages are closed: the Markets tab is back on the quote.
            lvPhone.Do("tab 2");
            Assert.Contains("(MarketQuotePage)", lvPhone.Screen);
        }

        [Fact]
        public void TheOrderListShowsTheServersOrdersAndTheFilterNarrowsIt()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Lister");
            // These make three orders: 100 at the ask 350.2, stored as Filled; 200 at 340, left
            // Queued; and 500 of 02800, cancelled next.
            PlaceOrder(lvUser, "B", "00700", "100", "350.2");
            PlaceOrder(lvUser, "B", "00700", "200", "340");
            lock (Store.Gate)
            {
                // Cancels by the group id of the order just placed, inside the lock like the other
                // Store changes.
                TradingHandlers.CancelOrder(new Req { User = lvUser, Form = new Dictionary<string, string> { ["orderGroupID"] = PlaceOrder(lvUser, "B", "02800", "500", "18").GroupId } });
            }
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("back");

            lvPhone.Do("tab 4");
            // The Orders tab opens on the Queued filter, so only the 340 order is listed.
            Assert.Contains("row: TENCENT | 00700 | Buy | Price | 340.000 | Qty | 200 | Gross Amount | 68,000.00 | Filled Qty | 0 | Queued", lvPhone.Screen);
            Assert.Contains("1 record", lvPhone.Screen);
            ShowOrders(lvPhone, 2);
            // The Gross Amount is 350.200 × 100 = 35,020.00.
            Assert.Contains("Price | 350.200 | Qty | 100 | Gross Amount | 35,020.00 | Filled Qty | 100 | Filled", lvPhone.Screen);
            Assert.Contains("1 record", lvPhone.Screen);
            ShowOrders(lvPhone, 3);
            Assert.Contains("row: TRACKER FUND | 02800 | Buy | Price | 18.000 | Qty | 500", lvPhone.Screen);
            Assert.Contains("1 record", lvPhone.Screen);
            ShowOrders(lvPhone, 4);
            // The All filter lists the three orders together.
            Assert.Contains("3 records", lvPhone.Screen);
        }

        [Fact]
        public void AQueuedOrderIsCancelledAfterConfirmingAndListedAsCancelled()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Canceller");
            var lvOrder = PlaceOrder(lvUser, "B", "00700", "200", "340");
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("back");
            lvPhone.Do("tab 4");
            // circle.png is the action icon on the only queued row; it opens the row's Cancel and
            // Modify choices.
            lvPhone.Tap("circle.png");
            lvPhone.Tap("Cancel Order");
            Assert.Contains("(alert) Cancel this order?", lvPhone.Screen);

            lvPhone.Do("alert accept");
            Assert.Contains("(toast) Order cancelled.", lvPhone.Screen);
            // The order object in Store is updated in place, so the reference returned when the
            // order was placed now reads CAN.
            Assert.Equal("CAN", lvOrder.Status);
            ShowOrders(lvPhone, 3);
            Assert.Contains("Price | 340.000 | Qty | 200 | Gross Amount | 68,000.00 | Filled Qty | 0 | Cancelled", lvPhone.Screen);
        }

        [Fact]
        public void AQueuedOrdersPriceIsModifiedAndTheListShowsTheNewPriceAfterItsRefusals()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Modifier");
            var lvOrder = PlaceOrder(lvUser, "B", "00700", "200", "340");
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("back");
            lvPhone.Do("tab 4");
            lvPhone.Tap("circle.png");
            lvPhone.Tap("Modify Order");
            Assert.Contains("Modify Buy Order", lvPhone.Screen);
            Assert.Contains("editor \"340.000\"", lvPhone.Screen);
            // The page keeps the quantity read-only and shows it greyed.
            Assert.Contains("editor \"\" (200) (disabled)", lvPhone.Screen);

            // An unchanged price is refused on the page, a price off the spread table by the server.
            lvPhone.Tap("button \"Confirm\"");
            Assert.Contains("(toast) Price and quantity have not changed.", lvPhone.Screen);
            TypeIn(lvPhone, 1, "340.1");
            lvPhone.Tap("button \"Confirm\"");
            Assert.Contains("(toast) The price is not on a valid tick of the spread table.", lvPhone.Screen);
            // The server refused 340.1, so the stored price is still 340.
            Assert.Equal(340m, lvOrder.Price);

            TypeIn(lvPhone, 1, "342");
            // 342 × 200 = 68,400.000, recomputed as soon as the price is typed.
            Assert.Contains("Reference Amount | HKD 68,400.000", lvPhone.Screen);
            lvPhone.Tap("button \"Confirm\"");

            Assert.Contains("(toast) Instruction sent!", lvPhone.Screen);
            Assert.Contains("(OrderHistoryPage)", lvPhone.Screen);
            // The accepted modification changes the same Order object's price.
            Assert.Equal(342m, lvOrder.Price);
            Assert.Contains("Price | 342.000 | Qty | 200 | Gross Amount | 68,400.00 | Filled Qty | 0 | Queued", lvPhone.Screen);
        }

        [Fact]
        public void AHeldPositionOpensTheOrderPageFilledInFromMyPortfolioOrAnInvestors()
        {
            var lvPhone = Phone.Start();
            var lvInvestor = NewUser("Investor");
            // The investor holds 1200 and the user 800 of 00005; each buy fills at 64.35.
            PlaceOrder(lvInvestor, "B", "00005", "1200", "64.35");
            var lvUser = NewUser("Holder");
            PlaceOrder(lvUser, "B", "00005", "800", "64.35");
            lock (Store.Gate)
            {
                // The follow is added directly on the server, so the investor appears under the
                // user's following list.
                lvUser.Follows.Add(lvInvestor.Id);
            }
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("back");

            // My portfolio: sell the holding.
            lvPhone.Tap("Net Equity");
            lvPhone.Tap("tap: Positions");
            lvPhone.Tap("00005 HSBC HOLDINGS");
            Assert.Contains("sheet 1 \"Buy at Quote\" | sheet 2 \"Sell Holdings\"", lvPhone.Screen);
            lvPhone.Do("sheet 2");
            Assert.Contains("(InputOrderPageNew)", lvPhone.Screen);
            Assert.Contains("00005 | HSBC HOLDINGS", lvPhone.Screen);
            // Selling holdings fills the quantity and the maximum sell quantity with the 800 held.
            Assert.Contains("editor \"800\"", lvPhone.Screen);
            Assert.Contains("Max. Sell Qty | 800", lvPhone.Screen);
            lvPhone.Tap("tap: Bid");
            lvPhone.Tap("Place Order");
            Assert.Contains("Confirm Sell Order", lvPhone.Screen);
            Assert.Contains("Quantity | 800", lvPhone.Screen);

            // An investor I follow: buy what they hold.
            lvPhone.Do("back");
            lvPhone.Do("back");
            // The first count under the avatar: the people I follow.
            lvPhone.Do("tap 3");
            lvPhone.Tap("Investor");
            Assert.Contains("(UserPortfolioPage)", lvPhone.Screen);
            lvPhone.Tap("tap: Positions");
            lvPhone.Tap("00005 HSBC HOLDINGS | 64.350");
            lvPhone.Do("sheet 1");
            Assert.Contains("(InputOrderPageNew)", lvPhone.Screen);
            Assert.Contains("00005 | HSBC HOLDINGS", lvPhone.Screen);
            // 00005 trades in lots of 400.
            Assert.Contains("Lot Size | 400", lvPhone.Screen);
        }

        [Fact]
        public void ACommunityTradeIsCopiedIntoAFilledInOrderPage()
        {
            var lvPhone = Phone.Start();
            var lvTrader = NewUser("Trader");
            PlaceOrder(lvTrader, "B", "00005", "400", "64.35");
            // The trader's sell at 70 is the trade shown in the community feed.
            PlaceOrder(lvTrader, "S", "00005", "400", "70");
            var lvUser = NewUser("Copier");
            lock (Store.Gate)
            {
                lvUser.Follows.Add(lvTrader.Id);
            }
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("back");
            lvPhone.Tap("Stock Forum");
            lvPhone.Tap("tap: Trades");
            Assert.Contains("Sell 400 00005 HSBC HOLDINGS @ 70", lvPhone.Screen);

            lvPhone.Tap("Copy Sell");
            Assert.Contains("(InputOrderPageNew)", lvPhone.Screen);
            Assert.Contains("00005 | HSBC HOLDINGS", lvPhone.Screen);
            // Tapping Ask sets the price to the quote's 64.350, which replaces the copied 70 on
            // the confirm page.
            lvPhone.Tap("tap: Ask");
            TypeIn(lvPhone, 2, "400");
            lvPhone.Tap("Place Order");
            Assert.Contains("Confirm Sell Order", lvPhone.Screen);
            Assert.Contains("Stock Code | 00005", lvPhone.Screen);
            Assert.Contains("Price | 64.350", lvPhone.Screen);
        }

        [Fact]
        public void AnAccountTheServerMarksAsNotTradingIsRefusedOnTheOrderPage()
        {
            var lvPhone = Phone.Start();
            var lvUser = NewUser("Blocked", "00700:HKEX");
            lock (Store.Gate)
            {
                // Marks the user's first account as not trading, under the Store lock.
                lvUser.Accounts[0].State = "0";
            }
            LogIn(lvPhone, lvUser.Email);
            lvPhone.Do("back");
            OpenOrderPageFromQuote(lvPhone);
            TypeIn(lvPhone, 2, "100");
            lvPhone.Tap("Place Order");
            // The refusal comes before the confirm page is reached, so no order is placed.
            Assert.Contains("(toast) This product cannot be traded.", lvPhone.Screen);
            Assert.Contains("(InputOrderPageNew)", lvPhone.Screen);
            Assert.Empty(OrdersOf(lvUser));
        }
    }
}
