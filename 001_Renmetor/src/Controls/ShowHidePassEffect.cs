/*
 * A Xamarin.Forms routing effect, found by the effect id given to its base constructor, that also
 * carries a settable EntryText string.
 */
using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class ShowHidePassEffect : RoutingEffect
    {
        public string EntryText { get; set; }

        public ShowHidePassEffect() : base("Xamarin.ShowHidePassEffect")
        {
        }
    }
}
