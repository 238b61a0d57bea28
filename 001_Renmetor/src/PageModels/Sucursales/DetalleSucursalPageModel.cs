namespace Renmetor.PageModels.Sucursales
{
    /// <summary>
    /// One branch of the company: its data and position (DetalleSucursalPage).
    /// </summary>
    public class DetalleSucursalPageModel : BasePageModel
    {
    }
}
