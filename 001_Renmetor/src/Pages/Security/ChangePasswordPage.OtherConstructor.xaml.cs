/*
 * Loads the compiled page layout, then binds the page to a newly created ChangePasswordPageModel
 * rather than one passed in.
 */
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Security
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        public ChangePasswordPage()
        {
            InitializeComponent();

            BindingContext = new Renmetor.PageModels.Security.ChangePasswordPageModel();
        }
    }
}
