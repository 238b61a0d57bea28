/*
 * Xamarin.Forms resource dictionary whose entries are declared in its paired XAML.
 */
namespace Renmetor.Styles
{
    using Xamarin.Forms;

    public partial class Entry : ResourceDictionary
    {
        public Entry()
        {
            // Loads the XAML-declared resources into this dictionary.
            InitializeComponent();
        }
    }
}
