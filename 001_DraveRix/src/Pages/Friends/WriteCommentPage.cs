/*
 * Builds a page for writing a comment on a parent item, with a custom header of back button, title
 * and send label above a single editor limited to 250 characters. CreateComponents reads the
 * parent id, its argument type and a floor number from the page's ArgumentInfo and passes them to
 * WriteCommentViewModel. On send, non-blank text is copied into the view model and its
 * CommentForPostCommand runs; blank text only shows a toast.
 */
using System;

using DraveRix.Extensions;
using DraveRix.Common;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Enums.String;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Friends;

using Xamarin.Forms;
using DraveRix.Utils;

namespace DraveRix.Pages.Friends {
    public class WriteCommentPage : AbsPage {

        #region fields
        WriteCommentViewModel mvViewModel;
        ImageButton mvBackImageBtn;
        XFLabel mvSendMenu;
        XFEditor mvWriteCommentEntry;
        /// <summary>
        /// Maximum comment length; longer text is cut back in OnTextChanged.
        /// </summary>
        int EntryMaxLenght = 250;

        #endregion

        #region constructors

        /// <summary>
        /// The header is hidden because CreateComponents builds its own header row with the send
        /// label.
        /// </summary>
        public WriteCommentPage() {
            this.HeaderVisible = false;
        }

        public WriteCommentPage(ArgumentInfo argumentInfo)
            : base(argumentInfo) {
            this.HeaderVisible = false;
        }

        #endregion

        #region common methods
        /// <summary>
        /// Reads the navigation arguments, creates and binds the view model, then builds the header
        /// and editor.
        /// </summary>
        public override void CreateComponents() {
            //#Param set
            var parentId = string.Empty;
            var parentReqOrRespArgType = ReqOrRespArgType.ARG_VALUE_EMPTY;
            var floor = 0;
            // All three argument values must be present. If any is missing, the view model gets an
            // empty id, ARG_VALUE_EMPTY and floor 0.
            if (this.mvArgumentInfo != null && this.mvArgumentInfo.ArgumentValue != null && this.mvArgumentInfo.ArgumentValue2 != null && this.mvArgumentInfo.ArgumentValue3 != null) {
                parentId = (string)this.mvArgumentInfo.ArgumentValue;
                parentReqOrRespArgType = (ReqOrRespArgType)this.mvArgumentInfo.ArgumentValue2;
                // ArgumentValue3 goes through Utility.ParseInt rather than a direct cast.
                floor = Utility.ParseInt(this.mvArgumentInfo.ArgumentValue3);
            }
            this.mvViewModel = new WriteCommentViewModel(parentId, parentReqOrRespArgType, floor);
            this.mvViewModel.CurrentPage = this;
            this.BindingContext = this.mvViewModel;

            // The page's busy indicator follows the view model's IsBusy property.
            this.SetBinding(Page.IsBusyProperty, "IsBusy");
            var iconSizeN = ThemeUtils.MenuIconSizeN;
            
            //back img
            mvBackImageBtn = new ImageButton() {
                ImageFile = "back",
                DrawableSelector = "header_back_drawable_selector",
                WidthRequest = iconSizeN,
                HeightRequest = iconSizeN,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Back and send both route to OnTapedEvent, which tells them apart by sender.
            mvBackImageBtn.OnTapEvent += OnTapedEvent;
            var titleLabel = new Label {
                Text = ThemeUtils.GetLabel("LabelComment"),
                FontSize = ThemeUtils.FontSizeMedium(),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var titleLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Children = { titleLabel }
            };
            
            var sendMenuLabel = new XFLabel() {
                IsClickable = true,
                Text = ThemeUtils.GetLabel("LabelSend"), 
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var sendMenuTap = new TapGestureRecognizer();
            // The gesture's sender is the label, which is why the label is kept in mvSendMenu for
            // comparison.
            sendMenuTap.Tapped += this.OnTapedEvent;
            sendMenuLabel.GestureRecognizers.Add(sendMenuTap);
            this.mvSendMenu = sendMenuLabel;
            var headLayout = new StackLayout {
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Padding = new Thickness(10, 2),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                WidthRequest = this.PageContentWidth,
                HeightRequest = ThemeUtils.PageHeaderHeight,
                Children = { mvBackImageBtn, titleLayout, sendMenuLabel }
            };
            this.mvWriteCommentEntry = new XFEditor {
                HeightRequest = 150,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Keyboard = Keyboard.Default,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                Placeholder = ThemeUtils.GetLabel("LabelPostPlaceholder"),
                TextAlign = EditorTextAlignEnum.Start_Start
            };
            this.mvWriteCommentEntry.TextChanged += this.OnTextChanged;
            var content_panel = new StackLayout {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Children = { headLayout, mvWriteCommentEntry }
            };
            this.AddContentView(content_panel);
        }
        /// <summary>
        /// Cuts the text to the first 250 characters when it grows past the limit. For example, 260
        /// pasted characters become the first 250. Unlike the posting page there is no counter to
        /// update.
        /// </summary>
        void OnTextChanged(object sender, TextChangedEventArgs e) {
            //exceed the limit, then truncate the text
            if (sender == this.mvWriteCommentEntry && this.mvWriteCommentEntry.Text.Length > this.EntryMaxLenght) {
                var subString = this.mvWriteCommentEntry.Text.Substring(0, this.EntryMaxLenght);
                this.mvWriteCommentEntry.Text = subString;
            }
        }
        #endregion

        /// <summary>
        /// The two sender checks are separate ifs, but a sender can match at most one field, so at
        /// most one branch runs.
        /// </summary>
        async void OnTapedEvent(object sender, EventArgs e) {
            if (sender == this.mvBackImageBtn) {
                await OnPageFinish();
            }
            if (sender == this.mvSendMenu) {
                var entryText = this.mvWriteCommentEntry.Text;
                // Blank or whitespace-only text shows a toast and leaves the view model untouched.
                if (string.IsNullOrWhiteSpace(entryText)) {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelPostContentTip"));
                    return;
                }
                this.mvViewModel.CommentEntryText = entryText;
                // The command receives no parameter; it works from CommentEntryText set just
                // before and from the parent values given to the constructor.
                this.mvViewModel.CommentForPostCommand.Execute(null);
            }
        }
    }
}
