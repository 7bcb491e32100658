/*
 * Declares a horizontal slide selector as a StackLayout with bindable properties for its items,
 * text colour, font size, current item and current index. A public method lets callers raise
 * OnSlideValueChangedEvent with the chosen item. The constructor sets the text colour from the
 * theme.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using DraveRix.Common;

namespace DraveRix.Controls
{
    public class HorizontalSlideSelector : StackLayout
    {
        /// <summary>
        /// TwoWay binding lets the item list flow both to and from the bound source.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(
            propertyName: "ItemSource",
            returnType: typeof(List<HorizontalSlideItem>),
            declaringType: typeof(HorizontalSlideSelector),
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            propertyName: "TextColor",
            returnType: typeof(Color),
            declaringType: typeof(HorizontalSlideSelector),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay);


        /// <summary>
        /// The default font size is read from ThemeUtils once, when this static field is set up,
        /// and not again for each instance.
        /// </summary>
        public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create(
            propertyName: "TextFontSize",
            returnType: typeof(double),
            declaringType: typeof(HorizontalSlideSelector),
            defaultValue: ThemeUtils.FontSizeDefault(),
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// OneWayToSource means the control pushes its current item out to the bound source but
        /// does not take changes back from it; the changed callback does nothing.
        /// </summary>
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(
            propertyName: "CurrentItem",
            returnType: typeof(HorizontalSlideItem),
            declaringType: typeof(HorizontalSlideSelector),
            defaultBindingMode: BindingMode.OneWayToSource,
            propertyChanged: (bindable, oldValue, newValue) => { });

        /// <summary>
        /// Defaults to 0, the first item, and is bound both ways.
        /// </summary>
        public static readonly BindableProperty CurrentIndexProperty = BindableProperty.Create(
            propertyName: "CurrentIndex",
            returnType: typeof(int),
            declaringType: typeof(HorizontalSlideSelector),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay);

        public List<HorizontalSlideItem> ItemSource
        {
            get { return (List<HorizontalSlideItem>)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public double TextFontSize
        {
            get { return (double)GetValue(TextFontSizeProperty); }
            set { SetValue(TextFontSizeProperty, value); }
        }

        public HorizontalSlideItem CurrentItem
        {
            get { return (HorizontalSlideItem)GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }

        public int CurrentIndex
        {
            get { return (int)GetValue(CurrentIndexProperty); }
            set { SetValue(CurrentIndexProperty, value); }
        }

        public event EventHandler<AbsEventArgs<HorizontalSlideItem>> OnSlideValueChangedEvent;

        public HorizontalSlideSelector()
        {
            // The theme colour replaces the Color.Black default for each new instance.
            TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color");
        }

        /// <summary>
        /// Forwards the given item to subscribers of OnSlideValueChangedEvent, with this selector
        /// as the sender; with no subscribers the call does nothing.
        /// </summary>
        public void OnSlideValueChanged(AbsEventArgs<HorizontalSlideItem> item)
        {
            OnSlideValueChangedEvent?.Invoke(this, item);
        }

    }
}
