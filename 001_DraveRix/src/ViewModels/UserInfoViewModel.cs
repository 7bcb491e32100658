/*
 * Holds a user's profile for display, copied from a GetUserRespModel at construction and again
 * when a refresh response arrives. RefreshCommand sends a GET for the logged-in user with this
 * class's RequsetCallBack as callback. The override runs the base error handling first, then
 * copies the fields and raises a single notification for all of them. IsBusy is cleared by the
 * response or by a five-second timer, whichever fires first.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Runtime.CompilerServices;

using DraveRix.Utils;
using Xamarin.Forms;
using DraveRix.Pages;
using DraveRix.Services;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Enums.String;
using DraveRix.Common;
using DraveRix.Runtime;

namespace DraveRix.ViewModels
{
	/// <summary>
	/// Profile data for display. The properties are plain auto-properties; a refresh raises one
	/// property-change notification for all of them.
	/// </summary>
	public class UserInfoViewModel : BaseViewModel
	{
        private ICommand refreshCommand;

        public string NickName { get; set; }
        public string Desc { get; set; }
        public string GenderCode { get; set; }
        /// <summary>
        /// Computed from GenderCode on every read rather than stored. Its changes are announced
        /// only by the blanket notification after a refresh.
        /// </summary>
        public Gender Gender
        {
            get 
            {
                return StringEnums.GetEnum<Gender>(GenderCode);
            }
        }
        public string Birth { get; set; }
        public string Avatar { get; set; }

        public UserInfoViewModel(GetUserRespModel pUserInfo)
        {
            // A null model leaves every profile field at its default of null.
            if(pUserInfo == null)
            {
                return;
            }
            this.NickName = pUserInfo.NickName;
            this.Desc = pUserInfo.Desc;
            this.GenderCode = pUserInfo.GenderCode;
            this.Birth = pUserInfo.Birth;
            this.Avatar = pUserInfo.Avatar;

        }
        #region - Properties -

        public ICommand RefreshCommand
        {
            get
            {
                return refreshCommand ?? (refreshCommand = new Command(async () => await ExecuteRefreshCommand()));
            }
        }

        #endregion

        #region Private Methods

        async Task ExecuteRefreshCommand()
        {
            // This guard drops a refresh while one is still pending.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            var model = new GetUserReqModel();

            model.UserID = LoginManager.GetInstance().UserID;

            model.ReqMode = Models.ReqModel.AbsReqModel.RequstMode.Get;
            ServicesDispatcher.GetInstance().SendRequest(model, RequsetCallBack, ParserMode.Json);

            // The timer returns false, so it fires once, five seconds on, and clears IsBusy even
            // if no matching response has arrived.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                IsBusy = false;
                return false;
            });
        }

        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            // Responses of any other type get only the base handling.
            if (model is GetUserRespModel)
            {
                var m = model as GetUserRespModel;
                IsBusy = false;
                this.NickName = m.NickName;
                this.Desc = m.Desc;
                this.GenderCode = m.GenderCode;
                this.Birth = m.Birth;
                this.Avatar = m.Avatar;
                // An empty name tells the bindings that every property changed, Gender included.
                OnPropertyChanged(string.Empty);
            }
        }

        #endregion

    }
}
