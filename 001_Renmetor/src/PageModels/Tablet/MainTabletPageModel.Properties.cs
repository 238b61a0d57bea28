/*
 * Holds the bindable state of the tablet main page: command slots, visibility flags, search texts
 * and selections, each raising a change notification only when its value really changes. Some
 * setters do more than store. Picking a menu option, editing either search text or picking an
 * order immediately runs the matching command. ReverseInit runs when a pushed page returns: it
 * switches the item layout according to the returned string, then recomputes the balance and cart
 * count, saves that count under "isShopping" in secure storage and reloads user info. The
 * remaining helpers read the local database for addresses, cart records and title configuration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Humanizer;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.SecureStorage;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Xamarin.Essentials;
using Xamarin.Forms;
using xForms = Xamarin.Forms;
using Renmetor.Modelo.SQL;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        #region propiedades

        private CalculateAmount convert = new CalculateAmount();
        private bool btj = true;
        /// <summary>
        /// Working collections and helper instances shared by the other parts of this partial
        /// class; each starts empty or freshly constructed, so its contents depend on what runs
        /// later.
        /// </summary>
        List<Modelo.ordenModel> products = new List<Modelo.ordenModel>();
        FillList listFill = new FillList();
        FillObject objectFill = new FillObject();
        ModelView.Cliente customerModel = new ModelView.Cliente();
        #endregion

        #region comandos
        /// <summary>
        /// Every command property follows one pattern: the static Equals treats two nulls as equal,
        /// so assigning null to an unset command, or reassigning the same instance, raises no
        /// PropertyChanged.
        /// </summary>
        public Command InfoPromotionCommand
        {
            get { return bvk; }
            set
            {
                if (Equals(bvk, value))
                    return;
                bvk = value;
                RaisePropertyChanged(nameof(InfoPromotionCommand));

            }
        }

        public Command SearchMainCommand
        {
            get { return bvl; }
            set
            {
                if (Equals(bvl, value))
                    return;
                bvl = value;
                RaisePropertyChanged(nameof(SearchMainCommand));

            }
        }

        public Command SincronizarDatos
        {
            get { return bvm; }
            set
            {
                if (Equals(bvm, value))
                    return;
                bvm = value;
                RaisePropertyChanged(nameof(SincronizarDatos));

            }
        }

        public Command PushCommand
        {
            get { return bvn; }
            set
            {
                if (Equals(bvn, value))
                    return;
                bvn = value;
                RaisePropertyChanged(nameof(PushCommand));

            }
        }

        public Command SearchCategory
        {
            get { return bvo; }
            set
            {
                if (Equals(bvo, value))
                    return;
                bvo = value;
                RaisePropertyChanged(nameof(SearchCategory));

            }
        }

        public Command ChangeImageCommand
        {
            get { return bvp; }
            set
            {
                // The same guard as the other commands, written on one line.
                if (Equals(bvp, value)) return;
                bvp = value;
                RaisePropertyChanged(nameof(ChangeImageCommand));
            }
        }

        public Command CloseSessionCommand
        {
            get { return bvq; }
            set
            {
                if (Equals(bvq, value))
                    return;
                bvq = value;
                RaisePropertyChanged(nameof(CloseSessionCommand));
            }
        }
        public Command SearchBarCommand
        {
            get { return bvr; }
            set
            {
                if (Equals(bvr, value))
                    return;
                bvr = value;
                RaisePropertyChanged(nameof(SearchBarCommand));
            }
        }

        public Command ShoopingCarCommand
        {
            get { return bvs; }
            set
            {
                if (Equals(bvs, value))
                    return;
                bvs = value;
                RaisePropertyChanged(nameof(ShoopingCarCommand));
            }
        }

        public Command FullScreenCommand
        {
            get { return bvt; }
            set
            {
                if (Equals(bvt, value))
                    return;
                bvt = value;
                RaisePropertyChanged(nameof(FullScreenCommand));
            }
        }

        public Command GoToViewMain
        {
            get { return bvu; }
            set
            {
                if (Equals(bvu, value))
                    return;
                bvu = value;
                RaisePropertyChanged(nameof(GoToViewMain));
            }
        }
        #endregion

        #region variables
        ListView OptionMenuList = new ListView();
        Modelo.clienteModel customer = new clienteModel();

        /// <summary>
        /// Boolean flags compare with ==, so a binding writing back the current value raises no
        /// notification.
        /// </summary>
        public bool menu
        {
            get { return bvv; }
            set
            {
                if (bvv == value)
                    return;
                bvv = value;
                RaisePropertyChanged(nameof(menu));
            }
        }

        public bool menuCategory
        {
            get { return bvw; }
            set
            {
                if (bvw == value)
                    return;
                bvw = value;
                RaisePropertyChanged(nameof(menuCategory));
            }
        }

        public bool isvisiblecheckout
        {
            get { return bvx; }
            set
            {
                if (bvx == value)
                    return;
                bvx = value;
                RaisePropertyChanged(nameof(isvisiblecheckout));

            }
        }

        /// <summary>
        /// Bound to the selected option of the menu list.
        /// </summary>
        public ModelView.OptionMenu OptionMenuSelected
        {
            get { return _optionMenuSelected; }
            set
            {
                if (Equals(_optionMenuSelected, value))
                    return;
                _optionMenuSelected = value;
                RaisePropertyChanged(nameof(OptionMenuSelected));
                // Navigation runs after the notification and on every real change, including a
                // change back to null, so GoToPageDetail receives whatever value was selected.
                GoToPageDetail.Execute(value);
            }
        }

        public string SearchMainText
        {
            get { return _searchMainText; }
            set
            {
                // The comparison is ordinal, so a change in letter case alone counts as new text
                // and triggers a search.
                if (string.Equals(_searchMainText, value, StringComparison.Ordinal))
                    return;
                _searchMainText = value;
                RaisePropertyChanged(nameof(SearchMainText));
                // Each accepted edit runs the search at once, for example once per keystroke. The
                // null-conditional call skips the search while no command is assigned.
                SearchMainCommand?.Execute(value);
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (string.Equals(_searchText, value, StringComparison.Ordinal))
                    return;
                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
                // Same behaviour as SearchMainText, but it drives SearchCommand instead of
                // SearchMainCommand.
                SearchCommand?.Execute(value);
            }
        }

        public bool IsRefresh
        {
            get { return _isRefresh; }
            set
            {
                if (_isRefresh == value)
                    return;
                _isRefresh = value;
                RaisePropertyChanged(nameof(IsRefresh));
            }
        }

        public string icon_search
        {
            // Computed only from ShowSearchBar and never stored; bindings learn of its change only
            // because the ShowSearchBar setter raises it.
            get { return (ShowSearchBar == false) ? "search_gray" : "Search"; }
        }

        StackLayout body = new StackLayout();

        List<Modelo.SQL.vw_Config> listConfig = new List<vw_Config>();
        /// <summary>
        /// Forwards to IconEspecial and notifies under this lower-case name only when the text
        /// differs.
        /// </summary>
        public string iconEspecial
        {
            get
            {
                return this.IconEspecial;
            }
            set
            {
                if (this.IconEspecial != value)
                {
                    this.IconEspecial = value;
                    RaisePropertyChanged(nameof(iconEspecial));
                }
            }
        }

        //Helpers
        MainEcommerceHelpers mainHelpers = new MainEcommerceHelpers();
        Xamarin.Forms.CarouselView carouselBanners = new Xamarin.Forms.CarouselView();
        SyncFirstTime syncInfo = new SyncFirstTime();
        List<Modelo.orderHeader> CollectionOrders = new List<Modelo.orderHeader>();

        public bool ShowSearchBar
        {
            get { return bvy; }
            set
            {
                if (bvy == value)
                    return;
                bvy = value;
                // The derived properties icon_search and NotShowSearchBar are announced together
                // with ShowSearchBar, so bound icons and opposite-visibility elements refresh in
                // the same change.
                RaisePropertyChanged(nameof(icon_search));

                RaisePropertyChanged(nameof(NotShowSearchBar));
                RaisePropertyChanged(nameof(ShowSearchBar));

            }
        }

        public bool NotShowSearchBar
        {
            // Always the inverse of ShowSearchBar, so it cannot go out of sync.
            get { return !ShowSearchBar; }
        }

        public ModelView.Orden OrdenSelected
        {
            get { return _ordenSelected; }
            set
            {
                if (Equals(_ordenSelected, value))
                    return;
                _ordenSelected = value;
                RaisePropertyChanged(nameof(OrdenSelected));
                // Clearing the selection only stores and notifies. ImagenCommand runs only for a
                // real order.
                if (value == null) return;
                if (value != null)
                    ImagenCommand?.Execute(value);
            }
        }


        public bool enablePushNotification
        {
            get { return bvz; }
            set
            {
                if (bvz == value)
                    return;
                bvz = value;
                RaisePropertyChanged(nameof(enablePushNotification));
            }
        }
        #endregion




        async Task<bool> ValidateConnection()
        {
            var connectivity = DependencyService.Get<Helpers.Connectivity>();
            return true;
        }

        /// <summary>
        /// DisplayAlert with accept and cancel labels returns true when the user taps the accept
        /// button, so callers can branch on the answer.
        /// </summary>
        async Task<bool> ShowMessage(string message)
        {
            return await CoreMethods.DisplayAlert("Renmetor", message, stringAccept, stringCancel);
        }

        List<Modelo.SQL.contactAddress> GetAddress()
        {
            // Keeps only active addresses whose contact and tenant match customerModel, so the
            // result depends on customerModel being filled before the call.
            return BasePageModel.db.GetList<Modelo.SQL.contactAddress>(a => a.active == true && a.contactId == customerModel.contactId && a.tenantId == customerModel.tenantId);
        }

        public int ShoppingCarItem()
        {
            // Counts cart lines, not units: quantities 2, 0 and 5 give 2. The count is also saved
            // as text under "isShopping".
            int total = listCategoryOne.Where(c => c.cantidad > 0).Count();
            Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("isShopping", total.ToString());
            return total;
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            // Only an exact string value changes the layout. Any other returned type skips that
            // part but still gets the refresh that follows.
            if (returnedData.GetType() == typeof(string))
            {
                var value = returnedData as string;
                if (!string.IsNullOrEmpty(value))
                {
                    // The three layout flags are kept mutually exclusive, with exactly one set. A
                    // string that matches none of the three titles leaves the layout unchanged.
                    if (value.Equals(LargeTitle))
                    {
                        TitleHeader = stringItems;
                        IsDetail = false;
                        IsMedium = false;
                        IsLarge = true;
                    }
                    else if (value.Equals(MediumTitle))
                    {
                        TitleHeader = stringItems;
                        IsDetail = false;
                        IsMedium = true;
                        IsLarge = false;
                    }
                    else if (value.Equals(Details))
                    {
                        TitleHeader = stringItems;
                        IsDetail = true;
                        IsMedium = false;
                        IsLarge = false;
                    }
                }
            }
            // The currency symbol comes from secure storage, with null as the default when nothing
            // is saved.
            stringSymbol = CrossSecureStorage.Current.GetValue("currency", null);
            // Balance and cart count are recomputed here because the returning page may have
            // changed quantities in listCategoryOne.
            balance = promotion.calcularBalance(listCategoryOne);
            shoppingCarItem = ShoppingCarItem();
            // The page is marked pending whenever at least one line has a positive quantity.
            isPending = shoppingCarItem > 0 ? true : false;
            if (listCategoryOne != null)
            {
                // Rewrites "isShopping" with the same line count, and writes "0" when the list is
                // null.
                int isShopping = listCategoryOne.Where(a => a.cantidad > 0).ToList().Count();
                Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("isShopping", isShopping.ToString());
            }
            else
                Plugin.SecureStorage.CrossSecureStorage.Current.SetValue("isShopping", 0.ToString());

            // User info is reloaded last, after the cart values are settled.
            GetInfoUser();
        }

        private void AddItemInShoppingCar()
        {
            // Only lines with a positive quantity are written. Lines reduced to zero produce no
            // record in this loop.
            foreach (ModelView.Orden product in listCategoryOne.Where(a => a.cantidad > 0))
            {
                Modelo.ShoppingCar shoppingCar = new Modelo.ShoppingCar();
                shoppingCar.cantidad = product.cantidad;
                shoppingCar.itemId = product.itemId;
                shoppingCar.tenantId = product.tenantId;
                // Each record is tied to the current customer's account as well as the item and
                // tenant taken from the order line.
                shoppingCar.accountId = customer.accountId;
                BasePageModel.db.UpdateShoopingCar(shoppingCar);
            }
        }

        private void SetTitle()
        {
            // The logo is shown when the configuration check for the given key passes. The text
            // title is always set to the opposite, so exactly one title form is visible.
            IsLogoTitle = validate.IsShowElement(BasePageModel.db, "SM123");
            IsTextTitle = (!IsLogoTitle);
        }
    }
}
