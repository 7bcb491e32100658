using System.Collections.Generic;
using System.Threading.Tasks;
using DraveRix.Enums;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Friends
{
    /// <summary>
    /// Sends a new post, then its picture when one was added, and closes the page once both are
    /// through. A picture that fails leaves PostNodeId set, so the page's next send retries only
    /// the picture and never posts the text twice.
    /// </summary>
    public class PostingViewModel : BaseViewModel
    {
        #region fields
        private string mvPostEditorText;
        private string mvPostNodeId;
        private bool mvPicIsAdded;
        private List<PostsFileModel> mvPostsFiles;
        private Command mvSendBodyCommand;
        private Command mvSendPicCommand;
        #endregion

        #region properties
        public string PostEditorText
        {
            get { return mvPostEditorText; }
            set { SetProperty(ref mvPostEditorText, value); }
        }

        /// <summary>
        /// Id of the post once the server has stored its text; empty until then.
        /// </summary>
        public string PostNodeId
        {
            get { return mvPostNodeId; }
            private set { SetProperty(ref mvPostNodeId, value); }
        }

        public bool PicIsAdded
        {
            get { return mvPicIsAdded; }
            set { SetProperty(ref mvPicIsAdded, value); }
        }

        public List<PostsFileModel> PostsFiles
        {
            get { return mvPostsFiles; }
            set { SetProperty(ref mvPostsFiles, value); }
        }
        #endregion

        #region commands
        public Command SendBodyCommand
        {
            get { return mvSendBodyCommand ?? (mvSendBodyCommand = new Command(SendBodyAction, () => { return !IsBusy; })); }
        }

        public Command SendPicCommand
        {
            get { return mvSendPicCommand ?? (mvSendPicCommand = new Command(SendPicAction, () => { return !IsBusy; })); }
        }

        void SendBodyAction()
        {
            // One request at a time; IsBusy is cleared only by the reply.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            SendBodyCommand.ChangeCanExecute();

            var lvReqModel = new SendPostReqModel();
            lvReqModel.ContentType = ReqOrRespArgType.NODE_POSTS.GetStringValue();
            lvReqModel.ContentBody = PostEditorText;
            lvReqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(lvReqModel, RequsetCallBack, ParserMode.Json);
        }

        void SendPicAction()
        {
            if (IsBusy || string.IsNullOrWhiteSpace(PostNodeId))
            {
                return;
            }
            IsBusy = true;
            SendPicCommand.ChangeCanExecute();

            var lvReqModel = new PostsFileReqModel();
            lvReqModel.NodeId = PostNodeId;
            lvReqModel.PostsFiles = PostsFiles;
            lvReqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(lvReqModel, RequsetCallBack, ParserMode.Json);
        }
        #endregion

        protected override async void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is SendPostRespModel)
            {
                var lvResp = (SendPostRespModel)model;
                IsBusy = false;
                SendBodyCommand.ChangeCanExecute();
                if (lvResp.IsSuccess)
                {
                    PostNodeId = lvResp.NodeId;
                    // The picture goes to the new post's id; without a picture the post is done.
                    if (PicIsAdded && PostsFiles != null && !string.IsNullOrWhiteSpace(PostNodeId))
                    {
                        SendPicCommand.Execute(null);
                    }
                    else
                    {
                        await FinishPosting();
                    }
                }
            }
            if (model is PostsFileRespModel)
            {
                IsBusy = false;
                SendPicCommand.ChangeCanExecute();
                if (model.IsSuccess)
                {
                    await FinishPosting();
                }
            }
        }

        /// <summary>
        /// Tells the community and feed pages to reload, so the new post shows there, and closes
        /// this page.
        /// </summary>
        async Task FinishPosting()
        {
            DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel(TagName.LABEL_SUCCESS));
            CurrentPage.Messenger.Send<BaseMessageModel>(new BaseMessageModel(RefreshMessageType.REFRESH_FRIEND_DATA));
            await CurrentPage.OnPageFinish();
        }
    }
}
