using Xamarin.Forms;

namespace Renmetor.Controls
{
    /// <summary>
    /// The rounded entry of the search bars (the border is drawn by the platform renderer).
    /// </summary>
    public class RoundedCustomSearchEntry : RoundedCustomEntry
    {
    }
}
