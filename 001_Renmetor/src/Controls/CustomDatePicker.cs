/*
 * A DatePicker subclass that adds no behaviour; its constructor is empty.
 */
using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class CustomDatePicker : Xamarin.Forms.DatePicker
    {
        public CustomDatePicker()
        {
        }
    }
}
