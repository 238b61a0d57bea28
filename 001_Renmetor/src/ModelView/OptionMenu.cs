namespace Renmetor.ModelView
{
    /// <summary>
    /// An option of the slide menu: its icon, text and the code the screens switch on.
    /// </summary>
    public class OptionMenu
    {
        public string iconOption { get; set; }
        public string descriptionOption { get; set; }
        public int codeOption { get; set; }
    }
}
