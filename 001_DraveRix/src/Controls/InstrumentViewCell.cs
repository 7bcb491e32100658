/*
 * Builds a list row for one instrument: a two-column grid of four labels bound to the instrument's
 * code, market, name and product type, followed by a favourite image button. Taps on any label, on
 * the grid or on the button all reach OnTappedEvent. That method turns each tap into one
 * InstrumentCellTapEvent carrying an ArgumentInfo that names the requested action. The cell
 * changes no data itself. The event's sender is the cell, whose BindingContext holds the tapped
 * item.
 */
using System;
using DraveRix.Theme;
using DraveRix.Common;
using DraveRix.Models;

using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class InstrumentViewCell : ViewCell
    {

        #region Event

        /// <summary>
        /// Raised once per handled tap, with this cell as sender and an
        /// AbsEventArgs&lt;ArgumentInfo&gt; whose ArgumentType names the action.
        /// </summary>
        public event EventHandler InstrumentCellTapEvent;

        #endregion

        #region FIELD

        /// <summary>
        /// Kept as a field so that OnTappedEvent can tell a favourite tap from a row tap by
        /// comparing the sender.
        /// </summary>
        ImageButton mvFavoriteBtn;

        #endregion

        #region Constructor

        public InstrumentViewCell()
        {
            // The bound property names must exist on the row's BindingContext. A missing name
            // leaves the label empty instead of raising an error.
            Label lblLeftUpValue = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
            };

            lblLeftUpValue.SetBinding(Label.TextProperty, "InstrumentCode");

            Label lblRightUpValue = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMicro(),
            };

            lblRightUpValue.SetBinding(Label.TextProperty, "MarketText");

            Label lblLeftDownValue = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
            };

            lblLeftDownValue.SetBinding(Label.TextProperty, "InstrumentName");

            Label lblRightDownValue = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMicro(),
            };

            lblRightDownValue.SetBinding(Label.TextProperty, "ProductTypeText");

            // No rows are declared; placing children in row 1 makes the grid create the second row
            // itself. The star columns split the width 55 to 45 between the left and right labels.
            Grid gdLeftArea = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 2,
                ColumnSpacing = 2,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.55, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.45, GridUnitType.Star) }
                }
            };

            gdLeftArea.Children.Add(lblLeftUpValue, 0, 0);
            gdLeftArea.Children.Add(lblRightUpValue, 1, 0);
            gdLeftArea.Children.Add(lblLeftDownValue, 0, 1);
            gdLeftArea.Children.Add(lblRightDownValue, 1, 1);

            mvFavoriteBtn = new ImageButton
            {
                Aspect = Aspect.AspectFit,
                WidthRequest = ThemeUtils.MenuIconSizeN,
                HeightRequest = ThemeUtils.MenuIconSizeN,
                VerticalOptions = LayoutOptions.Center
            };

            // Both the image and the drawable selector come from the item, so the icon follows its
            // favourite state with no code in this cell.
            mvFavoriteBtn.SetBinding(ImageButton.ImageFileProperty, "IsFavoriteImageFile");

            mvFavoriteBtn.SetBinding(ImageButton.DrawableSelectorProperty, "IsFavoriteDrawableSelector");

            StackLayout stackLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Padding = new Thickness(0, 5, 0, 3),
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    gdLeftArea,
                    mvFavoriteBtn
                }
            };

            this.View = stackLayout;

            // One recognizer is shared by all four labels and the grid, so every part of the text
            // area reports the same way. The button reports through its own OnTapEvent.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();

            tapGestureRecognizer.Tapped += OnTappedEvent;

            lblLeftUpValue.GestureRecognizers.Add(tapGestureRecognizer);

            lblLeftDownValue.GestureRecognizers.Add(tapGestureRecognizer);

            lblRightUpValue.GestureRecognizers.Add(tapGestureRecognizer);

            lblRightDownValue.GestureRecognizers.Add(tapGestureRecognizer);

            gdLeftArea.GestureRecognizers.Add(tapGestureRecognizer);

            mvFavoriteBtn.OnTapEvent += OnTappedEvent;
        }

        #region Private Method
        /// <summary>
        /// Does nothing when no one has subscribed. The sender's identity chooses the argument: the
        /// favourite button gives ChangeFavoriteArgument, and anything else, such as a label or the
        /// grid, gives MarketQuoteArgument.
        /// </summary>
        private void OnTappedEvent(object sender, EventArgs e)
        {
            if (InstrumentCellTapEvent != null)
            {
                var argInfo = new ArgumentInfo();

                if (sender == mvFavoriteBtn)
                {
                    argInfo.ArgumentType = "ChangeFavoriteArgument";
                }
                else
                {
                    argInfo.ArgumentType = "MarketQuoteArgument";
                }

                if (string.IsNullOrEmpty(argInfo.ArgumentType))
                {
                    return;
                }

                InstrumentCellTapEvent(this, new AbsEventArgs<ArgumentInfo>(argInfo));
            }
        }
        #endregion

        #endregion
    }
}
