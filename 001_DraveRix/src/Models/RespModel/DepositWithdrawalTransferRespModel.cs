namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of a deposit or withdrawal request; the result text is shown to the user.
    /// </summary>
    public class DepositWithdrawalTransferRespModel : AbsRespModel
    {
        /// <summary>
        /// The result text, set by the service on success.
        /// </summary>
        public string ResultMessage { get; set; }

        public DepositWithdrawalTransferRespModel()
        {
            Name = ModelName.DepositWithdrawalTransferRespModel;
        }
    }
}
