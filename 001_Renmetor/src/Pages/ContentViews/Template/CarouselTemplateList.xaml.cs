/*
 * A list cell whose content comes entirely from its build-compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselTemplateList : ViewCell
    {

        public CarouselTemplateList()

        {
            // Loads the XAML views; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
