/*
 * Builds a page for editing one field of a personal-info item, either a nickname or a description,
 * chosen by the item passed in as the page argument. CreateComponents builds every control hidden
 * and binds them to the item's Title and Value. The constructor then shows only the controls for
 * the item's InfoType. OnTextChanged copies typed text back into the item's Value, and for the
 * description it keeps a remaining-characters counter and cuts the text at the limit.
 */
using System;
using DraveRix.Theme;
using DraveRix.Controls;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Models;
namespace DraveRix.Pages.Services
{
    public class PersonalInfoEditPage: AbsPage
    {
        private XFLabel mvTitelLabel;
        private XFEntry mvNickName;
        private XFEditor mvDesc;
        private Grid mvDescLayout;
        private XFLabel mvDescCount;

        /// <summary>
        /// The item being edited and the BindingContext. Only the argument constructor sets it, and
        /// only when the argument is a PersonalInfoItemMode.
        /// </summary>
        private PersonalInfoItemMode mvMode;

        /// <summary>
        /// Maximum description length. The counter shows this minus the current length.
        /// </summary>
        private int DescMathLenght = 200;

        public PersonalInfoEditPage()
        {
        }

        /// <summary>
        /// The body reads controls that CreateComponents creates, so CreateComponents must already
        /// have run when this body starts. If InfoType is neither NickName nor Desc, every editing
        /// control stays hidden and only the title shows.
        /// </summary>
        public PersonalInfoEditPage(ArgumentInfo argumentInfo):base(argumentInfo)
        {
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue is PersonalInfoItemMode)
            {
                mvMode = mvArgumentInfo.ArgumentValue as PersonalInfoItemMode;
                BindingContext = mvMode;
                if(mvMode.InfoType == PersonalInfoItemMode.PersonalInfoType.NickName)
                {
                    mvNickName.IsVisible = true;
                }
                else if (mvMode.InfoType == PersonalInfoItemMode.PersonalInfoType.Desc)
                {
                    mvDescLayout.IsVisible = true;
                    mvDescCount.IsVisible = true;
                    mvDesc.IsVisible = true;
                    // A null Value counts as empty. For example, a 150-character description makes
                    // the counter start at "50", and a null one starts at "200".
                    int descLen = mvMode.Value == null ? 0 : mvMode.Value.Length;
                    mvDescCount.Text = (DescMathLenght - descLen).ToString();
                }
                
            }
        }

        public override void CreateComponents()
        {
            mvTitelLabel = new XFLabel()
            {
                Text = "",
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 25
            };

            mvNickName = new XFEntry()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Keyboard = Keyboard.Default,
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                Placeholder = ThemeUtils.GetLabel("LabelDisplayName"),
                Padding = new Thickness(12, 0, 0, 0),
                TextAlign = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSLarge()
            };

            double rowHeight = 120;

            mvDesc = new XFEditor()
            {
                HeightRequest = rowHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Keyboard = Keyboard.Default,
                TextAlign = EditorTextAlignEnum.Start_Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                ImageFile = "userprofile_description_bg",
                Padding = new Thickness(12, 0, 0, 0)
            };

            mvDescLayout = new Grid()
            {
                WidthRequest = PageContentWidth,
                HeightRequest = rowHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = 0

            };

            mvDescCount = new XFLabel()
            {
                TextColor = ThemeUtils.GetColorByRscId("second_important_font_color"),
                HeightRequest = 20,
                WidthRequest = 30,
                FontSize = ThemeUtils.FontSizeSSMicro(),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
           
            // The editor and the counter share cell (0,0). The counter's End/End options place it
            // over the editor's bottom-right corner.
            mvDescLayout.Children.Add(mvDesc, 0,0);
            mvDescLayout.Children.Add(mvDescCount,0,0);
            
            StackLayout mvCenterLayout = new StackLayout()
            {
                WidthRequest = PageContentWidth,
                HeightRequest = PageContentHeight,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Padding= new Thickness(8, 8),
                Spacing = 8,
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Children = {
                    mvTitelLabel,
                    mvNickName,
                    new BoxView()
                    {
                        HeightRequest=1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = ThemeUtils.GetColorByRscId("separator_line_color")
                    },
                    mvDescLayout
                }
            };

            // All editing controls start hidden. The constructor reveals the ones that match the
            // item's InfoType.
            mvNickName.IsVisible = false;
            mvDescLayout.IsVisible = false;
            mvDescCount.IsVisible = false;
            mvDesc.IsVisible = false;

            mvNickName.TextChanged += OnTextChanged;
            mvDesc.TextChanged += OnTextChanged;

            AddContentView(mvCenterLayout);

            mvTitelLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            // Both inputs bind to the same Value property. Only one is made visible for a given
            // item.
            mvNickName.SetBinding(Entry.TextProperty, new Binding("Value"));
            mvDesc.SetBinding(Editor.TextProperty, new Binding("Value"));
        }


        /// <summary>
        /// One handler serves both inputs and tells them apart by sender. Null text is ignored, so
        /// Value is never set to null here.
        /// </summary>
        private void OnTextChanged(object sender, 
                                       EventArgs e)
        {
            if (sender == mvDesc)
            {
                if (mvDesc.Text != null)
                {
                    // Text within the limit only updates the counter. For example, 180 characters
                    // shows "20".
                    if (mvDesc.Text.Length <= DescMathLenght)
                    {
                        mvDescCount.Text = (DescMathLenght - mvDesc.Text.Length).ToString();
                    }
                    else
                    {
                        // Over the limit, the text is cut to the first 200 characters. Setting
                        // Text raises TextChanged again, and that nested call takes the branch
                        // above and sets the counter to "0". A 205-character paste, for instance,
                        // ends as 200 characters with the counter at "0".
                        string subStr = mvDesc.Text.Substring(0, DescMathLenght);
                        mvDesc.Text = subStr;
                    }
                    // This runs after a cut as well, so Value always holds the trimmed text.
                    mvMode.Value = mvDesc.Text;
                }
            }
            else if (sender == mvNickName)
            {
                if(mvNickName.Text != null)
                {
                    mvMode.Value = mvNickName.Text;
                }
            }
        }  

    }
}
