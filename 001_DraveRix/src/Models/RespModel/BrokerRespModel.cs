/*
 * One broker's listing data: ID, name, logo, client ID, account-opening support and account state,
 * all strings. It does not derive from AbsRespModel, so it has no status or success checks.
 */
using System;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class BrokerRespModel
    {
        [JsonProperty("id")]
        public String ID { get; set; }

        [JsonProperty("name")]
        public String Name { get; set; }

        [JsonProperty("logo")]
        public String Logo { get; set; }

        [JsonProperty("client_id")]
        public String ClientID { get; set; }

        /// <summary>
        /// 是否支援線上開戶
        /// 0：支援
        /// 1：不支援
        /// </summary>
        [JsonProperty("support_account_opening")]
        public String
            SupportAccountOpening{get;set;}

        /// <summary>
        /// 帳戶狀態
        /// 0：正常
        /// 1：帳戶設定異常
        /// 2：凍結
        /// 3：不合格
        /// </summary>
        [JsonProperty("account_state")]
        public String AccountState { get; set; }
    }
}
