/*
 * Wraps the list of tradable products read from the "trade_products" key; the list is a public
 * field, not a property.
 */
using System.Collections.Generic;
using DraveRix.Common;

using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class AccountConfigModel
    {
        [JsonProperty("trade_products")]
        public List<TradeProductsModel> TradeProducts;

        public AccountConfigModel()
        {
        }
    }
}
