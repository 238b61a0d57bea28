#pragma warning disable 1591

namespace Renmetor.Pages.Payments {
    
    
    public partial class CreditCardPage : global::Xamarin.Forms.ContentPage {
        
        public CreditCardPage() {
            this.InitializeComponent();
            global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            var rgb = global::Xamarin.Forms.Application.Current.Resources["StringAppColor"].ToString();
            attetionclient.Transformations = new global::System.Collections.Generic.List<global::FFImageLoading.Work.ITransformation> {
            new global::FFImageLoading.Transformations.TintTransformation { HexColor = rgb, EnableSolidColor = true } };
        }
    }
}
