namespace Renmetor.ModelView
{
    public class OrderInfo
    {
    }
}
