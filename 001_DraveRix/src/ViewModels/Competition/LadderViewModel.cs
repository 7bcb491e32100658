/*
 * Shows a paged leaderboard for one competition, shows the logged-in user's own entry in separate
 * header fields, and lets the user follow or unfollow an entry. LoadLaddersCommand resets paging
 * and header fields and requests page 1. LoadMoreLadders requests the current page only when
 * CurrentPageIndex is above 1. Both go through LoadLaddersAction, which is guarded by IsBusy.
 * RequsetCallBack selects the tab, strips the user's row from page 1 when logged in, and merges
 * rows by comparing counts modulo PerPageSize. It advances CurrentPageIndex only when a full page
 * arrives. Following uses a separate IsSubscribeBusy guard and needs CurrentItemModel set first;
 * the same callback flips that item's state.
 */
using System;
using System.Collections.Generic;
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
	public class LadderViewModel : BaseViewModel
	{
		/// <summary>
		/// Competition sent with every ladder request.
		/// </summary>
		String CompetitionID = "";

		/// <summary>
		/// Sort order passed to the server as its string value.
		/// </summary>
		ReqOrRespArgType OrderArg;

		/// <summary>
		/// One-based number of the next page to request. It is incremented only after a whole page
		/// of PerPageSize rows has been merged.
		/// </summary>
		int CurrentPageIndex;

		public LadderViewModel(String pCompetitionID, ReqOrRespArgType pOrder)
		{
			CompetitionID = pCompetitionID;
			OrderArg = pOrder;
			// The rank header depends on the login state at construction time only.
			RankLayoutIsVisible = LoginManager.GetInstance().IsLogin();
			CurrentPageIndex = 1;
			CurrentItemModel = null;
		}

		LadderItemModel _currentItemModel;
		public LadderItemModel CurrentItemModel
		{
			get
			{
				return _currentItemModel;
			}
			set
			{
				SetProperty(ref _currentItemModel, value);
			}
		}



		int _tabSelectedIndex;

		public int TabSelectedIndex
		{
			get
			{
				return _tabSelectedIndex;
			}
			set
			{
				SetProperty(ref _tabSelectedIndex, value);
			}
		}

		ReqOrRespArgType _currentDurationType;

		public ReqOrRespArgType CurrentDurationType
		{
			get
			{
				return _currentDurationType;
			}

			set
			{
				SetProperty(ref _currentDurationType, value);
			}
		}
		/// <summary>
		/// True for a fresh load. Only then are empty and error notices shown, so an empty or
		/// failed load-more leaves the existing rows untouched.
		/// </summary>
		public bool IsFirstLoadData { get; set; }

		bool _rankLayoutIsVisible;
		public bool RankLayoutIsVisible
		{
			get
			{
				return _rankLayoutIsVisible;
			}
			set
			{
				SetProperty(ref _rankLayoutIsVisible, value);
			}
		}

		string _userAvatar;

		public string UserAvatar
		{
			get
			{
				return _userAvatar;
			}
			set
			{
				SetProperty(ref _userAvatar, value);
			}
		}

		string _gainsValue;

		public string GainsValue
		{
			get
			{
				return _gainsValue;
			}
			set
			{
				SetProperty(ref _gainsValue, value);
			}
		}

		Color _gainsValueTextColor;

		public Color GainsValueTextColor
		{
			get
			{
				return _gainsValueTextColor;
			}
			set
			{
				SetProperty(ref _gainsValueTextColor, value);
			}
		}

		string _rankValue;

		public string RankValue
		{
			get
			{
				return _rankValue;
			}
			set
			{
				SetProperty(ref _rankValue, value);
			}
		}

		string _lastTime;

		public string LastTime
		{
			get
			{
				return _lastTime;
			}
			set
			{
				SetProperty(ref _lastTime, value);
			}
		}



		/// <summary>
		/// The setter raises no property-change notification.
		/// </summary>
		ObservableRangeCollection<LadderItemModel> _optionItems = new ObservableRangeCollection<LadderItemModel>();
		public ObservableRangeCollection<LadderItemModel> OptionItems
		{
			get
			{
				return this._optionItems;
			}
			set
			{
				this._optionItems = value;
			}
		}

		/// <summary>
		/// Set to the row count before a merge, which is the index of the first newly appended row.
		/// </summary>
		int _scrollPosition;

		public int ScrollPosition
		{
			get
			{
				return _scrollPosition;
			}
			set
			{
				SetProperty(ref _scrollPosition, value);
			}
		}
		string _footerText;

		public string FooterText
		{
			get
			{
				return _footerText;
			}
			set
			{
				SetProperty(ref _footerText, value);
			}
		}

		Command loadMoreLadders;

		/// <summary>
		/// The page index only passes 1 after a full first page, so load-more does nothing until
		/// then.
		/// </summary>
		public Command LoadMoreLadders => loadMoreLadders
					?? (loadMoreLadders = new Command(async () => { if (CurrentPageIndex > 1) { await LoadMoreLaddersExecute(); } }, () => !IsBusy));

		async Task LoadMoreLaddersExecute()
		{
			LoadMoreLadders.ChangeCanExecute();
			FooterText = ThemeUtils.GetLabel("LabelLoadingData");
			IsFirstLoadData = false;
			LoadLaddersAction();
		}

		Command loadLaddersCommand;
		public Command LoadLaddersCommand => loadLaddersCommand
					?? (loadLaddersCommand = new Command(async () => await LoadLaddersCommandExecute(), () => !IsBusy));

		async Task LoadLaddersCommandExecute()
		{
			// No request is made while busy, so the refresh indicator is cleared here rather than
			// waiting for a callback.
			if (IsBusy)
			{
				IsRefreshing = false;
				return;
			}
			// Everything page-dependent is reset so the callback treats the response as page 1.
			OptionItems.Clear();
			IsRefreshing = true;
			LoadLaddersCommand.ChangeCanExecute();
			FooterText = ThemeUtils.GetLabel("LabelLoadingData");
			ScrollPosition = 0;
			CurrentPageIndex = 1;
			RankValue = "";
			GainsValue = "";
			UserAvatar = "";
			LastTime = "";
			IsFirstLoadData = true;
			LoadLaddersAction();
		}

		void LoadLaddersAction()
		{
			if (IsBusy)
			{
				return;
			}

			IsBusy = true;

			LadderReqModel request = new LadderReqModel();
			request.UserID = LoginManager.GetInstance().UserID;
			request.Language = ThemeUtils.GetCurrentLanguage();
			request.Duration = CurrentDurationType.GetStringValue();
			request.Page = CurrentPageIndex;
			request.Size = PerPageSize;
			request.CompetitionID = CompetitionID;
			request.Order = OrderArg.GetStringValue();
			request.ReqMode = AbsReqModel.RequstMode.Get;

			ServicesDispatcher.GetInstance().SendRequest(request, new OnRespCallback(this.RequsetCallBack), ParserMode.Json);
		}

		protected override void RequsetCallBack(AbsRespModel model)
		{
			base.RequsetCallBack(model);
			if (model is LadderRespModel)
			{
				LadderRespModel resp = (LadderRespModel)model;
				// Tabs follow the response's duration: all is 0, this month is 1, last month is 2.
				// Any other value leaves the tab unchanged.
				switch (resp.Duration)
				{
					case ReqOrRespArgType.ALL_LADDER:
						TabSelectedIndex = 0;
						break;
					case ReqOrRespArgType.THIS_MONTH_LADDER:
						TabSelectedIndex = 1;
						break;
					case ReqOrRespArgType.LAST_MONTH_LADDER:
						TabSelectedIndex = 2;
						break;
				}
				if (resp.IsSuccess)
				{
					LastTime = Utility.LongTimeFormat(resp.LastTime, "yyyy-MM-dd HH:mm");
					if (resp.LadderList != null && resp.LadderList.Count > 0)
					{
						List<UserLadderModel> ladderList;
						// Page 1 for a logged-in user has its first row moved to the header, so
						// ladderList may be one shorter than the server returned.
						if (LoginManager.GetInstance().IsLogin())
						{
							ladderList = RemoveMyLadder(resp.LadderList);
						}
						else
						{
							ladderList = resp.LadderList;
						}

						// Example with PerPageSize 20: a first page of 20 rows gives 0 and 0, so
						// all rows are added and the page becomes 2. A next page of 7 rows gives 0
						// and 7, so 7 rows are added and the page stays 2. Re-requesting page 2
						// and getting 12 rows gives 7 and 12, so the 7 rows already shown are
						// dropped, 5 are added, and the page still stays 2.
						int previousItemsCount = (this.OptionItems.Count);
						int previousItemsCountMOD_PerPageSize = (this.OptionItems.Count) % PerPageSize;
						int currentItemsCountMOD_PerPageSize = ladderList.Count % PerPageSize;
						//清單更新
						if (previousItemsCountMOD_PerPageSize == 0 && currentItemsCountMOD_PerPageSize == 0)
						{
							OptionItemsAddData(ladderList);
							CurrentPageIndex++;
						}
						else if (previousItemsCountMOD_PerPageSize == 0 && currentItemsCountMOD_PerPageSize != 0)
						{
							OptionItemsAddData(ladderList);
						}
						else if (previousItemsCountMOD_PerPageSize != 0 &&
							previousItemsCountMOD_PerPageSize != currentItemsCountMOD_PerPageSize
							 && ladderList.Count >= previousItemsCountMOD_PerPageSize)
						{
							ladderList.RemoveRange(0, previousItemsCountMOD_PerPageSize);
							OptionItemsAddData(ladderList);
							if (currentItemsCountMOD_PerPageSize == 0)
							{
								CurrentPageIndex++;
							}
						}

						//設定ListItem的位置
						if (LoginManager.GetInstance().IsLogin())
						{
							ScrollPosition = previousItemsCount;
						}

						IsEmpty = false;
						IsError = false;
					}
					else if (IsFirstLoadData)
					{
						EmptyNoticeText = ThemeUtils.GetLabel("LabelNoRecord");
						EmptyButtonText = ThemeUtils.GetLabel("LabelRefresh");
						IsEmpty = true;
						IsError = false;
					}
				}
				else
				{
					// Invalid-session failures set no notice here. Other failures show one only on
					// a first load.
					if (resp != null && resp.ResponseStatus != ResponseStatus.InvalidSession)
					{
						if (IsFirstLoadData)
						{
							if (!string.IsNullOrEmpty(resp.Message))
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
					}
				}

				FooterText = GetFooterText(this.OptionItems.Count);
				// Busy and refresh flags are reset for every ladder response, whatever its
				// outcome.
				IsBusy = false;
				IsRefreshing = false;
				LoadLaddersCommand.ChangeCanExecute();
				LoadMoreLadders.ChangeCanExecute();
			}

			if (model is SubscribeRespModel)
			{
				var resp = model as SubscribeRespModel;
				// The request sent the pre-toggle IsSubscribe value, so success flips it locally
				// and takes the follower count from the server. This relies on CurrentItemModel
				// still referring to the item that was sent.
				if (resp != null)
					if (resp.ResponseStatus == ResponseStatus.Success)
					{
						bool isSubscribe = CurrentItemModel.IsSubscribe;
						CurrentItemModel.IsSubscribe = !isSubscribe;
						CurrentItemModel.FollowerValue = resp.FansCount;
					}

				// The guard is released whether or not the request succeeded.
				IsSubscribeBusy = false;
				SubscribeCommand.ChangeCanExecute();
			}
		}

		/// <summary>
		/// On page 1 the first row is taken as the user's own entry: it fills the header fields and
		/// is removed from the passed list in place. The caller guarantees the list is non-empty.
		/// </summary>
		private List<UserLadderModel> RemoveMyLadder(List<UserLadderModel> pLadderList)
		{
			if (CurrentPageIndex == 1)
			{
				UserLadderModel userLadderModel = pLadderList[0];
				UserAvatar = Utility.GetUserAvatar(userLadderModel.Avatar);
				GainsValue = userLadderModel.Gross + "%";
				GainsValueTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(userLadderModel.Gross));
				RankValue = userLadderModel.Rank;
				pLadderList.RemoveAt(0);
			}
			return pLadderList;
		}



		/// <summary>
		/// Ranks "1" to "3" get a medal icon and other ranks show as text. The follow button is
		/// hidden on the logged-in user's own row.
		/// </summary>
		private void OptionItemsAddData(List<UserLadderModel> pLadderList)
		{
			LadderItemModel item = null;

			foreach (UserLadderModel model in pLadderList)
			{
				item = new LadderItemModel();
				item.UserID = model.UserID;
				item.SubID = model.SubID;
				item.SubDisplayName = model.SubName;
				item.UserAvatar = Utility.GetUserAvatar(model.Avatar);
				item.NickName = model.NickName;
				item.AccOpenDate = model.AccOpenDate;
				string tempRank = model.Rank;
				// Ranks are compared as exact strings, so any other spelling of these numbers
				// falls through to the text branch.
				if ("1".Equals(tempRank))
				{
					item.RankViewIsVisible = false;
					item.RankIconIsVisible = true;
					item.RankIconSource = ImageSource.FromResource("DraveRix.Resx.rank_no1.png");
				}
				else if ("2".Equals(tempRank))
				{
					item.RankViewIsVisible = false;
					item.RankIconIsVisible = true;
					item.RankIconSource = ImageSource.FromResource("DraveRix.Resx.rank_no2.png");
				}
				else if ("3".Equals(tempRank))
				{
					item.RankViewIsVisible = false;
					item.RankIconIsVisible = true;
					item.RankIconSource = ImageSource.FromResource("DraveRix.Resx.rank_no3.png");
				}
				else
				{
					item.RankViewIsVisible = true;
					item.RankIconIsVisible = false;
					item.RankText = tempRank;
				}
				item.BrokerIsVisible = !string.IsNullOrEmpty(model.BrokerUrl);
				item.BrokerUrl = model.BrokerUrl;
				item.GrossText = model.Gross + "%";
				item.GrossTextColor = ThemeUtils.GetGrossProfitColor(Utility.ParseBigDecimal(model.Gross));
				item.TradeCountValue = model.Trades;
				item.FollowingBtnIsVisible = !LoginManager.GetInstance().UserID.Equals(model.UserID);
				item.FollowerValue = model.Fans;
				item.IsSubscribe = model.Subscribe;
				this.OptionItems.Add(item);
			}


		}

		public bool IsSubscribeBusy
		{
			get
			{
				return this._isSubscribeBusy;
			}

			set
			{
				SetProperty(ref _isSubscribeBusy, value);
			}
		}

		bool _isSubscribeBusy;
		Command _subscribeCommand;
		public Command SubscribeCommand => _subscribeCommand ?? (_subscribeCommand = new Command(async () => await ExecuteSubscribeCommand(),
																								 () => !IsSubscribeBusy));

		async Task ExecuteSubscribeCommand()
		{
			// Nothing is sent when no item is selected.
			if (CurrentItemModel == null)
			{
				return;
			}
			SubscribeCommand.ChangeCanExecute();
			SubscribeAction();
		}


		void SubscribeAction()
		{
			if (IsSubscribeBusy)
			{
				return;
			}

			IsSubscribeBusy = true;

			SubscribeReqModel request = new SubscribeReqModel();
			request.Type = ReqOrRespArgType.SUBSCRIBE_CLIENT_TRADING_PORTFOLIO.GetStringValue();
			// The server receives the current subscription state, and the callback inverts it on
			// success.
			request.IsSubscribe = CurrentItemModel.IsSubscribe;
			request.UserID = LoginManager.GetInstance().UserID;
			request.FollowID = CurrentItemModel.SubID;
			request.ReqMode = AbsReqModel.RequstMode.Post;
			ServicesDispatcher.GetInstance().SendRequest(request, new OnRespCallback(this.RequsetCallBack), ParserMode.Json);
		}

		/// <summary>
		/// Used both as the request page size and as the modulus that decides how responses merge.
		/// </summary>
		private static int PerPageSize = 20;
	}
}
