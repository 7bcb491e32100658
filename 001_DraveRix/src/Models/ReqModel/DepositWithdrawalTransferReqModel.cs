/*
 * Submits a deposit or withdrawal for a client. The query text is built from the ID, currency,
 * amount, type and remark, with bank details added for withdrawals.
 */
using Newtonsoft.Json;
using System;
using DraveRix.Enums.String;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    public class DepositWithdrawalTransferReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string CliendID { get; set; }
        [JsonProperty("currency")]
        public string CurrencyCode { get; set; }
        [JsonProperty("amount")]
        public string Amount { get; set; }
        [JsonProperty("type")]
        public string DepositWithdrawalType { get; set; }
        [JsonProperty("swift")]
        public string SwiftCode { get; set; }
        [JsonProperty("account")]
        public string BankAccount { get; set; }
        [JsonProperty("institution")]
        public string BankName { get; set; }
        [JsonProperty("country")]
        public string Country { get; set; }
        [JsonProperty("remark")]
        public string Remark { get; set; }

        public DepositWithdrawalTransferReqModel()
        {
            Name = ModelName.DepositWithdrawalTransferReqModel;
        }
        public override string ToString()
        {
            var transferStr = "id=" + CliendID + "&currency=" + CurrencyCode + "&amount=" + Amount +
                   "&type=" + DepositWithdrawalType + "&remark=" + Remark;
            // Bank fields are added only when the type text equals the string value of WITHDRAWAL.
            // Equals runs on the enum's string, so a null type matches nothing and adds no bank
            // fields.
            if (ReqOrRespArgType.WITHDRAWAL.GetStringValue().Equals(DepositWithdrawalType)) {
                // A withdrawal therefore ends with
                // "&remark=R&swift=S&account=A&institution=I&country=C". Any other type stops
                // after remark, and null fields render as empty values.
                transferStr = transferStr + "&swift=" + SwiftCode + "&account=" + BankAccount +
                   "&institution=" + BankName + "&country=" + Country;
            }
            return transferStr;
        }
    }
}
