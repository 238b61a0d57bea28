/*
 * Builds the about page from compiled XAML and binds the back control for the current device idiom
 * to a new SettingPageModel.
 */
using Refractored.XamForms.PullToRefresh;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
            // On any idiom other than phone or tablet, neither back control gets this binding
            // context.
            if(Device.Idiom == TargetIdiom.Phone)
                back.BindingContext = new PageModels.SettingPageModel();
            if (Device.Idiom == TargetIdiom.Tablet)
                backTablet.BindingContext = new PageModels.SettingPageModel();
        }
    }
}
