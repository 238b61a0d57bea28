/*
 * Runs the checkout screen. It takes the CheckOut cart passed in by navigation, counts its lines,
 * promotions and bonus units, and builds a running totalAmount. Three paths change that total:
 * choosing a delivery address adds a shipping tariff, choosing a pickup branch removes it, and
 * entering an invoice promotion code subtracts a percentage. ReverseInit takes back a cart, branch
 * or address chosen on another page and feeds it into the same properties. ProcessOrder runs
 * ValidateForm first and then builds an OrderInfo header and detail lines. B2B users go to
 * SendOrder; everyone else goes to payment selection. Every command shares the inherited status
 * flag, so only one of them runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Renmetor.Modelo;
using Renmetor.ModelView;
using Renmetor.Controls;
using Renmetor.Datos;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Helpers;
using Renmetor.PageModels.Payments;
using Renmetor.Services;
using Renmetor.Modelo.SQL;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Order;
using Renmetor.Modelo.BELNEREN;
using Renmetor.PageModels.Client;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Microsoft.AppCenter.Crashes;
using Renmetor.ModelView.Integrations;

namespace Renmetor.PageModels.Tablet
{
    /// <summary>
    /// Relies on the inherited status field, db, userConnected, CoreMethods, validate and
    /// syncOrder, which the constructor and Init fill or read.
    /// </summary>
    class CheckoutCatalogoPageModel : DownLoadFirstTime
    {
        /// <summary>
        /// Values of BasePageModel.status: idle, or a command running (the page's back key waits).
        /// </summary>
        protected static class Status { public const int None = 0, Running = 1; }

        #region propiedades del content
        /// <summary>
		/// Propiedad encargada de habilitar el picker
		/// </summary>
		bool _EnableSucursales;
        /// <summary>
        /// True when the branch picker may be used. SetEnablePicker sets it from whether Sucursales
        /// has entries, and EnableDeliveryAddressCommand sets it from IsDelivery; the later call
        /// wins.
        /// </summary>
        public bool EnableSucursales
        {
            get { return _EnableSucursales; }
            set
            {
                // Returning on an equal value keeps PropertyChanged from firing when nothing
                // changed. Every setter below follows the same pattern.
                if (_EnableSucursales == value)
                    return;

                _EnableSucursales = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Propiedad encargada de deshabilitar el picker 
        /// </summary>
        bool _DisableSucursales;
        /// <summary>
        /// Always set to the opposite of EnableSucursales by SetEnablePicker, so the view can bind
        /// each state separately.
        /// </summary>
        public bool DisableSucursales
        {
            get { return _DisableSucursales; }
            set
            {
                if (_DisableSucursales == value)
                    return;

                _DisableSucursales = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Propiedad encargada de habilitar el picker
        /// </summary>
        bool _EnableAddress;
        /// <summary>
        /// True when the address picker may be used. SetEnablePicker turns it on only when
        /// ListAddress holds at least one address.
        /// </summary>
        public bool EnableAddress
        {
            get { return _EnableAddress; }
            set
            {
                if (_EnableAddress == value)
                    return;

                _EnableAddress = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Propiedad encargada de deshabilitar el picker 
        /// </summary>
        bool _DisableAddress;
        public bool DisableAddress
        {
            get { return _DisableAddress; }
            set
            {
                if (_DisableAddress == value)
                    return;

                _DisableAddress = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Propiedad encargada de habilitar el Boton de la promocion
        /// </summary>
        bool _ActivatePromFacure;
        /// <summary>
        /// Set once an invoice promotion has been applied, so ActivePromotion subtracts its
        /// discount only once. Init and a returning CheckOut in ReverseInit reset it to false.
        /// </summary>
        public bool ActivatePromFacure
        {
            get { return _ActivatePromFacure; }
            set
            {
                if (_ActivatePromFacure == value)
                    return;

                _ActivatePromFacure = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// esta propiedad se utiliza para validar si el modulo de sucursales esta activo
        /// </summary>
        bool _sucursalesVisibles;
        /// <summary>
        /// Loaded from db.CheckVisibleBranches in Init. Together with servicioEntregaVisibles, it
        /// makes ValidateForm demand a branch or an address.
        /// </summary>
        public bool sucursalesVisibles
        {
            get { return _sucursalesVisibles; }
            set
            {
                if (_sucursalesVisibles == value)
                    return;

                _sucursalesVisibles = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// esta propiedad se utiliza para validar si el modulo de sucursales esta activo
        /// </summary>
        bool _servicioEntregaVisibles;
        /// <summary>
        /// Loaded from db.CheckVisibleDelivery in Init. When either this or sucursalesVisibles is
        /// true, an order without an address or branch is rejected.
        /// </summary>
        public bool servicioEntregaVisibles
        {
            get { return _servicioEntregaVisibles; }
            set
            {
                if (_servicioEntregaVisibles == value)
                    return;

                _servicioEntregaVisibles = value;
                RaisePropertyChanged();
            }
        }

        bool _visible_id_customer;
        /// <summary>
        /// Loaded from db.CheckVisibleCustomerID in Init. When true, ValidateForm requires
        /// id_customer to have at least 9 characters.
        /// </summary>
        public bool visible_id_customer
        {
            get { return _visible_id_customer; }
            set
            {
                if (_visible_id_customer == value)
                    return;

                _visible_id_customer = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Input al momento de ingresar las direcciones de la orden
        /// </summary>
        Entry _entryAddress;
        /// <summary>
        /// Holds the Entry named "AddressDelivery", which Init looks up on the current page.
        /// </summary>
        public Entry entryAddress
        {
            get { return _entryAddress; }
            set
            {
                if (Equals(_entryAddress, value))
                {
                    return;
                }

                _entryAddress = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Lista los primarios
        /// </summary>
        ObservableCollection<genSucursal> _sucursales;
        /// <summary>
        /// Active branches of the user's tenant, sorted nearest first by FillSucursales.
        /// ShowMapCommand rewrites their primary flags before opening the branch map.
        /// </summary>
        public ObservableCollection<genSucursal> Sucursales
        {
            get { return _sucursales; }
            set
            {
                if (Equals(_sucursales, value))
                {
                    return;
                }

                _sucursales = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Lista de direcciones del detalle y encabezado de la orden
        /// </summary>
        ObservableCollection<contactAddress> _ListAddress;
        /// <summary>
        /// Active addresses of the checkout contact. The list is reloaded in Init for non-guests
        /// and in ReverseInit for a returning cart, and it grows when a new address comes back from
        /// the map.
        /// </summary>
        public ObservableCollection<contactAddress> ListAddress
        {
            get { return _ListAddress; }
            set
            {
                if (Equals(_ListAddress, value))
                {
                    return;
                }

                _ListAddress = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// propiedad encargada de enlazar el campo comentarios de la orden
        /// </summary>
        string _comentaries;
        /// <summary>
        /// Free text copied into the order header's memo. CleanDefaultTextCommand clears it while
        /// it still equals the Comments placeholder.
        /// </summary>
        public string comentaries
        {
            get { return _comentaries; }
            set
            {
                if (string.Equals(_comentaries, value, StringComparison.Ordinal))
                {
                    return;
                }

                _comentaries = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Propiedad para actualizar el codigo de transaccion
        /// </summary>
        string _codeTransact;
        public string codeTransact
        {
            get { return _codeTransact; }
            set
            {
                if (string.Equals(_codeTransact, value, StringComparison.Ordinal))
                {
                    return;
                }

                _codeTransact = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// propiedad que valida el nombre
        /// </summary>
        string _companyCustomer;
        /// <summary>
        /// Prefilled from the customer for non-guests. ProcessOrder sends it as accountName and
        /// writes it back into CustomerInfo.companyName.
        /// </summary>
        public string companyCustomer
        {
            get { return _companyCustomer; }
            set
            {
                if (string.Equals(_companyCustomer, value, StringComparison.Ordinal))
                {
                    return;
                }

                _companyCustomer = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// propiedad que valida el nombre
        /// </summary>
        string _nameCustomer;
        public string nameCustomer
        {
            get { return _nameCustomer; }
            set
            {
                if (string.Equals(_nameCustomer, value, StringComparison.Ordinal))
                {
                    return;
                }

                _nameCustomer = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// propiedad que valida el apellido
        /// </summary>
        string _lastNameCustomer;
        public string lastNameCustomer
        {
            get { return _lastNameCustomer; }
            set
            {
                if (string.Equals(_lastNameCustomer, value, StringComparison.Ordinal))
                {
                    return;
                }

                _lastNameCustomer = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// propiedad que valida el email
        /// </summary>
        string _emailCustomer;
        public string emailCustomer
        {
            get { return _emailCustomer; }
            set
            {
                if (string.Equals(_emailCustomer, value, StringComparison.Ordinal))
                {
                    return;
                }

                _emailCustomer = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Telefono del cliente
        /// </summary>
        string _phoneCustomer;
        /// <summary>
        /// Checked against longitudPhone in ValidateForm. It is sent as the header's refNumber and
        /// written back to CustomerInfo.number.
        /// </summary>
        public string phoneCustomer
        {
            get { return _phoneCustomer; }
            set
            {
                if (string.Equals(_phoneCustomer, value, StringComparison.Ordinal))
                {
                    return;
                }

                _phoneCustomer = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Propiedad para buscar la promocion ingresa
        /// </summary>
        string _promotionCode;
        /// <summary>
        /// Code typed by the user. ActivePromotion matches it exactly against the Codigo of an
        /// active DESCTFAC promotion.
        /// </summary>
        public string promotionCode
        {
            get { return _promotionCode; }
            set
            {
                if (string.Equals(_promotionCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                _promotionCode = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Propiedad que obtiene la mascara del telefono
        /// </summary>
        string _maskedPhone;
        /// <summary>
        /// Phone mask of the country found by Init; it is empty when no country matched.
        /// </summary>
        public string maskedPhone
        {
            get { return _maskedPhone; }
            set
            {
                if (string.Equals(_maskedPhone, value, StringComparison.Ordinal))
                {
                    return;
                }

                _maskedPhone = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Propiedad que obtiene la mascara del telefono
        /// </summary>
        string _longitudPhone;
        /// <summary>
        /// Required phone length as a string, taken from the mask's character count. "0" switches
        /// the phone check off, and "8" is used when the mask is null or the lookup failed.
        /// </summary>
        public string longitudPhone
        {
            get { return _longitudPhone; }
            set
            {
                if (string.Equals(_longitudPhone, value, StringComparison.Ordinal))
                {
                    return;
                }

                _longitudPhone = value;
                RaisePropertyChanged();
            }
        }

        string _id_customer;
        /// <summary>
        /// Customer identifier sent as the header's id_customer. It is validated only when
        /// visible_id_customer is true.
        /// </summary>
        public string id_customer
        {
            get { return _id_customer; }
            set
            {
                if (string.Equals(_id_customer, value, StringComparison.Ordinal))
                {
                    return;
                }

                _id_customer = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Propiedad para calcular la cantidad de productos de la orden
        /// </summary>
        decimal _itemQuantity;
        /// <summary>
        /// Sum of cantidad over the lines with a positive quantity. Only Init and a returning cart
        /// update it.
        /// </summary>
        public decimal itemQuantity
        {
            get { return _itemQuantity; }
            set
            {
                if (Equals(_itemQuantity, value))
                {
                    return;
                }

                _itemQuantity = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Propiedad para calcular el total de los productos de bonificacion
        /// </summary>
        decimal _totalBonus;
        /// <summary>
        /// Sum of prom over BONPRO and CUPONBON lines with prom above zero. Shown for display only;
        /// it does not enter totalAmount.
        /// </summary>
        public decimal totalBonus
        {
            get { return _totalBonus; }
            set
            {
                if (Equals(_totalBonus, value))
                {
                    return;
                }

                _totalBonus = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Propiedad para calcular el total de promociones activas
        /// </summary>
        int _totalProm;
        /// <summary>
        /// Number of lines with a positive quantity and one of the four promotion codes BONPRO,
        /// DESPSELEC, CUPONDES or CUPONBON.
        /// </summary>
        public int totalProm
        {
            get { return _totalProm; }
            set
            {
                if (_totalProm == value)
                {
                    return;
                }

                _totalProm = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Propiedad para calcular el total de productos activos
        /// </summary>
        int _totalLine;
        /// <summary>
        /// Number of cart lines with a positive quantity.
        /// </summary>
        public int totalLine
        {
            get { return _totalLine; }
            set
            {
                if (_totalLine == value)
                {
                    return;
                }

                _totalLine = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Propiedad para calcular el monto total sin descuentos
        /// </summary>
        decimal _totalWhithoutProm;
        /// <summary>
        /// Sum of each positive-quantity line's totalAmount, each rounded to 2 decimals before
        /// adding.
        /// </summary>
        public decimal totalWhithoutProm
        {
            get { return _totalWhithoutProm; }
            set
            {
                if (Equals(_totalWhithoutProm, value))
                {
                    return;
                }

                _totalWhithoutProm = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Propiedad para calcular el total de descuendos de la orden
        /// </summary>
        decimal _totalDiscount;
        /// <summary>
        /// Discount shown to the user. It starts as the sum of prom on DESPSELEC and CUPONDES
        /// lines, and ActivePromotion adds the invoice discount to it.
        /// </summary>
        public decimal totalDiscount
        {
            get { return _totalDiscount; }
            set
            {
                if (Equals(_totalDiscount, value))
                {
                    return;
                }

                _totalDiscount = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Propiedad para calcular monto total de la orden
        /// </summary>
        decimal _totalAmount;
        /// <summary>
        /// Amount payable: totalWhithoutProm minus totalDiscount, plus tariffAmount while a
        /// delivery address is chosen. The tariff and promotion code edit it in place, not by
        /// recomputing it from the lines.
        /// </summary>
        public decimal totalAmount
        {
            get { return _totalAmount; }
            set
            {
                if (Equals(_totalAmount, value))
                {
                    return;
                }

                _totalAmount = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// propiedad que calcula inicializa el valor de la tarifa de envio
        /// </summary>
        decimal _tariffAmount;
        /// <summary>
        /// Shipping charge currently inside totalAmount. Code that replaces it first subtracts the
        /// old value, so changing address or branch does not stack charges.
        /// </summary>
        public decimal tariffAmount
        {
            get { return _tariffAmount; }
            set
            {
                if (Equals(_tariffAmount, value))
                {
                    return;
                }

                _tariffAmount = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Comando para enviar las ordenes
        /// </summary>
        Command _commandCheck;
        /// <summary>
        /// Takes "down" to go back with the cart or "shoppingcar" to open the cart page. Any other
        /// value does nothing.
        /// </summary>
        public Command CommandCheck
        {
            get { return _commandCheck; }
            set
            {
                if (Equals(_commandCheck, value))
                {
                    return;
                }

                _commandCheck = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Comando para validar si la promocion es valida
        /// </summary>
        Command _ActivePromotion;
        /// <summary>
        /// Applies the invoice discount for promotionCode, once per checkout.
        /// </summary>
        public Command ActivePromotion
        {
            get { return _ActivePromotion; }
            set
            {
                if (Equals(_ActivePromotion, value))
                {
                    return;
                }

                _ActivePromotion = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Comando para buscar mapa
        /// </summary>
        Command _ShowMapCommand;
        /// <summary>
        /// Opens a map. "0" opens the address map at the device position; any other value opens the
        /// branch map.
        /// </summary>
        public Command ShowMapCommand
        {
            get { return _ShowMapCommand; }
            set
            {
                if (Equals(_ShowMapCommand, value))
                {
                    return;
                }

                _ShowMapCommand = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Comando para calcular las areas de desvombolso habilitadas por el cliente
        /// </summary>
        Command _EnableDeliveryAddressCommand;
        /// <summary>
        /// Makes the address and branch pickers mutually exclusive according to IsDelivery. The
        /// IsDelivery setter runs it.
        /// </summary>
        public Command EnableDeliveryAddressCommand
        {
            get { return _EnableDeliveryAddressCommand; }
            set
            {
                if (Equals(_EnableDeliveryAddressCommand, value))
                {
                    return;
                }

                _EnableDeliveryAddressCommand = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Comando para calcular las areas de desvombolso habilitadas por el cliente
        /// </summary>
        Command _SucursalesCommand;
        public Command SucursalesCommand
        {
            get { return _SucursalesCommand; }
            set
            {
                if (Equals(_SucursalesCommand, value))
                {
                    return;
                }

                _SucursalesCommand = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Comando para calcular el cargo de envio
        /// </summary>
        Command _CalculateTariff;
        /// <summary>
        /// Runs whenever a non-null AddressSelected is set, and replaces the shipping tariff inside
        /// totalAmount.
        /// </summary>
        public Command CalculateTariff
        {
            get { return _CalculateTariff; }
            set
            {
                if (Equals(_CalculateTariff, value))
                {
                    return;
                }

                _CalculateTariff = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Comando para ir a la lista de direccines
        /// </summary>
        Command _ValitePickerCommand;
        /// <summary>
        /// Takes "Sucursales" or any other string naming the address picker, and shows a message or
        /// the address list.
        /// </summary>
        public Command ValitePickerCommand
        {
            get { return _ValitePickerCommand; }
            set
            {
                if (Equals(_ValitePickerCommand, value))
                {
                    return;
                }

                _ValitePickerCommand = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Propiedad para inicializar el texto de los comentarios
        /// </summary>
        Command _CleanDefaultTextCommand;
        /// <summary>
        /// Runs when the comment field is entered, and clears it only while it still shows the
        /// placeholder.
        /// </summary>
        public Command CleanDefaultTextCommand
        {
            get { return _CleanDefaultTextCommand; }
            set
            {
                if (Equals(_CleanDefaultTextCommand, value))
                {
                    return;
                }

                _CleanDefaultTextCommand = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Comando para procesar la orden.
        /// </summary>
        Command _ProcessOrderCommand;
        /// <summary>
        /// Runs ProcessOrder; SendOrderB2B runs the same method, and userConnected.IsB2B decides
        /// the path inside it.
        /// </summary>
        public Command ProcessOrderCommand
        {
            get { return _ProcessOrderCommand; }
            set
            {
                if (Equals(_ProcessOrderCommand, value))
                {
                    return;
                }

                _ProcessOrderCommand = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Comando para enviar las ordenes B2B
        /// </summary>
        Command _SendOrderB2B;
        public Command SendOrderB2B
        {
            get { return _SendOrderB2B; }
            set
            {
                if (Equals(_SendOrderB2B, value))
                {
                    return;
                }

                _SendOrderB2B = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region propiedades binding
        bool _isDelivery;
        /// <summary>
        /// Propiedad para validar si es un area de domicilio
        /// </summary>
        public bool IsDelivery
        {
            get { return _isDelivery; }
            set
            {
                if (_isDelivery == value)
                    return;
                _isDelivery = value;
                RaisePropertyChanged();

                // Changing the delivery flag flips the picker flags right away through
                // EnableDeliveryAddressCommand.
                EnableDeliveryAddressCommand?.Execute(value);
            }
        }


        genSucursal _sucursalSelected;
        /// <summary>
        /// Propiedad que enlaza el picker de sucursales
        /// </summary>
        public genSucursal SucursalSelected
        {
            get { return _sucursalSelected; }
            set
            {
                if (Equals(_sucursalSelected, value))
                    return;
                _sucursalSelected = value;
                RaisePropertyChanged();
                // Only a real branch resets the delivery side, so setting null, as CalculateTariff
                // does, leaves the current tariff in place.
                if (value != null)
                {
                    AddressSelected = null;
                    // Removes the tariff from the total before zeroing it. Example: total 110 with
                    // tariff 10 becomes total 100 and tariff 0. Clearing AddressSelected here does
                    // not run CalculateTariff, because that setter ignores null.
                    totalAmount = (tariffAmount > 0) ? totalAmount - tariffAmount : totalAmount;
                    tariffAmount = 0;
                }
            }
        }


        contactAddress _addressSelected;
        /// <summary>
        /// Propiedad que enlaza el picker de direcciones
        /// </summary>
        public contactAddress AddressSelected
        {
            get { return _addressSelected; }
            set
            {
                if (Equals(_addressSelected, value))
                    return;
                _addressSelected = value;
                RaisePropertyChanged();
                if (value != null)
                {
                    // Each non-null address recomputes the tariff. Passing null, as
                    // CalculateTariff does when an address has no tariff, only clears the
                    // selection.
                    CalculateTariff?.Execute(value);
                }
            }
        }
        #endregion
        /// <summary>
        /// es el objeto principal necesario para enviar la orden
        /// </summary>
        public contactAddress AddressReturn;
        /// <summary>
        /// Geocoding result for the device position, used in Init to pick the country for the phone
        /// mask.
        /// </summary>
        IEnumerable<Placemark> placemarks = null;
        /// <summary>
        /// The cart being checked out. It is replaced by Init and by a returning CheckOut, and
        /// passed back when the user leaves.
        /// </summary>
        CheckOut checkOut = new CheckOut();
        orderHeader order = new orderHeader();
        OrderInfo ordenInfo = new OrderInfo();
        orderDetail detail_order;
        List<orderDetail> listDetail = new List<orderDetail>();
        /// <summary>
        /// Starts as an empty object and is replaced only by a promotion ActivePromotion found and
        /// accepted; ProcessOrder copies its id and type code into the header.
        /// </summary>
        vw_itemPromotion info_promotion = new vw_itemPromotion();
        /// <summary>
        /// Bonus lines from ProductSelected, used in Init to compute totalBonus.
        /// </summary>
        List<Orden> ListBonusProduct = new List<Orden>();
        /// <summary>
        /// Tax value read from the TAX01 setting in Init; it is 0 when the setting is missing or
        /// empty. ProcessOrder sends it as taxAmount1.
        /// </summary>
        decimal iva_percentage;
        /// <summary>
        /// Sets up empty collections and a zero tariff, then wires every command. Data only arrives
        /// later in Init.
        /// </summary>
        public CheckoutCatalogoPageModel()
        {

            syncOrder = new Helpers.SyncFirstTime();
            validate = new ValidateList();
            ListAddress = new ObservableCollection<contactAddress>();
            Sucursales = new ObservableCollection<genSucursal>();
            TitleHeader = CHECK_OUT;
            tariffAmount = 0;
            iva_percentage = 0;

            // Both order commands await ProcessOrder, whose status check drops a second tap while
            // an order is in progress.
            ProcessOrderCommand = new Command(async () =>
            {
                await ProcessOrder();
            });
            /// <summary>
            /// Comando para enviar la orden B2B
            /// </summary>
            SendOrderB2B = new Command(async () =>
            {
                await ProcessOrder();
            });


            /// <summary>
            /// Comando encargado de eliminar el texto palceholder de la observacion
            /// </summary>
            CleanDefaultTextCommand = new Command(async () =>
            {
                try
                {
                    // While comentaries is still null, Equals throws, and the catch only logs it.
                    if (comentaries.Equals(Comments))
                    {
                        comentaries = "";
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            });
            ValitePickerCommand = new Command<string>(async (picker) =>
            {
                // Status guard: a tap that arrives while another command is running is ignored.
                if (status == Status.None)
                {
                    status = Status.Running;
                    // The branch picker only shows a message here. Any other picker value opens
                    // the address list when addresses exist and shows VALIDATE_ADDRESS otherwise.
                    if (picker.Equals("Sucursales"))
                    {
                        await new MessageBox("belneren_basic_icons_attention", VALIDATE_BRANCH_OFFICE, "belneren_basic_icons_line_arrow_right").Show();
                    }
                    else
                    {
                        if (ListAddress != null)
                        {
                            if (ListAddress.Count > 0)
                            {
                                await CoreMethods.PushPageModel<ListAddressPageModel>(ListAddress, false, true);
                            }
                            else
                            {
                                await new MessageBox("belneren_basic_icons_attention", VALIDATE_ADDRESS, "belneren_basic_icons_line_arrow_right").Show();
                            }
                        }
                        else
                        {
                            await new MessageBox("belneren_basic_icons_attention", VALIDATE_ADDRESS, "belneren_basic_icons_line_arrow_right").Show();
                        }
                    }
                    status = Status.None;
                }
            });
            /// <summary>
			/// comando que procesa la direccion de despacho seleccionada para calcular tarifa de envio
			/// </summary>

            CalculateTariff = new Command<contactAddress>(async (address) =>
            {
                try
                {
                    // An address with no tariff zone or a zero zone cannot be charged, so the
                    // selection is cleared and the total is left as it was.
                    if (address.genTariffsId == null || address.genTariffsId == 0)
                    {
                        await new MessageBox("belneren_basic_icons_attention", NOTHAVEDIRECTION, "belneren_basic_icons_line_arrow_right").Show();
                        AddressSelected = null;
                    }
                    else
                    {
                        // Takes out the previous tariff first. Example: total 105 holding a tariff
                        // of 5 drops back to 100 before the new charge is looked up.
                        totalAmount = (tariffAmount > 0) ? totalAmount - tariffAmount : totalAmount;
                        // Loads the active tariff zone for the tenant. Its TariffCharge is the
                        // flat charge used when no price range applies.
                        vw_Tariffs objtariff = db.Get<vw_Tariffs>(t => t.genTariffsId == address.genTariffsId && t.active == true && t.tenantId == userConnected.tenantId);
                        var listaRango = db.GetList<customPrices>(a => a.genTariffsId == address.genTariffsId && a.tenantId == userConnected.tenantId);
                        if (listaRango != null)
                        {
                            // Finds the first active range whose startingAmount to finalAmount,
                            // both inclusive, contains the total without tariff. Example: total 95
                            // with a range 0–200 priced 10 gives tariff 10 and total 105.
                            customPrices obj = listaRango.Where(a => a.startingAmount <= totalAmount && a.finalAmount >= totalAmount && a.active == true && a.tenantId == userConnected.tenantId).FirstOrDefault();
                            tariffAmount = (obj != null) ? Convert.ToDecimal(obj.price) : 0;
                            totalAmount = totalAmount + tariffAmount;
                            // When ranges exist but none contains the total, the previous lines
                            // set the tariff to 0 and added nothing. The flat zone charge applies
                            // instead. Example: total 250, no range, TariffCharge 15 gives 265.
                            if (obj == null)
                            {
                                tariffAmount = (objtariff != null) ? Convert.ToDecimal(objtariff.TariffCharge) : 0;
                                totalAmount = totalAmount + tariffAmount;
                            }
                        }
                        else
                        {
                            tariffAmount = (objtariff != null) ? Convert.ToDecimal(objtariff.TariffCharge) : 0;
                            totalAmount = totalAmount + tariffAmount;
                        }
                        // Choosing an address deselects the branch. The branch setter ignores
                        // null, so the tariff just added stays in totalAmount.
                        SucursalSelected = null;
                        // The confirmation names the charge and the zone only when a zone was
                        // found and the charge is above zero.
                        if (objtariff != null && tariffAmount > 0)
                        {
                            await new MessageBox("belneren_basic_icons_ok", CargoArancel + stringSymbol + tariffAmount.ToString() + ForAreaTo + objtariff.name, "belneren_basic_icons_line_arrow_right").Show();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            });
            /// <summary>
            /// Comando para procesar la orden de compra
            /// </summary>
            CommandCheck = new Command<string>(async (obj) =>
            {
                try
                {
                    if (status == Status.None)
                    {
                        // "down" hands the cart back to the page that pushed this one.
                        if (obj == "down")
                        {
                            status = Status.Running;
                            await CoreMethods.PopPageModel(checkOut);
                            status = Status.None;
                        }
                        else if (obj == "shoppingcar")
                        {
                            // Opens the cart page with the current CheckOut. Edits made there
                            // return through ReverseInit as a CheckOut.
                            status = Status.Running;
                            await CoreMethods.PushPageModel<ShoppingCarPageModel>(checkOut, false, true);
                            status = Status.None;
                        }
                    }
                }
                catch (Exception ex)
                {
                    await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                    Crashes.TrackError(ex);
                    status = Status.None;
                }
            });

            /// <summary>
            /// comando que activa la promocion
            /// </summary>
            ActivePromotion = new Command(async () =>
            {
                try
                {
                    if (status == Status.None)
                    {
                        status = Status.Running;
                        // An empty code gets a message. The status flag is still reset below.
                        if (string.IsNullOrEmpty(promotionCode))
                        {
                            await new MessageBox("belneren_basic_icons_attention", ValidateCodePromotion, "belneren_basic_icons_line_arrow_right").Show();
                        }
                        else
                        {
                            var question = await new MessageBoxQuestion(ActivePromotionMessage).Show();
                            if (question)
                            {
                                // && binds tighter than ||, so a promotion matches on the
                                // customer's account, or on the account category only when that
                                // category is non-null. The type must be DESCTFAC and the code
                                // must match exactly.
                                var vwpromotion = db.Get<vw_itemPromotion>(a => a.tenantId == userConnected.tenantId &&
                                                                                (a.accountId == checkOut.CustomerInfo.accountId || a.accountCategoryId == checkOut.CustomerInfo.accountCategoryId && a.accountCategoryId != null)
                                                                                && a.active == true && a.promotionTypeUniqueCode.Equals("DESCTFAC") && a.Codigo.Equals(promotionCode));

                                if (vwpromotion != null)
                                {
                                        // The promotion is valid from startdate to deadline
                                        // inclusive, compared with the device clock.
                                        if (DateTime.Now >= Convert.ToDateTime(vwpromotion.startdate) && DateTime.Now <= Convert.ToDateTime(vwpromotion.deadline))
                                        {
                                            // The minimum invoice amount is compared with
                                            // totalAmount as it stands, including any tariff
                                            // already added.
                                            if (vwpromotion.montoFacMinimo > totalAmount)
                                            {
                                                await new MessageBox("belneren_basic_icons_attention", ValidateAmountPromotion + vwpromotion.montoFacMinimo, "belneren_basic_icons_line_arrow_right").Show();
                                            }
                                            else
                                            {
                                                info_promotion = vwpromotion;
                                                // If a discount is already applied, the newly found
                                                // promotion replaces info_promotion, but no second
                                                // discount is subtracted.
                                                if (!ActivatePromFacure)
                                                {
                                                    await CoreMethods.DisplayAlert(stringTitleMessage,
                                                     ActivePromocionMessage, stringAccept);
                                                    // The percentage applies to the total without
                                                    // shipping. Example: total 105 with tariff 5 and
                                                    // descuentoMontoTotal 10 gives (100 × 10) / 100 =
                                                    // 10. Total becomes 95 and totalDiscount grows by
                                                    // 10.
                                                    decimal descuentoFactura = ((totalAmount - tariffAmount) * Convert.ToDecimal(info_promotion.descuentoMontoTotal)) / 100;
                                                    totalDiscount += descuentoFactura;
                                                    totalAmount = Convert.ToDecimal(totalAmount - descuentoFactura);
                                                    ActivatePromFacure = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            await new MessageBox("belneren_basic_icons_attention", InvalidCodePromocionMessage, "belneren_basic_icons_line_arrow_right").Show();
                                        }
                                }
                                else
                                {
                                    await new MessageBox("belneren_basic_icons_attention", InvalidCodePromocionMessage, "belneren_basic_icons_line_arrow_right").Show();
                                }
                            }
                        }
                        status = Status.None;
                    }
                }
                catch (Exception ex)
                {
                    await new MessageBox("belneren_basic_icons_attention", ActivePromotionErrorMessage, "belneren_basic_icons_line_arrow_right").Show();
                    Crashes.TrackError(ex);
                    status = Status.None;
                }

            });
            /// <summary>
			/// comando que redireciona al mapa de direcciones de envio
			/// </summary>
            ShowMapCommand = new Command<string>(async (obj) =>
            {
                try
                {
                    if (status == Status.None)
                    {
                        status = Status.Running;
                        // The loading dialog stays up through the connectivity check and the GPS
                        // read. Each early exit hides it and resets status.
                        UserDialogs.Instance.ShowLoading(WaitAddress);
                        if (!await new Helpers.Connectivity().CheckConnect())
                        {
                            await new MessageBox("belneren_basic_icons_attention", AsegureteWifiToMap, "belneren_basic_icons_line_arrow_right").Show();
                            UserDialogs.Instance.HideLoading();
                            status = Status.None;
                            return;
                        }
                        else
                        {
                            var locator = CrossGeolocator.Current;
                            Position positionAddress = new Position();
                            try
                            {
                                // Waits at most 5 seconds for a fix. Any exception, such as a
                                // timeout, is logged and turned into a null position so the GPS
                                // message below is shown.
                                positionAddress = await locator.GetPositionAsync(TimeSpan.FromSeconds(5));
                            }
                            catch (Exception ex)
                            {
                                Crashes.TrackError(ex);
                                positionAddress = null;
                            }
                            if (positionAddress == null)
                            {
                                UserDialogs.Instance.HideLoading();
                                await new MessageBox("belneren_basic_icons_attention", ErrorGPSMessage, "belneren_basic_icons_line_arrow_right").Show();
                                status = Status.None;
                                return;
                            }

                            // "0" opens the address map with a new address for this customer at
                            // the device position. The address the map returns comes back through
                            // ReverseInit.
                            if (obj.Equals("0"))
                            {
                                await CoreMethods.PushPageModel<MapaPageModel>(new contactAddress()
                                {
                                    tenantId = checkOut.CustomerInfo.tenantId,
                                    contactId = checkOut.CustomerInfo.contactId,
                                    validateArea = true,
                                    latitude = positionAddress.Latitude,
                                    longitude = positionAddress.Longitude
                                }, false, true);
                            }
                            else
                            {
                                if (!Sucursales.Any())
                                {
                                    await new MessageBox("belneren_basic_icons_attention", VALIDATE_BRANCH_OFFICE, "belneren_basic_icons_line_arrow_right").Show();
                                    UserDialogs.Instance.HideLoading();
                                    status = Status.None;
                                    return;
                                }
                                else
                                {
                                    // Marks only the selected branch as primary, so the branch map
                                    // can highlight it. A branch picked there returns through
                                    // ReverseInit as a genSucursal.
                                    foreach (var item in Sucursales)
                                    {
                                        if (item == SucursalSelected)
                                        {
                                            item.primary = true;
                                        }
                                        else
                                        {
                                            item.primary = false;
                                        }
                                    }
                                    await CoreMethods.PushPageModel<Client.MapaSucursalesPageModel>(new InfoMapaSucursales
                                    {
                                        listOffice = Sucursales,
                                        isCheckOut = true
                                    }, false, true);
                                    UserDialogs.Instance.HideLoading();
                                }
                            }

                            status = Status.None;
                        }

                        status = Status.None;
                    }

                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                    Crashes.TrackError(ex);
                    status = Status.None;
                }
            });

            EnableDeliveryAddressCommand = new Command(() =>
            {
                // Delivery enables the address picker and disables the branch picker; pickup does
                // the reverse.
                if (IsDelivery)
                {
                    EnableAddress = true;
                    EnableSucursales = false;
                }
                else
                {
                    EnableAddress = false;
                    EnableSucursales = true;
                }
            });

        }
        /// <summary>
        /// Metodo para inicializar las propiedades de este pagemodel
        /// </summary>
        /// <param name="initData"></param>
        public override async void Init(object initData)
        {
            // Async void, so callers do not wait for it. Every failure ends in the outer catch,
            // which hides the loading dialog and logs the error.
            try
            {
                base.Init(initData);
                ActivatePromFacure = false;
                // initData must be the CheckOut cart; any other type throws here and skips the
                // rest of the setup.
                checkOut = (CheckOut)initData;
                entryAddress = this.CurrentPage.FindByName<Entry>("AddressDelivery");
                sucursalesVisibles = db.CheckVisibleBranches();
                servicioEntregaVisibles = db.CheckVisibleDelivery();
                visible_id_customer = db.CheckVisibleCustomerID();
                // The device position serves both the country lookup below and the branch
                // distances in FillSucursales.
                var PosicionActual = await validate.PosicionActual();
                try
                {
                    placemarks = await Geocoding.GetPlacemarksAsync(PosicionActual.Latitude, PosicionActual.Longitude);
                    // The first placemark supplies the country code and name; with no placemarks
                    // both stay empty.
                    string countryCode = placemarks.Count() > 0 ? placemarks.FirstOrDefault().CountryCode : "";
                    country_name = placemarks.Count() > 0 ? placemarks.FirstOrDefault().CountryName : "";
                    var PaisDeConfiguracion = db.Get<vw_Config>(a => a.tenantId == userConnected.tenantId && a.code.Equals("ADC02"));
                    genCountry country = new genCountry();
                    // Without a geocoded code, the country comes from the ADC02 setting's
                    // parameter, compared with genCountryId.
                    if (string.IsNullOrEmpty(countryCode))
                    {
                        country = db.Get<genCountry>(c => c.genCountryId.Equals(PaisDeConfiguracion.parameter));
                    }
                    else
                    {
                        country = db.Get<genCountry>(c => c.countryCode.Equals(countryCode));
                    }
                    maskedPhone = (country != null) ? country.maskPhone : "";
                    // The phone length is the mask's length: a 9-character mask gives "9". An
                    // unknown country leaves the mask empty, giving "0", which turns the phone
                    // check off. A country whose maskPhone is null gives "8".
                    longitudPhone = maskedPhone != null ? maskedPhone.Length.ToString() : "8";
                }
                catch (Exception ex)
                {
                    maskedPhone = "";
                    Crashes.TrackError(ex);
                    longitudPhone = "8";
                }
                // Guests start with an empty form and no saved addresses; other users get the
                // customer's data and active addresses.
                if (!userConnected.isGuest)
                {
                    companyCustomer = checkOut.CustomerInfo.companyName;
                    nameCustomer = checkOut.CustomerInfo.name;
                    lastNameCustomer = checkOut.CustomerInfo.lastName;
                    emailCustomer = checkOut.CustomerInfo.email;
                    phoneCustomer = checkOut.CustomerInfo.number;
                    ListAddress = new ObservableCollection<contactAddress>(db.GetList<contactAddress>(a => a.active == true && a.contactId == checkOut.CustomerInfo.contactId
                        && a.tenantId == checkOut.CustomerInfo.tenantId));

                }
                // Init reads ProductSelected, while ReverseInit, ValidateForm and ProcessOrder
                // read ProductList.
                totalLine = checkOut.ProductSelected.Where(a => a.cantidad > 0).ToList().Count();
                totalProm = checkOut.ProductSelected.Where(a => (a.codePromotion == "BONPRO" || a.codePromotion == "DESPSELEC" || a.codePromotion == "CUPONDES" || a.codePromotion == "CUPONBON") && a.cantidad > 0).ToList().Count();
                ListBonusProduct = checkOut.ProductSelected.Where(a => a.prom > 0 && (a.codePromotion == "BONPRO" || a.codePromotion == "CUPONBON")).ToList();
                totalBonus = (ListBonusProduct != null) ? ListBonusProduct.Sum(a => a.prom) : 0;
                // The totals start at zero on a new instance and are accumulated with +=. Lines
                // with zero quantity are skipped.
                foreach (var item in checkOut.ProductSelected.Where(a => a.cantidad > 0))
                {
                    if (item.codePromotion != null)
                    {
                        if (item.codePromotion == "DESPSELEC" || item.codePromotion == "CUPONDES")
                        {
                            totalDiscount += item.prom;
                        }
                    }
                    itemQuantity += item.cantidad;
                    // Each line is rounded before summing, and decimal rounding goes to even:
                    // 12.345 adds 12.34.
                    totalWhithoutProm += Math.Round(item.totalAmount, 2);
                }
                // Example: lines of 30.00 and 20.00, with a DESPSELEC prom of 5 on one, give
                // totalWhithoutProm 50, totalDiscount 5 and totalAmount 45.
                totalAmount = totalWhithoutProm - totalDiscount;
                // FillSucursales is async void and is not awaited, so the IVA lookup and
                // HideLoading below run while the branch list is still loading.
                FillSucursales(PosicionActual);
                var iva = db.Get<vw_Config>(a => a.tenantId == userConnected.tenantId && a.code.Equals("TAX01"));
                if (iva == null)
                {
                    iva_percentage = 0;
                }
                else if (string.IsNullOrEmpty(iva.parameter))
                {
                    iva_percentage = 0;
                }
                else
                {
                    // The TAX01 parameter is parsed as a decimal; a non-numeric value throws into
                    // the outer catch.
                    iva_percentage = Convert.ToDecimal(iva.parameter);
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Filled by Init from the first placemark's country name.
        /// </summary>
        string country_name = "";
        /// <summary>
        /// Metodo encargado de retornar los objetos desde otras pantallas.
        /// </summary>
        /// <param name="returnedData"></param>
        public override void ReverseInit(object returnedData)
        {
            try
            {
                base.ReverseInit(returnedData);
                // Dispatches on the exact runtime type, so a subclass of these types matches no
                // branch. A null returnedData throws here and is logged.
                System.Type type = returnedData.GetType();

                // A returning cart rebuilds the counts and totals from ProductList and reloads the
                // addresses. It clears the applied-promotion flag, so the invoice discount is no
                // longer in totalAmount.
                if (type.Equals(typeof(CheckOut)))
                {
                    checkOut = (CheckOut)returnedData;
                    ActivatePromFacure = false;
                    // Unlike Init, these accumulators are zeroed first, so returning several times
                    // does not double them.
                    itemQuantity = 0;
                    totalWhithoutProm = 0;
                    ListAddress = new ObservableCollection<contactAddress>(db.GetList<contactAddress>(a => a.active == true && a.contactId == checkOut.CustomerInfo.contactId
                        && a.tenantId == checkOut.CustomerInfo.tenantId));

                    foreach (var item in checkOut.ProductList.Where(a => a.cantidad > 0))
                    {
                        itemQuantity += item.cantidad;
                        totalWhithoutProm += Math.Round(item.totalAmount, 2);
                    }
                    totalLine = checkOut.ProductList.Where(c => c.cantidad > 0).ToList().Count();
                    totalProm = checkOut.ProductList.Where(c =>
                    (c.codePromotion == "BONPRO" ||
                     c.codePromotion == "DESPSELEC" ||
                     c.codePromotion == "CUPONDES" ||
                     c.codePromotion == "CUPONBON")
                    && c.cantidad > 0).ToList().Count();
                    totalBonus = checkOut.ProductList.Where(c =>
                    c.prom > 0 &&
                    (c.codePromotion == "BONPRO" ||
                     c.codePromotion == "CUPONBON"))
                        .ToList().Sum(a => a.prom);
                    totalDiscount = 0;

                    foreach (var item in checkOut.ProductList.Where(a => a.cantidad > 0))
                    {
                        if (item.codePromotion != null)
                        {
                            if (item.codePromotion == "DESPSELEC" || item.codePromotion == "CUPONDES")
                            {
                                totalDiscount += item.prom;
                            }
                        }
                    }
                    // Same formula as Init, for example 50 − 5 = 45. The tariff field itself is
                    // not changed here.
                    totalAmount = totalWhithoutProm - totalDiscount;
                    // The status set by the command that navigated away is cleared once the cart
                    // returns.
                    status = Status.None;
                }
                else if (type.Equals(typeof(genSucursal)))
                {
                    // A branch chosen on the branch map goes through the setter, which clears the
                    // address and any tariff.
                    SucursalSelected = (genSucursal)returnedData;
                }
                else if (type.Equals(typeof(contactAddress)))
                {
                    AddressReturn = (contactAddress)returnedData;
                    // An address from the map is added only when no address with the same Id is
                    // listed. Selecting it runs CalculateTariff.
                    if (ListAddress.Where(a => a.Id == AddressReturn.Id).FirstOrDefault() == null)
                    {
                        ListAddress.Add(AddressReturn);
                    }
                    AddressSelected = AddressReturn;
                    SetEnablePicker();
                }
            }
            catch (Exception ex)
            {
                status = Status.None;
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Metodo para validar los campos del newcustomer
        /// </summary>
        /// <returns></returns>
        private async Task<bool> ValidateForm()
        {
            // Checks run in order and stop at the first failure, which shows its message and
            // returns false. This first check, enabled by SEM1, rejects a cart with a
            // positive-quantity line priced at zero or less.
            if (validate.IsShowElement(db, "SEM1") && checkOut.ProductList.Where(a => a.totalAmount <= 0 && a.cantidad > 0).Any())
            {
                await CoreMethods.DisplayAlert(stringTitleMessage, MessageValidateItemsShopping, stringAccept);
                return false;
            }
            else if ((servicioEntregaVisibles || sucursalesVisibles) && (AddressSelected == null && SucursalSelected == null))
            {
                // When branches or delivery are turned on, the customer must have picked one of
                // them.
                UserDialogs.Instance.HideLoading();
                await new MessageBox("belneren_basic_icons_attention", VALIDATE_BRANCH_OFFICE_AND_ADDRESSLINE,
                   "belneren_basic_icons_line_arrow_right").Show();
                return false;
            }
            else if (string.IsNullOrEmpty(nameCustomer) || nameCustomer.Length > 60)
            {
                // Name and last name must be non-empty and at most 60 characters.
                UserDialogs.Instance.HideLoading();
                await new MessageBox("belneren_basic_icons_attention", ValidateName, "belneren_basic_icons_line_arrow_right").Show();
                return false;
            }
            else if (string.IsNullOrEmpty(lastNameCustomer) || lastNameCustomer.Length > 60)
            {
                UserDialogs.Instance.HideLoading();
                await new MessageBox("belneren_basic_icons_attention", ValidateLastName, "belneren_basic_icons_line_arrow_right").Show();
                return false;
            }
            else if (string.IsNullOrEmpty(emailCustomer) || emailCustomer.Length > 60 || emailCustomer.Length < 10)
            {
                UserDialogs.Instance.HideLoading();
                await new MessageBox("belneren_basic_icons_attention", ValidateEmail, "belneren_basic_icons_line_arrow_right").Show();
                return false;
            }
            else if (!emailCustomer.Contains("@") || !emailCustomer.Substring(emailCustomer.IndexOf('@')).Contains("."))
            {
                UserDialogs.Instance.HideLoading();
                await new MessageBox("belneren_basic_icons_attention", ValidateFormatEmail, "belneren_basic_icons_line_arrow_right").Show();
                return false;
            }
            else if ((!string.IsNullOrEmpty(longitudPhone) && Convert.ToInt32(longitudPhone) > 0) && (string.IsNullOrEmpty(phoneCustomer) || (phoneCustomer.Length != Convert.ToInt32(longitudPhone) && !string.IsNullOrEmpty(longitudPhone))))
            {
                // With a required length above zero, the phone must have exactly that many
                // characters. Replace swaps every "0" in the message text for the length, for
                // example "8".
                UserDialogs.Instance.HideLoading();
                await new MessageBox("belneren_basic_icons_attention", ValidatePhoneNumber.Replace("0",longitudPhone), "belneren_basic_icons_line_arrow_right").Show();
                return false;
            }
            else if (checkOut.ProductList.Where(a => a.cantidad > 0).Count() == 0)
            {
                // At least one ProductList line must have a positive quantity.
                UserDialogs.Instance.HideLoading();
                await new MessageBox("belneren_basic_icons_attention", MessageMinItemOrder, "belneren_basic_icons_line_arrow_right").Show();
                return false;
            }
            else if (visible_id_customer)
            {
                if (string.IsNullOrEmpty(id_customer) || id_customer.Length < 9)
                {
                    // With the customer identifier enabled, it needs at least 9 characters. When
                    // CustomerInfo.tenantId is 93, it also may not exceed 12.
                    UserDialogs.Instance.HideLoading();
                    await new MessageBox("belneren_basic_icons_attention", VALIDATE_ID_CUSTOMER, "belneren_basic_icons_line_arrow_right").Show();
                    return false;
                }
                else if(checkOut.CustomerInfo.tenantId == 93 && id_customer.Length > 12)
                {
                    UserDialogs.Instance.HideLoading();
                    await new MessageBox("belneren_basic_icons_attention", VALIDATE_ID_CUSTOMER_MAX, "belneren_basic_icons_line_arrow_right").Show();
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Metodo para cargar las sucursales
        /// </summary>
        /// <param name="posicion"></param>
        private async void FillSucursales(Position posicion)
        {
            // Without a connection, the branch list stays as it was and the user is told the
            // branches could not be downloaded.
            if (!await new Helpers.Connectivity().CheckConnect())
            {
                UserDialogs.Instance.HideLoading();
                await new MessageBox("belneren_basic_icons_attention", NoDonwloadBranches, "belneren_basic_icons_line_arrow_right").Show();
            }
            else
            {
                // Downloads the branches, authenticating with the logged-in user's name and
                // password, then keeps only the active ones of the user's tenant. A null reply
                // becomes an empty list.
                var list_sucursales = await RestClient.GetListado<genSucursal>(Constants.GetSucursales + "?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                var List = (list_sucursales != null) ? new ObservableCollection<genSucursal>(list_sucursales.Where(a => a.tenantId == userConnected.tenantId &&
                    a.active == true)) : new ObservableCollection<genSucursal>();

                // Distances are computed before sorting, so the closest branch comes first.
                SetDistanceSucursales(List, posicion);
                Sucursales = new ObservableCollection<genSucursal>(List.OrderBy(a => a.distancia));
                // When SM125 is shown and nothing is selected yet, the nearest branch is marked
                // primary and selected. That selection clears any address and tariff through the
                // setter.
                if (validate.IsShowElement(db, "SM125"))
                {
                    if (SucursalSelected == null && Sucursales.Count > 0)
                    {
                        var suc = Sucursales.FirstOrDefault();
                        suc.primary = true;
                        SucursalSelected = suc;
                    }
                }
                // Runs once the list is in place, so the pickers reflect the downloaded branches.
                SetEnablePicker();
            }
        }
        /// <summary>
        /// Metodo para calcular la distancia por las que se mide un objeto sucursal
        /// </summary>
        /// <param name="list_sucursales"></param>
        private bool SetDistanceSucursales(ObservableCollection<genSucursal> list_sucursales, Position posicion)
        {
            foreach (var sucursal in list_sucursales)
            {
                if (!string.IsNullOrEmpty(sucursal.latitud) && !string.IsNullOrEmpty(sucursal.longitud))
                {
                    sucursal.distancia = ObtenerDistancias(
                    posicion.Longitude, posicion.Latitude,
                    Convert.ToDouble(sucursal.longitud), Convert.ToDouble(sucursal.latitud));
                }
            }
            return true;
        }
        /// <summary>
        /// Metodo para obtener la distancia en metros por ubicacion donde esta el cliente y donde se emcuentran la sucursales
        /// </summary>
        /// <param name="longitudActual"></param>
        /// <param name="latitudActual"></param>
        /// <param name="longitudDestino"></param>
        /// <param name="latitudDestino"></param>
        /// <returns></returns>
        static double ObtenerDistancias(double longitudActual, double latitudActual, double longitudDestino, double latitudDestino)
        {
            // Flat approximation: one degree is 60 minutes of 1852 m, and the longitude term is
            // scaled by the cosine of the current latitude. The variable named distanciaLongitud
            // holds the latitude term. Example at latitude 60 with 0.01° on each axis: 1111.2 m
            // and 555.6 m, so about 1242.4 m.
            double diferenciaLatitud = latitudActual - latitudDestino;
            double diferenciaLongitud = longitudActual - longitudDestino;

            // 1 min. = 1852 m.

            double distanciaLongitud = diferenciaLatitud * 60 * 1852;

            // Se multiplica el coseno de la latitud
            // por 60 minutos por 1852 metros de la milla:

            double distanciaLatitud = diferenciaLongitud * Math.Cos(latitudActual * Math.PI / 180) * 60 * 1852;

            // Se aplica el teorema de Pitágoras para calcular la distancia
            // recta entre los dos puntos en metros:

            return Math.Sqrt((Math.Pow(distanciaLatitud, 2) + (Math.Pow(distanciaLongitud, 2))));
        }
        /// <summary>
        /// Turns each picker on when its list has entries and sets the matching Disable flag to the
        /// opposite value. It runs after branches load and when an address returns.
        /// </summary>
        public void SetEnablePicker()
        {
            if (Sucursales.Count > 0)
            {
                EnableSucursales = true;
                DisableSucursales = false;
            }
            else
            {
                EnableSucursales = false;
                DisableSucursales = true;
            }

            if (ListAddress.Count > 0)
            {
                EnableAddress = true;
                DisableAddress = false;
            }
            else
            {
                EnableAddress = false;
                DisableAddress = true;
            }
        }

        /// <summary>
        /// Metodo para procesar la orden
        /// </summary>
        private async Task ProcessOrder()
        {
            try
            {
                // A second call while an order is being built or sent is ignored until status
                // returns to None.
                if (status == Status.None)
                {
                    status = Status.Running;
                    UserDialogs.Instance.ShowLoading(SendInfo);
                    // Validation hides the loading dialog itself on most failures, and this branch
                    // hides it again before leaving.
                    bool valid = await ValidateForm();
                    ordenInfo = new OrderInfo();
                    if (!valid)
                    {
                        UserDialogs.Instance.HideLoading();
                        status = Status.None;
                        return;
                    }
                    // Several ids are fixed at 1 or 0. A delivery address fills addressLine,
                    // postalCode and the coordinates; a branch fills addressLine2, latitude2,
                    // longitude2 and NombreSucursal. Without an address, postalCode is "0" and the
                    // coordinates come from the customer record.
                    OrderInfo orderInfo = new OrderInfo();
                    orderInfo.Header = new orderHeader
                    {
                        orderTypeId = 1,
                        orderSourceId = 1,
                        orderProcessId = 1,
                        warehouseId = 1,
                        impOrderId = 0,
                        qouteId = 0,
                        accountId = checkOut.CustomerInfo.accountId,
                        contactId = checkOut.CustomerInfo.contactId,
                        accountRepId = 0,
                        accountTermId = 1,
                        orderDate = DateTime.Now,
                        shipDate = null,
                        refNumber = phoneCustomer,
                        accountName = companyCustomer,
                        accountRepName = "",
                        contactName = nameCustomer + " " + lastNameCustomer,
                        customerPO = null,
                        addressLine = AddressSelected != null ? AddressSelected.addressLine : "",
                        addressLine2 = SucursalSelected != null ? SucursalSelected.direccion : "",
                        postalCode = AddressSelected != null ? AddressSelected.postalCode : "0",
                        latitude = AddressSelected != null ? Convert.ToDouble(AddressSelected.latitude) : checkOut.CustomerInfo.latitude,
                        longitude = AddressSelected != null ? Convert.ToDouble(AddressSelected.longitude) : checkOut.CustomerInfo.longitude,
                        latitude2 = SucursalSelected != null ? Convert.ToDouble(SucursalSelected.latitud) : 0,
                        longitude2 = SucursalSelected != null ? Convert.ToDouble(SucursalSelected.longitud) : 0,
                        NombreSucursal = SucursalSelected != null ? SucursalSelected.genSucursalName : "",
                        shippingAmount = tariffAmount,
                        freightAmount = 0,
                        taxAmount1 = iva_percentage,
                        taxAmount2 = 0,
                        miscAmount1 = 0,
                        miscAmount2 = 0,
                        totalAmount = Math.Round(promotion.convertBaseCurrency(totalAmount), 4),
                        totalGrossWeight = 0,
                        memo = comentaries,
                        emailTo = emailCustomer,
                        faxTo = null,
                        toFax = false,
                        toPrint = false,
                        tenantId = checkOut.CustomerInfo.tenantId,
                        updatedById = null,
                        createdById = userConnected.userLoginId,
                        modifyDateTime = null,
                        insertDateTime = DateTime.Now,
                        sincro = false,
                        sincroString = "Pendiente",
                        totalAmountString = totalAmount.ToString(),
                        sign = checkOut.CustomerInfo.Firm,
                        employeeId = userConnected.employeeId,
                        FechaCreacion = DateTime.Now.ToString("dd/MM/yyyy"),
                        orderStatusId = 1,
                        id_customer = id_customer
                    };
                    // info_promotion starts as an empty object and is replaced only by a found
                    // promotion, so this block runs on every order. discountAmount gets
                    // totalDiscount, which includes line discounts as well as the invoice
                    // discount.
                    if (info_promotion != null)
                    {
                        orderInfo.Header.discountAmount = totalDiscount;
                        orderInfo.Header.itemPromotionId = info_promotion.itemPromotionId;
                        orderInfo.Header.itemPromotionTypecode = info_promotion.promotionTypeUniqueCode;
                    }
                    // The shipping method text follows the address choice alone; without an
                    // address, the order is marked as pickup at a branch.
                    if (AddressSelected != null)
                    {
                        orderInfo.Header.ShippingMethod = "Envío a Domicilio";
                    }
                    else
                    {
                        orderInfo.Header.ShippingMethod = "Recoger en Sucursal";
                    }

                    listDetail = new List<orderDetail>();
                    // Detail lines are numbered from 1 in cart order, counting only lines with a
                    // positive quantity.
                    int lineNumber = 0;
                    foreach (var item in checkOut.ProductList.Where(a => a.cantidad > 0))
                    {
                        detail_order = new orderDetail();
                        detail_order.itemStatusId = 1;
                        detail_order.impOrderDetailId = 0;
                        detail_order.itemId = item.itemId;
                        detail_order.itemUMId = item.baseItemUMId;
                        detail_order.warehouseLocationId = 1;
                        detail_order.itemCode = item.code;
                        detail_order.upcCode = item.upcCode;
                        detail_order.lotNo = "";
                        detail_order.serialNo = "";
                        detail_order.lineNumber = ++lineNumber;
                        detail_order.quantity = item.cantidad;
                        detail_order.qtySent = 0;
                        // Price and line total go through promotion.convertBaseCurrency and are
                        // rounded to 4 decimals. The discount starts as the line's prom and may be
                        // changed by the promotion branches below.
                        detail_order.price = Math.Round(promotion.convertBaseCurrency(item.precio), 4);
                        detail_order.discount = item.prom;
                        detail_order.miscAmount = 0;
                        detail_order.totalAmount = Math.Round(promotion.convertBaseCurrency(item.totalAmount), 4);
                        detail_order.packSize = Convert.ToInt32(item.baseUmSize);
                        detail_order.itemUMCode = item.UMcode;
                        detail_order.unitWeight = 0;
                        detail_order.grossWeight = 0;
                        detail_order.memo = "";
                        detail_order.isCredit = false;
                        detail_order.@void = false;
                        detail_order.tenantId = item.tenantId;
                        detail_order.updatedById = 0;
                        detail_order.createdById = userConnected.userLoginId;
                        detail_order.modifyDateTime = null;
                        detail_order.insertDateTime = DateTime.Now;
                        detail_order.accountId = orderInfo.Header.accountId;
                        detail_order.external_itemId = item.itemExternalId;
                        detail_order.itemName = item.name;

                        detail_order.monto_iva = item.monto_iva;
                        detail_order.TariffCode = item.TariffCode;
                        detail_order.TaxesCode = item.TaxesCode;
                        detail_order.AmountIva = item.AmountIva;

                        if (item.codePromotion != null)
                        {
                            if (item.codePromotion.Equals("DESPSELEC") || item.codePromotion.Equals("CUPONDES"))
                            {
                                // Discounted lines that have a promotional total use it as the
                                // line total, without conversion. The unit discount is precioBase
                                // − precioPromocion, for example 20 − 15 = 5.
                                if (item.totalProm > 0)
                                {
                                    detail_order.discount = item.prom;
                                    detail_order.miscAmount = 0;
                                    detail_order.totalAmount = item.totalProm;
                                    detail_order.decuentosUnitario = item.precioBase - item.precioPromocion;
                                }
                            }
                            else if (item.codePromotion.Equals("BONPRO") || item.codePromotion.Equals("CUPONBON"))
                            {
                                // On bonus lines, prom moves from discount to miscAmount.
                                if (item.totalProm > 0)
                                {
                                    detail_order.miscAmount = item.prom;
                                    detail_order.discount = 0;
                                }
                            }


                            // Maps the four codes to ids 7, 8, 10 and 11, and any other code to 0.
                            // Lines with a null code keep the new object's defaults and get no
                            // type code.
                            if (item.codePromotion.Equals("DESPSELEC"))
                            {
                                detail_order.itemPromotionId = 7;
                            }
                            else if (item.codePromotion.Equals("BONPRO"))
                            {
                                detail_order.itemPromotionId = 8;
                            }
                            else if (item.codePromotion.Equals("CUPONDES"))
                            {
                                detail_order.itemPromotionId = 10;
                            }
                            else if (item.codePromotion.Equals("CUPONBON"))
                            {
                                detail_order.itemPromotionId = 11;
                            }
                            else
                            {
                                detail_order.itemPromotionId = 0;
                            }
                            detail_order.itemPromotionTypecode = item.codePromotion;
                        }
                        // Item attributes from ITEMTBL are matched by the item's id; entries with
                        // a null stringValue are skipped.
                        var Attrutes = db.GetList<genAttribute>(a => a.fieldId == item.itemId && a.keyCodeTableName.Equals("ITEMTBL"));
                        if (Attrutes.Count > 0)
                        {
                            foreach (var a in Attrutes)
                            {
                                if (a.stringValue != null)
                                {
                                    // Example: "Shirt" with Color Red and Size M gives the name
                                    // "Shirt, Color: Red, Size: M" and attributes "Color:
                                    // Red,Size: M,". A null attributes field is treated as empty
                                    // by +=.
                                    detail_order.itemName += ", " + a.FielName + ": " + a.stringValue;
                                    detail_order.attributes += a.FielName + ": " + a.stringValue + ",";
                                }

                            }
                        }
                        listDetail.Add(detail_order);
                    }
                    // Writes the edited form back into the cart's customer info, so the order and
                    // later pages carry the corrected data.
                    checkOut.CustomerInfo.companyName = companyCustomer;
                    checkOut.CustomerInfo.name = nameCustomer;
                    checkOut.CustomerInfo.lastName = lastNameCustomer;
                    checkOut.CustomerInfo.number = phoneCustomer;
                    checkOut.CustomerInfo.email = emailCustomer;
                    checkOut.CustomerInfo.ExternalIdGuest = userConnected.ExternalIdGuest;

                    orderInfo.CustomerInfo = checkOut.CustomerInfo;
                    orderInfo.ListDetail = listDetail;
                    // B2B orders are sent here and return to the main page chosen by device idiom
                    // only on success. On failure the user stays on checkout. Other users continue
                    // to payment selection with the built order.
                    if (userConnected.IsB2B)
                    {
                        if (await SendOrder(orderInfo))
                        {
                            if (Device.Idiom == TargetIdiom.Phone)
                                await CoreMethods.PushPageModel<MainEcommercePageModel>(true);
                            else
                                await CoreMethods.PushPageModel<MainTabletPageModel>(true);
                        }
                    }
                    else
                    {
                        await CoreMethods.PushPageModel<SelectPaymentTypePageModel>(orderInfo, false, true);
                        UserDialogs.Instance.HideLoading();
                    }
                    // Reset after navigation or a failed send, so the page accepts a new attempt.
                    status = Status.None;
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                Crashes.TrackError(ex);
                await new MessageBox("belneren_basic_icons_attention", ErrorSaveMessage, "belneren_basic_icons_line_arrow_right").Show();
                status = Status.None;
            }
        }
        /// <summary>
        /// Metodo para enviar la factura
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        private async Task<bool> SendOrder(OrderInfo order)
        {
            // Overwrites the header's qouteId of 0 with 1 before sending.
            order.Header.qouteId = 1;
            UserDialogs.Instance.ShowLoading("");
            // Every failure path hides the dialog, shows a message, resets status and returns
            // false, so ProcessOrder stays on the page.
            if (await cn.CheckConnect() == false)
            {
                UserDialogs.Instance.HideLoading();
                await new MessageBox("belneren_basic_icons_attention", AsegureteWifiToPay, "belneren_basic_icons_line_arrow_right").Show();
                status = Status.None;
                return false;
            }
            // B2B orders go out as CASH with status id 1.
            order.paymentType = "CASH";
            order.Header.orderStatusId = 1;
            // A null reply counts as a failed send; nothing is saved locally.
            OrderInfo retornoServer = await RestClient.Post<OrderInfo>(Constants.SendTransaction, order, userConnected.userName, userConnected.password);
            if (retornoServer == null)
            {
                UserDialogs.Instance.HideLoading();
                await new MessageBox("belneren_basic_icons_attention", SyncOrderWhitOutConexionMessage, "belneren_basic_icons_line_arrow_right").Show();
                status = Status.None;
                return false;
            }
            // The server's order number and header id are copied back, so the integration and the
            // email below refer to the stored order.
            order.Header.orderNumber = retornoServer.Header.orderNumber;
            order.Header.orderHeaderId = retornoServer.Header.orderHeaderId;
            db.Get<AppDevice>(a => a.userLoginId == userConnected.userLoginId && a.tenantId == userConnected.tenantId);

            // The extra integration runs only when the tenant has a web service URL with module
            // type id 4.
            var URL_BELNEREN = db.Get<intUrlWebServices>(a => a.tenantId == userConnected.tenantId && a.intUrlModuleTypeId == 4);

            if (URL_BELNEREN != null)
            {
                clienteModel cliente = db.Get<clienteModel>(a => a.accountId == order.CustomerInfo.accountId && a.tenantId == order.CustomerInfo.tenantId && a.active == true);

                // Sends the header, the active client record for the account, and the detail
                // lines.
                BELNERENResponsePostOrder BELNERENResult = await syncOrder.BELNERENOrders(URL_BELNEREN, order.Header, cliente, order.ListDetail, userConnected);
                if (BELNERENResult == null)
                {
                    UserDialogs.Instance.HideLoading();
                    await new MessageBox("belneren_basic_icons_attention", ErrorBELNERENSyncOrderMessage, "belneren_basic_icons_line_arrow_right").Show();
                    // After an integration failure, the order is posted again with
                    // "?pay_order=False", which is how a bool false converts to string.
                    await RestClient.Post<orderHeader>(Constants.SendTransaction + "?pay_order=" + false, order, userConnected.userName, userConnected.password);
                    status = Status.None;
                    return false;
                }
                else if ((BELNERENResult.SaveOrderResult.GetResultSetTransaction.FirstOrDefault()?.cTransactionId ?? 0) == 0)
                {
                    // A missing first result or a transaction id of 0 counts as rejected; the
                    // order is not posted again here.
                    UserDialogs.Instance.HideLoading();
                    await new MessageBox("belneren_basic_icons_attention", SyncError, "belneren_basic_icons_line_arrow_right").Show();
                    status = Status.None;
                    return false;
                }
                else
                {
                    // The integration's transaction id is stored as impOrderId and, as text, as
                    // externalOrderId.
                    order.Header.impOrderId = BELNERENResult.SaveOrderResult.GetResultSetTransaction.FirstOrDefault().cTransactionId;
                    order.Header.externalOrderId = Convert.ToString(BELNERENResult.SaveOrderResult.GetResultSetTransaction.FirstOrDefault().cTransactionId);
                    // This update is not awaited, so SendOrder continues without waiting for its
                    // result.
                    RestClient.Post<orderHeader>(Constants.UpdateOrderHeader, order.Header, userConnected.userName, userConnected.password);
                }
            }

            // Taken only when Constants.tenantData is 93; the invoice goes to PostJalsaTro, built
            // by fill_object.ModelPostJalsaTro.
            if (Constants.tenantData == 93)
            {
                List<Response_Post_Invoice> retorno_post_invoice = new List<Response_Post_Invoice>();
                Post_Invoice objPreventas = fill_object.ModelPostJalsaTro(order);
                retorno_post_invoice = await RestClient.PostObjectByTenant<List<Response_Post_Invoice>>(Constants.PostJalsaTro, objPreventas, "API_USER_PLACEHOLDER", "API_PASSWORD_PLACEHOLDER");
                if (retorno_post_invoice == null || retorno_post_invoice.Count == 0)
                {
                    UserDialogs.Instance.HideLoading();
                    await CoreMethods.DisplayAlert(stringTitleMessage, SyncOrderWhitOutConexionMessage, stringAccept);
                    status = Status.None;
                    return false;
                }
                // Only the first response entry is checked. When it is not exito, its mensajes are
                // shown and the order is posted again with pay_order=False, without awaiting.
                if (!retorno_post_invoice.FirstOrDefault().exito)
                {
                    UserDialogs.Instance.HideLoading();
                    await new MessageBox("belneren_basic_icons_attention", retorno_post_invoice.FirstOrDefault().mensajes, "belneren_basic_icons_line_arrow_right").Show();
                    RestClient.Post<orderHeader>(Constants.SendTransaction + "?pay_order=" + false, order, userConnected.userName, userConnected.password);
                    status = Status.None;
                    return false;
                }
            }
            // Runs only after every remote step succeeded: saves the order locally, empties the
            // cart, then updates the server cart.
            SaveOrderToDB(order.Header, order);
            VoidShoppingCar(order);
            UpdateShoppingCarServer(order);
            UserDialogs.Instance.HideLoading();
            await new MessageBox("belneren_basic_icons_ok", SyncOrderSuccess + " " + retornoServer.Header.orderNumber, "belneren_basic_icons_line_arrow_right").Show();
            RestClient.Get<int>("Suppliapi/Order/SendEmail?orderHeaderId=" + retornoServer.Header.orderHeaderId
                + "&subject=&email=" + Uri.EscapeDataString(order.Header.emailTo), userConnected.userName, userConnected.password);
            return true;
        }
    }
}

namespace Renmetor.PageModels.Ecommerce
{
    /// <summary>
    /// The checkout on the phone (CheckOutEcommercePage): the same checkout as the tablet's, under
    /// the name its callers push.
    /// </summary>
    class CheckOutEcommercePageModel : Tablet.CheckoutCatalogoPageModel
    {
    }
}
