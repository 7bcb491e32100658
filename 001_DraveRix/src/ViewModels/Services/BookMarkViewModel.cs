/*
 * Backs a bookmark list screen. When the user is logged in, the load command asks for post and
 * trading-instruction favorites, and the shared callback turns each returned record into a
 * BookMarkItemModel in OptionItems. The like and favorite commands act on CurBookMarkItemModel and
 * post a toggle request through the same dispatcher. RequsetCallBack tells the replies apart by
 * response type: a bookmark reply rebuilds the list and clears IsBusy, a successful like reply
 * flips the item's like state, and a successful favorite reply removes the item from the list.
 * IsBusy, IsDLikeBusy and IsFavoriteBusy each guard one kind of request and are cleared only in
 * the matching branch of the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.ViewModels.Details;
using DraveRix.Extensions;
using DraveRix.Utils;
using DraveRix.Models.ReqModel;
using DraveRix.Services;
using DraveRix.Runtime;
using DraveRix.Models.RespModel;
using DraveRix.Theme;
using System.Threading.Tasks;
using DraveRix.Models;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Services
{
  public class BookMarkViewModel:BaseViewModel
  {
		/// <summary>
		/// Set to true after a successful like or favorite reply; nothing in this class sets it
		/// back to false.
		/// </summary>
		private bool _isNeedRefreshFeeds;
		public bool IsNeedRefreshFeeds{
			get{return _isNeedRefreshFeeds;}
			set{SetProperty (ref _isNeedRefreshFeeds, value);}
		}

    	/// <summary>
    	/// The like and favorite commands act on this item and do nothing while it is null. The
    	/// callback reads it again when the reply arrives, so changing it while a request is out
    	/// changes which item gets updated.
    	/// </summary>
    	private BookMarkItemModel _curBookMarkItemModel;
    	public BookMarkItemModel CurBookMarkItemModel{
			get{return _curBookMarkItemModel;}
			set{SetProperty (ref _curBookMarkItemModel,value);}
		}

		private ObservableRangeCollection<BookMarkItemModel> _optionItems = new ObservableRangeCollection<BookMarkItemModel>();   	 	
		public ObservableRangeCollection<BookMarkItemModel> OptionItems
		{
			get{ return _optionItems;}
			set{ 
				_optionItems = value;
				OnPropertyChanged("GetAll");
			}
		}

		private string _footerText;
		public string FooterText{
			get{return _footerText;}
			set{ SetProperty(ref _footerText, value);}
		}

		Command loadBookMarkCommand;

		public Command LoadBookMarkCommand {
			get { return loadBookMarkCommand ?? (loadBookMarkCommand = new Command(async () => await ExecuteLoadBookMarkCommand(), () => {
				return !IsBusy;
			})); }
		}

		/// <summary>
		/// Does nothing when logged out. OptionItems and FooterText are cleared first, so the list
		/// is empty while the request is out. LoadBookMarks then sets IsBusy, which the command's
		/// can-execute check reads.
		/// </summary>
		async Task ExecuteLoadBookMarkCommand()
		{
			if(LoginManager.GetInstance ().IsLogin()){

				OptionItems.Clear ();
				LoadBookMarkCommand.ChangeCanExecute ();

				FooterText = string.Empty;

				LoadBookMarks ();

			}
		}

		void LoadBookMarks()
		{
				
			if (IsBusy)
				return;

			// Only the bookmark branch of RequsetCallBack clears this, so further loads stay
			// blocked until a bookmark reply arrives.
			IsBusy = true;

			var reqModel = new BookMarkReqModel ();
			// One request asks for both kinds of bookmark by joining the post favorite name and
			// the trading-instruction favorite name with a comma.
			reqModel.FavoriteName = EnumExtensions.GetStringValue (ReqOrRespArgType.POSTS_FAVORITE) + 
			                        "," + EnumExtensions.GetStringValue (ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_FAVORITE);
			reqModel.ReqMode = AbsReqModel.RequstMode.Get;

			ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack,ParserMode.Json);
		}

		#region 点赞或收藏


		private bool _isDLikeBusy;
		public bool IsDLikeBusy{
			get{return _isDLikeBusy;}
			set{SetProperty (ref _isDLikeBusy, value);}
		}

		private bool _isFavoriteBusy;
		public bool IsFavoriteBusy{
			get{return _isFavoriteBusy;}
			set{SetProperty (ref _isFavoriteBusy, value);}
		}

		private Command _dLikeCommand;
		public Command DLikeCommand {
			get { return _dLikeCommand ?? (_dLikeCommand = new Command(async () => await ExecuteDLikeCommand(),() => {
				return !IsDLikeBusy;
			})); }
		}
		/// <summary>
		/// Runs only when an item is selected and its LikeEnable is true. IsDLikeBusy is set before
		/// sending, so a second tap returns early until the like reply clears it.
		/// </summary>
		async Task ExecuteDLikeCommand()
		{
			if (CurBookMarkItemModel != null && CurBookMarkItemModel.LikeEnable) {
				DLikeCommand.ChangeCanExecute (); 
				if (IsDLikeBusy)
					return;
				IsDLikeBusy = true;
				LikeOrFavoriteAction (true);

			}

		}

		private Command _favoriteCommand;
		public Command FavoriteCommand {
			get { return _favoriteCommand ?? (_favoriteCommand = new Command(async () => await ExecuteFavoriteCommand(),() => {
				return !IsFavoriteBusy;
			})); }
		}
		/// <summary>
		/// There is no enable check for favorites, unlike likes. The busy flag is set before
		/// sending and cleared in the favorite branch of the callback.
		/// </summary>
		async Task ExecuteFavoriteCommand()
		{
			if (CurBookMarkItemModel != null) {
				FavoriteCommand.ChangeCanExecute (); 
				if (IsFavoriteBusy)
					return;
				IsFavoriteBusy = true;
				LikeOrFavoriteAction (false);
			}
		}

		/// <summary>
		/// Builds one POST request for the current item. pIsDLike picks like or favorite, and the
		/// item's BookMarkType picks the name: NODE_POSTS maps to the post name, and every other
		/// type maps to the trading-instruction name. For a like, Switch is the opposite of the
		/// current Like value, so Like false sends true. For a favorite, Switch is always false,
		/// and the callback removes the item on success.
		/// </summary>
		void LikeOrFavoriteAction(bool pIsDLike){

			var reqModel = new LikeOrFavoriteReqModel();
			reqModel.CommentID = CurBookMarkItemModel.CommentId;

			if (pIsDLike) {
				reqModel.LikeOrFavoriteName = 
					CurBookMarkItemModel.BookMarkType == ReqOrRespArgType.NODE_POSTS? EnumExtensions.GetStringValue (ReqOrRespArgType.POSTS_LIKE):EnumExtensions.GetStringValue (ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_LIKE);
				reqModel.Switch = !CurBookMarkItemModel.Like;
			} else {
				reqModel.LikeOrFavoriteName = 
					CurBookMarkItemModel.BookMarkType == ReqOrRespArgType.NODE_POSTS? EnumExtensions.GetStringValue (ReqOrRespArgType.POSTS_FAVORITE):EnumExtensions.GetStringValue (ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_FAVORITE);
				reqModel.Switch = false;
			}

			reqModel.ReqMode = AbsReqModel.RequstMode.Post;

			ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack,ParserMode.Json);

		}

		#endregion

	    /// <summary>
	    /// The base handler runs first, then each of the two reply types is handled in its own
	    /// branch.
	    /// </summary>
	    protected override void RequsetCallBack (AbsRespModel model)
	    {
			base.RequsetCallBack (model);
			if (model is BookMarkRespModel) {
				var resp = model as BookMarkRespModel;

				if (resp.IsSuccess) {
					var bookMarks = resp.BookMarksList;

					// A successful reply with no records shows the no-record notice with IsError
					// false. A failed reply shows the server message when there is one and sets
					// IsError true.
					if (bookMarks != null && bookMarks.Count > 0) {
						IsEmpty = false;
						IsError = false;
						OptionItems.Clear ();
						foreach (var bookMarkModel in bookMarks) {
							BookMarkItemModel ite = new BookMarkItemModel ();
							// The string type from the reply becomes a ReqOrRespArgType.
							// NODE_POSTS items show Summary, and all others show Msg.
							var bookMarkType = StringEnums.GetEnum<ReqOrRespArgType>(bookMarkModel.BookMarkType);
							ite.BookMarkType = bookMarkType;
							ite.IconAvatar = bookMarkModel.Avatar;
							ite.NickName = bookMarkModel.Nick;
							ite.CommentId = bookMarkModel.CommentId;
							// The creation time is shown as month-day and hour:minute.
							ite.CommentCreateTime = Utility.LongTimeFormat(bookMarkModel.CreateDateTime, "MM-dd HH:mm");
							ite.CommentSummaryOrMsg = bookMarkType == ReqOrRespArgType.NODE_POSTS? bookMarkModel.Summary:bookMarkModel.Msg;
							ite.CommentEnable = Utility.IsBoolean(bookMarkModel.CommentEnable);
							ite.CommentsCount = bookMarkModel.CommentsCount;
							ite.LikeEnable = Utility.IsBoolean(bookMarkModel.LikeEnable);
							ite.Like = Utility.IsBoolean(bookMarkModel.Like);
							ite.LikeCounts = bookMarkModel.DlikeCounts;
							OptionItems.Add (ite);
						}

						FooterText = GetFooterText(OptionItems.Count);

					} else {

						EmptyNoticeText = ThemeUtils.GetLabel ("LabelNoRecord");
						EmptyButtonText = ThemeUtils.GetLabel ("LabelRefresh");

						IsEmpty = true;
						IsError = false;

					}

				} else {

					if (resp != null && !string.IsNullOrEmpty (resp.Message)) {
						EmptyNoticeText = model.Message;
					} else {
						EmptyNoticeText = ThemeUtils.GetLabel ("LabelNoRecord");
					}
					EmptyButtonText = ThemeUtils.GetLabel ("LabelRefresh");

					IsEmpty = true;
					IsError = true;


				}

				// Reached on every bookmark reply, success or failure, and re-enables
				// LoadBookMarkCommand.
				IsBusy = false;
				LoadBookMarkCommand.ChangeCanExecute ();

			}

			if (model is LikeOrFavoriteRespModel) {

				var resp = (LikeOrFavoriteRespModel)model;
				// The reply's type decides which busy flag is cleared. Other types fall through to
				// default and clear nothing.
				var type = resp.LikeOrFavoriteType;

				switch (type) {
				case ReqOrRespArgType.POSTS_LIKE:
				case ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_LIKE:
					if (resp.IsSuccess) {

						IsNeedRefreshFeeds = true;

						// LikeCounts comes from the server, while Like is flipped locally to match
						// the Switch value that was sent.
						CurBookMarkItemModel.LikeCounts = resp.LikeCount;
						CurBookMarkItemModel.Like = !CurBookMarkItemModel.Like;

					}

					IsDLikeBusy = false;
					DLikeCommand.ChangeCanExecute();

					break;
				case ReqOrRespArgType.POSTS_FAVORITE:
				case ReqOrRespArgType.TRADING_BS_INSTRUCTIONS_FAVORITE:


					if (resp.IsSuccess) {

						IsNeedRefreshFeeds = true;

						// The item is matched by CommentId rather than by reference, and the
						// footer is recomputed from the new count.
						var curId = CurBookMarkItemModel.CommentId;
						OptionItems.Remove (OptionItems.Where (p => p.CommentId == curId).FirstOrDefault ());

						FooterText = GetFooterText(OptionItems.Count);

					}

					IsFavoriteBusy = false;
					FavoriteCommand.ChangeCanExecute ();
					break;
				default:
					break;
				}

			}
	    
	    }
  }
}
