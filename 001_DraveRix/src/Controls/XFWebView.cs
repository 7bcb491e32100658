/*
 * WebView that adds a bindable CookieEnable flag, which defaults to false and binds two-way, and a
 * refresh hook: callers assign RefreshAction, and OnRefreshWebView runs it.
 */
using System;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class XFWebView : WebView
    {
        public bool CookieEnable
        {
            get
            {
                return (bool)GetValue(CookieEnableProperty);
            }

            set
            {
                SetValue(CookieEnableProperty, value);
            }
        }

        public static readonly BindableProperty CookieEnableProperty = BindableProperty.Create(
            propertyName: "CookieEnable",
            returnType: typeof(bool),
            declaringType: typeof(XFWebView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
            });

        public Action RefreshAction;

        public void OnRefreshWebView()
        {
            // The null-conditional call makes a refresh request do nothing until RefreshAction has
            // been assigned.
            RefreshAction?.Invoke();
        }
    }
}
