/*
 * Account figures read from JSON. Net equity and cash balance both arrive and stay as strings, so
 * any arithmetic needs parsing first.
 */
using DraveRix.Common;

using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class AccountDetailsModel
    {
        /// <summary>
        /// 帳戶淨資產(可用資金+庫存總市值)
        /// </summary>
        [JsonProperty("net_equity")]
        public string NetEquity { get; set; }

        /// <summary>
        /// 可用資金
        /// </summary>
        [JsonProperty("cash_balance")]
        public string CashBalance { get; set; }

        public AccountDetailsModel()
        {
		}
	}
}
