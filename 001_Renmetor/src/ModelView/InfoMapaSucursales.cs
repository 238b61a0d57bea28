using System.Collections.ObjectModel;
using Renmetor.Modelo.SQL;

namespace Renmetor.ModelView
{
    /// <summary>
    /// What the branches map receives: the branches, and whether it was opened from the checkout.
    /// </summary>
    public class InfoMapaSucursales
    {
        public ObservableCollection<genSucursal> listOffice { get; set; }
        public bool isCheckOut { get; set; }
    }
}
