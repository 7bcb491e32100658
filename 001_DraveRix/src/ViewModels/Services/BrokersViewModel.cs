/*
 * Loads a plain broker list for the logged-in user. LoadBrokerCommand sends a GET request carrying
 * only the user ID, and RequsetCallBack fills BrokerList with each broker's client ID, ID, logo
 * URL and name. The busy handling matches BrokersBLViewModel, but without the account-opening
 * fields or consumer credentials.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models.ReqModel;
using DraveRix.Services;
using DraveRix.Runtime;
using DraveRix.Models.RespModel;
using DraveRix.Models;
using DraveRix.Utils;
using DraveRix.ViewModels.Details;
using DraveRix.Theme;
using DraveRix.Enums.String;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Services
{
	//券商通用的viewmodel
	public class BrokersViewModel:BaseViewModel
	{
		
		Command loadBrokerCommand;

		private ObservableRangeCollection<BrokerItem> _brokerList = new ObservableRangeCollection<BrokerItem>();
		public ObservableRangeCollection<BrokerItem> BrokerList{
			get{ return _brokerList;}
			set{ 
				_brokerList = value;
				OnPropertyChanged("GetAll");
			}
		}


		public Command LoadBrokerCommand {
			get { return loadBrokerCommand ?? (loadBrokerCommand = new Command(async () => await ExecuteLoadBrokerCommand(), () => {
				return !IsBusy;
			})); }
		}

		async Task ExecuteLoadBrokerCommand()
		{
			if(IsBusy)
				return;

			// IsBusy is cleared only when a BrokersRespModel arrives, so replies of other types
			// passed to the callback leave loading blocked.
			IsBusy = true;
			LoadBrokerCommand.ChangeCanExecute ();

			var reqModel = new BrokersReqModel ();
			reqModel.UserID = LoginManager.GetInstance().UserID;
			reqModel.ReqMode = AbsReqModel.RequstMode.Get;

			ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack,ParserMode.Json);

		}

		protected override void RequsetCallBack (AbsRespModel model)
		{
			
			base.RequsetCallBack (model);

			if (model is BrokersRespModel) {

				// Cleared before success is checked, so any broker reply, even a failed one, drops
				// the previous entries.
				BrokerList.Clear ();
				var resp = model as BrokersRespModel;

				if (resp.IsSuccess) {

					if (resp.BrokerList != null && resp.BrokerList.Count > 0) {

						IsEmpty = false;
						IsError = false;
						BrokerItem  brokeritem = null;

						foreach (var brokerModel in resp.BrokerList) {

							brokeritem = new BrokerItem();
							brokeritem.ClientID = brokerModel.ClientID;
							brokeritem.ID = brokerModel.ID;
							// The logo value goes through Utility.GetUserAvatar rather than being
							// used as given.
							brokeritem.LogoUrl = Utility.GetUserAvatar(brokerModel.Logo);
							brokeritem.Name = brokerModel.Name;

							BrokerList.Add (brokeritem);
						}


					} else {
						
						EmptyNoticeText = ThemeUtils.GetLabel ("LabelNoRecord");
						EmptyButtonText = ThemeUtils.GetLabel ("LabelRefresh");

						IsEmpty = true;
						IsError = false;

					}

				} else {
					// Invalid-session failures leave the empty-state texts and flags unchanged.
					// Other failures show the server message or the no-record label, with IsError
					// true.
					if (resp != null && resp.ResponseStatus != ResponseStatus.InvalidSession) {

						if (resp != null && !string.IsNullOrEmpty (resp.Message)) {
							EmptyNoticeText = model.Message;
						} else {
							EmptyNoticeText = ThemeUtils.GetLabel ("LabelNoRecord");
						}
						EmptyButtonText = ThemeUtils.GetLabel ("LabelRefresh");

						IsEmpty = true;
						IsError = true;

					}
				}

				IsBusy = false;
				LoadBrokerCommand.ChangeCanExecute ();


			}

		}

	}
}
