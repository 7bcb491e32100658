/*
 * Builds a profile-editing page whose avatar image, option rows and email line are bound to a
 * PersonInfoSettingViewModel, which is seeded from a GetUserRespModel argument when one is passed.
 * Each row is drawn through SelectTemplate as either a picker cell or a plain info cell. Tapping a
 * plain row that has a value opens an edit page, and OnAppearing refreshes that row on return. A
 * snapshot of the original nickname, gender, region, birth date and description lets
 * CheckIsModifiedInfo decide whether leaving the page should save. Saving turns the displayed
 * avatar into PNG, then Base64, then a URL-encoded string, and runs the view model's save command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Enums.String;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.RespModel;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Services;
using Xamarin.Forms;

namespace DraveRix.Pages.Services
{
    /// <summary>
    /// The page is its own template selector, so the list below asks this instance's SelectTemplate
    /// for each row's cell.
    /// </summary>
    public class PersonInfoSettingPage : AbsPage,IDataTemplateSelector
    {
        /// <summary>
        /// Set once a new avatar is picked. While it is true, the leave-page paths skip
        /// CheckIsModifiedInfo, so an unchanged-fields comparison cannot reset the IsToSaveModified
        /// flag that the image callback set.
        /// </summary>
        private bool isModifiedIcon;
        /// <summary>
        /// Avatar view. SaveAmendUserInfo reads its PNG bytes, so whatever it currently shows is
        /// what gets uploaded.
        /// </summary>
        private XFCachedImage mvImageIcon=null;
        private PersonInfoSettingViewModel mvViewModel;
        /// <summary>
        /// Snapshot of the argument's field values. It stays null when no GetUserRespModel is
        /// passed, and then CheckIsModifiedInfo leaves IsToSaveModified as it is.
        /// </summary>
        private PersonInfoSettingViewModel mvOldViewData;
        /// <summary>
        /// Row last tapped to open an edit page; OnAppearing reports it as changed and then clears
        /// it.
        /// </summary>
        private PersonalInfoItemMode mvSelectItem;
        /// <summary>
        /// Only this constructor turns the header on; the parameterless one keeps the base
        /// defaults.
        /// </summary>
        public PersonInfoSettingPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            HeaderVisible = true;
        }

        public PersonInfoSettingPage() : base()
        {
        }

        /// <summary>
        /// Creates and binds the view model, then stacks avatar, option list, spacer and email row
        /// in a scroll view wrapped by pull-to-refresh. Data is seeded from the argument after the
        /// layout exists, and the header option hook is attached last.
        /// </summary>
        public override void CreateComponents()
        {
            mvViewModel = new PersonInfoSettingViewModel();
            mvViewModel.CurrentPage = this;
            BindingContext = mvViewModel;

            // The page's busy indicator follows the view model's IsBusy, the same flag the refresh
            // layout binds two-way.
            SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));

            var ltContentLayout = new StackLayout
            {
                WidthRequest = PageContentWidth,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10,20),
                BackgroundColor = Theme.ThemeUtils.ContentViewColor()
            };

            mvImageIcon = new XFCachedImage
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = Theme.ThemeUtils.MenuIconSizeL,
                HeightRequest = Theme.ThemeUtils.MenuIconSizeL,
                Aspect = Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation>() {new CircleTransformation() }
            };
            // Shows the view model's Avatar URL until a picked image replaces Source directly in
            // SwitchMediaStatusType.
            mvImageIcon.SetBinding(XFCachedImage.ImageSourceUrlProperty, new Binding("Avatar"));
            ltContentLayout.Children.Add(mvImageIcon);

            var lvUpLoadAvatarGesture = new TapGestureRecognizer();
            lvUpLoadAvatarGesture.Tapped += UpLoadAvatarClick;
            mvImageIcon.GestureRecognizers.Add(lvUpLoadAvatarGesture);

            // Scrolling is off so the outer ScrollView moves the whole page as one, and
            // TemplateSelector = this routes each row through SelectTemplate.
            var ltAmendListView = new XFListView
            {
                SeparatorColor = Theme.ThemeUtils.SeparatorColor(),
                RowHeight = Theme.ThemeUtils.ListRowHeightN(),
                IsPullToRefreshEnabled = false,
                VerticalOptions = LayoutOptions.Start,
                ScrollEnabled = false,
                ScrollBarEnabled = false
                ,
                TemplateSelector = this,
                BackgroundColor = Theme.ThemeUtils.ContentViewColor()
            };
            // OptionItems is also what CheckIsModifiedInfo compares against the snapshot and what
            // OnAppearing checks for emptiness.
            ltAmendListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("OptionItems"));
            ltAmendListView.ItemTapped += OnTappItemEvent;

            // メールラベル
            var lbHeightRequest = Theme.ThemeUtils.ListRowHeightN();
            var ltLblEMail = new Label
            {
                HeightRequest = lbHeightRequest,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Theme.ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = Theme.ThemeUtils.FontSizeSMedium(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Text= Theme.ThemeUtils.GetLabel("LabelEmail")
            };
            // メールの内容
            var ltLblEMailContent = new Label
            {
                HeightRequest = lbHeightRequest,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Theme.ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = Theme.ThemeUtils.FontSizeSMedium(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // When seeded from the argument, Email holds the ReplaceEmail result, not the raw
            // response address.
            ltLblEMailContent.SetBinding(Label.TextProperty, new Binding("Email"));
            var ltEmailLayout = new StackLayout
            {
                BackgroundColor = Theme.ThemeUtils.ContentViewColor(),
                Padding = new Thickness(10, 0, 30, 0),
                Spacing = 5,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = lbHeightRequest,
                Children = { ltLblEMail, ltLblEMailContent }
            };

            var ltScrolllView = new ScrollView
            {
                HeightRequest = PageContentHeight,
                WidthRequest = PageContentWidth,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Padding = new Thickness(0,0,0,10),
                    BackgroundColor = Theme.ThemeUtils.GetColorByRscId("page_background_color"),
                    Children = {
                        ltContentLayout,
                        ltAmendListView,
                        new BoxView
                        {
                            HeightRequest = 10,
                            BackgroundColor = Theme.ThemeUtils.GetColorByRscId("page_background_color"),
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.Start
                        },
                        ltEmailLayout
                    }
                }
            };

            var ltRefreshView = new PullToRefreshLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = ltScrolllView,
                IsPullToRefreshEnabled = true,
                RefreshColor = Theme.ThemeUtils.GetColorByRscId("pull_to_refresh_color"),
            };
            // Two-way binding means a pull gesture writes true into IsBusy, and the view model
            // setting IsBusy back to false stops the spinner.
            ltRefreshView.SetBinding<PersonInfoSettingViewModel>(PullToRefreshLayout.IsRefreshingProperty, vm => vm.IsBusy, BindingMode.TwoWay);
            // A pull runs LoadPersonCommand, the same command OnAppearing runs when the list is
            // empty.
            ltRefreshView.SetBinding<PersonInfoSettingViewModel>(PullToRefreshLayout.RefreshCommandProperty, vm => vm.LoadPersonCommand);

            // Add refresh box to page
            AddContentView(ltRefreshView);

            // Seeding happens only for a GetUserRespModel argument; otherwise the rows start
            // empty, mvOldViewData stays null and OnAppearing loads the data.
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue is GetUserRespModel)
            {
    
                var respModel = mvArgumentInfo.ArgumentValue as GetUserRespModel;
                // Drops every cached copy of the avatar URL so the image is fetched again rather
                // than shown from cache.
                CachedImage.InvalidateCache(respModel.Avatar, FFImageLoading.Cache.CacheType.All, true);
                mvViewModel.Avatar =Utils.Utility.GetUserAvatar(respModel.Avatar);
                mvViewModel.Desc = respModel.Desc;
                mvViewModel.BirthDate = respModel.Birth;
                mvViewModel.GenderCode = respModel.GenderCode;
                mvViewModel.RegionCode = respModel.Region;
                mvViewModel.NickName = respModel.NickName;
                mvViewModel.LoadPersonalInfoItemSource();
                mvViewModel.Email = Utils.Utility.ReplaceEmail(respModel.Email);

                //记录运行前的数据
                mvOldViewData = new PersonInfoSettingViewModel();
                // The snapshot takes the raw response values. Avatar and Email are not copied, so
                // an avatar change is tracked only through isModifiedIcon and IsToSaveModified.
                mvOldViewData.NickName= respModel.NickName;
                mvOldViewData.GenderCode = respModel.GenderCode;
                mvOldViewData.RegionCode = respModel.Region;
                mvOldViewData.BirthDate = respModel.Birth;
                mvOldViewData.Desc = respModel.Desc;
            }
            // Header option taps go to OnTappedHeader, which acts only on value 2.
            OnHeaderOptionTapped += OnTappedHeader;
            HeaderOptionVisible = true;
        }
        private void OnTappedHeader(object sender, EventArgs args)
        {
            // Only an AbsEventArgs<int> whose Value is 2 leads to a save check; any other header
            // event is ignored here.
            if (args is AbsEventArgs<int> && (args as AbsEventArgs<int>).Value == 2)
            {
                //处理从相册选取图片后在未修改其他信息的情况下从界面点击返回按钮保存头像
                if (!isModifiedIcon)
                {
                    // After an image pick IsToSaveModified is already true, so the field
                    // comparison is skipped to keep it true.
                    CheckIsModifiedInfo();
                }
                if (mvViewModel.IsToSaveModified)
                {
                    // Saves without asking, unlike OnPageFinish, which asks for confirmation
                    // first.
                    SaveAmendUserInfo();
                }
            }
        }

        /// <summary>
        /// Once the view model reports IsSavedModify, no check is made. Otherwise the user is asked
        /// before saving. The base finish runs in every case, whether the user saves or cancels.
        /// </summary>
        public override async Task OnPageFinish()
        {
            if (!mvViewModel.IsSavedModify)
            {
                //处理从相册选取图片后在未修改其他信息的情况下在其他界面返回按钮保存头像
                if (!isModifiedIcon)
                {
                    CheckIsModifiedInfo();
                }
                if (mvViewModel.IsToSaveModified)
                {
                    // Empty title; the Save button returns true and the Cancel button returns
                    // false.
                    var isSave = await this.DisplayConfirmAlert("", Theme.ThemeUtils.GetLabel("LabelSaveModifiedInformation"), Theme.ThemeUtils.GetLabel("LabelSave"), Theme.ThemeUtils.GetLabel("LabelCancel"));
                    if (isSave)
                    {
                        // SaveAmendUserInfo is async void, so base.OnPageFinish below runs without
                        // waiting for the upload to finish.
                        SaveAmendUserInfo();
                    }
                }
            }
          
            await base.OnPageFinish();
        }
        /// <summary>
        /// Returning true takes over the hardware back button. OnPageFinish runs the save prompt
        /// and the base finish, and its Task is not awaited here.
        /// </summary>
        protected override  bool OnBackButtonPressed()
        {
            OnPageFinish();
            return true;
        }


        #region 扩展方法 判断数据是否发生变化 然后进行保存操作。
        /// <summary>
        /// Compares each snapshot field with the value in its list row and sets IsToSaveModified.
        /// Each row must exist, because Value is read from the FirstOrDefault result.
        /// </summary>
        private void CheckIsModifiedInfo()
        {
            if (mvOldViewData!=null)
            {
                // object.Equals counts two nulls as equal and otherwise calls the snapshot value's
                // Equals, so a null snapshot field against a null row Value reads as unchanged.
                var lbIsModifiedNickName = !object.Equals(mvOldViewData.NickName, mvViewModel.OptionItems.FirstOrDefault(s => s.InfoType == PersonalInfoItemMode.PersonalInfoType.NickName).Value);
                var lbIsModifiedGenderCode = !object.Equals(mvOldViewData.GenderCode, mvViewModel.OptionItems.FirstOrDefault(s => s.InfoType == PersonalInfoItemMode.PersonalInfoType.Gender).Value);
                var lbIsModifiedRegionCode = !object.Equals(mvOldViewData.RegionCode, mvViewModel.OptionItems.FirstOrDefault(s => s.InfoType == PersonalInfoItemMode.PersonalInfoType.Region).Value);
                var lbIsModifiedBirthDate = !object.Equals(mvOldViewData.BirthDate, mvViewModel.OptionItems.FirstOrDefault(s => s.InfoType == PersonalInfoItemMode.PersonalInfoType.BirthDate).Value);
                var lbIsModifiedDesc = !object.Equals(mvOldViewData.Desc, mvViewModel.OptionItems.FirstOrDefault(s => s.InfoType == PersonalInfoItemMode.PersonalInfoType.Desc).Value);
                // Any one of the five fields differing marks the page as needing a save. If none
                // differ, the flag is cleared, including a true left by an earlier call.
                if (lbIsModifiedNickName || lbIsModifiedGenderCode || lbIsModifiedRegionCode || lbIsModifiedBirthDate || lbIsModifiedDesc)
                {
                    mvViewModel.IsToSaveModified = true;
                }
                else
                {
                    mvViewModel.IsToSaveModified = false;
                }
            }
        }
        private async void SaveAmendUserInfo()
        {
            // Bytes come from the rendered view, so a picked file or a downloaded avatar is
            // uploaded alike.
            var lvImagePngArr = await mvImageIcon.GetImageAsPngAsync();
            // Null or empty bytes end the method quietly: no encoding is done and no save command
            // runs.
            if (!(lvImagePngArr == null || lvImagePngArr.Length == 0))
            {
                // Base64 output can contain '+', '/' and '=', so it is URL-encoded before the save
                // command reads AvatarUrlEncode.
                mvViewModel.AvatarUrlEncode = Utils.Utility.UrlEncode(System.Convert.ToBase64String(lvImagePngArr));
                mvViewModel.SaveUserInfoCommand.Execute(null);
            }
        }
        #endregion

        #region 论证设置行
        /// <summary>
        /// Returns a new DataTemplate on every call, whose factory captures pContextItem and makes
        /// it the cell's BindingContext. Items that are not PersonalInfoItemMode get null.
        /// </summary>
        public DataTemplate SelectTemplate(object pView, Object pContextItem)
        {
            if (pContextItem is PersonalInfoItemMode)
            {
                PersonalInfoItemMode lvOptionItem = pContextItem as PersonalInfoItemMode;
                if (lvOptionItem.IsPicker)
                {
                    var dataTemplate = new DataTemplate(() =>
                    {
                        // Date is the default, and only Gender and Region rows override it, so
                        // every other picker row gets the date picker.
                        var lvPickerType = Enums.PickerType.Date;
                        if (lvOptionItem.InfoType == PersonalInfoItemMode.PersonalInfoType.Gender)
                        {
                            lvPickerType = Enums.PickerType.Gender;
                        }
                        else if (lvOptionItem.InfoType == PersonalInfoItemMode.PersonalInfoType.Region)
                        {
                            lvPickerType = Enums.PickerType.Region;
                        }
                        var cell = new PersonalPickerViewCell(PageContentWidth, Theme.ThemeUtils.ListRowHeightN(), lvPickerType)
                        {
                            BindingContext = pContextItem
                        };
                        return cell;
                    });
                    return dataTemplate;
                }
                else
                {
                    var dataTemplate = new DataTemplate(() =>
                    {
                        var cell = new PersonalInfoViewCell(PageContentWidth, Theme.ThemeUtils.ListRowHeightN())
                        {
                            BindingContext = pContextItem
                        };
                        return cell;
                    });
                    return dataTemplate;
                }
            }
            return null;
        }
        #endregion

        #region 头像设置
        public async void UpLoadAvatarClick(object o, EventArgs e)
        {
            // Photo and Camera are offered in that order; cancelling gives null, and then nothing
            // happens.
            Enum[] buttonItems = new Enum[2] { MediaType.Photo, MediaType.Camera };
            var selectItem = await DisplayToolSheet(null, Theme.ThemeUtils.GetLabel("LabelCancel"), null, buttonItems);
            if (selectItem != null)
            {
                SwitchMediaStatusType((MediaType)selectItem);
            }

        }



        //选择相机 还是相册时图片类型类型判断
        private void SwitchMediaStatusType(MediaType mediaType)
        {
            switch (mediaType)
            {
                case MediaType.Camera:
                    // On iOS, missing camera permission only shows an alert, and StartCutImage is
                    // still called right after it.
                    if (Device.RuntimePlatform.Equals("iOS") && !DependencyService.Get<ICrossPlatformServices>().GetCameraAuthorizationStatus())
                    {
                        DisplayAlert("", Theme.ThemeUtils.GetLabel("AlertCameraAuthorizationStatusAlertMessage"), Theme.ThemeUtils.GetLabel("AlertDetermine"));
                    }
                    // The callback gets a local file path. It clears cached copies of that path,
                    // shows the file, and marks the page modified so both leave-page paths will
                    // save it. This branch passes 0 and the photo branch passes 1.
                    DependencyService.Get<ICrossPlatformServices>().StartCutImage(async (string _str) =>
                    {
                        await CachedImage.InvalidateCache(_str, FFImageLoading.Cache.CacheType.All, true);
                        mvImageIcon.Source = new FileImageSource { File = _str };
                        isModifiedIcon = true;
                        mvViewModel.IsToSaveModified = true;
                        mvImageIcon.ReloadImage();
                    }, 0);
                    break;
                case MediaType.Photo:
                    // Same as the camera branch, but it checks photo permission and reuses the
                    // same alert text.
                    if (Device.RuntimePlatform.Equals("iOS") && !DependencyService.Get<ICrossPlatformServices>().GetPhotoAuthorizationStatus())
                    {
                        DisplayAlert("", Theme.ThemeUtils.GetLabel("AlertCameraAuthorizationStatusAlertMessage"), Theme.ThemeUtils.GetLabel("AlertDetermine"));
                    }

                    DependencyService.Get<ICrossPlatformServices>().StartCutImage(async (string _str) =>
                    {
   
                        await CachedImage.InvalidateCache(_str, FFImageLoading.Cache.CacheType.All, true);
                        mvImageIcon.Source = new FileImageSource { File = _str };
                        isModifiedIcon = true;
                        mvViewModel.IsToSaveModified = true;
                        mvImageIcon.ReloadImage();
                    }, 1);

                    break;

            }
        }

        #endregion

        #region 资料编辑列表相关方法

        /// <summary>
        /// Picker rows edit in place inside their cell. Other rows open page "100011" with the row
        /// as argument, but only when Value is non-null; a null Value does nothing.
        /// </summary>
        private async void OnTappItemEvent(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is PersonalInfoItemMode)
            {
                mvSelectItem = (PersonalInfoItemMode)e.Item;
                if (!mvSelectItem.IsPicker)
                {
                    ArgumentInfo lvArgInfo = new ArgumentInfo();
                    if (mvSelectItem.Value != null)
                    {
                        lvArgInfo.ArgumentValue = mvSelectItem;
                        await OnPageStart("100011", lvArgInfo, PushMode);
                    }
                }
            }
        }
        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();

            //更新选择的资料选项
            if (mvViewModel!=null&&mvSelectItem!=null)
            {
                // Tells the collection that the edited row changed so its cell shows the row's
                // current values after returning from the edit page.
                mvViewModel.OptionItems.ReportItemChange(mvSelectItem);
                mvSelectItem = null;
            }

            //邮箱修改等其他处理后再出页面项加载，第一次进页面自动加载
            if (mvViewModel != null && !mvViewModel.IsBusy && mvViewModel.OptionItems.Count<=0)
            {
                mvViewModel.LoadPersonCommand.Execute(null);
            }
        }
    }
}
