namespace Renmetor.ModelView
{
    public class Cliente
    {
    }
}
