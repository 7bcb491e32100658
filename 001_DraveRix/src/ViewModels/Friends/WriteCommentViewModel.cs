using DraveRix.Enums;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Friends
{
    /// <summary>
    /// Writes a comment on a post or trading instruction, or a reply to a comment for any other
    /// parent type, then reports the new comment count with UPDATE_COMMENTS_COUNT and closes the
    /// page.
    /// </summary>
    public class WriteCommentViewModel : BaseViewModel
    {
        #region fields
        private string mvParentId;
        private ReqOrRespArgType mvParentType;
        /// <summary>
        /// Comment count of the parent as the opening page showed it.
        /// </summary>
        private int mvFloor;
        private string mvCommentEntryText;
        private Command mvCommentForPostCommand;
        #endregion

        public WriteCommentViewModel(string pParentId, ReqOrRespArgType pParentType, int pFloor)
        {
            mvParentId = pParentId;
            mvParentType = pParentType;
            mvFloor = pFloor;
        }

        public string CommentEntryText
        {
            get { return mvCommentEntryText; }
            set { SetProperty(ref mvCommentEntryText, value); }
        }

        public Command CommentForPostCommand
        {
            get { return mvCommentForPostCommand ?? (mvCommentForPostCommand = new Command(CommentForPostAction, () => { return !IsBusy; })); }
        }

        void CommentForPostAction()
        {
            // One request at a time; IsBusy is cleared only by the reply.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            CommentForPostCommand.ChangeCanExecute();

            if (mvParentType == ReqOrRespArgType.NODE_POSTS || mvParentType == ReqOrRespArgType.TRADING_BS_INSTRUCTIONS)
            {
                var lvReqModel = new CommentForPostReqModel();
                lvReqModel.Nid = mvParentId;
                lvReqModel.CommentBody = CommentEntryText;
                lvReqModel.CommentType = mvParentType;
                lvReqModel.MessageType = mvParentType.GetStringValue();
                lvReqModel.ReqMode = AbsReqModel.RequstMode.Post;
                ServicesDispatcher.GetInstance().SendRequest(lvReqModel, RequsetCallBack, ParserMode.Json);
            }
            else
            {
                var lvReqModel = new ReplyForCommentReqModel();
                lvReqModel.Cid = mvParentId;
                lvReqModel.CommentBody = CommentEntryText;
                lvReqModel.ReqMode = AbsReqModel.RequstMode.Post;
                ServicesDispatcher.GetInstance().SendRequest(lvReqModel, RequsetCallBack, ParserMode.Json);
            }
        }

        protected override async void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is CommentForPostRespModel || model is ReplyForCommentRespModel)
            {
                IsBusy = false;
                CommentForPostCommand.ChangeCanExecute();
                if (model.IsSuccess)
                {
                    // The services put the localized success label into Message.
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(model.Message);
                    mvFloor++;
                    // BookMarkPage reads MessageValue as the new count string.
                    var lvMessage = new BaseMessageModel(RefreshMessageType.UPDATE_COMMENTS_COUNT);
                    lvMessage.MessageValue = mvFloor.ToString();
                    CurrentPage.Messenger.Send<BaseMessageModel>(lvMessage);
                    await CurrentPage.OnPageFinish();
                }
            }
        }
    }
}
