/*
 * Broker details from JSON: account-opening support, account state, broker ID and a nested
 * configuration. The account-opening flag binds to "account_opening" here but to
 * "support_account_opening" in BrokerRespModel.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class BrokerInfoMode
    {
        /// <summary>
        /// 是否支援線上開戶
        /// 0：支援
        /// 1：不支援
        /// </summary>
        [JsonProperty("account_opening")]
        public string 
            SupportAccountOpening { get; set; }

        /// <summary>
        /// 帳戶狀態
        /// 0：正常
        /// 1：帳戶設定異常
        /// 2：凍結
        /// 3：不合格
        /// </summary>
        [JsonProperty("account_state")]
        public string AccountState { get; set; }

        [JsonProperty("broker_id")]
        public string BrokerID { get; set; }

        [JsonProperty("broker_config")]
        public BrokerConfigMode BrokerConfig { get; set; }
    }
}
