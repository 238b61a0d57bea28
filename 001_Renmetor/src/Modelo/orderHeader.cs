namespace Renmetor.Modelo
{
    public class orderHeader : BaseModel
    {
    }
}
