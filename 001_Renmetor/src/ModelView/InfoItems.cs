namespace Renmetor.ModelView
{
    public class InfoItems
    {
    }
}
