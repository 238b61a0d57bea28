/*
 * Shows one branch, passed to Init as a genSucursal, by copying its fields into plain properties,
 * and dials its phone number on request. These properties raise no change notification, so a later
 * change to them would not reach the page.
 */
using Plugin.Messaging;
using Renmetor.Modelo.SQL;
using Xamarin.Forms;

namespace Renmetor.PageModels.Sucursales
{
    /// <summary>
    /// One branch of the company: its data and position (DetalleSucursalPage).
    /// </summary>
    public class DetalleSucursalPageModel : BasePageModel
    {
        public string imagen { get; set; }
        public string nombre_sucursal { get; set; }
        public string codigo_sucursal { get; set; }
        public string direccion_sucursal { get; set; }
        public string telefono_sucursal { get; set; }
        public Command ExitCommand { get; set; }
        public Command CallNumberCommand { get; set; }

        public DetalleSucursalPageModel()
        {
            ExitCommand = new Command(async () => await CoreMethods.PopPageModel(false, true));
            CallNumberCommand = new Command<string>(number =>
            {
                // An empty number, or a device that cannot place calls, does nothing.
                if (!string.IsNullOrEmpty(number) && CrossMessaging.Current.PhoneDialer.CanMakePhoneCall)
                    CrossMessaging.Current.PhoneDialer.MakePhoneCall(number);
            });
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // initData must be a genSucursal, or this cast throws.
            var branch = (genSucursal)initData;
            TitleHeader = branch.genSucursalName;
            imagen = branch.urlImagen;
            nombre_sucursal = branch.genSucursalName;
            codigo_sucursal = branch.codigoSucursal;
            direccion_sucursal = branch.direccion;
            telefono_sucursal = branch.telefono;
        }
    }
}
