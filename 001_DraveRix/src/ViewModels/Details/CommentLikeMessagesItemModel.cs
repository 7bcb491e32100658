/*
 * Models one comment-or-like notification. ActionType and MessageType each pick a theme label into
 * a private text property, ActionAndMessageText joins the two, and Message sets MessageVisible
 * from whether it has text.
 */
using DraveRix.Theme;
using DraveRix.Enums.String;

namespace DraveRix.ViewModels.Details
{
	public class CommentLikeMessagesItemModel: BaseDataObject
	{
		public string NickName{get;set;}

		public string TargetDisplay{ get; set; }

		private ReqOrRespArgType _actionType;

		public ReqOrRespArgType ActionType {
			get {
				return _actionType;
			}
			set
			{
				SetProperty (ref _actionType, value);
				// Only ACTION_COMMENT gives LabelActionComment; every other type gives
				// LabelActionLike, not just a like.
				ActionTypeText = (_actionType == ReqOrRespArgType.ACTION_COMMENT) ? ThemeUtils.GetLabel ("LabelActionComment") : ThemeUtils.GetLabel ("LabelActionLike");
			}
		}


		private string _actionTypeText;

		private string ActionTypeText {
			get {
				return _actionTypeText;
			}
			set {
				SetProperty (ref _actionTypeText, value);
			}
		}

		private ReqOrRespArgType _messageType;

		public ReqOrRespArgType MessageType {
			get {
				return _messageType;
			}
			set
			{
				SetProperty (ref _messageType, value);
				// Only NODE_POSTS gives LabelYourPosts; any other type gives
				// LabelYourTradingInstructions.
				MessageTypeText = (_messageType == ReqOrRespArgType.NODE_POSTS) ? ThemeUtils.GetLabel ("LabelYourPosts") : ThemeUtils.GetLabel ("LabelYourTradingInstructions");
			}
		}


		private string _messageTypeText;

		private string MessageTypeText {
			get {
				return _messageTypeText;
			}
			set
			{
				SetProperty (ref _messageTypeText, value);
			}

		}


		//给前台使用的组合全称
		public string ActionAndMessageText {
			get {
				// Computed on each read. A part whose type was never set is null and joins as
				// empty, so with only ActionType set the result is the action label followed by
				// one space.
				return ActionTypeText + " " + MessageTypeText;
			}
		}



		private string _message;

		public string Message {
			get {
				return _message;

			}
			set
			{
				SetProperty (ref _message, value);
				MessageVisible = !string.IsNullOrEmpty (_message);
			}
		}


		private bool _messageVisible;

		public bool MessageVisible {
			get {
				return _messageVisible;
			}
			set
			{
				SetProperty (ref _messageVisible, value);
			}

		}
	}
}
