/*
 * Gives the tablet content view a parameterless constructor that loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Tablet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewSmallProduct : ContentView
    {
        public ViewSmallProduct()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
