/*
 * Fills one wizard page's title, subtitle, body labels and image from the values passed in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Wizard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepOne : ContentView
    {
        public StepOne(string title, string subtitle, string body, string image_name)
        {
            // Must run before the assignments below, since it creates the named XAML controls they
            // use.
            InitializeComponent();
            this.lbltitle.Text = title;
            this.lblsubtitle.Text = subtitle;
            this.lblbody.Text = body;
            // The string is converted implicitly to an ImageSource.
            this.imgwizard.Source = image_name;
        }
    }
}
