using Xamarin.Forms;

namespace Renmetor.Controls
{
    /// <summary>
    /// An entry with rounded borders (the border is drawn by the platform renderer).
    /// </summary>
    public class RoundedCustomEntry : Entry
    {
    }
}
