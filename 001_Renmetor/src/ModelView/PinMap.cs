namespace Renmetor.ModelView
{
    /// <summary>
    /// A point of the route that a CustomMap draws.
    /// </summary>
    public class PinMap
    {
    }
}
