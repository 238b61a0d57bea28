using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FreshMvvm;
using Renmetor.Models;
using Renmetor.ViewModels.ContentViews;
using Renmetor.ViewModels.Pages;
using Renmetor.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Tablet {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewLargeProduct : ContentView {

        public ViewLargeProduct() {
            InitializeComponent();
        }
    }
}
