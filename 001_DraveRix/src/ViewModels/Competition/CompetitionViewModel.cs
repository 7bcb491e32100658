/*
 * Loads the competition list from the service and turns each returned record into a display item
 * in CompetitionItems. A refresh runs through LoadCompetitionCommand, which clears the list, marks
 * the view as refreshing and calls LoadCompetitionAction. That method sets IsBusy and sends an
 * asynchronous GET request whose response arrives in RequsetCallBack. The callback either fills
 * the list or sets the empty and error notice, then clears IsBusy and IsRefreshing and
 * re-evaluates the command so another refresh can run.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;

using DraveRix.Theme;
using DraveRix.Common;
using DraveRix.Utils;
using DraveRix.Services;
using DraveRix.Runtime;
using DraveRix.Extensions;
using DraveRix.Enums.String;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.ViewModels.Details;

namespace DraveRix.ViewModels.Competition
{
	public class CompetitionViewModel : BaseViewModel
	{
		CompetitionItemModel _curCompetitionItem;

		ObservableRangeCollection<CompetitionItemModel> _competitionItems = new ObservableRangeCollection<CompetitionItemModel>();

		public CompetitionViewModel()
		{

		}

		public CompetitionItemModel CurCompetitionItem
		{
			get
			{
				return _curCompetitionItem;
			}

			set
			{
				SetProperty(ref _curCompetitionItem, value);
			}
		}

		public ObservableRangeCollection<CompetitionItemModel> CompetitionItems
		{
			get
			{
				return this._competitionItems;
			}
			set
			{
				this._competitionItems = value;
				this.OnPropertyChanged("GetAll");
			}
		}

		Command loadCompetitionCommand;
		/// <summary>
		/// Created once on first access; it can execute only while no request is outstanding.
		/// </summary>
		public Command LoadCompetitionCommand => loadCompetitionCommand ?? (loadCompetitionCommand = new Command(async () => await ExecuteLoadCompetitionCommand(),
		                                                                                                           () => !IsBusy));

		async Task ExecuteLoadCompetitionCommand()
		{
			// The list is emptied before the request because the callback only appends, so rows
			// from the previous load would otherwise stay.
			CompetitionItems.Clear();
			LoadCompetitionCommand.ChangeCanExecute();
			IsRefreshing = true;
			LoadCompetitionAction();
		}

		void LoadCompetitionAction()
		{
			// A second call while a request is pending is dropped. IsBusy stays set until
			// RequsetCallBack handles a competitions response.
			if (IsBusy)
			{
				return;
			}

			IsBusy = true;

			CompetitionsReqModel req = new CompetitionsReqModel();
			req.LoginID = LoginManager.GetInstance().UserID;
			req.ConsumerID = App.GetInstance().GetConsumerID();
			req.ConsumerSecret = App.GetInstance().GetConsumerSecret();
			req.ReqMode = AbsReqModel.RequstMode.Get;
			ServicesDispatcher.GetInstance().SendRequest(req, new OnRespCallback(this.RequsetCallBack), ParserMode.Json);
		}

		protected override void RequsetCallBack(AbsRespModel model)
		{
			// Other response types are ignored entirely and leave IsBusy and IsRefreshing
			// unchanged.
			if (model is CompetitionsRespModel)
			{
				CompetitionsRespModel resp = (CompetitionsRespModel)model;
				if (resp.IsSuccess)
				{
					if (resp.CompetitionsList != null && resp.CompetitionsList.Count > 0)
					{
						IsEmpty = false;
						IsError = false;
						CompetitionItemModel item = null;
						foreach (CompetitionsModel com in resp.CompetitionsList)
						{
							item = new CompetitionItemModel();
							item.CompetitionID = com.GameID;
							item.PosterAttaches = com.Poster;
							item.PosterState = DraveRix.Enums.String.StringEnums.GetEnum<CompetitionState>(com.State);
							// A blank Order leaves the item's Order at its default instead of
							// parsing an empty string.
							if (!string.IsNullOrWhiteSpace(com.Order))
							{
								item.Order = DraveRix.Enums.String.StringEnums.GetEnum<ReqOrRespArgType>(com.Order);
							}
							item.CompetitionTitle = com.Title;
							// If either date is blank, the item gets the permanent label. When
							// both are present, each is formatted and joined with a hyphen, giving
							// "yyyy.MM.dd-yyyy.MM.dd".
							if (string.IsNullOrWhiteSpace(com.StartTime) ||
							   string.IsNullOrWhiteSpace(com.EndTime))
							{
								item.ActiveTimePeriod = ThemeUtils.GetLabel("LabelPermanent");
							}
							else 
							{
								item.ActiveTimePeriod = Utility.LongTimeFormat(com.StartTime, "yyyy.MM.dd")
								+ "-" + Utility.LongTimeFormat(com.EndTime, "yyyy.MM.dd"); 
							}
							item.IsParticipate = Utility.IsBoolean(com.Participated);
							item.IsSupportRegister = Utility.IsBoolean(com.IsSupportRegister);
							this.CompetitionItems.Add(item);
						}
					}
					else
					{
						EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
						EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
						IsEmpty = true;
						IsError = false;
					}
				}
				else
				{
					// A server-supplied message is preferred over the generic no-record label.
					if (resp != null && !string.IsNullOrEmpty(resp.Message))
					{
						EmptyNoticeText = model.Message;
					}
					else
					{
						EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
					}

					EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
					IsEmpty = true;
					IsError = true;
				}

				// The flags are reset on success, empty and failure alike, so the command becomes
				// runnable again after every competitions response.
				IsRefreshing = false;
				IsBusy = false;
				LoadCompetitionCommand.ChangeCanExecute();
			}



		}




	}
}
