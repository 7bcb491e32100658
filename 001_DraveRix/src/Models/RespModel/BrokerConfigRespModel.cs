/*
 * Broker configuration response built on OrderRespModel rather than directly on the base class. It
 * adds the allowed order types and the market list, both as string lists, and tags itself
 * BrokerConfigRespModel.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DraveRix.Common;

namespace DraveRix.Models.RespModel
{
    public class BrokerConfigRespModel : OrderRespModel
    {
        /// <summary>
        /// 可用委託類型
        /// 0：市價單,1：限價單,2：商品停損單,3：固定停損單
        /// </summary>
        [JsonProperty("order_types")]
        public List<String> OrderTypes { get; set; }

        /// <summary>
        /// 是否支援集中交易市場
        /// </summary>
        [JsonProperty("multiple_markets")]
        public List<String> MultipleMarkets { get; set; }

        /// <summary>
        ///  constructor
        /// </summary>
        public BrokerConfigRespModel()
        {
            Name = ModelName.BrokerConfigRespModel;
        }
    }
}
