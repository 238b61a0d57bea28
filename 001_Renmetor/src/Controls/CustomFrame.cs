using Xamarin.Forms;

namespace Renmetor.Controls
{
    /// <summary>
    /// A frame whose corners and shadow are drawn by the platform renderer.
    /// </summary>
    public class CustomFrame : Frame
    {
    }
}
