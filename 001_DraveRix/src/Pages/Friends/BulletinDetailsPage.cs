/*
 * Builds a detail page that shows a bulletin's title, timestamp and body stacked vertically in one
 * padded panel. The text comes from the page's argument value, cast to BulletinItemModel. If there
 * is no argument or no value, the three views stay empty but the panel is still added.
 */
using DraveRix.Controls;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;

namespace DraveRix.Pages.Friends
{
    public class BulletinDetailsPage : AbsPage
    {
        public BulletinDetailsPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
        }

        public BulletinDetailsPage()
        {
        }

        public override void CreateComponents()
        {
            // The title fills the row's width and is drawn bold in the large font, so it stands
            // out above the smaller time and body text.
            var tvTitle = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontAttributes = FontAttributes.Bold,
                FontSize = ThemeUtils.FontSizeLarge()
            };

            var tvTime = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall()
            };

            // Unlike the title and time, the body is shown through XFHtmlLabel rather than a plain
            // Label.
            var tvBody = new XFHtmlLabel
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall()
            };

            // The children are shown in this order: title, then time, then body. The padding gives
            // 15 horizontally and 5 vertically.
            var panelTitle = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 5),
                Spacing = 5,
                Children = { tvTitle, tvTime, tvBody }
            };

            BulletinItemModel itemModel = null;
            // Both the argument and its value must be non-null before the cast is tried.
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
            {
                // This direct cast throws InvalidCastException if the argument value is any type
                // other than BulletinItemModel.
                itemModel = (BulletinItemModel)mvArgumentInfo.ArgumentValue;
                tvTitle.Text = itemModel.Title;
                tvTime.Text = itemModel.Timestamp;
                tvBody.Text = itemModel.Body;
            }

            AddContentView(panelTitle);
        }
    }
}
