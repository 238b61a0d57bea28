namespace Renmetor.Modelo
{
    /// <summary>
    /// Local table of the kinds of customer visit. DataAcces creates and empties it; nothing reads or
    /// writes its rows yet, so it holds only the base Id.
    /// </summary>
    public class accountVisitType : BaseModel
    {
    }
}
