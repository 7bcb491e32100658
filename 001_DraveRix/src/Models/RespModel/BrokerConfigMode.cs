/*
 * Broker configuration holding the per-market trading entries read from the "trading" key;
 * BrokerInfoMode nests it.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class BrokerConfigMode
    {
        /// <summary>
        /// 交易地區
        /// </summary>
        [JsonProperty("trading")]
        public List<BrokerTradingInfoMode> BrokerTradingInfo
        {
            get;set;
        }

        public BrokerConfigMode()
        {
        }
    }
}
