/*
 * Builds a plain white page with its navigation bar hidden, and tints its two back images, back
 * and backTablet, with the app colour read from application resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;

namespace Renmetor.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            this.BackgroundColor = Color.White;

            // The resource is converted to a string because TintTransformation takes its colour as
            // a hex string.
            string color = Application.Current.Resources["StringAppColor"].ToString();
            back.Transformations = new List<FFImageLoading.Work.ITransformation> { 
                new TintTransformation { HexColor = color, EnableSolidColor = true}
            };
            // The tablet image gets its own list with the same tint settings.
            backTablet.Transformations = new List<FFImageLoading.Work.ITransformation> { 
                new TintTransformation { HexColor = color, EnableSolidColor = true}
            };
        }
    }
}
