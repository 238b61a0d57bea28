using FreshMvvm;
using Renmetor.Enums;
using Renmetor.FreshMvvm;
using Renmetor.PageModels;
using Renmetor.Volley;
using Xamarin.Forms;
using Renmetor.DTOs.Models;
using Renmetor.Services;
using Acr.UserDialogs;
using Renmetor.Generic;
using Renmetor.Languages;
using Plugin.Geolocator.Abstractions;

namespace Renmetor.Pages.ContentViews.Template
{
    public partial class ViewLargeItem : ContentView
    {
        public static readonly BindableProperty ParentContextProperty = BindableProperty.Create(nameof(ParentContext), typeof(object), typeof(ViewLargeItem), null, BindingMode.OneWay, null, OnParentContextPropertyChanged);

        private static void OnParentContextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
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
