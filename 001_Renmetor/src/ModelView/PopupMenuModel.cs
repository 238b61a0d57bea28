/*
 * One popup menu entry: its label, its icon name, and the Command that runs when the entry is
 * chosen.
 */
using Xamarin.Forms;
using Renmetor.Modelo;
namespace Renmetor.ModelView
{
    public class PopupMenuModel
    {
        public string text { get; set; }
        public string nameIcon { get; set; }
        public Command command { get; set; }
    }
}
