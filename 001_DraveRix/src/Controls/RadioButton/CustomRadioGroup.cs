/*
 * Builds a single-choice group of CustomRadioButton views, one per ItemsSource item, and keeps the
 * Items list parallel to Children. Each button gets an Id equal to its position. OnCheckedChanged
 * keeps only one button checked, writes the chosen Id to SelectedIndex and raises CheckedChanged
 * with it. Setting SelectedIndex checks the matching button, so a selection can come from a
 * binding as well as from a tap.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using DraveRix.Common;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls.RadioButton
{
    public class CustomRadioGroup : StackLayout
    { 

		/// <summary>
		/// Mirrors Children in the same order; the SelectedIndex lookup and the uncheck loop both
		/// work on this list.
		/// </summary>
		public ObservableCollection<CustomRadioButton> Items { get; }

        public CustomRadioGroup()
        {
            Items = new ObservableCollection<CustomRadioButton>();
        }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(propertyName: "ItemsSource",
            returnType: typeof(IEnumerable),
            declaringType: typeof(CustomRadioGroup),
            defaultValue: default(IEnumerable),
			defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindableObject, oldValue, newValue) =>
			    {
					// Handlers are detached from the old buttons before those buttons are dropped,
					// so a discarded button no longer drives the group.
					var bindableRadioGroup = bindableObject as CustomRadioGroup;

                    foreach (var item in bindableRadioGroup.Items)
                    {
                        item.CheckedChanged -= bindableRadioGroup.OnCheckedChanged;
                    }
                    bindableRadioGroup.Items.Clear();

                    bindableRadioGroup.Children.Clear();

                    int i = 0;
                    // A null ItemsSource leaves the group empty.
                    if (bindableRadioGroup.ItemsSource == null)
                    {
                        return;
                    }
                    foreach (var itemObject in bindableRadioGroup.ItemsSource)
                    {
                        // Colours and font name are copied from the group when each button is
                        // made, so set them before ItemsSource; later changes do not reach
                        // existing buttons. The item's ToString is kept in TextLabel as the label
                        // key and, once localized, becomes the shown Text. The font size is the
                        // platform's named Small size, not FontSize.
                        var radioButton = new CustomRadioButton()
                        {
                            TextLabel = itemObject.ToString(),
                            Text = ThemeUtils.GetLabel(itemObject.ToString()),
                            Id = i++,
                            TextColor = bindableRadioGroup.TextColor,
                            TextColorSelector = bindableRadioGroup.TextColorSelector,
                            FontSize = Device.GetNamedSize(NamedSize.Small, bindableRadioGroup),
                            FontName = bindableRadioGroup.FontName
                        };
                        radioButton.CheckedChanged += bindableRadioGroup.OnCheckedChanged;
                        bindableRadioGroup.Items.Add(radioButton);
					    bindableRadioGroup.Children.Add(radioButton);
                    }
            });

		public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            propertyName: "SelectedIndex",
            returnType: typeof(int),
            declaringType: typeof(CustomRadioGroup),
            defaultValue: -1,
					  defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindableObject, oldValue, newValue) =>
            {
                // -1 means no selection and is ignored, so it unchecks nothing. A value set before
                // ItemsSource, or one that matches no Id, checks nothing, and a later rebuild does
                // not reapply it.
                if ((int)newValue == -1)
                {
                    return;
                }
                var bindableRadioGroup = bindableObject as CustomRadioGroup;
                if (bindableRadioGroup == null)
                {
                    return;
                }
                foreach (var radioButton in bindableRadioGroup.Items.Where(button => button.Id == bindableRadioGroup.SelectedIndex))
                {
                    radioButton.Checked = true;
                }
            });

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            propertyName: "TextColor",
            returnType: typeof(Color),
            declaringType: typeof(CustomRadioGroup),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TextColorSelectorProperty = BindableProperty.Create(
            propertyName: "TextColorSelector",
            returnType: typeof(Color),
            declaringType: typeof(CustomRadioGroup),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            propertyName: "FontSize",
            returnType: typeof(double),
            declaringType: typeof(CustomRadioGroup),
            defaultValue: default(double),
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty FontNameProperty = BindableProperty.Create(
            propertyName: "FontName",
            returnType: typeof(string),
            declaringType: typeof(CustomRadioGroup),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay);

        public Color TextColor { get { return (Color)GetValue(TextColorProperty); } set { SetValue(TextColorProperty, value); } }

        public Color TextColorSelector { get { return (Color)GetValue(TextColorSelectorProperty); } set { SetValue(TextColorSelectorProperty, value); } }

        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }

        public string FontName { get { return (string)GetValue(FontNameProperty); } set { SetValue(FontNameProperty, value); } }


        public event EventHandler<AbsEventArgs<int>> CheckedChanged;

		private	void OnCheckedChanged(object sender, AbsEventArgs<bool> e)
        {
            var clickedButton = sender as CustomRadioButton;
			// An uncheck is undone when it would leave no button checked, so once a choice is made
			// the group cannot fall back to none.
			if (!e.Value) 
			{
				bool anyChecked = false;
				foreach (var item in Items) 
				{
					if (item.Checked) 
					{
						anyChecked = true;
						break;
					}
				}
				if (anyChecked) 
				{
					return;
				}
				clickedButton.Checked = true;
				return;
			}
            if (clickedButton == null)
            {
                return;
            }

            // With buttons 0, 1 and 2, checking 2 sets SelectedIndex to 2, raises CheckedChanged
            // with 2 and unchecks 0 and 1. When SelectedIndex actually changes, its callback sets
            // Checked on button 2 again, which is already checked.
            foreach(var otherButton in Items)
            {
                if(clickedButton.Id.Equals(otherButton.Id))
                {
                    SelectedIndex = clickedButton.Id;
                    if (CheckedChanged != null)
                    {
						CheckedChanged(this, new AbsEventArgs<int>(otherButton.Id));
                    }
                }
                else
                {
                    otherButton.Checked = false;
                }
            }
        }

	    /// <summary>
	    /// Localizes each button again from its stored label key after a language change; every
	    /// child must be a CustomRadioButton or the cast throws.
	    /// </summary>
	    public void LanguageChangeForText()
	    {
		    foreach (CustomRadioButton item in Children)
		    {
			    item.Text = ThemeUtils.GetLabel(item.TextLabel);
		    }
	    }
    }
}
