namespace Renmetor.ModelView
{
    /// <summary>
    /// A place found on the map.
    /// </summary>
    public class PlaceMark
    {
    }
}
