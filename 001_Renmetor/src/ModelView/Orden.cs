namespace Renmetor.ModelView
{
    public class Orden
    {
    }
}
