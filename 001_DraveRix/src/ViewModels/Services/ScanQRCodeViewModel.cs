/*
 * Binds an account from a scanned QR code. The scanner runs from construction. When
 * BindingAccountCommand fires with a token in QRCodeToken, it pauses scanning and analysis and
 * posts the token. On Success or Warning, RequsetCallBack opens the page with id 100014 modally
 * and passes it the reply. On any other result it turns the scanner back on so another code can be
 * read.
 */
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using Xamarin.Forms;
using System.Threading.Tasks;
using System;
using DraveRix.Enums;

namespace DraveRix.ViewModels.Services
{
    public class ScanQRCodeViewModel : BaseViewModel
    {
        #region 控件绑定数据

        private bool _scannerIsAnalyzing;
        public bool ScannerIsAnalyzing
        {
            get { return _scannerIsAnalyzing; }
            set { SetProperty(ref _scannerIsAnalyzing, value); }
        }

        private bool _scannerIsScanning;
        public bool ScannerIsScanning
        {
            get { return _scannerIsScanning; }
            set { SetProperty(ref _scannerIsScanning, value); }
        }

        private string _qRCodeToken;
        public string QRCodeToken
        {
            get { return _qRCodeToken; }
            set { SetProperty(ref _qRCodeToken, value); }
        }

        public ScanQRCodeViewModel()
        {
            ScannerIsScanning = true;
            ScannerIsAnalyzing = true;
        }
        #endregion

        #region 绑定账户
        private Command _bindingAccountCommand;
        public Command BindingAccountCommand
        {
            get
            {
                return _bindingAccountCommand ??
                    (_bindingAccountCommand = new Command(async () => await ExecuteBindingAccountCommand(), () => { return !IsBusy; }));
            }
        }

        private async Task ExecuteBindingAccountCommand()
        {
            BindingAccountCommand.ChangeCanExecute();

            // A blank token leaves the scanner running and sends nothing.
            if (!string.IsNullOrWhiteSpace(QRCodeToken))
            {
                // Stopping both before sending keeps the scanner from reporting the same code
                // again while the request runs.
                ScannerIsScanning = false;
                ScannerIsAnalyzing = false;
                BindingAccountAction();
            }
        }

        private void BindingAccountAction()
        {
            // IsBusy stays true until the binding reply arrives, so repeated triggers are dropped.
            if (IsBusy)
                return;

            IsBusy = true;

            var model = new BindingAccountReqModel();
            model.token = QRCodeToken;
            model.ReqMode = AbsReqModel.RequstMode.Post;

            ServicesDispatcher.GetInstance().SendRequest(model, RequsetCallBack, ParserMode.Json);
        }

        protected async override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is BindingAccountRespModel)
            {
                var curResp = model as BindingAccountRespModel;
                if ((curResp != null && curResp.ResponseStatus == ResponseStatus.Success)
                    || curResp.ResponseStatus == ResponseStatus.Warning)
                {
                    var args = new Models.ArgumentInfo();
                    args.ArgumentValue = curResp;
                    // The whole reply is handed to the next page as its argument.
                    await CurrentPage.OnPageStart("100014", args, PagePushMode.PushModalAsync);
                }
                else
                {
                    ScannerIsScanning = true;
                    ScannerIsAnalyzing = true;
                }
                // Cleared for every result, so a failed bind can be retried with a new scan.
                IsBusy = false;
                BindingAccountCommand.ChangeCanExecute();
            }
        }
        #endregion

    }
}
