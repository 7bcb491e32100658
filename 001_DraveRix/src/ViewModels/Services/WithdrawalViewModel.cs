/*
 * Drives a withdrawal form. The constructor sets the amount label and a one-entry HKD currency
 * picker. LoadWithdrawalCommand sends an enquiry for ClientID and fills RemittanceName from the
 * reply. WithdrawalTransferCommand checks the form and posts a transfer, using the SWIFT code when
 * SelectCountryCode is "F" and the bank account otherwise. The two requests use separate flags,
 * IsBusy for the enquiry and TransferIsBusy for the transfer, and RequsetCallBack clears each flag
 * when its reply type arrives. A successful transfer shows the server's result message as a toast
 * and awaits the page's OnPageFinish.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.ViewModels.Details;
using DraveRix.Utils;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Extensions;
using DraveRix.Enums.Model;
using DraveRix.Interface;
using DraveRix.Enums.String;

namespace DraveRix.ViewModels.Services
{
    public class WithdrawalViewModel : BaseViewModel
    {
        /// <summary>
        /// ClientID must be set before either command runs. The enquiry sends it without a check,
        /// while the transfer requires it to be non-blank.
        /// </summary>
        private string _clientID;
        private string _currencyDisplayText;
        private string _withdrawalAmountLabel;
        private string _remittanceName;
        private bool _bankNameNoticeIsVisible;
        private bool _bankNumberGridIsVisibel;
        private bool _swiftCodeGridIsVisibel;
        /// <summary>
        /// The model is created with the field so the constructor can assign its SelectItems
        /// directly.
        /// </summary>
        private WithdrawalSelectModel _currencySelectModelInfos = new WithdrawalSelectModel();

        public WithdrawalViewModel()
        {
            // ":" is appended to the localized label, so a label "Amount" becomes "Amount:".
            WithdrawalAmountLabel = ThemeUtils.GetLabel("LabelWithdrawalAmount") + ":";

            // Only one currency option is built, and IsSelect is false, so nothing is preselected.
            // Until SelectCurrencyCode is assigned, it stays null and the transfer check sends
            // nothing.
            ObservableRangeCollection<WithdrawalSelectItem> selectItems = new ObservableRangeCollection<WithdrawalSelectItem>();
            WithdrawalSelectItem currencyItem = new WithdrawalSelectItem();
            currencyItem.ItemDisplayText = ThemeUtils.GetLabel("CurrencyLabelHKD");
            currencyItem.ItemValue = "HKD";
            currencyItem.IsSelect = false;
            selectItems.Add(currencyItem);
            CurrencySelectModelInfos.SelectItems = selectItems;
        }

        public string ClientID
        {
            get { return _clientID; }
            set { SetProperty(ref _clientID, value); }
        }

        public WithdrawalSelectModel CurrencySelectModelInfos
        {
            get { return _currencySelectModelInfos; }
            set { SetProperty(ref _currencySelectModelInfos, value); }
        }
        public string CurrencyDisplayText
        {
            get { return _currencyDisplayText; }
            set { SetProperty(ref _currencyDisplayText, value); }
        }

        public string WithdrawalAmountLabel
        {
            get { return _withdrawalAmountLabel; }
            set { SetProperty(ref _withdrawalAmountLabel, value); }
        }

        public string RemittanceName
        {
            get { return _remittanceName; }
            set { SetProperty(ref _remittanceName, value); }
        }

        public bool BankNameNoticeIsVisible
        {
            get { return _bankNameNoticeIsVisible; }
            set { SetProperty(ref _bankNameNoticeIsVisible, value); }
        }

        public bool BankNumberGridIsVisibel
        {
            get { return _bankNumberGridIsVisibel; }
            set { SetProperty(ref _bankNumberGridIsVisibel, value); }
        }

        public bool SwiftCodeGridIsVisibel
        {
            get { return _swiftCodeGridIsVisibel; }
            set { SetProperty(ref _swiftCodeGridIsVisibel, value); }
        }

        private Command loadWithdrawalCommand;
        public Command LoadWithdrawalCommand
        {
            get
            {
                // The command is created once. It is disabled while IsBusy is true, once
                // ChangeCanExecute re-queries it.
                return loadWithdrawalCommand ?? (loadWithdrawalCommand = new Command(async () => await ExecuteLoadWithdrawalCommand(), () =>
                {
                    return !IsBusy;
                }));
            }
        }

        async Task ExecuteLoadWithdrawalCommand()
        {
            LoadWithdrawalCommand.ChangeCanExecute();
            LoadWithdrawalCommandAction();
        }

        void LoadWithdrawalCommandAction()
        {
            // Skips the request while an enquiry is pending. IsBusy is cleared in the
            // DepositWithdrawalEnquiryRespModel branch.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            DepositWithdrawalEnquiryReqModel mReq = new DepositWithdrawalEnquiryReqModel();
            mReq.ClientID = _clientID;
            mReq.DepositWithdrawalType = ReqOrRespArgType.WITHDRAWAL.GetStringValue();
            mReq.ReqMode = AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(mReq, RequsetCallBack);
        }

        private bool _transferIsBusy;
        public bool TransferIsBusy
        {
            get { return _transferIsBusy; }
            set { SetProperty(ref _transferIsBusy, value); }
        }

        private string _selectCurrencyCode;
        public string SelectCurrencyCode
        {
            get { return _selectCurrencyCode; }
            set { SetProperty(ref _selectCurrencyCode, value); }
        }

        private string _bankNameEntryText;
        public string BankNameEntryText
        {
            get { return _bankNameEntryText; }
            set { SetProperty(ref _bankNameEntryText, value); }
        }

        private string _selectCountryCode;
        public string SelectCountryCode
        {
            get { return _selectCountryCode; }
            set { SetProperty(ref _selectCountryCode, value); }
        }

        private string _swiftCodeEntryText;
        public string SwiftCodeEntryText
        {
            get { return _swiftCodeEntryText; }
            set { SetProperty(ref _swiftCodeEntryText, value); }
        }

        private string _bankNumberEntryText;
        public string BankNumberEntryText
        {
            get { return _bankNumberEntryText; }
            set { SetProperty(ref _bankNumberEntryText, value); }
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

        private Command _withdrawalTransferCommand;
        public Command WithdrawalTransferCommand
        {
            get
            {
                // This command is gated by TransferIsBusy rather than IsBusy, so a pending enquiry
                // does not disable the transfer, and a pending transfer does not disable the
                // enquiry.
                return _withdrawalTransferCommand ?? (_withdrawalTransferCommand = new Command(async () => await ExecuteWithdrawalTransferCommand(), () =>
                {
                    return !TransferIsBusy;
                }));
            }
        }

        async Task ExecuteWithdrawalTransferCommand()
        {
            WithdrawalTransferCommand.ChangeCanExecute();
            // ClientID, currency, bank name and amount must all be non-whitespace, while remarks
            // are optional. If any check fails, the method returns without any message to the
            // user.
            if (!string.IsNullOrWhiteSpace(ClientID)
                && !string.IsNullOrWhiteSpace(SelectCurrencyCode) && !string.IsNullOrWhiteSpace(BankNameEntryText)
                && !string.IsNullOrWhiteSpace(AmountEntryText))
            {//非空
                // The comparison is exact and case-sensitive. Any other value, including null,
                // takes the local branch and needs BankNumberEntryText. For example, "F" with a
                // blank SWIFT code sends nothing.
                if ("F".Equals(SelectCountryCode))
                {//国际
                    if (!string.IsNullOrWhiteSpace(SwiftCodeEntryText))
                    {
                        WithdrawalTransferAction();
                    }
                }
                else
                {//本地
                    if (!string.IsNullOrWhiteSpace(BankNumberEntryText))
                    {
                        WithdrawalTransferAction();
                    }
                }
            }
        }

        private void WithdrawalTransferAction()
        {
            // Blocks a second transfer while one is pending. TransferIsBusy is cleared only by a
            // DepositWithdrawalTransferRespModel.
            if (TransferIsBusy)
            {
                return;
            }
            TransferIsBusy = true;
            DepositWithdrawalTransferReqModel mReq = new DepositWithdrawalTransferReqModel();
            mReq.CliendID = ClientID;
            mReq.CurrencyCode = SelectCurrencyCode;
            mReq.BankName = BankNameEntryText;
            mReq.Country = SelectCountryCode;
            // The same "F" test as the check above picks which single field is filled. The other
            // field is left unset in the request.
            if ("F".Equals(SelectCountryCode))
            {//国际
                mReq.SwiftCode = SwiftCodeEntryText;
            }
            else
            {//本地
                mReq.BankAccount = BankNumberEntryText;
            }
            // The amount is sent as the text the user entered; it is not parsed as a number here.
            mReq.Amount = AmountEntryText;
            mReq.Remark = RemarksEditorText;
            mReq.DepositWithdrawalType = ReqOrRespArgType.WITHDRAWAL.GetStringValue();
            mReq.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(mReq, RequsetCallBack);
        }

        /// <summary>
        /// Marked async so the transfer branch can await OnPageFinish. Both reply types arrive
        /// through this single method.
        /// </summary>
        protected override async void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is DepositWithdrawalEnquiryRespModel)
            {
                DepositWithdrawalEnquiryRespModel mResp = model as DepositWithdrawalEnquiryRespModel;
                if (mResp != null && mResp.IsSuccess)
                {
                    // For example, a ClientID "C1" and a ClientName "N" give "C1 N". On failure,
                    // RemittanceName keeps its previous value.
                    RemittanceName = mResp.ClientID + " " + mResp.ClientName;
                }
                // Cleared for every enquiry reply, so the load command becomes available again.
                IsBusy = false;
                LoadWithdrawalCommand.ChangeCanExecute();
            }
            if (model is DepositWithdrawalTransferRespModel)
            {
                DepositWithdrawalTransferRespModel mResp = model as DepositWithdrawalTransferRespModel;
                if (mResp != null && mResp.IsSuccess)
                {
                    // The toast is raised before the page finishes.
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(mResp.ResultMessage);

                    // OnPageFinish is awaited before TransferIsBusy is reset, so the flag is
                    // cleared only after the page-finish call completes.
                    await CurrentPage.OnPageFinish();
                }
                // Also reset on failure, which enables the button again for another try.
                TransferIsBusy = false;
                WithdrawalTransferCommand.ChangeCanExecute();
            }
        }
    }
}
