/*
 * Keeps SelectedItem in step with SelectedIndex. Each index change waits 300 ms, then reads the
 * matching entry from the Pages collection of a PageViewModel binding context and writes it to
 * SelectedItem. Both properties bind two-way by default.
 */
using System;
using System.Linq;
using DraveRix.Models;
using DraveRix.ViewModels;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace DraveRix.Controls
{
    public class ViewPage : View
    {
        public const string SelectedIndexPropertyName = "SelectedIndex";
        public const string SelectedItemPropertyName = "SelectedItem";       

        /// <summary>
        /// The async handler returns at its first await, so setting SelectedIndex returns before
        /// SelectedItem changes.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty
           = BindableProperty.Create(SelectedIndexPropertyName, typeof(int), typeof(ViewPage), defaultValue: 0, propertyChanged: async (bindable, oldValue, newValue) =>
           {
               await ((ViewPage)bindable).UpdateSelectedItem();               
           } , 
           defaultBindingMode: BindingMode.TwoWay);

        public ViewPage()
        {
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        private async Task UpdateSelectedItem()
        {
            await Task.Delay(300);
            // The cast needs the BindingContext to be a PageViewModel.
            var viewModel =  (PageViewModel)BindingContext;
            // An index of -1 or lower clears SelectedItem; index 2 picks the third page. Pages is
            // copied to an array on every change.
            SelectedItem = SelectedIndex > -1 ? viewModel.Pages.ToArray()[SelectedIndex] : null;
        }

        public static BindableProperty SelectedItemProperty = BindableProperty.Create(SelectedItemPropertyName, typeof(object), typeof(ViewPage), default(object),
         BindingMode.TwoWay,
         null,
         (bindable, oldValue, newValue) =>
         {
         });

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
    }
}
