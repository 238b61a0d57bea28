/*
 * Works out the two text sizes the pages bind to from the "Size" value kept in the application's
 * properties, and exposes an estado value that notifies bindings when it changes.
 */
using Xamarin.Forms;

namespace Renmetor.PageModels
{
    public class ClsCommonPage : BasePageModel
    {
        private int _estado;
        public int estado
        {
            get => _estado;
            // Returns early on an unchanged value, so bindings only get a change notice on a real
            // change.
            set
            {
                if (_estado == value) return;
                _estado = value;
                RaisePropertyChanged(nameof(estado));
            }
        }
        // The text sizes of the pages, from the size chosen in the settings.
        public string TextSize { get; set; }
        public string TextSize2 { get; set; }

        public ClsCommonPage()
        {
            // Large gives 22/16 and Medium gives 16/12. Any other stored value gives 12/10,
            // including a non-string value, which `as` turns into null. A missing key falls back
            // to the Medium pair.
            if (Application.Current.Properties.ContainsKey("Size"))
            {
                SizeText = Application.Current.Properties["Size"] as string;
                if (SizeText == "Large")
                {
                    TextSize = "22";
                    TextSize2 = "16";
                }
                else if (SizeText == "Medium")
                {
                    TextSize = "16";
                    TextSize2 = "12";
                }
                else
                {
                    TextSize = "12";
                    TextSize2 = "10";
                }
            }
            else
            {
                TextSize = "16";
                TextSize2 = "12";
            }
        }
    }
}
