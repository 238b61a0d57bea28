namespace Renmetor.Modelo
{
    public class CustomField : BaseModel
    {
    }
}
