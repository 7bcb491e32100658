/*
 * One market entry of the broker configuration, holding the market name and its order types. The
 * list binds to the singular "order_type" key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class BrokerTradingInfoMode
    {
        /// <summary>
        /// 交易地區
        /// </summary>
        [JsonProperty("market")]
        public string Market{get;set;}

        /// <summary>
        /// 交易方式
        /// </summary>
        [JsonProperty("order_type")]
        public List<String> OrderTypes
        {
            get;set;
        }
    }
}
