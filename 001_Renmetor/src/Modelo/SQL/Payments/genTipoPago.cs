namespace Renmetor.Modelo.SQL.Payments
{
    /// <summary>
    /// Local table of the payment types. DataAcces creates and empties it; nothing reads or writes
    /// its rows yet, so it holds only the base Id.
    /// </summary>
    public class genTipoPago : BaseModel
    {
    }
}
