/*
 * Loads the signed-in user's profile for editing and saves the changes back. LoadPersonCommand
 * sends a GET for the user in LoginManager. On success, RequsetCallBack copies the reply into the
 * bound properties and rebuilds OptionItems, the five editable rows the page shows.
 * SaveUserInfoCommand builds a PUT from the values in those rows, not from the properties, plus
 * AvatarUrlEncode, and on success announces the change with a MODIFY_PERSONAL_INFO message. IsBusy
 * guards loading and IsSaveBusy guards saving; the callback clears each one whether the reply
 * succeeded or not.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Enums;
using DraveRix.Enums.String;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;
using FFImageLoading.Forms;
using FFImageLoading.Cache;

namespace DraveRix.ViewModels.Services
{
    public class PersonInfoSettingViewModel : BaseViewModel
    {
        #region 变量定义

        /// <summary>
        /// Becomes true after the first successful save and is never reset in this class.
        /// </summary>
        private bool _isSavedModify = false;
        public bool IsSavedModify
        {
            get { return _isSavedModify; }
            set { SetProperty(ref _isSavedModify ,value); }
        }

        private bool _isToSaveModified = false;
        public bool IsToSaveModified
        {
            get { return _isToSaveModified; }
            set { SetProperty(ref _isToSaveModified , value); }
        }


        /// <summary>
        /// The same collection instance throughout: LoadPersonalInfoItemSource clears and refills
        /// it rather than replacing it, so bindings to it stay attached.
        /// </summary>
        private ObservableRangeCollection<PersonalInfoItemMode> _optionItems = new ObservableRangeCollection<PersonalInfoItemMode>();
        public ObservableRangeCollection<PersonalInfoItemMode> OptionItems
        {
            get { return _optionItems; }
            set
            {
                _optionItems = value;
                this.OnPropertyChanged("GetAll");
            }
        }

        private string _nickName;
        public string NickName
        {
            get { return _nickName; }
            set { SetProperty(ref _nickName , value); }
        }

        private string _desc;
        public string Desc
        {
            get { return _desc; }
            set { SetProperty(ref _desc , value); }
        }

        private string _genderCode;
        public string GenderCode
        {
            get { return _genderCode; }
            set { SetProperty(ref _genderCode , value); }
        }

        private string _regionCode;
        public string RegionCode
        {
            get { return _regionCode; }
            set { SetProperty(ref _regionCode , value); }
        }

        private string _birthDate;
        public string BirthDate
        {
            get { return _birthDate; }
            set { SetProperty(ref _birthDate , value); }
        }

        private string _avatar;
        public string Avatar
        {
            get { return _avatar; }
            set { SetProperty(ref _avatar, value); }
        }

        /// <summary>
        /// Kept outside OptionItems, so it is shown but never sent by a save.
        /// </summary>
        private string _email;
        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }
        #endregion

        public PersonInfoSettingViewModel()
        {
            // Builds the rows at once so the list is never empty; until a load succeeds, every row
            // value is null.
            LoadPersonalInfoItemSource();
        }
        #region 加载个人信息

        private Command loadPersonCommand;
        public Command LoadPersonCommand
        {
            get
            {
                return loadPersonCommand ??
                    (loadPersonCommand = new Command(async () => await ExecuteLoadPersonCommand(), () => { return !IsBusy; }));
            }
        }

        private async Task ExecuteLoadPersonCommand()
        {
            // IsBusy is set before ChangeCanExecute, so the button is disabled at once and stays
            // disabled until the reply arrives.
            if (IsBusy)
                return;

            IsBusy = true;
            LoadPersonCommand.ChangeCanExecute();

            var model = new GetUserReqModel();
            model.UserID = LoginManager.GetInstance().UserID;
            model.ReqMode = AbsReqModel.RequstMode.Get;

            ServicesDispatcher.GetInstance().SendRequest(model, RequsetCallBack, ParserMode.Json); //获取用户信息
        }

        #endregion

        #region 保存设置

        /// <summary>
        /// Sent as the avatar in every save. This class never assigns it, so it stays null unless
        /// it is set from outside.
        /// </summary>
        private string _avatarUrlEncode;
        public string AvatarUrlEncode
        {
            get { return _avatarUrlEncode; }
            set { SetProperty(ref _avatarUrlEncode , value); }
        }

        private bool _isSaveBusy;
        public bool IsSaveBusy
        {
            get { return _isSaveBusy; }
            set { SetProperty(ref _isSaveBusy , value); }
        }


        private Command saveUserInfoCommand;
        public Command SaveUserInfoCommand
        {
            get
            {
                return saveUserInfoCommand ??
                    (saveUserInfoCommand = new Command(async () => await ExecuteSaveUserInfoCommand(), () => { return !IsSaveBusy; }));
            }
        }

        private async Task ExecuteSaveUserInfoCommand()
        {
            // The flag is raised before the command is re-evaluated, so a second tap cannot queue
            // another save.
            if (IsSaveBusy)
                return;
                
            IsSaveBusy = true;
            SaveUserInfoCommand.ChangeCanExecute();
            SaveUserInfoAction();
        }

        private void SaveUserInfoAction()
        {
            var model = new AmendUserReqModel();
            model.UserID = LoginManager.GetInstance().UserID;
            // Each lookup expects one of the row types added by LoadPersonalInfoItemSource;
            // FirstOrDefault takes the first match.
            model.NickName = OptionItems.FirstOrDefault(s => s.InfoType == PersonalInfoItemMode.PersonalInfoType.NickName).Value;
            model.Desc = OptionItems.FirstOrDefault(s => s.InfoType == PersonalInfoItemMode.PersonalInfoType.Desc).Value;
            model.Gender = OptionItems.FirstOrDefault(s => s.InfoType == PersonalInfoItemMode.PersonalInfoType.Gender).Value;
            // The region row holds a code as text: Convert.ToInt32 turns null into 0 and "12" into
            // 12, while text that is not a whole number throws FormatException.
            model.Region = Convert.ToInt32( OptionItems.FirstOrDefault(s => s.InfoType == PersonalInfoItemMode.PersonalInfoType.Region).Value);
            model.Birth = OptionItems.FirstOrDefault(s => s.InfoType == PersonalInfoItemMode.PersonalInfoType.BirthDate).Value;
            model.Avatar = AvatarUrlEncode;
            model.ReqMode = AbsReqModel.RequstMode.Put;

            // The PUT reply comes back to the same RequsetCallBack as the load reply and is told
            // apart by its type.
            ServicesDispatcher.GetInstance().SendRequest(model, RequsetCallBack, ParserMode.Json);
        }

        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);
            if (model is GetUserRespModel)
            {
                var curResp = model as GetUserRespModel;
                if (curResp.IsSuccess)
                {
                    // Invalidates the cache for the avatar currently shown, before Avatar is
                    // replaced, so the new picture is not served from FFImageLoading's cache.
                    CachedImage.InvalidateCache(Avatar, CacheType.All, true);
                    NickName = curResp.NickName;
                    Avatar = Utility.GetUserAvatar(curResp.Avatar);
                    Desc = curResp.Desc;
                    BirthDate = curResp.Birth;
                    RegionCode = curResp.Region;
                    GenderCode = curResp.GenderCode;
                    // Rows are rebuilt after the fields are set, because each row copies its
                    // property value at build time; any edits made in the rows before this point
                    // are discarded.
                    LoadPersonalInfoItemSource();
                    // Set after the rebuild because Email has no row; the displayed value is
                    // whatever Utility.ReplaceEmail returns.
                    Email = Utility.ReplaceEmail(curResp.Email);
                }
                IsBusy = false;
                LoadPersonCommand.ChangeCanExecute();

            }

            if (model is AmendUserRespModel)
            {
                var curResp = model as AmendUserRespModel;
                if (curResp.IsSuccess)
                {
                    IsSavedModify = true;
                    var msg = new BaseMessageModel(RefreshMessageType.MODIFY_PERSONAL_INFO);
                    // Pages listening on the page messenger can react to the profile change; the
                    // properties here are not updated from the saved row values.
                    CurrentPage.Messenger.Send<BaseMessageModel>(msg);
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelSuccess"));
                }
                // Cleared on a failed reply too, so the user can retry the save.
                IsSaveBusy = false;
                SaveUserInfoCommand.ChangeCanExecute();

            }
        }

        #endregion

        #region 设置信息项列表
        /// <summary>
        /// Row order is fixed: display name, gender, region, birth date, description. Gender,
        /// region and birth date are marked as pickers; the other two are free text.
        /// </summary>
        public void LoadPersonalInfoItemSource()
        {
            OptionItems.Clear();
            PersonalInfoItemMode curMode = null;

            curMode = new PersonalInfoItemMode();
            curMode.Title = ThemeUtils.GetLabel("LabelDisplayName");
            curMode.Value = NickName;
            curMode.InfoType = PersonalInfoItemMode.PersonalInfoType.NickName;
            OptionItems.Add(curMode);

            curMode = new PersonalInfoItemMode();
            curMode.Title = ThemeUtils.GetLabel("LabelGender");
            curMode.Value = GenderCode;
            curMode.InfoType = PersonalInfoItemMode.PersonalInfoType.Gender;
            curMode.IsPicker = true;
            OptionItems.Add(curMode);

            curMode = new PersonalInfoItemMode();
            curMode.Title = ThemeUtils.GetLabel("LabelRegion");
            curMode.Value = RegionCode;
            curMode.InfoType = PersonalInfoItemMode.PersonalInfoType.Region;
            curMode.IsPicker = true;
            OptionItems.Add(curMode);

            curMode = new PersonalInfoItemMode();
            curMode.Title = ThemeUtils.GetLabel("LabelDateOfBirth");
            curMode.Value = BirthDate;
            curMode.InfoType = PersonalInfoItemMode.PersonalInfoType.BirthDate;
            curMode.IsPicker = true;
            OptionItems.Add(curMode);

            curMode = new PersonalInfoItemMode();
            curMode.Title = ThemeUtils.GetLabel("LabelDescription");
            curMode.InfoType = PersonalInfoItemMode.PersonalInfoType.Desc;
            curMode.Value = Desc;
            OptionItems.Add(curMode);

        }
        #endregion
    }
}
