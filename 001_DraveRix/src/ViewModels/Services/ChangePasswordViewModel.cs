/*
 * Changes the logged-in user's password. The command checks that the user is logged in and that
 * the three bound password fields are not blank, then disables the form through ChangePwdIsEnabel
 * and posts the encrypted values. RequsetCallBack shows a success toast and clears the fields only
 * on success. On any change-password reply it re-enables the form and clears IsBusy.
 */
using System;
using DraveRix.Models.ReqModel;
using DraveRix.Services;
using DraveRix.Runtime;
using DraveRix.Models.RespModel;
using DraveRix.Extensions;
using DraveRix.Theme;
using DraveRix.Interface;
using DraveRix.Common;
using DraveRix.Models;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Services
{
	public class ChangePasswordViewModel:BaseViewModel
	{
		private bool _changePwdIsEnabel;
		public bool ChangePwdIsEnabel{
			get{ return _changePwdIsEnabel;}
			set{ SetProperty (ref _changePwdIsEnabel, value);}
		}

		private string _originalPwdText;
		public string OriginalPwdText{
			get{ return _originalPwdText;}
			set{ SetProperty (ref _originalPwdText, value);}
		}

		private string _newPwdText;
		public string NewPwdText{
			get{ return _newPwdText;}
			set{ SetProperty (ref _newPwdText, value);}
		}

		private string _confirmPwdText;
		public string ConfirmPwdText{
			get{ return _confirmPwdText;}
			set{ SetProperty (ref _confirmPwdText, value);}
		}

		private Command _changePasswordCommand;
		public Command ChangePasswordCommand {
			get { return _changePasswordCommand ?? (_changePasswordCommand = new Command(async () => await ExecuteChangePasswordCommand(),() => {
				return !IsBusy;
			})); }
		}

		async System.Threading.Tasks.Task ExecuteChangePasswordCommand()
		{
			// Re-evaluates can-execute before IsBusy is set in ChangePwdAction. If any check
			// fails, the method returns without a message.
			ChangePasswordCommand.ChangeCanExecute ();

			if (LoginManager.GetInstance ().IsLogin() && 
				!string.IsNullOrWhiteSpace(OriginalPwdText)
				&& !string.IsNullOrWhiteSpace(NewPwdText)
				&& !string.IsNullOrWhiteSpace(ConfirmPwdText)
				) {
				ChangePwdIsEnabel = false;
				ChangePwdAction ();

			}
		}

		public ChangePasswordViewModel ()
		{
			// The form starts enabled and is turned off while a request is out.
			ChangePwdIsEnabel = true;
		}
		void ChangePwdAction()
		{
			if (IsBusy)
				return;
			
			IsBusy = true;

			var reqModel = new ChangePasswordReqModel ();			
			reqModel.UserID = LoginManager.GetInstance ().UserID;
			// The original, new and confirmation passwords are each passed through
			// App.svInstance.Encrypt before being placed in the request.
			reqModel.Original = App.svInstance.Encrypt(OriginalPwdText);
			reqModel.Userpwd = App.svInstance.Encrypt(NewPwdText);
			reqModel.Confirm = App.svInstance.Encrypt(ConfirmPwdText);			
			reqModel.ReqMode = AbsReqModel.RequstMode.Post;

			ServicesDispatcher.GetInstance().SendRequest(reqModel,RequsetCallBack,ParserMode.Json);

		}

		protected override void RequsetCallBack (AbsRespModel model)
		{
			
			base.RequsetCallBack (model);
			if (model is ChangePasswordRespModel) {
				
				var resp = model as ChangePasswordRespModel;

				// On failure the fields keep their text; either way the form is re-enabled and
				// IsBusy is cleared.
				if (resp != null && resp.IsSuccess) {
					DependencyService.Get<ICrossPlatformServices> ().ToastAlert (ThemeUtils.GetLabel("LabelSuccess"));

					OriginalPwdText = string.Empty;
					NewPwdText = string.Empty;
					ConfirmPwdText = string.Empty;
				} 

				ChangePwdIsEnabel = true;
				IsBusy = false;

				ChangePasswordCommand.ChangeCanExecute ();

			}



	
		}





	}
}
