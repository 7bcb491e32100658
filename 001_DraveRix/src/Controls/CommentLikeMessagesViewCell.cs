/*
 * Builds one list row for a comment or like entry. Each row has a thin separator line, a header
 * with the nickname and then the action text, the message, and a grey box showing the target. All
 * text comes from bindings on the cell's binding context, so the item needs NickName,
 * ActionAndMessageText, Message, MessageVisible and TargetDisplay. Colors and font sizes come from
 * ThemeUtils, apart from the box's fixed grey. The whole view tree is built once in the
 * constructor and then assigned to View.
 */
using Xamarin.Forms;
using DraveRix.Theme;

namespace DraveRix.Controls
{
    public class CommentLikeMessagesViewCell:ViewCell
    {
        /// <summary>
        /// The views nest like this: name_grid and msg_grid sit inside _layout_stack, and
        /// comment_grid sits inside msg_grid. Only the bindings change from item to item.
        /// </summary>
        public CommentLikeMessagesViewCell()
        {
            Label labelName = new Label()
            {
                HorizontalOptions=LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = ThemeUtils.FontSizeSmall()
            };
            labelName.SetBinding(Label.TextProperty, "NickName");

            // Set to FillAndExpand, this label takes the rest of the header row after labelName,
            // which only takes the width it needs because it uses Start.
            Label labelInfo = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSmall()
            };
            labelInfo.SetBinding(Label.TextProperty, "ActionAndMessageText");

            var name_grid = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 5,
                Padding = new Thickness(10, 0, 0, 5),
                Children = 
                {
                    labelName,
                    labelInfo
                }
            };

            Label label_message = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                Margin=new Thickness(10,0,0,0)
            };
            label_message.SetBinding(Label.TextProperty, "Message");
            // The message line's visibility is bound to MessageVisible, so an item can hide it.
            // The grey target box below stays shown either way.
            label_message.SetBinding(Label.IsVisibleProperty, "MessageVisible");


            // A margin of 11 and 9 puts 11 units on the left and right and 9 on the top and
            // bottom, inside the grey box.
            Label label_comment = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Margin= new Thickness(11,9),
            };

            label_comment.SetBinding(Label.TextProperty, "TargetDisplay");

            // With zero padding, the grey area is sized only by label_comment and its margin.
            var comment_grid = new StackLayout
            {
                BackgroundColor= Xamarin.Forms.Color.FromHex("#F3F3F3"),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0,
                Padding = new Thickness(0),
                Children =
                {
                    label_comment
                }
            };

            var msg_grid = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 5,
                Padding = new Thickness(5, 0, 5, 0),
                Children =
                {
                    label_message,
                    comment_grid
                }
            };

           


            var _layout_stack = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(6, 0, 6, 8),
                Spacing =0,
                Children =
                {
                    new BoxView
                    {
                        // This half-unit line, with 8 units below it, separates rows. Its width
                        // request is App.AppAreaWidth.
                        Margin=new Thickness(0,0,0,8),
                        BackgroundColor = ThemeUtils.GetColorByRscId("separator_line_color"),
                        HeightRequest = 0.5,
                        WidthRequest = App.AppAreaWidth
                    },
                    name_grid,
                    msg_grid
                }
            };
            // Assigning View makes the stack the cell's content.
            View = _layout_stack;
           
        }


    }
}
