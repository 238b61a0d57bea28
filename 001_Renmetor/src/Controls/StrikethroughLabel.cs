/*
 * A Label subclass that adds no members; its constructor only calls the base.
 */
using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class StrikethroughLabel : Label
    {
        public StrikethroughLabel() : base()
        {
        }
    }
}
