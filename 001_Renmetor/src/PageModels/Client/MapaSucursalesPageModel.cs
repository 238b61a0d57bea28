using System;
using System.Globalization;
using Renmetor.ModelView;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Renmetor.PageModels.Client
{
    /// <summary>
    /// The map of the company's branches (MapaSucursalesPage): a pin for each branch.
    /// </summary>
    public class MapaSucursalesPageModel : BasePageModel
    {
        public Command ExitCommand { get; set; }

        public MapaSucursalesPageModel()
        {
            ExitCommand = new Command(async () => await CoreMethods.PopPageModel(false, true));
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            var info = (InfoMapaSucursales)initData;
            var map = CurrentPage.FindByName<Map>("customMap");
            foreach (var office in info.listOffice)
            {
                var position = new Position(Convert.ToDouble(office.latitud, CultureInfo.InvariantCulture), Convert.ToDouble(office.longitud, CultureInfo.InvariantCulture));
                map.Pins.Add(new Pin { Label = office.genSucursalName, Address = office.direccion, Position = position });
                if (office.primary)
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(1)));
            }
        }
    }
}
