/*
 * Builds a list cell that shows one trading account. From top to bottom it has a header row with a
 * selection mark, the account name and a current-account tag, then net equity and cash rows, a
 * switch button, and a gap. Every shown value comes from bindings on the cell's BindingContext by
 * the names IsDefault, DisplayName, NetEquity, CashBalance and the Switch-prefixed properties, so
 * the item object must expose those names. A tap on the button is re-raised as SwitchlTapEvent
 * with the cell as sender, so a subscriber can tell which row was tapped.
 */
using System;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class TradingAccountViewCell : ViewCell
    {
        /// <summary>
        /// Kept as a field so OnClickedSwitchBtn can compare the event sender against it.
        /// </summary>
        private XFButton switchAccountBtn;

        /// <summary>
        /// Raised with this cell as sender and null event args, so subscribers must not read the
        /// args.
        /// </summary>
        public event EventHandler SwitchlTapEvent;

        public TradingAccountViewCell()
        {
            var managedIcon = new Image
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = ThemeUtils.GetImageSource("circle_selected"),
            };
            // Binds visibility to IsDefault with no converter, so IsDefault must be a bool and the
            // mark shows only on the default account.
            managedIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDefault", BindingMode.Default, null, null));

            // The fixed WidthRequest of ThemeUtils.ArrowSize is set on this wrapper, not on the
            // icon, so names in every row start at the same place even when the icon is hidden.
            var iconHolderArea = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = (double)ThemeUtils.ArrowSize,
                Spacing = 0d,
                Padding = 0d,
                Children = { managedIcon }
            };

            // StartAndExpand lets the name take the spare width in the row, which pushes
            // managedTag to the right end.
            var holder = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
            };
            holder.SetBinding(Label.TextProperty, new Binding("DisplayName"));

            // The text is fixed. Its visibility follows the same IsDefault binding as the icon, so
            // the tag and the mark always appear together.
            var managedTag = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSmall(),
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                Text = ThemeUtils.GetLabel("LabelCurrentAccount"),
            };
            managedTag.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDefault", BindingMode.Default, null, null));

            // The header row is 40 units high with a 10-unit side margin, and its children are
            // laid out left to right as icon, name, tag.
            var viewTop = new StackLayout()
            {
                HeightRequest = 40,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 0),
                Padding = 0,
                Spacing = 1,
                Children = { iconHolderArea, holder, managedTag }
            };

            // Shared by the left-hand caption labels of the equity and cash rows.
            var holderMarginStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_value_font_color")},
                    new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSSMedium() },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
                }
            };

            // Used for the bound figures. EndAndExpand plus end alignment pushes each value to the
            // right edge of its row, shown in bold.
            var viewBalanceStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_value_font_color")},
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold},
                    new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSSMedium() },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
                }
            };

            // The caption is the net-equity label followed by a currency label in parentheses. The
            // currency key is built from the HKEX market's currency code, not from the bound
            // account.
            var netLab = new Label { Style = holderMarginStyle, Text = ThemeUtils.GetLabel("LabelNetEquity") + "(" + ThemeUtils.GetLabel("CurrencyLabel" + DraveRix.Enums.Model.MarketID.HKEX.CurrencyCode) + ")" };
            var netValue = new Label { Style = viewBalanceStyle };
            // No StringFormat or converter is set, so NetEquity must already be formatted text
            // from the item.
            netValue.SetBinding(Label.TextProperty, new Binding("NetEquity"));
            // The top margin of 20 and bottom margin of 13 space this row between the separator
            // and the cash row.
            var viewNetEquity = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 20, 0, 13),
                Padding = new Thickness(14, 0),
                Spacing = 5,
                Children = { netLab, netValue }
            };

            var cashLab = new Label { Style = holderMarginStyle, Text = ThemeUtils.GetLabel("LabelCash") };
            // Like netValue, it shows CashBalance exactly as the item provides it.
            var cashValue = new Label { Style = viewBalanceStyle };
            cashValue.SetBinding(Label.TextProperty, new Binding("CashBalance"));
            // The bottom margin of 33 is the gap between the cash figure and the switch button.
            var viewCash = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 33),
                Padding = new Thickness(14, 0),
                Spacing = 5,
                Children = { cashLab, cashValue }
            };

            // Only font size and placement are fixed here. Its text, colours, image and visibility
            // all come from the bindings below.
            switchAccountBtn = new XFButton
            {
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 0, 10, 23),
            };
            // IsVisibleSwitchBtn lets each item decide whether its row offers switching.
            switchAccountBtn.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleSwitchBtn", BindingMode.Default, null, null));
            switchAccountBtn.SetBinding(XFButton.ImageFileProperty, new Binding("SwitchImageFile", BindingMode.Default, null, null));
            switchAccountBtn.SetBinding(XFButton.DrawableSelectorProperty, new Binding("SwitchDrawableSelector", BindingMode.Default, null, null));
            switchAccountBtn.SetBinding(Button.TextColorProperty, new Binding("SwitchTextColor", BindingMode.Default, null, null));
            switchAccountBtn.SetBinding(Button.TextProperty, new Binding("SwitchText", BindingMode.Default, null, null));
            // Subscribed once in the constructor. When a recycled cell is given a new
            // BindingContext, the handler stays attached.
            switchAccountBtn.Clicked += OnClickedSwitchBtn;
            
            // Vertical order: header row, a 1-unit separator, equity row, cash row, button, then a
            // 10-unit strip in the page background colour that acts as spacing before the next
            // cell.
            var stackLayout = new StackLayout()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                Children =
                {
                    viewTop,
                    new BoxView
                    {
                        BackgroundColor = ThemeUtils.SeparatorColor(),
                        HeightRequest = 1,
                        WidthRequest = App.AppAreaWidth,
                    },
                    viewNetEquity,
                    viewCash,
                    switchAccountBtn,
                    new BoxView
                    {
                        BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                        HeightRequest = 10,
                        WidthRequest = App.AppAreaWidth,
                    }
                }
            };

            View = stackLayout;
        }

        private void OnClickedSwitchBtn(object sender, EventArgs e)
        {
            // The null check skips raising when nothing has subscribed. The sender check limits
            // raising to clicks from switchAccountBtn.
            if (this.SwitchlTapEvent != null && sender == switchAccountBtn)
            {
                // Passes the cell rather than the button, so the handler can reach the row's
                // BindingContext.
                this.SwitchlTapEvent(this, null);
            }
        }
    }
}
