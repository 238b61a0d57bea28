/*
 * Builds the page from its XAML markup, then hides the navigation bar and sets a white background.
 */
using CarouselView.FormsPlugin.Abstractions;
using Renmetor.Controls;
using Renmetor.Helpers;
using Renmetor.Pages.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Client
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailPage : ContentPage
    {
        public EmailPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // This is assigned after InitializeComponent, so it overrides any background the XAML
            // markup sets.
            BackgroundColor = Color.White;


        }
    }
}
