using System;
using DraveRix.Common;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls.RadioButton
{
    /// <summary>
    /// One tab of a CustomRadioGroup: a skin image behind a centred label. The image and the text
    /// colour follow Checked; a tap checks the button, and only the group unchecks it.
    /// </summary>
    public class CustomRadioButton : ContentView
    {
        private Image mvBackgroundImage;
        private Label mvTextLabel;
        private string mvImageFileNormal;
        private string mvImageFileSelected;
        private Color mvTextColor = Color.Black;
        private Color mvTextColorSelector = Color.Black;

        public event EventHandler<AbsEventArgs<bool>> CheckedChanged;

        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(
            propertyName: "Checked",
            returnType: typeof(bool),
            declaringType: typeof(CustomRadioButton),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var lvButton = (CustomRadioButton)bindable;
                lvButton.UpdateState();
                lvButton.CheckedChanged?.Invoke(lvButton, new AbsEventArgs<bool>((bool)newValue));
            });

        public CustomRadioButton()
        {
            mvBackgroundImage = new Image
            {
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mvTextLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = mvTextColor
            };
            Content = new Grid
            {
                Padding = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Children = { mvBackgroundImage, mvTextLabel }
            };

            var lvTap = new TapGestureRecognizer();
            lvTap.Tapped += (sender, e) => { Checked = true; };
            GestureRecognizers.Add(lvTap);
        }

        /// <summary>
        /// Position in the group, set by CustomRadioGroup; hides Element.Id (a Guid).
        /// </summary>
        public new int Id { get; set; }

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        public string Text
        {
            get { return mvTextLabel.Text; }
            set { mvTextLabel.Text = value; }
        }

        /// <summary>
        /// The label id that Text was looked up from, kept for a language change.
        /// </summary>
        public string TextLabel { get; set; }

        public Color TextColor
        {
            get { return mvTextColor; }
            set { mvTextColor = value; UpdateState(); }
        }

        /// <summary>
        /// Text colour while checked.
        /// </summary>
        public Color TextColorSelector
        {
            get { return mvTextColorSelector; }
            set { mvTextColorSelector = value; UpdateState(); }
        }

        public double FontSize
        {
            get { return mvTextLabel.FontSize; }
            set { mvTextLabel.FontSize = value; }
        }

        public string FontName
        {
            get { return mvTextLabel.FontFamily; }
            set { mvTextLabel.FontFamily = string.IsNullOrEmpty(value) ? null : value; }
        }

        public string ImageFileNormal
        {
            get { return mvImageFileNormal; }
            set { mvImageFileNormal = value; UpdateState(); }
        }

        public string ImageFileSelected
        {
            get { return mvImageFileSelected; }
            set { mvImageFileSelected = value; UpdateState(); }
        }

        /// <summary>
        /// Name of the skin's pressed/normal drawable for a platform renderer; stored only, since
        /// the shared view switches ImageFileNormal and ImageFileSelected itself.
        /// </summary>
        public string DrawableSelector { get; set; }

        private void UpdateState()
        {
            mvTextLabel.TextColor = Checked ? mvTextColorSelector : mvTextColor;
            string lvImageFile = Checked ? mvImageFileSelected : mvImageFileNormal;
            mvBackgroundImage.Source = string.IsNullOrEmpty(lvImageFile) ? null : ThemeUtils.GetImageSource(lvImageFile);
        }
    }
}
