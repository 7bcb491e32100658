/*
 * Builds a page for composing a text post with an optional single picture, under its own header of
 * back button, title and send label. The editor holds at most 500 characters, and a counter laid
 * over its corner shows how many remain. The add-picture button offers the photo library or the
 * camera; the chosen image is shown in mvPicImage, and the view model's PicIsAdded flag records
 * whether loading it worked. On send, the text is stored on PostingViewModel, and if the image has
 * a source its PNG bytes are added as Base64. Which send command runs depends on whether the view
 * model already holds a PostNodeId.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DraveRix.Extensions;
using DraveRix.Common;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Enums;
using DraveRix.Enums.String;
using DraveRix.Interface;
using DraveRix.Interface.Media;
using Plugin.Media.Abstractions;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Friends;

using Xamarin.Forms;

namespace DraveRix.Pages.Friends {
    public class PostingPage : AbsPage {

        #region fields
        /// <summary>
        /// Created in CreateComponents and used as the binding context, so every handler below
        /// relies on CreateComponents having run first.
        /// </summary>
        PostingViewModel mvViewModel;
        StackLayout mvHeaderLayout;
        ImageButton mvBackImageBtn;
        XFLabel mvSendMenu;
        /// <summary>
        /// Shows the number of characters still allowed, not the number typed; it starts at the
        /// full limit.
        /// </summary>
        XFLabel mvPostChartCount;
        XFEditor mvPostEditor;
        ImageButton mvAddPicButton;
        XFCachedImage mvPicImage;
        /// <summary>
        /// Upper bound on post length, enforced by OnTextChanged and used as the counter's starting
        /// text.
        /// </summary>
        int PostMaxLenght = 500;

        #endregion

        #region constructors

        /// <summary>
        /// The header is hidden because CreateComponents builds its own header row with the send
        /// label.
        /// </summary>
        public PostingPage() {
            this.HeaderVisible = false;
        }

        public PostingPage(ArgumentInfo argumentInfo)
            : base(argumentInfo) {
            this.HeaderVisible = false;
        }

        #endregion

        #region common methods
        /// <summary>
        /// Builds the whole view tree top to bottom: the header row, a grid with the editor and
        /// counter, and a row with the picture preview and the add button, all stacked into one
        /// content layout.
        /// </summary>
        public override void CreateComponents() {
            this.mvViewModel = new PostingViewModel();
            this.mvViewModel.CurrentPage = this;
            this.BindingContext = this.mvViewModel;

            // The page's busy indicator follows the view model's IsBusy property through the
            // binding context set above.
            this.SetBinding(Page.IsBusyProperty, "IsBusy");

            var iconSize_n = ThemeUtils.MenuIconSizeN;
            var headHeight = ThemeUtils.PageHeaderHeight;
            var rightWidth = 80.0D;
            // The margin plus the back icon add up to rightWidth, so the title has the same width
            // beside it on both sides and stays centred.
            var leftMargin = rightWidth - iconSize_n;
            // For example, with a content width of 360 the title gets 360 - 15 - 80 - 80 = 185,
            // because leftMargin + iconSize_n always equals 80.
            var titleWidth = this.PageContentWidth - 15 - leftMargin - iconSize_n - rightWidth;
            //back img
            this.mvBackImageBtn = new ImageButton() {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                ImageFile = "back",
                DrawableSelector = "header_back_drawable_selector",
                WidthRequest = iconSize_n,
                HeightRequest = iconSize_n
            };
            // Back and send share OnTapEvent, which tells them apart by comparing the sender with
            // the stored fields.
            this.mvBackImageBtn.OnTapEvent += this.OnTapEvent;

            var titleLabel = new Label() {
                Text = ThemeUtils.GetLabel("TitlePost"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeMedium()
            };
            var titleLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = headHeight,
                WidthRequest = titleWidth,
                Padding = 0,
                Spacing = 0,
                Margin = new Thickness(leftMargin, 0, 0, 0),
                Children = { titleLabel }
            };

            var sendMenuLabel = new XFLabel() {
                IsClickable = true,
                Text = ThemeUtils.GetLabel("LabelPostSend"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            };
            // The label is made tappable through a gesture recognizer; its Tapped sender is the
            // label itself, which is why it is kept in mvSendMenu.
            var sendMenuTap = new TapGestureRecognizer();
            sendMenuTap.Tapped += this.OnTapEvent;
            sendMenuLabel.GestureRecognizers.Add(sendMenuTap);

            this.mvSendMenu = sendMenuLabel;
            //send menu
            var sendLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = rightWidth,
                HeightRequest = headHeight,
                Padding = 0,
                Spacing = 0,
                Children = { sendMenuLabel }
            };

            this.mvHeaderLayout = new StackLayout {
                HeightRequest = headHeight,
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(3, Device.OnPlatform(3.5D, 2, 2), 8, Device.OnPlatform(3.5D, 2, 2)),
                Spacing = 2,
                Children = { mvBackImageBtn, titleLayout, sendLayout }
            };
            var editor_height = 150.0D;
            this.mvPostEditor = new XFEditor {
                HeightRequest = editor_height,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Keyboard = Keyboard.Default,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                TextAlign = EditorTextAlignEnum.Start_Start,
                Placeholder = ThemeUtils.GetLabel("LabelPostPlaceholder"),
                ImageFile = "userprofile_description_bg"
            };
            // Every text change goes through the length limit and counter update.
            this.mvPostEditor.TextChanged += this.OnTextChanged;
            this.mvPostChartCount = new XFLabel {
                TextColor = ThemeUtils.GetColorByRscId("second_important_font_color"),
                HeightRequest = 20,
                WidthRequest = 30,
                FontSize = ThemeUtils.FontSizeSSMicro(),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Text = this.PostMaxLenght.ToString()
            };

            var editor_grid = new Grid {
                WidthRequest = this.PageContentWidth,
                HeightRequest = editor_height,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(10, 5, 10, 0),
            };
            // The editor and counter share cell 0,0, so the counter, aligned End/End, sits over
            // the editor's lower right corner instead of taking its own row.
            editor_grid.Children.Add(this.mvPostEditor, 0, 0);
            editor_grid.Children.Add(this.mvPostChartCount, 0, 0);

            var picImageHeight = ThemeUtils.PicImageHeight;
            this.mvPicImage = new XFCachedImage() {
                HeightRequest = picImageHeight,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };
            this.mvAddPicButton = new ImageButton() {
                ImageFile = "moment_post_pic_icon",
                DrawableSelector = "moment_post_pic_icon_drawable_selector",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            // Opens the photo or camera choice; the result arrives through SwitchMediaStatusType.
            this.mvAddPicButton.OnTapEvent += this.OnAddPicEvent;
            var rowDefintion = new Grid {
                HeightRequest = picImageHeight + 10,
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(10, 5)
            };
            // The preview sits in column 0 and the add button in column 1 of the same row.
            rowDefintion.Children.Add(this.mvPicImage, 0, 0);
            rowDefintion.Children.Add(this.mvAddPicButton, 1, 0);

            var content_layout = new StackLayout {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children = { this.mvHeaderLayout, editor_grid, rowDefintion }
            };
            this.AddContentView(content_layout);
        }

        /// <summary>
        /// Updates the remaining-character counter, or truncates text that went over the limit. A
        /// null Text resets the counter to the full limit.
        /// </summary>
        void OnTextChanged(object sender, TextChangedEventArgs e) {
            if (sender == this.mvPostEditor) {
                if (this.mvPostEditor.Text != null) {
                    if (this.mvPostEditor.Text.Length <= this.PostMaxLenght) {
                        this.mvPostChartCount.Text = (this.PostMaxLenght - this.mvPostEditor.Text.Length).ToString();
                    } else {
                        // For example, pasting 503 characters cuts the text back to the first 500.
                        // This branch leaves the counter unchanged; it is only written when a call
                        // sees a length within the limit.
                        var subString = this.mvPostEditor.Text.Substring(0, this.PostMaxLenght);
                        this.mvPostEditor.Text = subString;
                    }
                } else {
                    this.mvPostChartCount.Text = this.PostMaxLenght.ToString();
                }
            }
        }

        #endregion

        /// <summary>
        /// Handles both header taps. The send branch checks the text, fills the view model and then
        /// runs one of its commands.
        /// </summary>
        async void OnTapEvent(object sender, EventArgs e) {
            if (sender == this.mvBackImageBtn) {
                await OnPageFinish();
            } else if (sender == this.mvSendMenu) {
                var entryText = this.mvPostEditor.Text;
                // Blank or whitespace-only text stops the send with a toast, and nothing in the
                // view model is changed.
                if (string.IsNullOrWhiteSpace(entryText)) {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelPostContentTip"));
                    return;
                }
                this.mvViewModel.PostEditorText = entryText;
                // The check is on the image's Source, not on PicIsAdded, so any image still shown
                // in the preview is attached.
                if (this.mvPicImage.Source != null) {
                    var tmpPostsFiles = new List<PostsFileModel>();
                    var tmpPostsFileModel = new PostsFileModel();
                    tmpPostsFileModel.FieldName = ReqOrRespArgType.FIELD_POSTS_FILE.GetStringValue();
                    // The shown image is read back as PNG bytes and then Base64-encoded into the
                    // single file entry under the FIELD_POSTS_FILE field name.
                    var picByteArray = await this.mvPicImage.GetImageAsPngAsync(0, 0);
                    tmpPostsFileModel.FileBytes = Convert.ToBase64String(picByteArray);
                    tmpPostsFiles.Add(tmpPostsFileModel);
                    this.mvViewModel.PostsFiles = tmpPostsFiles;
                }
                // Without a PostNodeId the body command runs. With one, the body is not sent
                // again; only the picture command can run, and only when PicIsAdded is true and
                // PostsFiles has been set.
                if (string.IsNullOrWhiteSpace(this.mvViewModel.PostNodeId)) {
                    this.mvViewModel.SendBodyCommand.Execute(null);
                } else {
                    if (this.mvViewModel.PicIsAdded && this.mvViewModel.PostsFiles != null) {
                        this.mvViewModel.SendPicCommand.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a sheet offering Photo and Camera. A null result, which is what happens on cancel,
        /// does nothing.
        /// </summary>
        async void OnAddPicEvent(object sender, EventArgs e) {
            if (sender == this.mvAddPicButton) {
                Enum[] enums = { MediaType.Photo, MediaType.Camera };
                var tmp = await this.DisplayToolSheet(null, ThemeUtils.GetLabel("LabelCancel"), null, enums);
                if (tmp != null) {
                    // The chosen sheet item is cast back to MediaType; it is one of the two enum
                    // values offered above.
                    SwitchMediaStatusType((MediaType)tmp);
                }
            }
        }

        /// <summary>
        /// Loads a picture from the camera or the library into mvPicImage and records success in
        /// PicIsAdded. For both sources the front camera and a 200-pixel maximum dimension are
        /// requested.
        /// </summary>
        async void SwitchMediaStatusType(MediaType pType) {
            switch (pType) {
                case MediaType.Camera:
                    // The continuation runs on the current synchronization context, so it can set
                    // mvPicImage.Source and the view model from the UI thread.
                    await (DependencyService.Get<IMediaPicker>().TakePhotoAsync(new CameraMediaStorageOptions {
                        DefaultCamera = CameraDevice.Front,
                        MaxPixelDimension = 200
                    }).ContinueWith(t => {
                        // A faulted or cancelled capture only clears the flag; the preview keeps
                        // whatever source it had before.
                        if (t.IsFaulted) {
                            this.mvViewModel.PicIsAdded = false;
                        } else if (t.IsCanceled) {
                            this.mvViewModel.PicIsAdded = false;
                        } else {
                            try {
                                this.mvPicImage.Source = null;
                                // The stream factory reads t.Result.Source only when the image
                                // loads it. Any exception while assigning clears the flag.
                                this.mvPicImage.Source = ImageSource.FromStream(() => t.Result.Source);
                                this.mvViewModel.PicIsAdded = true;
                            } catch (Exception) {
                                this.mvViewModel.PicIsAdded = false;
                            }
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext()));

                    break;
                case MediaType.Photo:
                    try {
                        // Unlike the camera path, failures here surface as exceptions, which the
                        // catch below turns into PicIsAdded = false.
                        var tmpSelectFile = await DependencyService.Get<IMediaPicker>().SelectPhotoAsync(new CameraMediaStorageOptions {
                            DefaultCamera = CameraDevice.Front,
                            MaxPixelDimension = 200
                        });
                        // The previous source is replaced directly, without being cleared first.
                        this.mvPicImage.Source = ImageSource.FromStream(() => tmpSelectFile.Source);
                        this.mvViewModel.PicIsAdded = true;
                    } catch (Exception) {
                        this.mvViewModel.PicIsAdded = false;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Besides the base handling, only CHANGE_ACCOUNT_CATEGORY is handled here; other message
        /// types fall through.
        /// </summary>
        protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel) {
            base.RefreshByMessenger(pObj, pMessageModel);
            switch (pMessageModel.MessageType) {
                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    // The header colour is read again from ThemeUtils so the custom header matches
                    // the current theme colour.
                    this.mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
                    break;
            }
        }
    }
}
