namespace Renmetor.Modelo
{
    public class FacturasPendientes
    {
    }
}
