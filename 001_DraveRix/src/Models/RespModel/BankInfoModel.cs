using DraveRix.Common;

using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Deposit bank details. These are public fields rather than properties, and each is mapped
    /// from its JSON key.
    /// </summary>
    public class BankInfoModel
    {
        /// <summary>
        /// 入金戶名
        /// </summary>
        [JsonProperty("name")]
        public string AccountName;

        /// <summary>
        /// 入金幣別SWIFT CODE 1
        /// </summary>
        [JsonProperty("swift")]
		public string SwiftCode;

		/// <summary>
		/// 入金幣別SWIFT CODE 2
		/// </summary>
		[JsonProperty("swift2")]
		public string SwiftCode2;

		/// <summary>
		/// 銀行帳號
		/// </summary>
		[JsonProperty("account")]
        public string AccountNumber;

        /// <summary>
        /// 入金戶地址
        /// </summary>
        [JsonProperty("addr")]
		public string AccountAddress;

		/// <summary>
		/// 入金銀行
		/// </summary>
		[JsonProperty("bank_name")]
        public string BankName;

        /// <summary>
        /// 銀行地址
        /// </summary>
        [JsonProperty("bank_addr")]
		public string BankAddress;

		/// <summary>
		/// 銀行地址 2
		/// </summary>
		[JsonProperty("bank_addr2")]
		public string BankAddress2;

		public BankInfoModel()
        {
        }
    }
}
