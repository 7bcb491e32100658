using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// The client's id and name with the company's receiving bank, for a deposit or withdrawal.
    /// </summary>
    public class DepositWithdrawalEnquiryRespModel : AbsRespModel
    {
        [JsonProperty("client_id")]
        public string ClientID { get; set; }

        [JsonProperty("client_name")]
        public string ClientName { get; set; }

        [JsonProperty("bank_info")]
        public BankInfoModel BankInfoData { get; set; }

        public DepositWithdrawalEnquiryRespModel()
        {
            Name = ModelName.DepositWithdrawalEnquiryRespModel;
        }
    }
}
