/*
 * Builds in code the two item templates for the carrete detail page. One shows a bound image that
 * opens full screen when tapped, and the other shows a circular thumbnail that changes the product
 * when tapped. Both bind the image source to the item's source property. Both send taps to
 * commands on the page's CarreteDetailPageModel, which is read from BindingContext at tap time.
 */
using FreshMvvm;
using Renmetor.Language;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Renmetor.PageModels;
using Renmetor.PageModels.Tablet;
using Acr.UserDialogs;
using Renmetor.Controls;
using Renmetor.Pages.ContentViews;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Forms;

namespace Renmetor.Pages.Tablet
{
    public partial class CarreteDetailPage : ContentPage
    {
        DataTemplate LoadDataTemplate()
        {
            
            // The factory runs once per item, so each item gets its own image, grid and tap
            // recognizer.
            var template = new DataTemplate(() =>
            {
                var image = new FFImageLoading.Forms.CachedImage()
                {
                    Aspect=Aspect.AspectFit
                };
                image.SetBinding(CachedImage.SourceProperty, nameof(ModelView.Carrete.source));

                Grid content = new Grid
                {
                    GestureRecognizers = {
                    new TapGestureRecognizer()
                    {
                        // BindingContext must be a CarreteDetailPageModel when the tap fires, or
                        // the cast yields null and the call throws.
                        Command=new FreshAwaitCommand((el, tcs)=>{
                            (this.BindingContext as CarreteDetailPageModel).FullScreenCommand.Execute(el);
                            // Completing the task source ends the awaited command once the page
                            // model's command has been started.
                            tcs.SetResult(true);

                        }),
                    }
                },
                    Children =
                {
                    image
                }};
                return content;
            });
            return template;
        }

        DataTemplate LoadDataProdTemplate()
        {
            var template = new DataTemplate(() =>
            {
                var tap = new TapGestureRecognizer()
                {
                    Command=new FreshAwaitCommand((el, tcs)=>{
                        (this.BindingContext as CarreteDetailPageModel).ChangeProductCommand.Execute(el);
                        tcs.SetResult(true);

                    })
                };
                // Binding "." passes the whole tapped item as the parameter to
                // ChangeProductCommand.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var image = new FFImageLoading.Forms.CachedImage()
                {
                    Aspect=Aspect.AspectFill,
                    HorizontalOptions= LayoutOptions.Center,
                    VerticalOptions= LayoutOptions.StartAndExpand,
                    HeightRequest=110,
                    DownsampleToViewSize=true,//Toma en cuenta la medida de la view (en vez del alto, anchura o el original de la imagen) para computar el size de la imagen a retornar
                    Transformations = { new CircleTransformation
                        {
                            // The circle transformation crops the thumbnail round and adds a thin
                            // grey outline.
                            BorderSize =1, BorderHexColor = "#777777"
                        }}
                };
                image.SetBinding(CachedImage.SourceProperty, nameof(ModelView.Carrete.source));

                Grid content = new Grid
                {
                    GestureRecognizers = {
                    tap
                },
                    Children =
                {
                    image
                }
                };
                // The grid holds both the recognizer and the image, so a tap anywhere on the cell
                // triggers the command.
                return content;
            });
            return template;
        }
    }
}
