namespace Renmetor.ModelView
{
    public class OptionMenu
    {
    }
}
