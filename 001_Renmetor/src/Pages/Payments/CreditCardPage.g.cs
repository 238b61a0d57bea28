#pragma warning disable 1591

namespace Renmetor.Pages.Payments {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Pages/Payments/CreditCardPage.xaml")]
    public partial class CreditCardPage : global::Xamarin.Forms.ContentPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::FFImageLoading.Svg.Forms.SvgCachedImage attetionclient;
        
        public CreditCardPage() {
            this.InitializeComponent();
            global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            var rgb = global::Xamarin.Forms.Application.Current.Resources["StringAppColor"].ToString();
            attetionclient.Transformations = new global::System.Collections.Generic.List<global::FFImageLoading.Work.ITransformation> {
            new global::FFImageLoading.Transformations.TintTransformation { HexColor = rgb, EnableSolidColor = true } };
        }
    }
}
