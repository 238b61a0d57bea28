/*
 * Backs the main shop page with bindable properties, command wiring and a helper that builds
 * department header rows. Each property setter compares the new value with its backing field and
 * returns early, so RaisePropertyChanged fires only on a real change. Some setters also trigger
 * work: a new menu option runs OptionPermorm, a new search text runs a search command, and a
 * non-null selected order opens its detail. The constructor must assign the commands before those
 * setters can use them. ReverseInit recomputes balance, cart count and notification state when
 * control returns to this page, and mirrors the cart count into secure storage under "isShopping".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FreshMvvm;
using Refractored.XamForms.PullToRefresh;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Controls;
using Xamarin.Forms;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using System.Windows.Input;
using Plugin.SecureStorage;
using Plugin.Media;
using Rg.Plugins.Popup.Services;
using Humanizer;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel : BasePageModel
    {
        /// <summary>
        /// Backing fields for the string properties below, one field per property in declaration
        /// order.
        /// </summary>
        string gdo, gdp, gdq, gdr, gds, gdt;
        /// <summary>
        /// gdu backs totalOrder and gdv backs balance.
        /// </summary>
        decimal gdu, gdv;
        /// <summary>
        /// gdw backs menu, gdx backs menuCategory and gdy backs enablePushNotification.
        /// </summary>
        bool gdw, gdx, gdy;
        #region Variables
            private ListView ctrlFavoritos = new ListView();
            private bool isFavorite = true;
            CalculateAmount convert = new CalculateAmount();
            MainEcommerceHelpers mainHelpers = new MainEcommerceHelpers();
            private List<ordenModel> products = new List<ordenModel>();
            FillList listFill = new FillList();
            private ListView OptionMenuList = new ListView();
            clienteModel customer = new clienteModel();
            StackLayout body = new StackLayout();
            Xamarin.Forms.CarouselView carouselBanners = new Xamarin.Forms.CarouselView();
            private List<vw_Config> listConfig = new List<vw_Config>();
            SyncFirstTime syncInfo = new SyncFirstTime();
            string colorButton = "#FF0000";
        #endregion

        #region StringsProperties
        public string title_department1
        {
            get => gdo;
            set
            {
                if (gdo == value)
                {
                    return;
                }

                gdo = value;
                // The name is passed as a literal, so it must match the property name exactly or
                // bound views will not refresh.
                RaisePropertyChanged("title_department1");
            }
        }

        public string titleError
        {
            get => gdp;
            set
            {
                if (gdp == value)
                {
                    return;
                }

                gdp = value;
                RaisePropertyChanged("titleError");
            }
        }

        public string textError
        {
            get => gdq;
            set
            {
                if (gdq == value)
                {
                    return;
                }

                gdq = value;
                RaisePropertyChanged("textError");
            }
        }

        public string genCategory
        {
            get => gdr;
            set
            {
                if (gdr == value)
                {
                    return;
                }

                gdr = value;
                RaisePropertyChanged("genCategory");
            }
        }

        public string emaillb
        {
            get => gds;
            set
            {
                if (gds == value)
                {
                    return;
                }

                gds = value;
                RaisePropertyChanged("emaillb");
            }
        }

        public string CategorySelected
        {
            get => gdt;
            set
            {
                if (gdt == value)
                {
                    return;
                }

                gdt = value;
                RaisePropertyChanged("CategorySelected");
            }
        }

        #endregion

        #region Const Variables

        public decimal totalOrder
        {
            get => gdu;
            set
            {
                // Decimal equality compares numeric value, so changing 1.0m to 1.00m counts as no
                // change and raises no notification.
                if (Equals(gdu, value))
                {
                    return;
                }

                gdu = value;
                RaisePropertyChanged("totalOrder");
            }
        }

        public decimal balance
        {
            get => gdv;
            set
            {
                if (Equals(gdv, value))
                {
                    return;
                }

                gdv = value;
                RaisePropertyChanged("balance");
            }      
        }

        /// <summary>
        /// Flipped by SlideMenuCommand, which assigns !menu and so raises a notification on every
        /// tap.
        /// </summary>
        public bool menu
        {
            get => gdw;
            set
            {
                if (gdw == value)
                {
                    return;
                }

                gdw = value;
                RaisePropertyChanged("menu");
            }
        }

        public bool menuCategory
        {
            get => gdx;
            set
            {
                if (gdx == value)
                {
                    return;
                }

                gdx = value;
                RaisePropertyChanged("menuCategory");
            }
        }
        #endregion

        #region ModelViewProperties
        public OptionMenu OptionMenuSelected
        {
            get => _optionMenuSelected;
            set
            {
                // Selecting the option that is already selected returns here, so OptionPermorm
                // does not run a second time for it.
                if (Equals(_optionMenuSelected, value))
                {
                    return;
                }

                _optionMenuSelected = value;
                RaisePropertyChanged("OptionMenuSelected");
                // Runs after the notification, so bound views already show the new option when its
                // action starts.
                OptionPermorm(value);
            }
        }
        #endregion

        #region SearchProperties
        public string SearchMainText
        {
            get => _searchMainText;
            set
            {
                if (_searchMainText == value)
                {
                    return;
                }

                _searchMainText = value;
                RaisePropertyChanged("SearchMainText");
                // Every real change of text runs SearchMainCommand with the new text. The
                // null-conditional call avoids a throw if the property is set before the
                // constructor assigns the command.
                SearchMainCommand?.Execute(value);
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (_searchText == value)
                {
                    return;
                }

                _searchText = value;
                RaisePropertyChanged("SearchText");
                // Runs SearchItemBy with the new text, so the search follows each change of the
                // bound text rather than waiting for a submit.
                SearchCommand?.Execute(value);
            }
        }
        #endregion

        #region Publics Methods
        public MainEcommercePageModel()
        {
            // Created before any command is assigned, so the handlers bound below can use it.
            downloadData = new DownLoadFirstTime();

            // The string command parameter is forwarded unchanged to LoadDataDB.
            RefreshCommand = new Command<string>(LoadDataDB);
            SlideMenuCommand = new Command(() => menu = !menu);
            // Handlers written with event-handler signatures are called here with a null sender
            // and null arguments.
            ProfileCommand = new Command(() => OnClickProfile(null, null));
            PushCommand = new Command(() => OnClickNotification(null, null));
            wishlistCommand = new Command<Orden>(GoProduct);
            ShoopingCarCommand = new Command(() => OnClickAddShoppingCar(null, null));
            GoToViewMain = new Command(BackReturned);
            ViewCommand = new Command(MenuBy);
            // The async lambda is not awaited by Command, so Execute returns before the order-by
            // dialog closes.
            OrderListCommand = new Command(async () => await AsyncAlertOrderByDialog());
            CategoryCommand = new Command(openAllCategories);
            SearchMainCommand = new Command(IsBackCategories);
            SearchCommand = new Command<string>(SearchItemBy);
            SearchCategory = new Command(SearchCategoryItems);
            SearchDepartment = new Command<int>(ViewMainListBy);
            SearchFamily = new Command<int>(ViewByFamily);
            SearchLine = new Command<int>(ViewByLine);
            // The command parameter becomes the sender of the expand handler, with EventArgs.Empty
            // as its arguments.
            DepartamentoCommand = new Command<object>((button) => MainEcommercePageModel_BtnExpand(button, EventArgs.Empty));
            // As with the order-by command, the special-items search runs without being awaited by
            // Execute.
            ChangeFilterStatusCommand = new Command<string>(async (option) => await SerachSpecialItems(option));
            FavoriteCommand = new Command<Orden>(GoProductOption);
            PlusCommand = new Command<Orden>(FilterPlusProductList);
            MinusCommand = new Command<Orden>(FilterMinusProductList);
            CompletedCommand = new Command<Orden>(FilterCompleteProductList);
            ImagenCommand = new Command<Orden>(ViewDetail);
            InfoPromotionCommand = new Command<Orden>(OpenInfoProduct);
            FullScreenCommand = new Command<Orden>(viewInformation);
            CheckOutCommand = new Command(PayShoppingCart);
            ChangeImageCommand = new Command(ShowMessageVerificationImage);
            CloseSessionCommand = new Command(() => OnLogOutTapped(null, null));
        }

        /// <summary>
        /// Returns only active addresses whose contact and tenant ids match customer. Until
        /// customer is filled, the match uses the ids of the freshly created clienteModel.
        /// </summary>
        private List<Modelo.SQL.contactAddress> GetAddress() =>
          db.GetList<Modelo.SQL.contactAddress>(a => a.active == true && a.contactId == customer.contactId && a.tenantId == customer.tenantId);

        /// <summary>
        /// Counts cart lines with cantidad above zero and stores that count as a string under
        /// "isShopping". For example, quantities 2, 0 and 5 give 2. It enumerates listCategoryOne,
        /// so that list must exist.
        /// </summary>
        public int ShoppingCarItem()
        {
            var count = listCategoryOne.Where(c => c.cantidad > 0).Count();
            CrossSecureStorage.Current.SetValue("isShopping", count.ToString());
            return count;
        }
        #endregion

        #region MethodsOverride

        public bool IsNotifications
        {
            get => isNotifications;
            set
            {
                if (isNotifications == value)
                {
                    return;
                }

                isNotifications = value;
                RaisePropertyChanged("IsNotifications");
            }
        }

        public int PendingNotification
        {
            get => pendingNotification;
            set
            {
                if (pendingNotification == value)
                {
                    return;
                }

                pendingNotification = value;
                RaisePropertyChanged("PendingNotification");
            }
        }

        public Orden OrdenSelected
        {
            get => _ordenSelected;
            set
            {
                if (Equals(_ordenSelected, value))
                {
                    return;
                }

                _ordenSelected = value;
                RaisePropertyChanged("OrdenSelected");
                // Only a non-null selection opens the detail view; setting the selection to null
                // just notifies.
                if (value != null && value != null)
                {
                    ImagenCommand?.Execute(value);
                }
            }
        }

        public bool enablePushNotification
        {
            get => gdy;
            set
            {
                if (gdy == value)
                {
                    return;
                }

                gdy = value;
                RaisePropertyChanged("enablePushNotification");
            }
        }



        /// <summary>
        /// FreshMvvm calls ReverseInit when a page pushed from this one returns. Cart and
        /// notification values are rebuilt here because the returning page may have changed them.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            // Reads the stored currency symbol, with null when no value is stored.
            stringSymbol = CrossSecureStorage.Current.GetValue("currency", null);
            balance = promotion.calcularBalance(listCategoryOne);
            shoppingCarItem = ShoppingCarItem();
            // True as soon as at least one cart line has a positive quantity.
            isPending = shoppingCarItem > 0;
            PendingNotification = PendingNotifications();
            // A pending count of 4 sets IsNotifications to true, and 0 sets it to false.
            IsNotifications = PendingNotification > 0 ? true : false;

            // Rewrites "isShopping", storing "0" when there is no list and otherwise the same
            // count of lines with a positive quantity.
            if (listCategoryOne == null)
            {
                CrossSecureStorage.Current.SetValue("isShopping", "0");
            }
            else
            {
                var count = listCategoryOne.Where(a => a.cantidad > 0).ToList().Count();
                CrossSecureStorage.Current.SetValue("isShopping", count.ToString());
            }

            // userConnected is refreshed from the database log before GetInfoUser runs.
            userConnected = db.GetLog();
            GetInfoUser();
        }


        #endregion

        /// <summary>
        /// Appends a header row to body: the department name sits on the left, and on the right a
        /// "see all" label and an arrow both run SearchDepartment with departmentOneId. The
        /// returned value is the imageBannerDepartment_1 field, which this method does not change.
        /// </summary>
        public ImageSource CreateAllViewButton(StackLayout body, int departmentOneId, string departamento)
        {
            Grid super = new Grid
            {
                Margin = new Thickness(0, 10, 0, 0),
            };
            // Two equal star columns split the row width in half between the name and the "see
            // all" group.
            super.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            super.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var body2 = new StackLayout
            {
                Spacing = 3,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 0)
            };

            var department = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = departamento,
                HorizontalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
            };
            // Applied after the Label is built so that the font family replaces any default set by
            // the initializer.
            ConvertFontFamily(department);

            var AllDepartment = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Text = VerTodo,
                Margin = new Thickness(0, 0, 0, 0)
            };
            // Bound without a Source, so the size comes from BodySize on whatever BindingContext
            // the label inherits.
            AllDepartment.SetBinding(Label.FontSizeProperty, "BodySize");
            ConvertFontFamily(AllDepartment);

            TapGestureRecognizer AllProductsD = new TapGestureRecognizer();
            // This binding also resolves against the inherited BindingContext. The tap only works
            // once the row sits under a context that exposes SearchDepartment, unlike the arrow,
            // which binds to this page model directly.
            AllProductsD.SetBinding(TapGestureRecognizer.CommandProperty, "SearchDepartment");
            // The department id is fixed per row here, so each header opens its own department.
            AllProductsD.CommandParameter = departmentOneId;
            body2.GestureRecognizers.Add(AllProductsD);

            var image_arrowD = new ButtonImageControl
            {
                WidthRequest = 15,
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = "adelante",
                EventCommandParameter = departmentOneId,
            };
            // Binding with Source = this ties the arrow to this page model regardless of where the
            // row is placed.
            image_arrowD.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Source = this, Path = "SearchDepartment" });

            body2.Children.Add(AllDepartment);
            body2.Children.Add(image_arrowD);

            // The name goes to column 0 and the "see all" group to column 1, both on row 0.
            super.Children.Add(department, 0, 0);
            super.Children.Add(body2, 1, 0);
            body.Children.Add(super);
            return imageBannerDepartment_1;
        }

    }
}
