/*
 * A list row that builds one of two horizontal layouts, chosen by the tag passed to the
 * constructor. An "instrument" row shows a fixed-width code, a name and a chevron. A "customer"
 * row shows a square icon, a name and a chevron. Any other tag leaves View unset.
 * OnPropertyChanged checks the same stored tag, so it only writes to the controls that the
 * constructor created for that branch.
 */
using System;
using System.Runtime.CompilerServices;
using DraveRix.Models.RespModel;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class SearchDetailViewCell : ViewCell
	{
	    /// <summary>
	    /// Set once in the constructor and read again in OnPropertyChanged. The controls belonging
	    /// to the branch that was not taken stay null.
	    /// </summary>
	    private string tagName;
        private XFLabel instrumentCode;
	    private XFLabel instrumentName;

	    private Image customerIcon;
	    private XFLabel customerName;
		public SearchDetailViewCell (string pTagName,double pHeight)
		{
		    tagName = pTagName;
            // Only one chevron instance is created, and it is added to whichever layout gets
            // built.
            var chevronImage = new Image
            {
                Source = ThemeUtils.GetImageSource("checkmore"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HeightRequest = 20,
                WidthRequest = 20
            };

            // The two checks are independent ifs, but a tag can match at most one of them, so at
            // most one layout is assigned to View.
            if ("instrument".Equals(pTagName))
            {
                // The fixed width of 55 keeps instrument codes lined up as a column from row to
                // row, while the name label expands to fill the rest.
                instrumentCode = new XFLabel()
                {
                    WidthRequest = 55,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = ThemeUtils.GetColorByRscId("stock_code_font_color"),
                    FontSize = ThemeUtils.FontSizeSSMedium()
                };
                instrumentName = new XFLabel()
                {
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                    FontSize = ThemeUtils.FontSizeSSMedium()
                };
                // The row height is two less than the cell height by 10, so a pHeight of 60 gives
                // a HeightRequest of 50.
                var stackLayout = new StackLayout
                {
                    BackgroundColor = ThemeUtils.ContentViewColor(),
                    Padding = new Thickness(5.0),
                    Spacing = 8,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = pHeight-10
                };
                stackLayout.Children.Add(instrumentCode);
                stackLayout.Children.Add(instrumentName);
                stackLayout.Children.Add(chevronImage);
                View = stackLayout;
            }
            if ("customer".Equals(pTagName))
            {
                // The icon is a square whose side matches the layout height. For example, a
                // pHeight of 60 gives a 50 by 50 icon inside a 50-high row.
                var iconHeight = pHeight - 10;
                customerIcon = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    HeightRequest = iconHeight,
                    WidthRequest = iconHeight
                };

                customerName = new XFLabel()
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                    FontSize = ThemeUtils.FontSizeSSMedium()
                };
                var stackLayout = new StackLayout
                {
                    BackgroundColor = ThemeUtils.ContentViewColor(),
                    Padding = new Thickness(5.0),
                    Spacing = 8,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = iconHeight
                };
                stackLayout.Children.Add(customerIcon);
                stackLayout.Children.Add(customerName);
                stackLayout.Children.Add(chevronImage);
                View = stackLayout;
            }
		}

        /// <summary>
        /// Repopulates the labels on every property change, including changes to BindingContext, so
        /// a cell that is reused for a new item shows that item's values.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if ("instrument".Equals(tagName))
            {
                // If BindingContext is null or of another type, the labels keep whatever text they
                // held before.
                if (BindingContext is InstrumentDataModel)
                {
                    var cell = BindingContext as InstrumentDataModel;
                    instrumentCode.Text = cell.InstrumentID;
                    instrumentName.Text = cell.InstrumentName;
                }
            }
            else if ("customer".Equals(tagName))
            {
                if (BindingContext is ClientAccountDataModel)
                {
                    var cell = BindingContext as ClientAccountDataModel;
                    // A null or empty avatar uses the default user icon and skips URI parsing.
                    if (string.IsNullOrEmpty(cell.Avatar))
                    {
                        customerIcon.Source = ThemeUtils.GetDefaultUserIcon();
                    }
                    else
                    {
                        // A relative or malformed avatar also falls back to the default icon.
                        Uri avatarUri;
                        if (Uri.TryCreate(cell.Avatar, UriKind.Absolute, out avatarUri))
                            customerIcon.Source = ImageSource.FromUri(avatarUri);
                        else
                            customerIcon.Source = ThemeUtils.GetDefaultUserIcon();
                    }
                    
                    // The nickname is set whichever icon path was taken, and a null value simply
                    // clears the label.
                    customerName.Text = cell.NickName;
                }
            }
        }
    }
}
