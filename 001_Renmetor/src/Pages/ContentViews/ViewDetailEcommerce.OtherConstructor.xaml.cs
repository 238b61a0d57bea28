/*
 * Wires a content view into its parent layout. On iOS it adds a shadow to Buscar and turns off the
 * stretchy list header. When a non-null binding context arrives, it attaches tap handlers to the
 * first two children of the enclosing Grid. The first child shows the e-commerce URL and widens
 * column 0, and the second opens a share modal that restores the view when it closes.
 */
using FreshMvvm;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewDetailEcommerce : ContentView
    {
        public ViewDetailEcommerce()
        {
            InitializeComponent();

            if (Device.RuntimePlatform == Device.iOS)
            {
                Buscar.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetIsShadowEnabled(true);
                Buscar.Effects.Add(Effect.Resolve("DropShadow.AddDropShadow"));
                listViewProducts.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetHeaderStretchyEnabled(false);
            }
        }

        protected override void OnBindingContextChanged()
        {
            // The view must sit in a StackLayout inside a Grid, or these casts throw.
            var parentValues = ((Grid)((StackLayout)this.Parent).Parent).Children;

            // The first child must be an SvgCachedImage and the second a Frame for the casts
            // below.
            if (BindingContext != null && parentValues.Count() == 2)
            {

                ((FFImageLoading.Svg.Forms.SvgCachedImage)parentValues.ElementAt(0)).GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(() =>
                    {
                        // This handler reads the context as PortalViewModel, while the frame
                        // handler reads it as EcommerceViewModel.
                        URLImage.Source = (BindingContext as PortalViewModel).EcommerceUrl;
                        ((Grid)((StackLayout)Parent).Parent).ColumnDefinitions[1].Width = 20;
                        ((Grid)((StackLayout)Parent).Parent).ColumnDefinitions[0].Width = GridLength.Star;

                        ((StackLayout)Parent).RaiseChild(((Grid)((StackLayout)Parent).Parent).Children[0]);

                        FadeCloseAdd();
                    }),
                    NumberOfTapsRequired = 1
                });
                ((Frame)parentValues.ElementAt(1)).GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(() =>
                    {
                        FadeClose();
                        (BindingContext as EcommerceViewModel).OpenShareModal.Execute(null);

                        // Declared before assignment so the lambda can unsubscribe itself, making
                        // FadeOpenAdd run once per share.
                        Action customClosingAction = null;
                        customClosingAction = new Action(() =>
                        {
                            (Application.Current.MainPage as CustomShareModalStacks).ChildClosing -= customClosingAction;
                            FadeOpenAdd();
                        });

                        (Application.Current.MainPage as CustomShareModalStacks).ChildClosing += customClosingAction;
                    }),
                    NumberOfTapsRequired = 1
                });
            }

            base.OnBindingContextChanged();
        }
    }
}
