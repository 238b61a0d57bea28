/*
 * Adds a bindable ParentContext property to the ViewDetailItem content view, so a value other than
 * the item's own binding context can be bound to it; each change is passed to
 * OnParentContextPropertyChanged.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FreshMvvm;
using DLToolkit.Forms.Controls;
using Renmetor.PageModels;
using Renmetor.Services;
using Renmetor.Controls;

namespace Renmetor.Pages.ContentViews.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewDetailItem : ContentView
    {
        /// <summary>
        /// The wrapper only calls GetValue and SetValue, so bindings and code share one stored
        /// value.
        /// </summary>
        public object ParentContext { get { return GetValue(ParentContextProperty); } set { SetValue(ParentContextProperty, value); } }
        /// <summary>
        /// Defaults to null and binds one-way; with no validation callback, any object is accepted.
        /// </summary>
        public static readonly BindableProperty ParentContextProperty =
                BindableProperty.Create(
                                        nameof(ParentContext),
                                        typeof(object),
                                        typeof(ViewDetailItem),
                                        null,
                                        BindingMode.OneWay,
                                        null,
                                        OnParentContextPropertyChanged);

    }
}
