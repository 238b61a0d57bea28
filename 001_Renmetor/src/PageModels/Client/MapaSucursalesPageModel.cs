/*
 * Shows the branches handed in as InfoMapaSucursales as pins on the page's customMap and opens
 * directions to one of them in the device's map app. Init stores the info that RouteCommand reads
 * later, so the route works only after Init has run.
 */
using System;
using System.Globalization;
using System.Linq;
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
        public Command RouteCommand { get; set; }
        InfoMapaSucursales info;

        public MapaSucursalesPageModel()
        {
            ExitCommand = new Command(async () => await CoreMethods.PopPageModel(false, true));
            // The route to the chosen branch, in the device's map application.
            RouteCommand = new Command(() =>
            {
                // Takes the primary branch, or the first one when none is marked primary.
                var office = info.listOffice.FirstOrDefault(a => a.primary) ?? info.listOffice.First();
                // The raw latitud and longitud text goes into the URL as it is, with no number
                // conversion.
                Device.OpenUri(new Uri("https://www.google.com/maps/dir/?api=1&destination=" + office.latitud + "," + office.longitud));
            });
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            info = (InfoMapaSucursales)initData;
            var map = CurrentPage.FindByName<Map>("customMap");
            foreach (var office in info.listOffice)
            {
                // Invariant culture parses the coordinates with '.' as the decimal mark, whatever
                // the device's language.
                var position = new Position(Convert.ToDouble(office.latitud, CultureInfo.InvariantCulture), Convert.ToDouble(office.longitud, CultureInfo.InvariantCulture));
                map.Pins.Add(new Pin { Label = office.genSucursalName, Address = office.direccion, Position = position });
                // Each primary branch re-centres the map, so when several are primary the last one
                // wins.
                if (office.primary)
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(1)));
            }
        }
    }
}
