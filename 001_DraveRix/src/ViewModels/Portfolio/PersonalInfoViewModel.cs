/*
 * Loads one user's avatar, nickname and introduction into bindable properties. The load command
 * sends a user request through the shared dispatcher, and the overridden callback copies the reply
 * into those properties. IsBusy is set before the request is sent and cleared in the callback, so
 * further loads are ignored until a user reply arrives.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using DraveRix.Models;
using DraveRix.Enums.String;
using DraveRix.Services;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Common;
using DraveRix.Utils;

namespace DraveRix.ViewModels.Portfolio
{
    public class PersonalInfoViewModel:BaseViewModel
    {
        /// <summary>
        /// User whose profile is loaded; it is fixed at construction, and a null or empty value
        /// makes every load return without sending anything.
        /// </summary>
        private string mvUserID;
        string _avatar;
        string _nickName;
        string _introduction;

        Command loadPersonInfoCommand;

        public PersonalInfoViewModel(string pUserID)
        {
            mvUserID = pUserID;
        }
        public string Avatar
        {
            get { return _avatar; }
            set { SetProperty (ref _avatar, value); }
        }
        public string NickName
        {
            get { return _nickName; }
            set { SetProperty (ref _nickName, value); }
        }
        public string Introduction
        {
            get { return _introduction ; }
            set { SetProperty (ref _introduction, value); }
        }

        public Command LoadPersonInfoCommand
        {
            // Created on first access; it can run only while IsBusy is false, and the callback
            // asks the UI to re-check that after a reply arrives.
            get { return loadPersonInfoCommand ?? (loadPersonInfoCommand = new Command(async () => await ExecuteLoadPersonInfoCommand(), () => {
					return !IsBusy;
				})); }
        }

        async Task ExecuteLoadPersonInfoCommand()
        {
            LoadPersonInfoCommand.ChangeCanExecute();
            LoadPersonInfoAction();
        }

        private void LoadPersonInfoAction()
        {
            if (string.IsNullOrEmpty(mvUserID) || IsBusy)
            {
                return;
            }
            IsBusy = true;

            GetUserReqModel model = new GetUserReqModel();
            model.UserID = mvUserID;
            model.ReqMode = AbsReqModel.RequstMode.Get;
            // The reply arrives in RequsetCallBack, which is the only place that clears IsBusy
            // again.
            ServicesDispatcher.GetInstance().SendRequest(model, RequsetCallBack, ParserMode.Json);
        }

        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is GetUserRespModel)
            {
                var result = model as GetUserRespModel;
                Avatar = result.Avatar;
                NickName = result.NickName;
                // An empty or missing description is shown as "-" rather than as a blank line.
                Introduction = string.IsNullOrEmpty(result.Desc) ? "-" : result.Desc;
                IsBusy = false;
                LoadPersonInfoCommand.ChangeCanExecute();
            }
        }
    }
}
