/*
 * Gives the XAML-compiled ContentView a parameterless constructor that builds its markup-defined
 * content.
 */
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Tablet {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewLargeProduct : ContentView {

        public ViewLargeProduct() {
            // Elements named in the XAML stay null until this call assigns them.
            InitializeComponent();
        }
    }
}
