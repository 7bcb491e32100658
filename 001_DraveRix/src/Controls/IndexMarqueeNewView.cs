/*
 * Holds the model list for a marquee-style layout and passes two notifications to whoever
 * subscribes: one after the list is replaced through the DataSource property, one when
 * OnClearChildren is called. The layout builds no children itself. The delegates assigned to
 * DataSourceChanged and ClearChildrenAction do the drawing and clearing.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using DraveRix.Theme;
using DraveRix.Models.RespModel;
using DraveRix.Common;
using DraveRix.Models;

using Newtonsoft.Json.Linq;

namespace DraveRix.Controls
{
    public class IndexMarqueeNewView : StackLayout
    {
        #region Property

        public Action DataSourceChanged;
        public static readonly BindableProperty DataSourceProperty =
              BindableProperty.Create("DataSource",
                                      typeof(System.Collections.Generic.IEnumerable<object>),
                                      typeof(IndexMarqueeNewView),
                                      null,
                                      BindingMode.OneWay,
                                      propertyChanged: (bindableObject, oldVal, newVal) =>
                                      {

                                      }
              );

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <value>The data source.</value>
        public System.Collections.Generic.List<IndexModel> DataSource
        {
            get
            {
                return (System.Collections.Generic.List<IndexModel>)GetValue(DataSourceProperty);
            }

            // Only this CLR setter raises DataSourceChanged. A value that arrives through a
            // binding is stored by SetValue without running it. The callback fires after the value
            // is stored, so a handler that reads DataSource sees the new list.
            set
            {
                SetValue(DataSourceProperty, value);
                if (DataSourceChanged != null)
                {
                    DataSourceChanged();
                }
            }
        }



        public void OnClearChildren()
        {
            if (ClearChildrenAction != null)
                ClearChildrenAction();
        }

        public Action ClearChildrenAction;
        #endregion
    }
}
