/*
 * Converts an available width into a label's measured size by asking the platform ITextMeter
 * service. The binding must pass the Label as the converter parameter.
 */
using System;
using Xamarin.Forms;
using System.Globalization;

namespace DraveRix.Controls
{
    public class LabelHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or negative width gives 0 without measuring. Any value that is not a boxed
            // double fails the cast.
            if (value == null || (double)value < 0)
            {
                return 0;
            }

            var width = (double)value;
            var lbl = (Label)parameter;
            var text = lbl.Text ?? "";
            // Truncating labels are measured with an empty string instead of their text.
            if (lbl.LineBreakMode == LineBreakMode.HeadTruncation ||
                lbl.LineBreakMode == LineBreakMode.MiddleTruncation ||
                lbl.LineBreakMode == LineBreakMode.TailTruncation)
            {
                text = "";
            }
            return DependencyService.Get<ITextMeter>().MeasureTextSize(text, width, lbl.FontSize, lbl.FontFamily);
        }

        /// <summary>
        /// Only one-way bindings are supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
