/*
 * Shows one of three overlapping views in a single grid cell: a stock list, an empty-watchlist
 * prompt with an add button, or an error panel with a notice and a refresh button. The bindable
 * flags IsVisibleEmpty and IsVisibleError both feed ControlUILayout, which makes exactly one view
 * visible, and an empty list takes precedence over an error. Both buttons share one click handler,
 * which raises ButtonTapEvent with true for add and false for refresh. Callers fill the list
 * through DataListView, set the error message through ErrorNoticeText, and call RefreshUIText
 * after the display language changes.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace DraveRix.Pages.Market
{
    /// <summary>
    /// 自選股 Prompt 排版
    /// </summary>
    public class WatchListPromptLayout : Grid
    {
        #region Properties
        /// <summary>
        /// IsVisibleEmptyProperty
        /// </summary>
        public static readonly BindableProperty IsVisibleEmptyProperty = BindableProperty.Create("IsVisibleEmpty", typeof(bool), typeof(Controls.EmptyPromptLayout),
            defaultValue: false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Non-WatchListPromptLayout bindables are ignored, so the callback only acts on
                // instances of this class.
                var aEmptyPromptLayout = bindable as WatchListPromptLayout;
                if (aEmptyPromptLayout != null)
                {
                    var aIsEmpty = (bool)newValue;
                    // The new empty flag is paired with the current error flag, so visibility is
                    // always recomputed from both flags together.
                    aEmptyPromptLayout.ControlUILayout(aIsEmpty, aEmptyPromptLayout.IsVisibleError);
                }
            });

        /// <summary>
        /// IsVisibleErrorProperty
        /// </summary>
        public static readonly BindableProperty IsVisibleErrorProperty = BindableProperty.Create("IsVisibleError", typeof(bool), typeof(Controls.EmptyPromptLayout),
            defaultValue: false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var aEmptyPromptLayout = bindable as WatchListPromptLayout;
                if (aEmptyPromptLayout != null)
                {
                    var aIsError = (bool)newValue;
                    // This mirrors the empty-flag callback: the new error flag is combined with
                    // the current empty flag before the views are switched.
                    aEmptyPromptLayout.ControlUILayout(aEmptyPromptLayout.IsVisibleEmpty, aIsError);
                }
            });

        /// <summary>
        /// ErrorNoticeTextProperty
        /// </summary>
        public static readonly BindableProperty ErrorNoticeTextProperty = BindableProperty.Create("ErrorNoticeText", typeof(string), typeof(WatchListPromptLayout),
            defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var aEmptyPromptLayout = bindable as WatchListPromptLayout;
                if (aEmptyPromptLayout != null)
                {
                    // Only the label text changes here; whether the error panel shows is decided
                    // by IsVisibleError alone.
                    aEmptyPromptLayout.mvErrorNoticeText.Text = (string)newValue;
                }
            });

        #region View
        /// <summary>
        /// The list, the empty prompt and the error panel are all placed in row 0, column 0, and
        /// ControlUILayout keeps just one of them visible.
        /// </summary>
        private Controls.InfiniteListView mvDataListView;
        private StackLayout mvEmptyLayout;
        private StackLayout mvErrorLayout;

        private Label mvComeToAddFavorite;
        private Label mvWillShowFavorite;
        private Controls.XFButton mvAddButton;
        private Label mvErrorNoticeText;
        private Controls.XFButton mvRefreshButton;
        #endregion
        #endregion

        #region Override Function
        /// <summary>
        /// 作用: Layout
        /// </summary>
        public WatchListPromptLayout()
        {
            // RetainElement is the caching strategy for the parameterless constructor, while the
            // other constructor lets the caller choose it.
            InitLayout(ListViewCachingStrategy.RetainElement);
        }

        /// <summary>
        /// 作用: Layout(For UWP)
        /// </summary>
        /// <param name="pCachingStrategy"></param>
        public WatchListPromptLayout(ListViewCachingStrategy pCachingStrategy)
        {
            // The caller's caching strategy is passed through to the InfiniteListView that
            // InitLayout creates.
            InitLayout(pCachingStrategy);
        }
        #endregion

        #region Property, Function
        /// <summary>
        /// 作用: Init Layout
        /// </summary>
        /// <param name="pCachingStrategy"></param>
        private void InitLayout(ListViewCachingStrategy pCachingStrategy)
        {
            // With no spacing, the single cell takes the whole grid, so the overlapping views line
            // up exactly.
            this.ColumnSpacing = 0.0;
            this.RowSpacing = 0.0;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.FillAndExpand;

            // The list asks for a height of only 1 and grows through FillAndExpand to fill the
            // cell. Pull-to-refresh is switched on, but its handling belongs to whoever uses
            // DataListView.
            this.mvDataListView = new Controls.InfiniteListView(pCachingStrategy)
            {
                HeightRequest = 1.0,
                BackgroundColor = Theme.ThemeUtils.ContentViewColor(),
                SeparatorColor = Theme.ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true
            };

            #region Layout
            // These sizes are shared: 20 for each text label, 30 for both button heights, and 120
            // for the error image height.
            double aLabelHeight = 20.0;
            double funcButtonHeight = 30.0;
            double aIconSize = 120.0;

            this.mvComeToAddFavorite = new Label()
            {
                HeightRequest = aLabelHeight,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Theme.ThemeUtils.FontSizeMMedium(),
                TextColor = Color.FromHex("#302F2F"),
                Margin = new Thickness(0, 0, 0, 10),
                Text = Theme.ThemeUtils.GetLabel("LabelToAddFavorite")
            };

            this.mvWillShowFavorite = new Label()
            {
                HeightRequest = aLabelHeight,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Theme.ThemeUtils.FontSizeSmall(),
                TextColor = Color.FromHex("#BABABA"),
                Margin = new Thickness(0, 0, 0, 20),
                Text = Theme.ThemeUtils.GetLabel("LabelWillShowFavorite")
            };

            // The width is 30% of App.AppAreaWidth, read once at construction; for example, an
            // area width of 360 gives 108. It does not follow later changes to that width.
            this.mvAddButton = new Controls.XFButton()
            {
                HeightRequest = funcButtonHeight,
                WidthRequest = App.AppAreaWidth * 0.30,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                DrawableSelector = "quote_addstock_bg_selector",
                ImageFile = "quote_addstock_bg",
                TextColor = Color.FromHex("#469EEB"),
                FontSize = Theme.ThemeUtils.FontSizeSSMedium(),
                DrawablePadding = 10,
                LeftDrawableFile = "quote_plus_icon",
                Text = Theme.ThemeUtils.GetLabel("LabelAddFavorite")
            };
            // The add and refresh buttons share OnButtonClicked, which tells them apart by the
            // sender.
            this.mvAddButton.Clicked += OnButtonClicked;

            // The outer stack fills the cell, and the inner stack uses CenterAndExpand, so the two
            // labels and the add button sit in the vertical middle.
            this.mvEmptyLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0.0,
                Padding = 0.0,
                Children =
                {
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Spacing = 0.0,
                        Padding = 0.0,
                        Children =
                        {
                            this.mvComeToAddFavorite,
                            this.mvWillShowFavorite,
                            this.mvAddButton
                        }
                    }
                }
            };

            var aEmptyIconLayout = new Image()
            {
                HeightRequest = aIconSize,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource("DraveRix.Resx.blank_pic.png", (System.Reflection.Assembly)null)
            };

            // No text is set here. It arrives only through ErrorNoticeText's change callback.
            this.mvErrorNoticeText = new Label()
            {
                HeightRequest = aLabelHeight,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Theme.ThemeUtils.FontSizeFixMicro(),
                TextColor = Color.FromRgb(203, 203, 210),
                Margin = new Thickness(0, 0, 0, 10)
            };

            this.mvRefreshButton = new Controls.XFButton()
            {
                HeightRequest = funcButtonHeight,
                TextColor = Theme.ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = Theme.ThemeUtils.FontSizeSSMedium(),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                ImageFile = "button_bg",
                DrawableSelector = "button_drawable_selector",
                Text = Theme.ThemeUtils.GetLabel("LabelRefresh")
            };
            this.mvRefreshButton.Clicked += OnButtonClicked;

            // This has the same outer-fill, inner-centered structure as the empty prompt, stacking
            // the image, the notice and the refresh button.
            this.mvErrorLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0.0,
                Padding = 0.0,
                Children =
                {
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Spacing = 0.0,
                        Padding = 0.0,
                        Children =
                        {
                            aEmptyIconLayout,
                            this.mvErrorNoticeText,
                            this.mvRefreshButton
                        }
                    }
                }
            };
            #endregion

            // The initial state (false, false) shows the list. This call must come after all three
            // views are built, because it sets their IsVisible.
            ControlUILayout(false, false);

            // All three views share cell (0, 0) and overlap, so visibility alone decides what the
            // user sees.
            this.Children.Add(this.mvDataListView, 0, 0);
            this.Children.Add(this.mvEmptyLayout, 0, 0);
            this.Children.Add(this.mvErrorLayout, 0, 0);
        }

        /// <summary>
        /// 作用: B對應動作
        /// </summary>
        private void OnButtonClicked(object sender, EventArgs e)
        {
            // When there are no subscribers, a click does nothing.
            if (this.ButtonTapEvent != null)
            {
                // Any sender other than the refresh button counts as add, so the event carries
                // true for add and false for refresh.
                bool aIsAdd = true;

                // Refresh
                if (sender == this.mvRefreshButton)
                {
                    aIsAdd = false;
                }
                this.ButtonTapEvent(this, aIsAdd);
            }
        }

        /// <summary>
        /// Tap 事件
        /// </summary>
        public event EventHandler<bool> ButtonTapEvent;

        /// <summary>
        /// 作用: IsVisibleEmpty
        /// </summary>
        public bool IsVisibleEmpty
        {
            get { return (bool)this.GetValue(WatchListPromptLayout.IsVisibleEmptyProperty); }
            set
            {
                // SetValue fires the property callback only when the value actually changes.
                this.SetValue(WatchListPromptLayout.IsVisibleEmptyProperty, value);
                // Recomputing here keeps the views in step even when the same value is set again.
                ControlUILayout(value, this.IsVisibleError);
            }
        }

        /// <summary>
        /// 作用: IsVisibleError
        /// </summary>
        public bool IsVisibleError
        {
            get { return (bool)this.GetValue(WatchListPromptLayout.IsVisibleErrorProperty); }
            set
            {
                this.SetValue(WatchListPromptLayout.IsVisibleErrorProperty, value);
                // As with IsVisibleEmpty, the layout is recomputed from the new error flag and the
                // current empty flag.
                ControlUILayout(this.IsVisibleEmpty, value);
            }
        }

        /// <summary>
        /// 作用: 控制 Layout
        /// </summary>
        /// <param name="pIsEmpty"></param>
        /// <param name="pIsError"></param>
        private void ControlUILayout(bool pIsEmpty, bool pIsError)
        {
            // The empty state is checked first. For example, with both flags true, only the empty
            // prompt shows, and the error panel stays hidden until IsVisibleEmpty becomes false.
            if (pIsEmpty)
            {
                this.mvEmptyLayout.IsVisible = true;
                this.mvErrorLayout.IsVisible = false;
                this.mvDataListView.IsVisible = false;
            }
            else if (pIsError)
            {
                this.mvEmptyLayout.IsVisible = false;
                this.mvErrorLayout.IsVisible = true;
                this.mvDataListView.IsVisible = false;
            }
            else
            {
                // When neither flag is set, the list is the one visible view.
                this.mvEmptyLayout.IsVisible = false;
                this.mvErrorLayout.IsVisible = false;
                this.mvDataListView.IsVisible = true;
            }
        }

        /// <summary>
        /// 作用: List 資料來源
        /// </summary>
        public Controls.InfiniteListView DataListView
        {
            // The list instance itself is returned, so callers attach items and handlers directly
            // to it.
            get { return this.mvDataListView; }
        }

        /// <summary>
        /// 作用: ErrorNoticeText
        /// </summary>
        public string ErrorNoticeText
        {
            get { return (string)this.GetValue(WatchListPromptLayout.ErrorNoticeTextProperty); }
            set
            {
                // The change callback copies the new string to the notice label. Setting the same
                // value again leaves the label untouched.
                this.SetValue(WatchListPromptLayout.ErrorNoticeTextProperty, value);
            }
        }

        /// <summary>
        /// 作用: 重新整理多語言
        /// </summary>
        public void RefreshUIText()
        {
            // These re-read the same label keys used in InitLayout. The error notice is left out
            // because its text comes only from ErrorNoticeText.
            this.mvComeToAddFavorite.Text = Theme.ThemeUtils.GetLabel("LabelToAddFavorite");
            this.mvWillShowFavorite.Text = Theme.ThemeUtils.GetLabel("LabelWillShowFavorite");
            this.mvAddButton.Text = Theme.ThemeUtils.GetLabel("LabelAddFavorite");
            this.mvRefreshButton.Text = Theme.ThemeUtils.GetLabel("LabelRefresh");
        }
        #endregion
    }
}
