using Xamarin.Forms;

namespace Renmetor.Controls
{
    /// <summary>
    /// A list whose rows the platform renderer lets the user swipe.
    /// </summary>
    public class SwipeListView : ListView
    {
    }
}
