using System.Collections.Generic;
using System.Collections.ObjectModel;
using Renmetor.Modelo.SQL;

namespace Renmetor.ModelView
{
    /// <summary>
    /// The catalogue read again from the local tables, with the coupons that apply.
    /// </summary>
    public class InfoItems
    {
        public ObservableCollection<Orden> orden { get; set; }
        public List<Cupon> cupones { get; set; }
        public List<vw_Config> ResultConfig { get; set; }
    }
}
