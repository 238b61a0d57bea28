using Xamarin.Forms;

namespace Renmetor.Language
{
    /// <summary>
    /// The text of a key in the chosen language, as Extension: {extensions:Translate KEY}.
    /// </summary>
    [ContentProperty("Text")]
    public class Translate : Extension
    {
    }

    /// <summary>
    /// The same, under the name some views use: {extensions:Locale KEY}.
    /// </summary>
    [ContentProperty("Text")]
    public class Locale : Extension
    {
    }
}
