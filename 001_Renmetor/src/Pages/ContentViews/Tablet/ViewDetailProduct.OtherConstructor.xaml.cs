/*
 * Gives the tablet product detail view a parameterless constructor that only builds its compiled
 * XAML layout.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Tablet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewDetailProduct : ContentView
    {
        public ViewDetailProduct()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
