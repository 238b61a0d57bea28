/*
 * Lets a parent pass any object through the ParentContext bindable property, which then becomes
 * this view's BindingContext.
 */
using FreshMvvm;
using Renmetor.Enums;
using Renmetor.PageModels;
using Xamarin.Forms;
using Renmetor.Services;
using Acr.UserDialogs;
using Plugin.Geolocator.Abstractions;

namespace Renmetor.Pages.ContentViews.Template
{
    public partial class ViewLargeItem : ContentView
    {
        /// <summary>
        /// Defaults to null and binds one-way, so values flow only from the source into the view,
        /// and each change runs the callback below.
        /// </summary>
        public static readonly BindableProperty ParentContextProperty = BindableProperty.Create(nameof(ParentContext), typeof(object), typeof(ViewLargeItem), null, BindingMode.OneWay, null, OnParentContextPropertyChanged);

        private static void OnParentContextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Both branches leave BindingContext equal to the new value, so clearing ParentContext
            // also clears the view's context.
            if (newValue != null)
            {
                ((ViewLargeItem)bindable).BindingContext = newValue;
            }
            else
            {
                ((ViewLargeItem)bindable).BindingContext = null;
            }
        }
    }
}
