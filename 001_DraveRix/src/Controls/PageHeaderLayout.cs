/*
 * Shows a horizontal header strip with an image, a title and a row of pager dots, and refreshes
 * the image and title whenever SelectedItem is set to a PageModel. The dots take their items from
 * a "Pages" binding path on the inherited binding context, not from this control's ItemsSource.
 * Taps on the image go through a gesture recognizer to the ImageTapped delegate.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using DraveRix.Models;
using DraveRix.Theme;
using System.Collections;

namespace DraveRix.Controls
{
    public class PageHeaderLayout : StackLayout
    {

        public delegate void HeaderImageViewTapped();

        public static BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(PageHeaderLayout), default(IList), BindingMode.OneWay, null,
            (bindable, oldValue, newValue) => { },
            (bindable, oldValue, newValue) => { }, null,
            null);
        /// <summary>
        /// Changes to SelectedItem reach Update only for PageModel values; null or any other type
        /// leaves the current image and title as they are.
        /// </summary>
        public static BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PageHeaderLayout), default(object), BindingMode.TwoWay, null,
            (bindable, oldValue, newValue) =>
            {
                if (newValue != null && newValue is PageModel)
                {
                    ((PageHeaderLayout)bindable).Update((PageModel)newValue);
                }
            });


        private Image mvHeaderImageView;
        private Label mvHeaderTitleView;
        private PagerIndicatorDots mvIndicators;

        public HeaderImageViewTapped ImageTapped;
        public PageHeaderLayout()
        {
            // Below a density of 2.0 the height scales with density, so 1.5 gives 27; at 2.0 and
            // above it stays at 36, which matches 2.0 × 18, so the height grows smoothly up to
            // that cap.
            if(App.AppDensity < 2.0f)
            {
                this.HeightRequest = App.AppDensity * 18f;
            }else
            {
                this.HeightRequest = 36;
            }
            this.BackgroundColor = Color.White;
            this.Orientation = StackOrientation.Horizontal;
            this.Padding = new Thickness(2);
            this.VerticalOptions = LayoutOptions.Center;
            mvHeaderImageView = new Image
            {
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Center
            };

            mvHeaderTitleView = new Label
            {
                Text = "Page Title",
                FontSize = 10,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Children are added in this order, so left to right the strip shows image, title,
            // then dots.
            mvIndicators = CreatePagerIndicators();
            this.Children.Add(mvHeaderImageView);
            this.Children.Add(mvHeaderTitleView);
            this.Children.Add(mvIndicators);

            TapGestureRecognizer recognizer = new TapGestureRecognizer();
            recognizer.Tapped += OnmvHeaderImageViewTapped;
            mvHeaderImageView.GestureRecognizers.Add(recognizer);
        }

        private void OnmvHeaderImageViewTapped(object sender, EventArgs args)
        {
            ImageTapped();
        }

        private PagerIndicatorDots CreatePagerIndicators()
        {
            var pagerIndicators = new PagerIndicatorDots()
            {
                DotSize = 7,
                DotColor = Color.Black
            };
            
            // The "Pages" path is resolved against whatever BindingContext the dots inherit from
            // this layout.
            pagerIndicators.SetBinding(PagerIndicatorDots.ItemsSourceProperty, "Pages");
            return pagerIndicators;
        }

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Image and title are resolved through ThemeUtils from the model's ImageFile and LabelID.
        /// </summary>
        void Update(PageModel pPageModel)
        {
            // Any exception is swallowed. If the image lookup throws, the title keeps its old
            // text. If only the label lookup throws, the new image stays and the old title
            // remains.
            try
            {
                mvHeaderImageView.Source = ThemeUtils.GetImageSource(pPageModel.ImageFile);
                mvHeaderTitleView.Text = ThemeUtils.GetLabel(pPageModel.LabelID);
            }
            catch (System.Exception)
            {

            }
        }
    }
}
