/*
 * Gives the compiled XAML content view a parameterless constructor that loads its markup-defined
 * layout.
 */
using FreshMvvm;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMainEcommerce : ContentView
    {
        public ViewMainEcommerce()
        {
            // Builds the controls declared in XAML; named element fields stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
