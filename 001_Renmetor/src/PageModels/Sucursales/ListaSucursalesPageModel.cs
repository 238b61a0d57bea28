namespace Renmetor.PageModels.Sucursales
{
    /// <summary>
    /// The list of the company's branches (ListaSucursalesPage).
    /// </summary>
    public class ListaSucursalesPageModel : BasePageModel
    {
    }
}
