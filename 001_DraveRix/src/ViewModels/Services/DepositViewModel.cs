/*
 * Shows the bank details a client deposits to and sends a deposit notice. LoadDepositCommand sends
 * a GET enquiry for the client in ClientID. DepositTransferCommand posts an HKD amount with
 * remarks. Both requests go through ServicesDispatcher and return to the same RequsetCallBack,
 * which tells them apart by response type. Each flow has its own busy flag, IsBusy for the enquiry
 * and TransferIsBusy for the transfer, so one flow never blocks the other. ClientID must be
 * assigned before either command runs.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using Xamarin.Forms;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Runtime;

namespace DraveRix.ViewModels.Services
{
    public class DepositViewModel : BaseViewModel
    {
        #region 定义数据变量

        private string _clientID;
        public string ClientID
        {
            get { return _clientID; }
            set { SetProperty(ref _clientID, value); }
        }

        private string _accountName;
        public string AccountName
        {
            get { return _accountName; }
            set { SetProperty(ref _accountName, value); }
        }

        private string _swiftCode;
        public string SwiftCode
        {
            get { return _swiftCode; }
            set { SetProperty(ref _swiftCode, value); }
        }

        private string _accountNumber;
        public string AccountNumber
        {
            get { return _accountNumber; }
            set { SetProperty(ref _accountNumber, value); }
        }

        private string _accountAddress;
        public string AccountAddress
        {
            get { return _accountAddress; }
            set { SetProperty(ref _accountAddress, value); }
        }

        private string _bankName;
        public string BankName
        {
            get { return _bankName; }
            set { SetProperty(ref _bankName, value); }
        }

        private string _bankAddress;
        public string BankAddress
        {
            get { return _bankAddress; }
            set { SetProperty(ref _bankAddress, value); }
        }

        /// <summary>
        /// Filled from the enquiry reply as the client ID and client name joined by one space, e.g.
        /// "C001" and "Chan" give "C001 Chan".
        /// </summary>
        private string _remittanceRemarks;
        public string RemittanceRemarks
        {
            get { return _remittanceRemarks; }
            set { SetProperty(ref _remittanceRemarks, value); }
        }

        #endregion

        #region 加载存款信息

        public DepositViewModel()
        {
            
        }

        private Command loadDepositCommand;
        public Command LoadDepositCommand
        {
            get
            {
                // Built once on first read; CanExecute is false while IsBusy is set, and is
                // re-read only when ChangeCanExecute is called.
                return loadDepositCommand ??
                    (loadDepositCommand = new Command(async () => await ExecuteLoadDepositCommand(), () => { return !IsBusy; }));
            }
        }

        private async Task ExecuteLoadDepositCommand()
        {
            // This re-check runs before IsBusy is set, so the IsBusy guard in
            // LoadDepositCommandAction is what stops a second tap from sending a second request;
            // the callback re-checks after clearing the flag.
            LoadDepositCommand.ChangeCanExecute();
            LoadDepositCommandAction();
        }

        private void LoadDepositCommandAction()
        {
            // Stays true until RequsetCallBack receives the enquiry reply.
            if (IsBusy)
                return;

            IsBusy = true;

            var model = new DepositWithdrawalEnquiryReqModel();
            // Reads the backing field directly, so a ClientID that was never set is sent as null.
            model.ClientID = _clientID;
            model.DepositWithdrawalType = EnumExtensions.GetStringValue(ReqOrRespArgType.DEPOSIT);
            model.ReqMode = AbsReqModel.RequstMode.Get;

            ServicesDispatcher.GetInstance().SendRequest(model, RequsetCallBack, ParserMode.Json);
        }

        #endregion

        #region 定义数据变量

        /// <summary>
        /// Busy flag for the transfer only, kept apart from IsBusy so a running enquiry does not
        /// disable the deposit button.
        /// </summary>
        private bool _transferIsBusy;
        public bool TransferIsBusy
        {
            get { return _transferIsBusy; }
            set { SetProperty(ref _transferIsBusy, value); }
        }

        private string _amountEntryText;
        public string AmountEntryText
        {
            get { return _amountEntryText; }
            set { SetProperty(ref _amountEntryText, value); }
        }

        private string _remarksEditorText;
        public string RemarksEditorText
        {
            get { return _remarksEditorText; }
            set { SetProperty(ref _remarksEditorText, value); }
        }

        #endregion

        #region 存款

        private Command _depositTransferCommand;
        public Command DepositTransferCommand
        {
            get
            {
                return _depositTransferCommand ??
                    (_depositTransferCommand = new Command(async () => await ExecuteDepositTransferCommand(), () => { return !TransferIsBusy; }));
            }
        }

        private async Task ExecuteDepositTransferCommand()
        {
            DepositTransferCommand.ChangeCanExecute();
            // A blank client ID or amount sends nothing and leaves TransferIsBusy false, so the
            // command stays enabled.
            if (!string.IsNullOrWhiteSpace(ClientID) && !string.IsNullOrWhiteSpace(AmountEntryText))
            {
                DepositTransferAction();
            }
        }

        private void DepositTransferAction()
        {
            if (TransferIsBusy)
                return;

            TransferIsBusy = true;

            var model = new DepositWithdrawalTransferReqModel();
            model.CliendID = ClientID;
            // The currency is fixed, and the amount is passed on as the raw entry text with no
            // parsing or range check here.
            model.CurrencyCode = "HKD";
            model.Amount = AmountEntryText;
            model.Remark = RemarksEditorText;
            model.DepositWithdrawalType = EnumExtensions.GetStringValue(ReqOrRespArgType.DEPOSIT);
            model.ReqMode = AbsReqModel.RequstMode.Post;

            ServicesDispatcher.GetInstance().SendRequest(model, RequsetCallBack, ParserMode.Json);
        }
        #endregion

        /// <summary>
        /// Called for both request types; each branch clears only its own busy flag and
        /// re-evaluates only its own command.
        /// </summary>
        protected async override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is DepositWithdrawalEnquiryRespModel)
            {
                var curResp = model as DepositWithdrawalEnquiryRespModel;
                if (curResp != null && curResp.IsSuccess)
                {
                    RemittanceRemarks = curResp.ClientID + " " + curResp.ClientName;

                    if (curResp.BankInfoData != null)
                    {
                        AccountName = curResp.BankInfoData.AccountName;
                        SwiftCode = curResp.BankInfoData.SwiftCode;
                        AccountNumber = curResp.BankInfoData.AccountNumber;
                        AccountAddress = curResp.BankInfoData.AccountAddress;
                        BankName = curResp.BankInfoData.BankName;
                        // String concatenation treats a null part as empty, so with no second
                        // address line the result ends with a bare line break.
                        BankAddress = curResp.BankInfoData.BankAddress + "\r\n" + curResp.BankInfoData.BankAddress2;
                    }
                }
                // Cleared on a failed reply too, so the user can retry the enquiry.
                IsBusy = false;
                LoadDepositCommand.ChangeCanExecute();
            }

            if (model is DepositWithdrawalTransferRespModel)
            {
                var curResp = model as DepositWithdrawalTransferRespModel;
                if (curResp != null && curResp.IsSuccess)
                {
                    DependencyService.Get<Interface.ICrossPlatformServices>().ToastAlert(curResp.ResultMessage);
                    // Only a successful transfer shows the server's message and closes the page;
                    // on failure the page stays open with the entries kept.
                    await CurrentPage.OnPageFinish();
                }
                TransferIsBusy = false;
                DepositTransferCommand.ChangeCanExecute();
            }
        }

   }
}
