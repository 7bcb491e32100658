// Stand-in for the DraveRix app's back-end: order entry, enquiry, cancel, modify, instrument
// info and the spread table ("router/" paths), on the session's current sub-account.
//
// Fill rule (prices do not move here): a market order fills at once at the best ask (buy) or
// best bid (sell); a limit order (E or F) fills at once at that price when a buy is at or above
// the ask or a sell at or below the bid, and otherwise stays queued (BIX) until cancelled or
// modified to a crossing price. No fees are charged, so netAmt equals grossAmt.
namespace TradingServer
{
    public static class TradingHandlers
    {
        const string Pending = "BIX", Filled = "FLL", Cancelled = "CAN";

        public static bool IsPending(Order pOrder)
        {
            return pOrder.Status == Pending;
        }

        static Envelope OrderReply(string pNode, bool pSuccess, string pError, object pExtra = null)
        {
            var lvResp = new Dictionary<string, object>
            {
                ["isSuccess"] = pSuccess ? "Y" : "N",
                ["errorCode"] = pSuccess ? "" : "ST204",
                ["errorMessage"] = pError,
                ["returnCode"] = pSuccess ? "0" : "1",
                ["reasonsList"] = pSuccess ? new object[0] : new object[] { new { action = "reject", messageID = "", reason = pError } }
            };
            if (pExtra != null)
            {
                foreach (var lvProperty in pExtra.GetType().GetProperties())
                {
                    lvResp[lvProperty.Name] = lvProperty.GetValue(pExtra);
                }
            }
            return new Envelope("6", pSuccess ? "ST200" : "ST204", new Dictionary<string, object> { [pNode] = lvResp });
        }

        /// <summary>The tick of the spread table band that holds pPrice; a band edge is on the tick of both bands.</summary>
        static decimal Tick(Instrument pInstrument, decimal pPrice)
        {
            SpreadBand lvBand = Store.Data.SpreadTable.FirstOrDefault(b => b.TableCode == pInstrument.SpreadTable && b.FromPrice <= pPrice && pPrice <= b.ToPrice);
            return lvBand?.Spread ?? 0;
        }

        /// <summary>Checks price, quantity, cash and shares; null when the order may go in.</summary>
        static string Check(SubAccount pAccount, Instrument pInstrument, string pBS, string pType, decimal? pPrice, long pQty, Order pExcept = null)
        {
            if (pAccount.State != "1")
            {
                return "This account cannot trade now.";
            }
            if (pInstrument.Suspension == "Y")
            {
                return "Trading in " + pInstrument.Id + " is suspended.";
            }
            if (pQty <= 0 || (pType == "F" ? pQty >= pInstrument.LotSize : pQty % pInstrument.LotSize != 0))
            {
                return pType == "F" ? "An odd-lot order must be less than one lot (" + pInstrument.LotSize + ")." : "The quantity must be a multiple of the lot size (" + pInstrument.LotSize + ").";
            }
            if (pType != "M")
            {
                decimal lvTick = pPrice.HasValue ? Tick(pInstrument, pPrice.Value) : 0;
                if (lvTick == 0 || pPrice.Value % lvTick != 0)
                {
                    return "The price is not on a valid tick of the spread table.";
                }
            }
            if (pBS == "B")
            {
                decimal lvCost = (pPrice ?? pInstrument.Ask) * pQty;
                decimal lvFree = Store.Withdrawable(pAccount) + (pExcept == null ? 0 : (pExcept.Qty - pExcept.FilledQty) * (pExcept.Price ?? 0));
                if (lvCost > lvFree)
                {
                    return "Insufficient buying power.";
                }
            }
            else if (pQty > Store.Sellable(pAccount, pInstrument.Id, pExcept))
            {
                return "Insufficient shares to sell.";
            }
            return null;
        }

        /// <summary>Fills the order at once when it crosses the best price (see the rule at the top).</summary>
        static void TryFill(Order pOrder)
        {
            Instrument lvInstrument = Store.InstrumentById(pOrder.InstrumentId);
            bool lvBuy = pOrder.BS == "B";
            decimal lvPrice = lvBuy ? lvInstrument.Ask : lvInstrument.Bid;
            if (pOrder.Price.HasValue && (lvBuy ? pOrder.Price.Value < lvPrice : pOrder.Price.Value > lvPrice))
            {
                return;
            }
            SubAccount lvAccount = Store.AccountById(pOrder.SubId);
            long lvQty = pOrder.Qty - pOrder.FilledQty;
            if (!lvAccount.Positions.TryGetValue(pOrder.InstrumentId, out Position lvPosition))
            {
                lvPosition = lvAccount.Positions[pOrder.InstrumentId] = new Position();
            }
            Store.RollMonth(lvAccount);
            if (lvBuy)
            {
                lvAccount.Cash -= lvPrice * lvQty;
                lvPosition.Qty += lvQty;
                lvPosition.Cost += lvPrice * lvQty;
            }
            else
            {
                decimal lvAverage = lvPosition.Cost / lvPosition.Qty;
                decimal lvProfit = (lvPrice - lvAverage) * lvQty;
                lvAccount.Cash += lvPrice * lvQty;
                lvPosition.Qty -= lvQty;
                lvPosition.Cost -= lvAverage * lvQty;
                lvPosition.Realized += lvProfit;
                if (lvProfit > 0)
                {
                    lvAccount.ProfitableTrades++;
                }
            }
            if (lvPosition.Qty == 0 && lvPosition.Realized == 0)
            {
                lvAccount.Positions.Remove(pOrder.InstrumentId);
            }
            lvAccount.Trades++;
            pOrder.FilledQty = pOrder.Qty;
            pOrder.AvgPrice = lvPrice;
            pOrder.Status = Filled;
            pOrder.TradeTime = Store.Now();
            Store.Fills.Add(new Fill { SubId = lvAccount.InternalId, Datetime = pOrder.TradeTime, Text = Describe(pOrder, lvBuy ? "Bought" : "Sold", lvPrice) });
        }

        static string Describe(Order pOrder, string pVerb, decimal? pPrice)
        {
            Instrument lvInstrument = Store.InstrumentById(pOrder.InstrumentId);
            return $"{pVerb} {pOrder.Qty:#,0} {lvInstrument.Id} {lvInstrument.Name} @ " + (pPrice.HasValue ? Api.Num(pPrice.Value) : "market");
        }

        /// <summary>POST router/order: BS, instrumentID, price (empty for market), qty, isOddLot, orderType E/M/F.</summary>
        public static object EnterOrder(Req pReq)
        {
            SubAccount lvAccount = pReq.Account;
            Instrument lvInstrument = Store.InstrumentById(pReq.F("instrumentID"));
            string lvBS = pReq.F("BS"), lvType = pReq.F("orderType");
            if (lvInstrument == null)
            {
                return OrderReply("enterOrderResp", false, "Invalid stock code.");
            }
            if ((lvBS != "B" && lvBS != "S") || !new[] { "E", "M", "F" }.Contains(lvType) || !long.TryParse(pReq.F("qty").Replace(",", ""), out long lvQty))
            {
                return OrderReply("enterOrderResp", false, "Invalid order.");
            }
            decimal? lvPrice = null;
            if (lvType != "M")
            {
                if (!decimal.TryParse(pReq.F("price").Replace(",", ""), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal lvLimit))
                {
                    return OrderReply("enterOrderResp", false, "Please enter a price.");
                }
                lvPrice = lvLimit;
            }
            string lvError = Check(lvAccount, lvInstrument, lvBS, lvType, lvPrice, lvQty);
            if (lvError != null)
            {
                return OrderReply("enterOrderResp", false, lvError);
            }

            var lvOrder = new Order
            {
                GroupId = Store.NewId(), SubId = lvAccount.InternalId, InstrumentId = lvInstrument.Id, BS = lvBS, Type = lvType,
                Price = lvPrice, Qty = lvQty, Status = Pending, InputTime = Store.Now()
            };
            Store.Orders.Add(lvOrder);
            Store.Nodes.Add(new Node
            {
                Id = lvOrder.GroupId, Kind = "trading_bs_instructions", OwnerId = lvAccount.OwnerId, SubId = lvAccount.InternalId,
                BS = lvBS, InstrumentId = lvInstrument.Id, Created = lvOrder.InputTime, Body = Describe(lvOrder, lvBS == "B" ? "Buy" : "Sell", lvPrice)
            });
            TryFill(lvOrder);
            return OrderReply("enterOrderResp", true, "", new { messageID = lvOrder.GroupId, holdAmount = Api.Money(lvBS == "B" && IsPending(lvOrder) ? lvPrice.Value * lvQty : 0) });
        }

        /// <summary>GET router/order: every order of the current sub-account, newest first.</summary>
        public static object EnquiryOrder(Req pReq)
        {
            SubAccount lvAccount = pReq.Account;
            var lvOrders = Store.Orders.Where(o => o.SubId == lvAccount.InternalId).Reverse().Select(o => OrderRow(o, lvAccount));
            return Api.Ok(new { queryOrderInfoResp = new { isSuccess = "Y", errorCode = "", errorMessage = "", orderInfoList = lvOrders } });
        }

        static object OrderRow(Order pOrder, SubAccount pAccount)
        {
            Instrument lvInstrument = Store.InstrumentById(pOrder.InstrumentId);
            decimal lvGross = (pOrder.Status == Filled ? pOrder.AvgPrice : pOrder.Price ?? lvInstrument.Nominal) * pOrder.Qty;
            string lvOpen = IsPending(pOrder) ? "Y" : "N";
            return new
            {
                orderGroupID = pOrder.GroupId,
                orderID = pOrder.GroupId,
                clientID = pAccount.ClientId,
                isCancelable = lvOpen,
                isModifiable = pOrder.Type == "M" ? "N" : lvOpen,
                instrumentID = lvInstrument.Id,
                instrumentShortName = lvInstrument.Name,
                instrumentChineseShortName = lvInstrument.NameZh,
                shortName = lvInstrument.Name,
                marketID = lvInstrument.Market,
                currencyID = lvInstrument.Currency,
                BS = pOrder.BS,
                orderType = pOrder.Type,
                isOddLot = pOrder.Type == "F" ? "Y" : "N",
                qty = pOrder.Qty.ToString(),
                filledQty = pOrder.FilledQty.ToString(),
                OSQty = (IsPending(pOrder) ? pOrder.Qty - pOrder.FilledQty : 0).ToString(),
                price = pOrder.Price.HasValue ? Api.Num(pOrder.Price.Value) : "",
                avgPrice = pOrder.FilledQty > 0 ? Api.Num(pOrder.AvgPrice) : "",
                grossAmt = Api.Money(lvGross),
                netAmt = Api.Money(lvGross),
                status = pOrder.Status,
                inputTime = Time(pOrder.InputTime),
                tradeTime = pOrder.TradeTime > 0 ? Time(pOrder.TradeTime) : ""
            };
        }

        static string Time(long pMs)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(pMs).ToOffset(TimeSpan.FromHours(8)).ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>The order named by orderGroupID among the user's own accounts (the path's client id goes stale after a switch).</summary>
        static Order OwnOrder(Req pReq)
        {
            Order lvOrder = Store.Orders.FirstOrDefault(o => o.GroupId == pReq.F("orderGroupID"));
            return lvOrder != null && Store.AccountById(lvOrder.SubId).OwnerId == pReq.User.Id ? lvOrder : null;
        }

        public static object CancelOrder(Req pReq)
        {
            Order lvOrder = OwnOrder(pReq);
            if (lvOrder == null || !IsPending(lvOrder))
            {
                return OrderReply("cancelOrderResp", false, "This order cannot be cancelled.");
            }
            lvOrder.Status = Cancelled;
            return OrderReply("cancelOrderResp", true, "", new { orderGroupID = lvOrder.GroupId });
        }

        public static object ModifyOrder(Req pReq)
        {
            Order lvOrder = OwnOrder(pReq);
            if (lvOrder == null || !IsPending(lvOrder) || lvOrder.Type == "M")
            {
                return OrderReply("modifyOrderResp", false, "This order cannot be modified.");
            }
            var lvInvariant = System.Globalization.CultureInfo.InvariantCulture;
            if (!decimal.TryParse(pReq.F("newPrice").Replace(",", ""), System.Globalization.NumberStyles.Number, lvInvariant, out decimal lvPrice)
                || !long.TryParse(pReq.F("newQuantity").Replace(",", ""), out long lvQty) || lvQty < lvOrder.FilledQty)
            {
                return OrderReply("modifyOrderResp", false, "Please check the new price and quantity.");
            }
            string lvError = Check(Store.AccountById(lvOrder.SubId), Store.InstrumentById(lvOrder.InstrumentId), lvOrder.BS, lvOrder.Type, lvPrice, lvQty, lvOrder);
            if (lvError != null)
            {
                return OrderReply("modifyOrderResp", false, lvError);
            }
            lvOrder.Price = lvPrice;
            lvOrder.Qty = lvQty;
            TryFill(lvOrder);
            return OrderReply("modifyOrderResp", true, "", new { orderGroupID = lvOrder.GroupId, orderID = lvOrder.GroupId });
        }

        /// <summary>GET router/instrument/{code}?marketID=HKEX.</summary>
        public static object InstrumentInfo(Req pReq)
        {
            Instrument lvInstrument = Store.InstrumentById(pReq.Seg[2]);
            if (lvInstrument == null || (pReq.Q("marketID").Length > 0 && pReq.Q("marketID") != lvInstrument.Market))
            {
                return new Envelope("6", "ST204", new { queryInstrumentInfoResp = new { isSuccess = "N", errorCode = "30001", errorMessage = "Invalid stock code." } });
            }
            return Api.Ok(new
            {
                queryInstrumentInfoResp = new
                {
                    isSuccess = "Y",
                    errorCode = "",
                    currencyID = lvInstrument.Currency,
                    instrumentID = lvInstrument.Id,
                    marketID = lvInstrument.Market,
                    spreadTableCode = lvInstrument.SpreadTable,
                    lotsize = lvInstrument.LotSize.ToString(),
                    shortName = lvInstrument.Name,
                    chineseShortName = lvInstrument.NameZh
                }
            });
        }

        /// <summary>GET router/instrument/{clientID}/getSpreadTable?spreadTableCode= (empty code: every table).</summary>
        public static object SpreadTable(Req pReq)
        {
            string lvCode = pReq.Q("spreadTableCode");
            var lvBands = Store.Data.SpreadTable.Where(b => lvCode.Length == 0 || b.TableCode == lvCode).Select(b => new
            {
                tableCode = b.TableCode,
                fromPrice = Api.Num(b.FromPrice),
                toPrice = Api.Num(b.ToPrice),
                spread = Api.Num(b.Spread)
            });
            return Api.Ok(new { spreadTableResp = new { isSuccess = "Y", errorCode = "", spreadTableList = lvBands } });
        }
    }
}
