/*
 * Plain settable strings plus a Xamarin.Forms Aspect value, which controls how an image is scaled.
 */
using Xamarin.Forms;
namespace Renmetor.ModelView
{
    public class WizardCarrusel
    {
        public string image { get; set; }
        public string description { get; set; }
        public string title { get; set; }
        public Aspect aspect { get; set; }
    }
}
