using Newtonsoft.Json;
using DraveRix.Common;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One order row. Every server field stays a raw string; Selected is local UI state that raises
    /// change events for binding.
    /// </summary>
    public class OrderInfoModel : ObservableObject
    {
        // Select.
        private bool _selected;

        /// <summary>
        /// Gets or sets the activation date.
        /// </summary>
        /// <value>The activation date.</value>
        [JsonProperty("activationDate")]
        public string ActivationDate { get; set; }

        /// <summary>
        /// Gets or sets the approval reason.
        /// </summary>
        /// <value>The approval reason.</value>
		[JsonProperty("approvalReason")]
		public string ApprovalReason { get; set; }

        /// <summary>
        /// Gets or sets the approval time.
        /// </summary>
        /// <value>The approval time.</value>
		[JsonProperty("approvalTime")]
		public string ApprovalTime { get; set; }

        /// <summary>
        /// Gets or sets the avg price.
        /// </summary>
        /// <value>The avg price.</value>
		[JsonProperty("avgPrice")]
		public string AvgPrice { get; set; }

        /// <summary>
        /// Gets or sets the BS.
        /// </summary>
        /// <value>The BS.</value>
		[JsonProperty("BS")]
		public string BS { get; set; }

        /// <summary>
        /// Gets or sets the branch I.
        /// </summary>
        /// <value>The branch I.</value>
		[JsonProperty("branchID")]
		public string BranchID { get; set; }

        /// <summary>
        /// Gets or sets the broker I.
        /// </summary>
        /// <value>The broker I.</value>
		[JsonProperty("brokerID")]
		public string BrokerID { get; set; }

        /// <summary>
        /// Gets or sets the cancel qty.
        /// </summary>
        /// <value>The cancel qty.</value>
		[JsonProperty("cancelQty")]
		public string CancelQty { get; set; }

        /// <summary>
        /// Gets or sets the cancel request.
        /// </summary>
        /// <value>The cancel request.</value>
		[JsonProperty("cancelRequest")]
		public string CancelRequest { get; set; }

        /// <summary>
        /// Gets or sets the channel I.
        /// </summary>
        /// <value>The channel I.</value>
		[JsonProperty("channelID")]
		public string ChannelID { get; set; }

        /// <summary>
        /// Gets or sets the client I.
        /// </summary>
        /// <value>The client I.</value>
		[JsonProperty("clientID")]
		public string ClientID { get; set; }

        /// <summary>
        /// Gets or sets the client remarks.
        /// </summary>
        /// <value>The client remarks.</value>
		[JsonProperty("clientRemarks")]
		public string ClientRemarks { get; set; }

        /// <summary>
        /// Gets or sets the conditioned order group I.
        /// </summary>
        /// <value>The conditioned order group I.</value>
        [JsonProperty("conditionedOrderGroupID")]
		public string ConditionedOrderGroupID { get; set; }

        /// <summary>
        /// Gets or sets the contact phone.
        /// </summary>
        /// <value>The contact phone.</value>
        [JsonProperty("contactPhone")]
		public string ContactPhone { get; set; }

        /// <summary>
        /// Gets or sets the currency I.
        /// </summary>
        /// <value>The currency I.</value>
        [JsonProperty("currencyID")]
		public string CurrencyID { get; set; }

        /// <summary>
        /// Gets or sets the exceeded amt.
        /// </summary>
        /// <value>The exceeded amt.</value>
        [JsonProperty("exceededAmt")]
		public string ExceededAmt { get; set; }

        /// <summary>
        /// Gets or sets the filled qty.
        /// </summary>
        /// <value>The filled qty.</value>
        [JsonProperty("filledQty")]
		public string FilledQty { get; set; }

        /// <summary>
        /// Gets or sets the good till date.
        /// </summary>
        /// <value>The good till date.</value>
        [JsonProperty("goodTillDate")]
		public string GoodTillDate { get; set; }

        /// <summary>
        /// Gets or sets the gross amt.
        /// </summary>
        /// <value>The gross amt.</value>
        [JsonProperty("grossAmt")]
		public string GrossAmt { get; set; }

        /// <summary>
        /// Gets or sets the hedge.
        /// </summary>
        /// <value>The hedge.</value>
        [JsonProperty("hedge")]
		public string Hedge { get; set; }

        /// <summary>
        /// Gets or sets the host I.
        /// </summary>
        /// <value>The host I.</value>
        [JsonProperty("hostID")]
		public string HostID { get; set; }

        /// <summary>
        /// Gets or sets the input time.
        /// </summary>
        /// <value>The input time.</value>
        [JsonProperty("inputTime")]
		public string InputTime { get; set; }

        /// <summary>
        /// Gets or sets the name of the instrument chinese short.
        /// </summary>
        /// <value>The name of the instrument chinese short.</value>
        [JsonProperty("instrumentChineseShortName")]
		public string InstrumentChineseShortName { get; set; }

        /// <summary>
        /// Gets or sets the instrument I.
        /// </summary>
        /// <value>The instrument I.</value>
        [JsonProperty("instrumentID")]
		public string InstrumentID { get; set; }

        /// <summary>
        /// Gets or sets the name of the instrument short.
        /// </summary>
        /// <value>The name of the instrument short.</value>
        [JsonProperty("instrumentShortName")]
		public string InstrumentShortName { get; set; }

        /// <summary>
        /// Gets or sets the investor class I.
        /// </summary>
        /// <value>The investor class I.</value>
        [JsonProperty("investorClassID")]
		public string InvestorClassID { get; set; }

        /// <summary>
        /// Gets or sets the investor group I.
        /// </summary>
        /// <value>The investor group I.</value>
        [JsonProperty("investorGroupID")]
		public string InvestorGroupID { get; set; }

        /// <summary>
        /// Gets or sets the is manual trade.
        /// </summary>
        /// <value>The is manual trade.</value>
        [JsonProperty("isManualTrade")]
		public string IsManualTrade { get; set; }

        /// <summary>
        /// Gets or sets the is odd lot.
        /// </summary>
        /// <value>The is odd lot.</value>
        [JsonProperty("isOddLot")]
		public string IsOddLot { get; set; }

        /// <summary>
        /// Gets or sets the is released.
        /// </summary>
        /// <value>The is released.</value>
        [JsonProperty("isReleased")]
		public string IsReleased { get; set; }

        /// <summary>
        /// Gets or sets the is post executed order.
        /// </summary>
        /// <value>The is post executed order.</value>
        [JsonProperty("isPostExecutedOrder")]
		public string IsPostExecutedOrder { get; set; }

        /// <summary>
        /// Gets or sets the last modified user I.
        /// </summary>
        /// <value>The last modified user I.</value>
        [JsonProperty("lastModifiedUserID")]
		public string LastModifiedUserID { get; set; }

        /// <summary>
        /// Gets or sets the last trade time.
        /// </summary>
        /// <value>The last trade time.</value>
        [JsonProperty("lastTradeTime")]
		public string LastTradeTime { get; set; }

        /// <summary>
        /// Gets or sets the market I.
        /// </summary>
        /// <value>The market I.</value>
        [JsonProperty("marketID")]
		public string MarketID { get; set; }

        /// <summary>
        /// Gets or sets the modified time.
        /// </summary>
        /// <value>The modified time.</value>
        [JsonProperty("modifiedTime")]
		public string ModifiedTime { get; set; }

        /// <summary>
        /// Gets or sets the modify order I.
        /// </summary>
        /// <value>The modify order I.</value>
        [JsonProperty("modifyOrderID")]
		public string ModifyOrderID { get; set; }

        /// <summary>
        /// Gets or sets the net amt.
        /// </summary>
        /// <value>The net amt.</value>
        [JsonProperty("netAmt")]
		public string NetAmt { get; set; }

        /// <summary>
        /// Gets or sets the og ack time.
        /// </summary>
        /// <value>The og ack time.</value>
        [JsonProperty("OGAckTime")]
		public string OGAckTime { get; set; }

        /// <summary>
        /// Gets or sets the O sQty.
        /// </summary>
        /// <value>The O sQty.</value>
        [JsonProperty("OSQty")]
		public string OSQty { get; set; }

        /// <summary>
        /// Gets or sets the order group I.
        /// </summary>
        /// <value>The order group I.</value>
        [JsonProperty("orderGroupID")]
		public string OrderGroupID { get; set; }

        /// <summary>
        /// Gets or sets the order I.
        /// </summary>
        /// <value>The order I.</value>
        [JsonProperty("orderID")]
		public string OrderID { get; set; }

        /// <summary>
        /// Gets or sets the type of the order.
        /// </summary>
        /// <value>The type of the order.</value>
        [JsonProperty("orderType")]
		public string OrderType { get; set; }

        /// <summary>
        /// Gets or sets the origin.
        /// </summary>
        /// <value>The origin.</value>
        [JsonProperty("origin")]
		public string Origin { get; set; }

        /// <summary>
        /// Gets or sets the pend action.
        /// </summary>
        /// <value>The pend action.</value>
        [JsonProperty("pendAction")]
		public string PendAction { get; set; }

        /// <summary>
        /// Gets or sets the pend price.
        /// </summary>
        /// <value>The pend price.</value>
        [JsonProperty("pendPrice")]
		public string PendPrice { get; set; }

        /// <summary>
        /// Gets or sets the pend qty.
        /// </summary>
        /// <value>The pend qty.</value>
        [JsonProperty("pendQty")]
		public string PendQty { get; set; }

        /// <summary>
        /// Gets or sets the price.
        /// </summary>
        /// <value>The price.</value>
        [JsonProperty("price")]
		public string Price { get; set; }

        /// <summary>
        /// Gets or sets the qty.
        /// </summary>
        /// <value>The qty.</value>
        [JsonProperty("qty")]
		public string Qty { get; set; }

        /// <summary>
        /// Gets or sets the reject reason.
        /// </summary>
        /// <value>The reject reason.</value>
        [JsonProperty("rejectReason")]
		public string RejectReason { get; set; }

        /// <summary>
        /// Gets or sets the remark.
        /// </summary>
        /// <value>The remark.</value>
        [JsonProperty("remark")]
		public string Remark { get; set; }

        /// <summary>
        /// Gets or sets the report ack time.
        /// </summary>
        /// <value>The report ack time.</value>
        [JsonProperty("reportAckTime")]
		public string ReportAckTime { get; set; }

        /// <summary>
        /// Gets or sets the report time.
        /// </summary>
        /// <value>The report time.</value>
        [JsonProperty("reportTime")]
		public string ReportTime { get; set; }

        /// <summary>
        /// Gets or sets the scrip.
        /// </summary>
        /// <value>The scrip.</value>
        [JsonProperty("scrip")]
		public string Scrip { get; set; }

        /// <summary>
        /// Gets or sets the name of the short.
        /// </summary>
        /// <value>The name of the short.</value>
        [JsonProperty("shortName")]
		public string ShortName { get; set; }

        /// <summary>
        /// Gets or sets the short sell.
        /// </summary>
        /// <value>The short sell.</value>
        [JsonProperty("shortSell")]
		public string ShortSell { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        [JsonProperty("status")]
		public string Status { get; set; }

        /// <summary>
        /// Gets or sets the type of the stop order.
        /// </summary>
        /// <value>The type of the stop order.</value>
        [JsonProperty("stopOrderType")]
		public string StopOrderType { get; set; }

        /// <summary>
        /// Gets or sets the stop price.
        /// </summary>
        /// <value>The stop price.</value>
        [JsonProperty("stopPrice")]
		public string StopPrice { get; set; }

        /// <summary>
        /// Gets or sets the stop trigger time.
        /// </summary>
        /// <value>The stop trigger time.</value>
        [JsonProperty("stopTriggerTime")]
		public string StopTriggerTime { get; set; }

        /// <summary>
        /// Gets or sets the supervisor I.
        /// </summary>
        /// <value>The supervisor I.</value>
        [JsonProperty("supervisorID")]
		public string SupervisorID { get; set; }

        /// <summary>
        /// Gets or sets the supervisor rejected.
        /// </summary>
        /// <value>The supervisor rejected.</value>
        [JsonProperty("supervisorRejected")]
		public string SupervisorRejected { get; set; }

        /// <summary>
        /// Gets or sets the trade time.
        /// </summary>
        /// <value>The trade time.</value>
        [JsonProperty("tradeTime")]
		public string TradeTime { get; set; }

        /// <summary>
        /// Gets or sets the is modifiable.
        /// </summary>
        /// <value>The is modifiable.</value>
        [JsonProperty("isModifiable")]
		public string IsModifiable { get; set; }

        /// <summary>
        /// Gets or sets the is cancelable.
        /// </summary>
        /// <value>The is cancelable.</value>
		[JsonProperty("isCancelable")]
		public string IsCancelable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:DraveRix.Models.RespModel.OrderInfoModel"/> is selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
		public bool Selected
        {
            // Selected has no JsonProperty, but Json.NET still maps a "Selected" key by name, so a
            // reply carrying one would set it.
            get { return _selected; }
            // SetProperty raises the change event only through the ObservableObject base, which is
            // what lets a bound list refresh.
            set { SetProperty(ref _selected, value); }
        }
    }
}
