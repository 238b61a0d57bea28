/*
 * Shows the signed-in user's stored push notifications in a list, lets the user filter them by
 * kind, and opens the matching screen when one is tapped. The page model loads records from the
 * local db for the current tenant and login. It gives each record a label, icon and background,
 * then binds them to the ListView named "ListNotifications" on the page. Selecting an item goes
 * through NotificationSelected into PushCommand, which marks the item read, saves it and navigates
 * by its Type code. A shared status flag from the base class stops a second tap from starting
 * another navigation, and ReverseInit reloads the list.
 */
using Acr.UserDialogs;
using MvvmHelpers;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Notifications;
using Renmetor.PageModels.Order;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Renmetor.PageModels.Setting
{
    /// <summary>
    /// Page model for the notification list page; db, userConnected, status, quantityItem,
    /// SearchItem and the message strings it uses are inherited from BasePageModel.
    /// </summary>
    public class ListPushNotificationsPageModel : BasePageModel
    {
        #region Attribute
        /// <summary>
        /// Each backing field below is paired with a property whose setter returns early when the
        /// new value equals the current one, so PropertyChanged is raised only on a real change.
        /// </summary>
        private Command crf;

        public Command PushCommand
        {
            get { return crf; }
            set {
                if (object.Equals(crf, value))
                    return;
                crf = value;
                RaisePropertyChanged("PushCommand");
            }
        }
        private Command crg;

        public Command FilterCommand
        {
            get { return crg; }
            set {
                if (object.Equals(crg, value))
                    return;
                crg = value;
                RaisePropertyChanged("FilterCommand");
            }
        }
        private Command crh;

        public Command ExitCommand
        {
            get { return crh; }
            set {
                if (object.Equals(crh, value))
                    return;
                crh = value;
                RaisePropertyChanged("ExitCommand");
            }
        }
        /// <summary>
        /// Holds the page's ListView so the commands can replace its ItemsSource directly when
        /// filtering, instead of going through binding.
        /// </summary>
        private ListView cri;

        public ListView listViewNotifications
        {
            get { return cri; }
            set {
                if (object.Equals(cri, value))
                    return;
                cri = value;
                RaisePropertyChanged("listViewNotifications");
            }
        }
        /// <summary>
        /// Full set of notifications loaded by FillNotifications; the filters build queries over
        /// this collection and never remove items from it.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<PushNotifications> crj;

        public System.Collections.ObjectModel.ObservableCollection<PushNotifications> ListNotifications
        {
            get { return crj; }
            set {
                if (object.Equals(crj, value))
                    return;
                crj = value;
                RaisePropertyChanged("ListNotifications");
            }
        }
        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            private set
            {
                if (_isLoading == value) return;

                _isLoading = value;
                base.RaisePropertyChanged("IsLoading");
            }
        }
        private PushNotifications _notificationSelected;

        /// <summary>
        /// Setting a non-null item raises PropertyChanged and also runs PushCommand with it, so
        /// selecting a row is what opens the notification; null is raised but does nothing else.
        /// </summary>
        public PushNotifications NotificationSelected
        {
            get { return _notificationSelected; }
            set
            {
                if (Object.Equals(_notificationSelected, value))
                    return;

                _notificationSelected = value;
                RaisePropertyChanged("NotificationSelected");

                if (_notificationSelected == null)
                    return;
                //selected Item
                PushCommand?.Execute(value);
            }
        }
        /// <summary>
        /// Helpers used by the shopping cart branch of PushCommand to turn db records into the
        /// client and product list objects.
        /// </summary>
        private FillList fill;
        private FillObject objectFill;
        #endregion
        #region constructor
        public ListPushNotificationsPageModel()
        {
            fill = new FillList();
            objectFill = new FillObject();
            // Handles one notification: marks it read, stores the change, then opens the screen
            // for its Type code. Unknown codes are still marked read but open nothing.
            PushCommand = new Command<PushNotifications>(async (PushNotifications _push) =>
            {
                try
                {
                    // status works as a busy flag: it is set to 1 before any await and reset to 0
                    // at the end or in the catch, so taps that arrive while it is 1 are ignored.
                    if (status == 0)
                    {
                        status = 1;
                        // Marking the item read before navigating means the row shows the read
                        // background once FillNotifications runs again, for example from
                        // ReverseInit.
                        _push.status = true;
                        db.Update<PushNotifications>(_push);

                        switch (_push.Type)
                        {
                            // Segmented and general notifications share one detail page; the
                            // notification itself is passed as init data.
                            case "SEGPN":
                            case "GENPN":
                                await CoreMethods.PushPageModel<GeneralPushPageModel>(_push);
                                break;
                            case "PROMOPN":
                                await CoreMethods.PushPageModel<PromotionPushPageModel>(_push);
                                break;
                            case "WISHPN":
                                // Opens the wish list only if one is stored for the user's
                                // account, found through the client record matched by contactId;
                                // otherwise an alert explains why nothing opens.
                                var customerinfo = db.Get<clienteModel>(a => a.contactId == userConnected.contactId);
                                if (db.Get<Modelo.WishList>(a => a.accountId == customerinfo.accountId) != null)
                                    await CoreMethods.PushPageModel<WishListPageModel>(true);
                                else
                                    await CoreMethods.DisplayAlert(stringTitleMessage, ValidateWishlist, stringAccept);
                                break;
                            case "CARPN":
                                // The loading dialog is shown here and hidden inside each branch
                                // below, after the page is pushed or the alert is closed.
                                UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Black);
                                // The db reads and list building run on a worker thread; anything
                                // that touches pages or dialogs is sent back with
                                // Device.BeginInvokeOnMainThread.
                                await Task.Run(async () =>
                                {                                    
                                    var customer = db.Get<clienteModel>(a => a.contactId == userConnected.contactId);
                                    if (db.Get<ShoppingCar>(a => a.accountId == customer.accountId) != null)
                                    {
                                        // Builds the client with makeOrder set and loads products
                                        // that are active, allowed for sale and belong to the
                                        // user's tenant. It then lets fill.GetShoppingCar apply
                                        // the stored cart to that product list.
                                        var cliente = objectFill.Fill_Cliente(customer);
                                        cliente.makeOrder = true;
                                        var Productos = db.GetList<ordenModel>(a => a.active == true && a.allowSale == true && a.tenantId == userConnected.tenantId);
                                        var listProducts = fill.Fill_Orden(Productos, customer, userConnected, isShowItemCode);
                                        fill.GetShoppingCar(listProducts, db, cliente);

                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            // ProductSelected keeps only products with a quantity
                                            // and a total above zero. For example, with three
                                            // products where one has cantidad 2 and totalAmount 40
                                            // and the others have cantidad 0, only that one is
                                            // selected, while ProductList carries all three.
                                            await CoreMethods.PushPageModel<ShoppingCarPageModel>(
                                                new CheckOut
                                                {
                                                    ProductSelected = listProducts.Where(c => c.cantidad > 0 && c.totalAmount > 0).ToList(),
                                                    ProductList = listProducts.ToList(),
                                                    CustomerInfo = customer
                                                });
                                            UserDialogs.Instance.HideLoading();
                                        });
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await CoreMethods.DisplayAlert(stringTitleMessage, MessageValidateItemsShopping, stringAccept);
                                            UserDialogs.Instance.HideLoading();
                                        });
                                    }
                                });
                                break;
                        }
                        // Releases the busy flag once the chosen branch has returned, so the next
                        // tap is handled.
                        status = 0;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure hides a loading dialog that may be open, tells the user, reports
                    // the exception to App Center Crashes and releases the busy flag.
                    UserDialogs.Instance.HideLoading();
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorShowLayout, stringAccept);
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    status = 0;
                }
            });
            // Asks the user which kind of notification to show and narrows the list to it; the
            // chosen button text is compared with the same labels passed to the action sheet.
            FilterCommand = new Command( async () =>
            {
                try
                {
                    var list = await CoreMethods.DisplayActionSheet("", stringCancel, null, "General", PromotionsTitle, SHOPPING_CAR, favorite, stringAll);
                    // Cancel is detected by its English or Spanish text; any other answer that
                    // matches no label falls through with no change.
                    if (list != "Cancel" && list != "Cancelar")
                    {
                        if (list.Equals("General"))
                        {
                            // Each branch first counts the matches. When there are none, the
                            // current list stays and an alert is shown, so a filter never empties
                            // the list.
                            if (ListNotifications.Where(a => a.Type.Equals("GENPN")||a.Type.Equals("SEGPN")).Count() > 0)
                            {
                                // ItemsSource gets a deferred LINQ query over ListNotifications,
                                // and quantityItem becomes the number of matches; "General"
                                // matches both GENPN and SEGPN, the same pair PushCommand sends to
                                // the general page.
                                listViewNotifications.ItemsSource = ListNotifications.Where(a => a.Type.Equals("GENPN") || a.Type.Equals("SEGPN"));
                                quantityItem = ListNotifications.Where(a => a.Type.Equals("GENPN") || a.Type.Equals("SEGPN")).Count();
                            }
                            else
                                await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_NOTIFICATION, stringAccept);
                        }
                        else if (list.Equals(PromotionsTitle))
                        {
                            if (ListNotifications.Where(a => a.Type.Equals("PROMOPN")).Count() > 0)
                            {
                                listViewNotifications.ItemsSource = ListNotifications.Where(a => a.Type.Equals("PROMOPN"));
                                quantityItem = ListNotifications.Where(a => a.Type.Equals("PROMOPN")).Count();
                            }
                            else
                                await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_NOTIFICATION, stringAccept);
                        }
                        else if (list.Equals(SHOPPING_CAR))
                        {
                            if (ListNotifications.Where(a => a.Type.Equals("CARPN")).Count() > 0)
                            {
                                listViewNotifications.ItemsSource = ListNotifications.Where(a => a.Type.Equals("CARPN"));
                                quantityItem = ListNotifications.Where(a => a.Type.Equals("CARPN")).Count();
                            }
                            else
                                await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_NOTIFICATION, stringAccept);
                        }
                        else if(list.Equals(favorite))
                        {
                            if (ListNotifications.Where(a => a.Type.Equals("WISHPN")).Count() > 0)
                            {
                                listViewNotifications.ItemsSource = ListNotifications.Where(a => a.Type.Equals("WISHPN"));
                                quantityItem = ListNotifications.Where(a => a.Type.Equals("WISHPN")).Count();
                            }
                            else
                                await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_NOTIFICATION, stringAccept);
                        }
                        else if (list.Equals(stringAll))
                            FillNotifications();
                    }
                }
                catch (Exception ex)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, VALIDATE_NOTIFICATION, stringAccept);
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    status = 0;
                }
            });
            // Goes back one page; failures are shown and reported the same way as in PushCommand.
            ExitCommand = new Command( async () =>
            {
                try {
                    await CoreMethods.PopPageModel(1);
                }
                catch (Exception ex)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorShowLayout, stringAccept);
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    status = 0;
                }
            });
        }
        #endregion
        #region Method

        /// <summary>
        /// Runs when the page model is initialised; CurrentPage must already be set so the ListView
        /// can be found by name.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            SearchItem = Notifications;
            // Looks up the ListView named "ListNotifications" on the page; the commands and
            // FillNotifications write its ItemsSource, so they all depend on this lookup.
            listViewNotifications = CurrentPage.FindByName<ListView>("ListNotifications");
            SearchItem = DO_NOT_READ;
            // Loading is queued on the main thread because FillNotifications sets ItemsSource on a
            // view.
            Device.BeginInvokeOnMainThread(() =>
            {
                FillNotifications();
            });
        }
        /// <summary>
        /// Sets each loaded item's background, label and icon; it must run after ListNotifications
        /// has been assigned.
        /// </summary>
        private void SetPropertiesPush()
        {
            foreach (var a in ListNotifications)
            {
                SetColorPush(a);
                SetTypePush(a);
            }
        }
        /// <summary>
        /// Maps the Type code to a display label and icon name; an unknown code gets an empty label
        /// and keeps whatever Icon it already had.
        /// </summary>
        private void SetTypePush(PushNotifications push)
        {
            switch (push.Type)
            {
                case "WISHPN":
                    push.stringType = "Productos Favoritos";
                    push.Icon = "pushWishlist";
                    break;
                case "CARPN":
                    push.stringType = "Carrito de Compras";
                    push.Icon = "pushShoppinCar";
                    break;
                case "GENPN":
                    push.stringType = "General";
                    push.Icon = "pushGeneral";
                    break;
                case "SEGPN":
                    push.stringType = "Segmentada";
                    push.Icon = "pushGeneral";
                    break;
                case "PROMOPN":
                    push.stringType = "Promoción";
                    push.Icon = "pushPromotion";
                    break;
                default:
                    push.stringType = "";
                    break;
            }
        }
        /// <summary>
        /// Read notifications get a white background and unread ones a tinted colour, so status
        /// alone decides how a row looks.
        /// </summary>
        private void SetColorPush(PushNotifications push)
        {
            if (push.status)
                push.Background = "White";
            else
                push.Background = "#CC9CA7";
        }
        private void FillNotifications()
        {
            // Loads only the notifications for the current tenant and login and replaces the whole
            // collection, which raises PropertyChanged for ListNotifications.
            ListNotifications = new System.Collections.ObjectModel.ObservableCollection<Modelo.PushNotifications>(db.GetList<PushNotifications>(a => a.tenantId == userConnected.tenantId && a.userLoginId == userConnected.userLoginId));
            // quantityItem here counts unread items: 5 loaded with 2 already opened gives 3. The
            // filters instead set it to the number of matches regardless of read state.
            quantityItem = ListNotifications.Where(a => a.status == false).Count();
            listViewNotifications.ItemsSource = ListNotifications;
            SetPropertiesPush();
        }
        /// <summary>
        /// Reloads the list when ReverseInit is called, so items that PushCommand marked read now
        /// show the read background.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            FillNotifications();
        }
        #endregion
    }
}
