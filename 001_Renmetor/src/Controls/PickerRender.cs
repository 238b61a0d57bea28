/*
 * Derives from Picker without adding behavior, so it acts as a plain Picker.
 */
using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class PickerRender : Picker
    {
        public PickerRender()
        {
        }
    }
}
