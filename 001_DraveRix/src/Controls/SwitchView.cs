/*
 * Draws a two-state pill switch from a white rounded track, a smaller rounded knob and two
 * half-width labels for the on and off text, all placed in the same grid cell. Tapping the on half
 * sets IsToggled to true and tapping the off half sets it to false. The bindable property's change
 * callback then raises Toggled and calls OnStateChange, which recolors the knob and labels and
 * slides the knob. Width, height, font size and label texts are read only once, when InitView
 * builds the children. This means the parameterized constructor is the path that supplies them.
 */
using System;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class SwitchView : Grid
    {
        /// <summary>
        /// Gap between the track edge and the knob. It sets the knob's size and corner radius and
        /// the offset of its on position.
        /// </summary>
        static double mvEdgeInset = 2.0;
        public event EventHandler<ToggledEventArgs> Toggled;


        /// <summary>
        /// Two-way by default, so a binding on IsToggled is written back when a tap changes it. The
        /// callback runs only when the value actually changes, and it raises Toggled before the
        /// visual update.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty =
            BindableProperty.Create(propertyName: nameof(IsToggled), 
                returnType: typeof(bool), 
                declaringType: typeof(SwitchView), 
                defaultValue: false, 
                defaultBindingMode: BindingMode.TwoWay, 
                propertyChanged: (bindable, oldValue, newValue ) => {
                    var switchView = (SwitchView)bindable;
                    if (switchView == null) return;
                    switchView.Toggled?.Invoke(bindable, new ToggledEventArgs((bool)newValue));
                    switchView.OnStateChange();
                });

        public bool IsToggled
        {
            get { return (bool)GetValue(IsToggledProperty); }
            set { SetValue(IsToggledProperty, value); }
        }


        /// <summary>
        /// Copied into the on label once in InitView, so changing it after construction does not
        /// change the displayed text. OffDisplayText behaves the same way.
        /// </summary>
        public string OnDisplayText { get; set; }

        public string OffDisplayText { get; set; }

        /// <summary>
        /// The color properties are read on every OnStateChange call. New values therefore show
        /// after the next toggle, or, for the knob color only, after RefreshOnOffBackgroundColor.
        /// </summary>
        public Color TextColorNormal { get; set; }

        public Color OnTextColorSelect { get; set; }

        public Color OffTextColorSelect { get; set; }

        public Color OnCircleBoxBackgroundColor { get; set; }

        public Color OffCircleBoxBackgroundColor { get; set; }

        // Parameter initialization view
        public SwitchView(double _W, double _H, double _textFontSize, 
                          string _onText, string _offText, 
                          Color _textColorNormal, Color _onTextColoSelect, Color _offTextColoSelect,
                          Color _onCircleBoxBackgroundColor, Color _offCircleBoxBackgroundColor)
        {
            // These fields must be assigned before InitView runs, because it reads them to size
            // every child view.
            mvWidth = _W;
            mvHeight = _H;
            mvTextFontSize = _textFontSize;

            OnDisplayText = _onText;
            OffDisplayText = _offText;

            TextColorNormal= _textColorNormal;
            OnTextColorSelect = _onTextColoSelect;
            OffTextColorSelect = _offTextColoSelect;

            OnCircleBoxBackgroundColor = _onCircleBoxBackgroundColor;
            OffCircleBoxBackgroundColor = _offCircleBoxBackgroundColor;

            InitView();
        }

        // Standard Initialzation 
        public SwitchView()
        {
            // InitView then builds the children with whatever requests are present at this moment,
            // and the display texts are still null here.
            mvWidth = this.WidthRequest;
            mvHeight = this.HeightRequest;

            InitView();
        }

        // Internal implementation 
        private void InitView()
        {
            mvOnLabel = new Label
            {
                Text = OnDisplayText,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = mvTextFontSize,
            };

            // Each half is exactly half the total width, so the knob, which is slightly under half
            // the width, covers one label at a time.
            mvOnLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                WidthRequest = mvWidth / 2,
                HeightRequest = mvHeight,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Padding = 0,
                Spacing = 0,
                Margin = 0,
                Children =
                {
                    mvOnLabel,
                }
            };

            mvOffLabel = new Label
            {
                Text = OffDisplayText,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = mvTextFontSize,
            };

            mvOffLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                WidthRequest = mvWidth / 2,
                HeightRequest = mvHeight,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Padding = 0,
                Spacing = 0,
                Margin = 0,
                Children =
                {
                    mvOffLabel,
                }
            };

            // A corner radius of half the height gives fully rounded ends; for example, height 30
            // gives radius 15.
            mvCircleBoxBackgroundView = new CircleBoxView
            {
                CornerRadius = mvHeight / 2,
                WidthRequest = mvWidth,
                HeightRequest = mvHeight,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.White,
            };


            // The knob is shrunk by the edge inset on every side. With width 100 and height 30, it
            // is 48 wide, 26 high and has radius 13.
            mvBoxView = new CircleBoxView
            {
                CornerRadius = (mvHeight - mvEdgeInset * 2) / 2,
                WidthRequest = (mvWidth - mvEdgeInset * 2) / 2,
                HeightRequest = mvHeight - mvEdgeInset * 2,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };

            // One recognizer serves all four targets, and OnTapEvent tells them apart by comparing
            // the sender.
            var tapGestureRecognizer = new TapGestureRecognizer();
            mvOnLabel.GestureRecognizers.Add(tapGestureRecognizer);
            mvOnLayout.GestureRecognizers.Add(tapGestureRecognizer);

            mvOffLabel.GestureRecognizers.Add(tapGestureRecognizer);
            mvOffLayout.GestureRecognizers.Add(tapGestureRecognizer);

            tapGestureRecognizer.Tapped += OnTapEvent;

            var mvGridLayout = new StackLayout
            {
                WidthRequest = mvWidth,
                HeightRequest = mvHeight,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Spacing = 0,
                Padding = 0,
                Children =
                {
                    mvOnLayout,
                    mvOffLayout
                }
            };

            this.WidthRequest = mvWidth;
            this.HeightRequest = mvHeight;
            // All three views share cell 0,0 and overlap in the order they are added. The track
            // goes at the back, the knob over it, and the labels last so they stay visible and
            // receive taps.
            this.Children.Add(mvCircleBoxBackgroundView, 0, 0);
            this.Children.Add(mvBoxView, 0, 0);
            this.Children.Add(mvGridLayout, 0, 0);
            this.HorizontalOptions = LayoutOptions.Start;
            this.VerticalOptions = LayoutOptions.Fill;
            this.BackgroundColor = Color.Transparent;
            this.Padding = 0;
            // Applies the initial colors and position directly, because the property callback does
            // not run for the default value.
            this.OnStateChange();
        }

        /// <summary>
        /// Colors change immediately and the knob then slides over 500 ms. Because this is async
        /// void, callers and the property callback do not wait for the animation to finish.
        /// </summary>
        private async void OnStateChange()
        {
            if (IsToggled)
            {
                mvBoxView.BackgroundColor = OnCircleBoxBackgroundColor;  //  on color
                mvOnLabel.TextColor = OnTextColorSelect;  // on text
                mvOffLabel.TextColor = TextColorNormal;  // off text normal

                // In the on position the knob is translated by the edge inset only, so it sits
                // over the left half with a 2-unit gap.
                await mvBoxView.TranslateTo(mvEdgeInset, 0, 500, Easing.CubicInOut);

            }
            else
            {
                mvBoxView.BackgroundColor = OffCircleBoxBackgroundColor;   //  off color
                mvOnLabel.TextColor = TextColorNormal;  //on text normal
                mvOffLabel.TextColor = OffTextColorSelect;  // off text

                // The off position is half the width. For width 100 that is 50, which puts the
                // 48-wide knob over the right half with a 2-unit gap at the far edge.
                await mvBoxView.TranslateTo(mvWidth / 2, 0, 500, Easing.CubicInOut);
            }
        }

        private void OnTapEvent(object sender, EventArgs e)
        {
            // A tap on a label and a tap on its surrounding layout count the same. Tapping the
            // half that is already selected changes nothing, because the property notifies only on
            // change.
            if (sender == mvOnLabel || sender == mvOnLayout)
            {
                IsToggled = true;

            }
            else if (sender == mvOffLabel || sender == mvOffLayout)
            {

                IsToggled = false;
            }
        }

        /// <summary>
        /// Recolors only the knob for the current state, without animating and without touching the
        /// label colors.
        /// </summary>
        public void RefreshOnOffBackgroundColor()
        {
            if (IsToggled)
            {
                mvBoxView.BackgroundColor = OnCircleBoxBackgroundColor;  //  on color
            }
            else
            {
                mvBoxView.BackgroundColor = OffCircleBoxBackgroundColor;   //  off color
            }
        }


        private Label mvOnLabel;
        private Label mvOffLabel;

        private StackLayout mvOnLayout;
        private StackLayout mvOffLayout;

        private CircleBoxView mvBoxView;
        private CircleBoxView mvCircleBoxBackgroundView;

        #region bussiness

        /// <summary>
        /// Size and font values are fixed when InitView runs. They are not updated if WidthRequest
        /// or HeightRequest change later.
        /// </summary>
        private double mvWidth;
        private double mvHeight;
        private double mvTextFontSize;

        #endregion
    }
}
