/*
 * Builds a list cell row pairing a bound Title with one editing control chosen by the PickerType
 * given at construction: a date picker for Date, or a list picker filled with gender or region
 * choices. Both controls are always created, but only the matching one is added to the row. The
 * list picker is bound to the context's Value, while the date picker is filled in
 * OnPropertyChanged and writes back through TextChange. Edits reach the model only after a
 * PersonalInfoItemMode has been set as BindingContext.
 */
using System;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Common;
using DraveRix.ViewModels.Details;
using DraveRix.Enums.String;
using DraveRix.Enums;
using DraveRix.Runtime;
using DraveRix.Utils;
namespace DraveRix.Controls
{
    public class PersonalPickerViewCell : ViewCell
    {
        private XFLabel mvInfoTitelLabel;
        private XFPicker mvPicker;
        private XFDatePicker mvDatePicker;
        private XFImage mvArrowImage;
        private StackLayout mvRootStackLayout;
        /// <summary>
        /// Half the cell width; both pickers request this width.
        /// </summary>
        private double Width = 0;
        /// <summary>
        /// The bound PersonalInfoItemMode, kept so TextChange can write edits back; null until a
        /// matching BindingContext arrives.
        /// </summary>
        private PersonalInfoItemMode mvMode;
        private PickerType mvPickerType;
        public PersonalPickerViewCell(double cellWidth, double cellHeight, PickerType pType)
        {
            mvPickerType = pType;
            // Title takes 30% and the picker 50%; for cellWidth 300 that is 90 and 150.
            Width = cellWidth * 0.5;
            mvInfoTitelLabel = new XFLabel
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                HeightRequest = cellHeight,
                WidthRequest = cellWidth * 0.3
            };

            mvInfoTitelLabel.SetBinding(Label.TextProperty, "Title");


            mvPicker = new XFPicker
            {
                WidthRequest = Width,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = ThemeUtils.FontSizeSMedium(),
                TextColor = "sys_label_font_color",
                Padding = new Thickness(12, 0, 0, 0),
                TextAlign = Xamarin.Forms.TextAlignment.End,
                BorderStyle = BorderStyle.BorderStyleNone
            };
            // Every selection change, not just one made by the user, goes through TextChange.
            mvPicker.SelectedIndexChanged += TextChange;
            // The list picker's current value follows the context's Value through a binding,
            // unlike the date picker.
            mvPicker.SetBinding(XFPicker.CurrentValueProperty, "Value");

            mvDatePicker = new XFDatePicker
            {
                WidthRequest = Width,
                Format = "yyyy-MM-dd",
                MinimumDate = DateTime.Parse("Jan-1-1900"),
                MaximumDate = DateTime.Now,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = "sys_label_font_color",
                FontSize = ThemeUtils.FontSizeSMedium(),
                Padding = new Thickness(12, 0, 0, 0),
                TextAlign = Xamarin.Forms.TextAlignment.End,
                BorderStyle = BorderStyle.BorderStyleNone
            };
            // The date picker is not bound; its value is set in OnPropertyChanged and copied back
            // in TextChange.
            mvDatePicker.DateSelected += TextChange;

            var imgSize = ThemeUtils.ArrowSize;
            mvArrowImage = new XFImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = imgSize,
                HeightRequest = imgSize,
                Aspect = Aspect.AspectFit,
                Source = ThemeUtils.GetImageSource("checkmore_bg")
            };

            mvRootStackLayout = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 5,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = cellHeight,
                WidthRequest = cellWidth,
            };

            mvRootStackLayout.Children.Add(mvInfoTitelLabel);
            // For a PickerType other than Date, Gender or Region no picker is added and the row
            // shows only the title and arrow.
            if (pType == PickerType.Date)
            {
                mvRootStackLayout.Children.Add(mvDatePicker);
            }
            else if (PickerType.Gender == pType)
            {
                mvRootStackLayout.Children.Add(mvPicker);
                // Gender and Region share one picker instance; only its items source differs.
                mvPicker.ItemsSource = StringEnums.GenPickerSource<Gender>();
            }
            else if (PickerType.Region == pType)
            {
                mvRootStackLayout.Children.Add(mvPicker);
                // Region choices come from the shared RuntimeData instance as they are when the
                // cell is built.
                mvPicker.ItemsSource = RuntimeData.GetInstance().Regions;
            }
            mvRootStackLayout.Children.Add(mvArrowImage);
            View = mvRootStackLayout;

        }

        /// <summary>
        /// Runs on every property change of the cell; each time, a PersonalInfoItemMode context is
        /// re-captured and, for Date, the picker date is rebuilt from the model's Value string.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (BindingContext != null)
            {
                if (this.BindingContext is PersonalInfoItemMode)
                {
                    PersonalInfoItemMode mode = this.BindingContext as PersonalInfoItemMode;
                    mvMode = mode;
                    if (mvPickerType == PickerType.Date)
                    {
                        // The model keeps the date as a Value string; Utility.TimeSpan2Date turns
                        // it into the picker's DateTime.
                        mvDatePicker.Date = Utility.TimeSpan2Date(mode.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Shared handler for both pickers; it decides what to write by which control raised the
        /// event and by the cell's picker type.
        /// </summary>
        private void TextChange(object sender, EventArgs e)
        {
            if (sender == mvPicker)
            {
                // Changes before a model is captured are dropped because mvMode is still null.
                if ((PickerType.Region == mvPickerType || PickerType.Gender == mvPickerType) && mvMode != null)
                {
                    mvMode.Value = mvPicker.CurrentValue;
                }
            }
            else if (sender == mvDatePicker)
            {
                if (mvPickerType == PickerType.Date && mvMode != null)
                {
                    // Converts the picked date back into the model's Value string form with
                    // Utility.Date2TimeSpan.
                    mvMode.Value = Utility.Date2TimeSpan(mvDatePicker.Date);
                }
            }
        }
    }

    /// <summary>
    /// Immutable pair of the text shown to the user and the value it stands for, both set only
    /// through the constructor.
    /// </summary>
    public class PickerItem
    {
        public string Display { get; }
        public string Value { get; }
        public PickerItem(string pDisplay, string pValue)
        {
            Display = pDisplay;
            Value = pValue;
        }
    }
}
