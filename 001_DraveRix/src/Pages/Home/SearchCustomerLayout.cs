/*
 * Shows up to a fixed number of customers in one horizontal row, each as a circular avatar above a
 * truncated name. The spacing is worked out once in the constructor so the tiles fill the app
 * width. Assigning DataSource clears the row and rebuilds it from the first items. Tapping any
 * part of a tile raises CustomerLayoutTapEvent with that customer's id.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Transformations;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;

namespace DraveRix.Pages.Home
{
    public class SearchCustomerLayout : StackLayout
    {
        /// <summary>
        /// Width and height of each avatar, and width of its name label and tile, so every tile is
        /// the same width.
        /// </summary>
        private double perIconAndNameLayoutWidth;
        private double perIconAndNameSpacing;
        /// <summary>
        /// Maximum number of tiles shown; it also sets how many gaps the spacing is divided by.
        /// </summary>
        private int customerCount;
        public event EventHandler CustomerLayoutTapEvent;
        /// <summary>
        /// Only non-null values trigger a rebuild here, so a bound null leaves the existing tiles
        /// in place.
        /// </summary>
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(
            propertyName: "DataSource",
            returnType: typeof(ObservableRangeCollection<CustomerItemModel>),
            declaringType: typeof(SearchCustomerLayout),
            defaultValue: default(ObservableRangeCollection<CustomerItemModel>),
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: null,
            propertyChanged: (bindableObject, oldValue, newValue) =>
            {
                var layout = bindableObject as SearchCustomerLayout;
                if (layout != null && newValue != null)
                {
                    layout.DataSourceChanged();
                }
            },
            propertyChanging: null,
            coerceValue: null,
            defaultValueCreator: null);

        public ObservableRangeCollection<CustomerItemModel> DataSource
        {
            get { return (ObservableRangeCollection<CustomerItemModel>)GetValue(DataSourceProperty); }
            // Setting through this property always rebuilds, even for null, which clears the row.
            // It rebuilds again when the changed callback also fires for a new non-null value.
            set
            {
                SetValue(DataSourceProperty, value);
                DataSourceChanged();
            }
        }

        public SearchCustomerLayout(int pCustomerCount)
        {
            customerCount = pCustomerCount;
            perIconAndNameLayoutWidth = ThemeUtils.MenuIconSizeM;
            // The width left after a 20 margin and all icons is shared among count-1 gaps. For
            // example, a width of 360, an icon size of 50 and a count of 5 give (360-20-250)/4 =
            // 22.5.
            perIconAndNameSpacing = (App.AppAreaWidth - 20 - customerCount * perIconAndNameLayoutWidth) / (customerCount - 1);
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.Start;
            Padding = 0;
            Spacing = perIconAndNameSpacing;
        }

        private void DataSourceChanged()
        {
            // Clearing first keeps repeated assignments from adding tiles after the old ones.
            Children.Clear();
            if (DataSource != null && DataSource.Count > 0)
            {
                var count = DataSource == null ? 0 : DataSource.Count;
                // Extra items are ignored: with 8 customers and a count of 5, only the first 5 are
                // drawn.
                if (count >= customerCount)
                {
                    count = customerCount;
                }
                for (var i = 0; i < count; i++)
                {
                    CreateIconAndNameLayout(DataSource[i]);
                }
            }
        }

        private void CreateIconAndNameLayout(CustomerItemModel pCustomerItemModel)
        {
            var tempIcon = new XFCachedImage()
            {
                IsClickable = true,
                WidthRequest = perIconAndNameLayoutWidth,
                HeightRequest = perIconAndNameLayoutWidth,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new CircleTransformation()
            }
            };
            // A null or empty avatar falls back to the theme's default user icon.
            if (string.IsNullOrEmpty(pCustomerItemModel.CustomerAvatar))
            {
                tempIcon.Source = ThemeUtils.GetDefaultUserIcon();
            }
            else
            {
                tempIcon.Source = pCustomerItemModel.CustomerAvatar;
            }
            // Width matches the icon, so longer names are cut off at the tail.
            var tempLabel = new XFLabel()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                WidthRequest = perIconAndNameLayoutWidth,
                FontSize = ThemeUtils.FontSizeSMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = pCustomerItemModel.CustomerName
            };
            var tempIconAndNameLayout = new StackLayout()
            {
                WidthRequest = perIconAndNameLayoutWidth,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Padding = 0,
                Spacing = 7,
                Children =
            {
                tempIcon,
                tempLabel
            }
            };

            // One recognizer is shared by the icon, the label and their container, so a tap
            // anywhere on the tile gives the same result.
            var tempTapGesture = new TapGestureRecognizer();
            tempTapGesture.Tapped += (sender, e) =>
            {
                // With no subscriber, a tap does nothing.
                if (CustomerLayoutTapEvent != null)
                {
                    // The captured model's CustomerId is passed on, so each tile reports its own
                    // customer.
                    ArgumentInfo tempArgumetInfo = new ArgumentInfo()
                    {
                        ArgumentValue = pCustomerItemModel.CustomerId,
                    };
                    CustomerLayoutTapEvent.Invoke(this, new AbsEventArgs<ArgumentInfo>(tempArgumetInfo));
                }
            };
            tempIcon.GestureRecognizers.Add(tempTapGesture);
            tempLabel.GestureRecognizers.Add(tempTapGesture);
            tempIconAndNameLayout.GestureRecognizers.Add(tempTapGesture);
            Children.Add(tempIconAndNameLayout);
        }
    }
}
