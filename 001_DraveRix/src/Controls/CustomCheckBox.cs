using Xamarin.Forms;

namespace DraveRix.Controls
{
    /// <summary>
    /// A check box followed by its text; tapping the text toggles the box too. The box takes
    /// TextColor as its colour.
    /// </summary>
    public class CustomCheckBox : StackLayout
    {
        private CheckBox mvCheckBox;
        private Label mvTextLabel;

        public CustomCheckBox()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 4;
            Padding = 0;
            mvCheckBox = new CheckBox
            {
                VerticalOptions = LayoutOptions.Center
            };
            mvTextLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var lvTap = new TapGestureRecognizer();
            lvTap.Tapped += (sender, e) => { Checked = !Checked; };
            mvTextLabel.GestureRecognizers.Add(lvTap);
            Children.Add(mvCheckBox);
            Children.Add(mvTextLabel);
        }

        public bool Checked
        {
            get { return mvCheckBox.IsChecked; }
            set { mvCheckBox.IsChecked = value; }
        }

        public string DefaultText
        {
            get { return mvTextLabel.Text; }
            set { mvTextLabel.Text = value; }
        }

        public Color TextColor
        {
            get { return mvTextLabel.TextColor; }
            set
            {
                mvTextLabel.TextColor = value;
                mvCheckBox.Color = value;
            }
        }

        public double FontSize
        {
            get { return mvTextLabel.FontSize; }
            set { mvTextLabel.FontSize = value; }
        }
    }
}
