/*
 * Loads the user's broker list with account-opening details. LoadBrokerCommand sends a GET request
 * carrying the user ID and the app's consumer ID and secret, and RequsetCallBack rebuilds
 * BrokerList from the reply. Each BrokerItem gets its logo URL, its name, whether the broker
 * supports opening an account, the raw account state, and the state value LoginManager derives
 * from the broker record. IsBusy blocks a second load until a broker reply arrives.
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
using DraveRix.Enums;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Services
{
	public class BrokersBLViewModel:BaseViewModel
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

			// Set before the request and cleared only in the broker branch of the callback.
			// ChangeCanExecute follows each change so that bound controls track it.
			IsBusy = true;
			LoadBrokerCommand.ChangeCanExecute ();

			var reqModel = new BrokersReqModel ();
			reqModel.UserID = LoginManager.GetInstance().UserID;
			reqModel.ConsumerID = App.GetInstance().GetConsumerID ();
			reqModel.ConsumerSecret = App.GetInstance().GetConsumerSecret ();
			reqModel.ReqMode = AbsReqModel.RequstMode.Get;

			ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack,ParserMode.Json);

		}

		protected override void RequsetCallBack (AbsRespModel model)
		{
			
			base.RequsetCallBack (model);

			if (model is BrokersRespModel) {

				// Cleared on every broker reply before success is checked, so a failed reply
				// leaves the list empty rather than showing old entries.
				BrokerList.Clear ();
				var resp = model as BrokersRespModel;

				if (resp.IsSuccess) {

					if (resp.BrokerList != null && resp.BrokerList.Count > 0) {

						IsEmpty = false;
						IsError = false;
						BrokerItem  brokeritem = null;

						foreach (var brokerModel in resp.BrokerList) {
							var accOpenStateEnum = LoginManager.GetInstance ().AccOpenStateEnum (brokerModel);

							brokeritem = new BrokerItem();
							brokeritem.ClientID = brokerModel.ClientID;
							brokeritem.ID = brokerModel.ID;
							brokeritem.LogoUrl = Utility.GetUserAvatar(brokerModel.Logo);
							brokeritem.Name = brokerModel.Name;
							brokeritem.IsSupportOpening = Utility.IsBoolean(brokerModel.SupportAccountOpening);
							brokeritem.AccountOpenState = brokerModel.AccountState;
							brokeritem.AccountStateEnum = accOpenStateEnum;

							BrokerList.Add (brokeritem);
						}


					} else {
						
						EmptyNoticeText = ThemeUtils.GetLabel ("LabelNoRecord");
						EmptyButtonText = ThemeUtils.GetLabel ("LabelRefresh");

						IsEmpty = true;
						IsError = false;

					}

				} else {
					// A failure caused by an invalid session skips the empty-state texts and flags
					// and leaves them as they were. Any other failure shows the server message, or
					// the no-record label when there is none, with IsError true.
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
