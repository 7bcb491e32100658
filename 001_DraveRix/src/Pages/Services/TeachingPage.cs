/*
 * Shows a broker's logo, a label built from a localized format string and the broker name, and a
 * confirm button, stacked vertically on the page background. The broker comes from the page
 * argument as a BrokerItem. Pressing the button pushes page "100013" modally with an empty
 * ArgumentInfo, so no broker data goes forward. Only the constructor that takes an argument makes
 * the header visible.
 */
using System;
using System.Net.Http;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Models;
using Xamarin.Forms;
using DraveRix.Pages;
using Plugin.Media.Abstractions;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Services;
using DraveRix.Theme;
using DraveRix.Enums;

namespace DraveRix.Pages.Services
{
    /// <summary>
    /// The page of Teaching
    /// </summary>
    public class TeachingPage : AbsPage
    {
        #region Constructor

        public TeachingPage() : base()
        { }

        public TeachingPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            this.HeaderVisible = true;
        }

        BrokerItem itemModel;
        /// <summary>
        /// The button is kept as a field so that the click handler can check the sender's identity
        /// against it.
        /// </summary>
        XFButton mvConfirmButton;
        /// <summary>
        /// CreateComponents
        /// </summary>
        public override void CreateComponents()
        {
            // The cast throws InvalidCastException if ArgumentValue holds anything other than a
            // BrokerItem.
            if (this.mvArgumentInfo != null && this.mvArgumentInfo.ArgumentValue!=null)
            {
                itemModel = (BrokerItem)this.mvArgumentInfo.ArgumentValue;
            }
            // The logo is a fixed 100×100 box. AspectFit scales the image to fit inside it without
            // cropping.
            XFImage XFBrokerLogo = new XFImage() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, WidthRequest = 100, HeightRequest = 100, Aspect = Aspect.AspectFit, Source = itemModel.LogoUrl };

            var labelHorizontalCenterLayout = new XFLabel()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontSize = ThemeUtils.FontSizeSLarge(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")
            };

            // The LabelBindingContent resource is used as a format string, and its {0} receives
            // the broker's Name.
            labelHorizontalCenterLayout.Text = string.Format(Theme.ThemeUtils.GetLabel("LabelBindingContent"),itemModel.Name);

            // The button uses a long background image with a drawable selector, and its text comes
            // from the LabelVerifyQRCode resource.
            mvConfirmButton = new XFButton() { ImageFile = "comfirm_long_bg", DrawableSelector = "comfirm_long_bg_drawable_selector", Text = ThemeUtils.GetLabel("LabelVerifyQRCode"), TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"), FontSize = ThemeUtils.FontSizeSLarge(), HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Start };
            mvConfirmButton.Clicked += this.OnConfirmButtonClicked;

            //添加到内容试图
            StackLayout vvButtonLayout = new StackLayout
            {
                WidthRequest = PageContentWidth,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                Spacing = 5
            };

            vvButtonLayout.Children.Add(mvConfirmButton);
            // vvMainLayout is the same object as vvButtonLayout, not a copy.
            StackLayout vvMainLayout = vvButtonLayout;
            //添加到主界面
            StackLayout vvAgreementLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Padding = new Thickness(10, 60, 10, 5),
                Spacing = 40
            };

            vvAgreementLayout.Children.Add(XFBrokerLogo);
            vvAgreementLayout.Children.Add(labelHorizontalCenterLayout);
            vvAgreementLayout.Children.Add(vvMainLayout);
            StackLayout vvDetailLayout = vvAgreementLayout;

            this.AddContentView(vvDetailLayout);
        }

        private async void OnConfirmButtonClicked(object sender, EventArgs e)
        {
            if (sender == this.mvConfirmButton)
            {
                // A new, empty ArgumentInfo is passed, so the modal page receives no broker
                // information.
                await this.OnPageStart("100013", new ArgumentInfo(), PagePushMode.PushModalAsync);
            }
        }
        #endregion
    }


}
