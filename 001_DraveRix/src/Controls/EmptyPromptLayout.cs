/*
 * Shows either a list that can be pulled to refresh or, in its place, a centered prompt made of an
 * image, a message label and a button. Both views sit in the same grid cell, and IsVisibleEmpty
 * picks which one is visible. Four bindable properties hold the state, and their change callbacks
 * push each new value into the child controls, so the children must exist before any property is
 * set. Tapping the button raises ButtonTapEvent with the current IsErrorView value.
 */
using System;

using Xamarin.Forms;

using DraveRix.Theme;
using DraveRix.Common;
using DraveRix.Models;

namespace DraveRix.Controls
{
    public class EmptyPromptLayout : Grid
    {

        //IsVisibleEmpty表示是否顯示此layout
		//IsErrorView表示訊息是否為錯誤訊息
		//NoticeText訊息內容
		//ButtonText按鈕的文字

		public static readonly BindableProperty IsVisibleEmptyProperty = BindableProperty.Create(
			propertyName: "IsVisibleEmpty",
			returnType: typeof(bool),
			declaringType: typeof(EmptyPromptLayout),
			defaultValue: false,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) =>
			{
				// The callback runs only when the value actually changes, through a binding or
				// SetValue. The as-cast and null check make it do nothing for any other bindable
				// object. True shows the prompt and hides the list, false does the reverse, so
				// exactly one of the two is visible.
				var ins = bindable as EmptyPromptLayout;
				if (ins != null)
				{
					bool isVisible = (bool)newValue;
					ins.promptLayout.IsVisible = isVisible;
					ins.dataListView.IsVisible = !isVisible;
				}
			}
		);

		public static readonly BindableProperty IsErrorViewProperty = BindableProperty.Create(
			propertyName: "IsErrorView",
			returnType: typeof(bool),
			declaringType: typeof(EmptyPromptLayout),
			defaultValue: false,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) =>
			{
				var ins = bindable as EmptyPromptLayout;
				if (ins != null)
				{
					bool isVisible = (bool)newValue;
					ins.IsErrorView = isVisible;
				}
			}
		);

		public static readonly BindableProperty NoticeTextProperty = BindableProperty.Create(
			propertyName: "NoticeText",
			returnType: typeof(string),
			declaringType: typeof(EmptyPromptLayout),
			defaultValue: string.Empty,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) =>
			{
				var ins = bindable as EmptyPromptLayout;
				if (ins != null)
				{
					// The callback does not run while NoticeText keeps its empty default, so the
					// label starts with no text.
					ins.noticeLabel.Text = (string)newValue;
				}
			}
		);

		public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(
			propertyName: "ButtonText",
			returnType: typeof(string),
			declaringType: typeof(EmptyPromptLayout),
			defaultValue: string.Empty,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) =>
			{
				var ins = bindable as EmptyPromptLayout;
				if (ins != null)
				{
					ins.eventButton.Text = (string)newValue;
				}
			}
		);

		/// <summary>
		/// These are created once in InitLayout and never replaced, and the property callbacks and
		/// the IsVisibleEmpty setter use them directly.
		/// </summary>
		private InfiniteListView dataListView;
		private StackLayout promptLayout;
		private Label noticeLabel;
		private XFButton eventButton;

		public event EventHandler ButtonTapEvent;

		/// <summary>
		/// Exposes the inner list so callers can configure it; this layout only switches its
		/// visibility.
		/// </summary>
		public InfiniteListView DataListView{get{return this.dataListView;}}

        /// <summary>
        /// Chooses RetainElement here because a ListView's caching strategy can only be given at
        /// construction.
        /// </summary>
        public EmptyPromptLayout():this(ListViewCachingStrategy.RetainElement)
        {
            
        }

        public EmptyPromptLayout(ListViewCachingStrategy pCachingStrategy)
        {   
            InitLayout(pCachingStrategy);
        }

        private void InitLayout(ListViewCachingStrategy pCachingStrategy)
        {
            ColumnSpacing = 0;
            RowSpacing = 0;

            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            // Background and separators share one theme color, so separators blend into the
            // background; rows may differ in height.
            this.dataListView = new InfiniteListView(pCachingStrategy)
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                SeparatorColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
            };

            var spacing = 10.0;


            var imageSize = 120.0;
            var contentHeight = 20.0;
            var buttonHeight = 30.0;

            Image image = new Image ()
			{
				HeightRequest = imageSize,					
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				Aspect = Aspect.AspectFit,
				Source = ImageSource.FromResource ("DraveRix.Resx.blank_pic.png"),
			};

            // Init the "empty prompt layout"
			this.noticeLabel =new Label
			{
				HeightRequest = contentHeight,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeFixMicro (),
				TextColor = Color.FromRgb (203, 203, 210),
				Margin = new Thickness(0, 0, 0, 10),
			};

            this.eventButton =new XFButton
			{
				HeightRequest = buttonHeight,
				TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
				FontSize = ThemeUtils.FontSizeSSMedium (),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				ImageFile = "button_bg",
				DrawableSelector = "button_drawable_selector",
			};
			// Clicks go through OnClicked, so subscribers receive the IsErrorView flag instead of
			// the raw Clicked arguments.
			this.eventButton.Clicked += OnClicked;

            var stackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                Padding = 0,
                Children = {
                    image,  
                    this.noticeLabel,
                    this.eventButton,
                }
            };

            this.promptLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = spacing,
                Padding = 0,
                Children = {
                    stackLayout,
                }
            };

            // This must run after both children exist, because the setter touches them. Since
            // false equals the default, SetValue raises no change callback here. The setter's own
            // two assignments set the starting state: list visible, prompt hidden.
            this.IsVisibleEmpty = false;

            // Both views go into row 0, column 0 and overlap. The prompt is added last, so it
            // draws above the list.
            Children.Add(this.dataListView, 0, 0);
            Children.Add(this.promptLayout, 0, 0);
        }

        private void OnClicked(object sender, EventArgs e)
		{
			// With no subscribers the tap does nothing. IsErrorView is read at click time, so a
			// handler can tell an error prompt from an empty-data prompt.
			if(ButtonTapEvent != null)
			{
				var arg = new ArgumentInfo();
				arg.ArgumentValue = IsErrorView;

				ButtonTapEvent(this, new AbsEventArgs<ArgumentInfo>(arg));
			}
		}

		public bool IsVisibleEmpty
		{
			get { return (bool)GetValue(IsVisibleEmptyProperty); }
			set 
			{ 
                // When the value is unchanged, as with the initial false, SetValue alone leaves
                // the children as they are, so the explicit assignments keep them in step.
                // Bindings bypass this setter and rely on the property callback instead.
                SetValue(IsVisibleEmptyProperty, value); 
                this.promptLayout.IsVisible = value;
                this.dataListView.IsVisible = !value;
            }
		}

		public bool IsErrorView
		{
			get { return (bool)GetValue(IsErrorViewProperty); }
			set { SetValue(IsErrorViewProperty, value); }
		}

		public string NoticeText
		{
			get { return (string)GetValue(NoticeTextProperty); }
			set { SetValue(NoticeTextProperty, value); }
		}

		public string ButtonText
		{
			get { return (string)GetValue(ButtonTextProperty); }
			set { SetValue(ButtonTextProperty, value); }
		}
    }
}
