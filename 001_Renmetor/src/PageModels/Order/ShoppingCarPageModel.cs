/*
 * Holds the bindable state of the shopping cart page model: boolean flags, text and image values,
 * numeric values, two ObservableCollection lists and a set of Command objects exposed for binding.
 * Every public property follows one pattern: the getter returns a backing field, and the setter
 * compares the incoming value with the stored one, returns early when they match, and otherwise
 * stores it and calls RaisePropertyChanged, inherited from BasePageModel, with its own name.
 * String setters compare with OrdinalIgnoreCase, value types use ==, and objects use the static
 * object.Equals. Because the class is partial, its other members are declared elsewhere in the
 * same type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using FFImageLoading.Forms;
using Humanizer;
using Humanizer.Localisation;
using Plugin.Geolocator.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Messaging;
using Plugin.Permissions.Abstractions;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Helpers;
using Renmetor.ModelView;
using Xamarin.Auth;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace Renmetor.PageModels.Order
{
    public partial class ShoppingCarPageModel : BasePageModel
    {
        #region Propiedades

        /// <summary>
        /// Keeps a StackLayout, a view element, inside the page model. Bindings only hear about it
        /// when a different instance is assigned.
        /// </summary>
        StackLayout _departamento;
        public StackLayout departamento
        {
            get { return _departamento; }
            set
            {
                // The static object.Equals returns true for the same reference or for two nulls,
                // false when only one side is null, and otherwise calls Equals on the stored
                // value. Unless the type overrides Equals, only a new instance counts as a change.
                if (Equals(_departamento, value))
                {
                    return;
                }

                _departamento = value;

                // nameof ties the notified name to the property, so renaming the property keeps
                // the notification in step without editing a string.
                RaisePropertyChanged(nameof(departamento));
            }
        }

        /// <summary>
        /// Starts as null explicitly. The comparison is by object.Equals, not by contents. For
        /// example, if ids are added to the same List instance and that instance is assigned again,
        /// Equals(same, same) is true and no notification is raised. Assign a new sequence when
        /// bindings must reread the ids.
        /// </summary>
        IEnumerable<int> _list_itemId = null;
        public IEnumerable<int> list_itemId
        {
            get { return _list_itemId; }
            set
            {
                if (Equals(_list_itemId, value))
                {
                    return;
                }

                _list_itemId = value;

                RaisePropertyChanged(nameof(list_itemId));
            }
        }

        /// <summary>
        /// No initializer, so it starts false like any bool field.
        /// </summary>
        private bool _isShow;

        public bool isShow
        {
            get
            {
                return _isShow;
            }
            set
            {
                // The bool comparison is direct. Setting false while already false returns before
                // RaisePropertyChanged, so repeated writes of the same value cost no UI update.
                if (_isShow == value)
                {
                    return;
                }

                _isShow = value;

                RaisePropertyChanged(nameof(isShow));
            }
        }


        /// <summary>
        /// Starts as true, unlike the other boolean fields declared here, which start false.
        /// </summary>
        private bool _enablePushNotification = true;

        public bool enablePushNotification
        {
            get
            {
                return _enablePushNotification;
            }
            set
            {
                if (_enablePushNotification == value)
                {
                    return;
                }

                _enablePushNotification = value;

                RaisePropertyChanged(nameof(enablePushNotification));
            }
        }

        /// <summary>
        /// cod starts null. Assigning null again returns early, but assigning an empty string
        /// counts as a change, because string.Equals treats null and "" as different.
        /// </summary>
        string _cod = null;
        public string cod
        {
            get { return _cod; }
            set
            {
                // Case-insensitive comparison. For example, with "A12" stored, assigning "a12"
                // returns early, so the field keeps "A12" and nothing is raised. A case-only
                // change never reaches the field.
                if (string.Equals(_cod, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                _cod = value;

                RaisePropertyChanged(nameof(cod));
            }
        }

        /// <summary>
        /// The setter does no range check. Zero, negative or very large ints are stored as given,
        /// so any limits on quantity have to be enforced by whoever assigns it.
        /// </summary>
        private int _quantity;

        public int quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                if (_quantity == value)
                {
                    return;
                }

                _quantity = value;

                RaisePropertyChanged(nameof(quantity));
            }
        }

        /// <summary>
        /// An int that starts at 0. Like quantity, it only raises when the new number differs from
        /// the stored one.
        /// </summary>
        private int _shoppingCarItem;

        public int shoppingCarItem
        {
            get
            {
                return _shoppingCarItem;
            }
            set
            {
                if (_shoppingCarItem == value)
                {
                    return;
                }

                _shoppingCarItem = value;

                RaisePropertyChanged(nameof(shoppingCarItem));
            }
        }

        private bool _isMedium;
        /// <summary>
        /// Same guard-then-notify pattern as the other bool properties. It starts false.
        /// </summary>
        public bool IsMedium
        {
            get { return _isMedium; }
            set
            {
                if (_isMedium == value)
                {
                    return;
                }

                _isMedium = value;

                RaisePropertyChanged(nameof(IsMedium));
            }
        }

        /// <summary>
        /// Explicitly initialized to false, which is also the default for bool.
        /// </summary>
        bool _menuCategory = false;
        public bool menuCategory
        {
            get { return _menuCategory; }
            set
            {
                if (_menuCategory == value)
                {
                    return;
                }

                _menuCategory = value;

                RaisePropertyChanged(nameof(menuCategory));
            }
        }

        /// <summary>
        /// IsMain has no field of its own: it reads and writes dyo. Code that assigns dyo directly
        /// changes what IsMain returns without raising a notification for IsMain.
        /// </summary>
        public bool IsMain
        {
            get
            {
                return dyo;
            }
            set
            {
                if (dyo == value)
                {
                    return;
                }

                dyo = value;

                RaisePropertyChanged(nameof(IsMain));
            }
        }

        bool _isLarge = false;
        public bool IsLarge
        {
            get { return _isLarge; }
            set
            {
                if (_isLarge == value)
                {
                    return;
                }

                _isLarge = value;

                RaisePropertyChanged(nameof(IsLarge));
            }
        }

        /// <summary>
        /// Starts false. Only an actual true/false flip raises IsDetail.
        /// </summary>
        bool _isDetail;
        public bool IsDetail
        {
            get { return _isDetail; }
            set
            {
                if (_isDetail == value)
                {
                    return;
                }

                _isDetail = value;

                RaisePropertyChanged(nameof(IsDetail));
            }
        }

        private bool _menu;

        public bool menu
        {
            get
            {
                return _menu;
            }
            set
            {
                if (_menu == value)
                {
                    return;
                }

                _menu = value;

                RaisePropertyChanged(nameof(menu));
            }
        }

        /// <summary>
        /// Starts false. As with the other bool properties, no other property is touched when it
        /// changes.
        /// </summary>
        private bool _isDisconect;
        public bool IsDisconect
        {
            get
            {
                return _isDisconect;
            }
            set
            {
                if (_isDisconect == value)
                {
                    return;
                }

                _isDisconect = value;

                RaisePropertyChanged(nameof(IsDisconect));
            }
        }

        /// <summary>
        /// The backing field is named _categotySelected while the property is CategorySelected.
        /// Code in other parts of the class that writes the field directly bypasses the
        /// notification.
        /// </summary>
        string _categotySelected;
        public string CategorySelected
        {
            get { return _categotySelected; }
            set
            {
                // Uses the same case-insensitive rule as cod. Selecting "Tools" after "tools"
                // leaves the stored text and the bindings unchanged.
                if (string.Equals(_categotySelected, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                _categotySelected = value;

                RaisePropertyChanged(nameof(CategorySelected));
            }
        }

        private bool _filterSpecial;

        /// <summary>
        /// Starts false. The setter only stores the flag and notifies.
        /// </summary>
        public bool filterSpecial
        {
            get
            {
                return _filterSpecial;
            }
            set
            {
                if (_filterSpecial == value)
                {
                    return;
                }

                _filterSpecial = value;

                RaisePropertyChanged(nameof(filterSpecial));
            }
        }

        /// <summary>
        /// This backing field lacks the leading underscore used by most other fields. It is still
        /// private, and it is exposed through ExitPhoneCommand.
        /// </summary>
        private Command exitPhoneCommand;
        public Command ExitPhoneCommand
        {
            get { return exitPhoneCommand; }
            set
            {
                // Replacing a command with the same instance returns early. Assigning a new
                // Command object raises the notification, so a control bound before the assignment
                // picks up the new command.
                if (Equals(exitPhoneCommand, value))
                {
                    return;
                }

                exitPhoneCommand = value;

                RaisePropertyChanged(nameof(ExitPhoneCommand));
            }
        }

        private Command _exitCommand;
        public Command ExitCommand
        {
            get { return _exitCommand; }
            set
            {
                if (Equals(_exitCommand, value))
                {
                    return;
                }

                _exitCommand = value;

                RaisePropertyChanged(nameof(ExitCommand));
            }
        }

        /// <summary>
        /// Starts null until a Command is assigned. A bound control sees null until then.
        /// </summary>
        private Command _selectedCommand;
        public Command SelectedCommand
        {
            get { return _selectedCommand; }
            set
            {
                if (Equals(_selectedCommand, value))
                {
                    return;
                }

                _selectedCommand = value;

                RaisePropertyChanged(nameof(SelectedCommand));
            }
        }

        private Command _deleteCommand;
        public Command DeleteCommand
        {
            get { return _deleteCommand; }
            set
            {
                if (Equals(_deleteCommand, value))
                {
                    return;
                }

                _deleteCommand = value;

                RaisePropertyChanged(nameof(DeleteCommand));
            }
        }

        private Command _infoPromotionCommand;
        public Command InfoPromotionCommand
        {
            get { return _infoPromotionCommand; }
            set
            {
                if (Equals(_infoPromotionCommand, value))
                {
                    return;
                }

                _infoPromotionCommand = value;

                RaisePropertyChanged(nameof(InfoPromotionCommand));
            }
        }

        /// <summary>
        /// Same pattern as the other Command properties: notify only when a different Command
        /// object is stored.
        /// </summary>
        private Command _imagenCommand;
        public Command ImagenCommand
        {
            get { return _imagenCommand; }
            set
            {
                if (Equals(_imagenCommand, value))
                {
                    return;
                }

                _imagenCommand = value;

                RaisePropertyChanged(nameof(ImagenCommand));
            }
        }


        private string _searchText;

        private Command _searchDepartment;
        public Command SearchDepartment
        {
            get { return _searchDepartment; }
            set
            {
                if (Equals(_searchDepartment, value))
                {
                    return;
                }

                _searchDepartment = value;

                RaisePropertyChanged(nameof(SearchDepartment));
            }
        }

        OptionMenu _optionMenuSelected;
        Orden _ordenSelected;

        private Command _departamentoCommand;
        public Command DepartamentoCommand
        {
            get { return _departamentoCommand; }
            set
            {
                if (Equals(_departamentoCommand, value))
                {
                    return;
                }

                _departamentoCommand = value;

                RaisePropertyChanged(nameof(DepartamentoCommand));
            }
        }

        private Command _familiaCommand;
        public Command FamiliaCommand
        {
            get { return _familiaCommand; }
            set
            {
                if (Equals(_familiaCommand, value))
                {
                    return;
                }

                _familiaCommand = value;

                RaisePropertyChanged(nameof(FamiliaCommand));
            }
        }


        private Command _lineaCommand;
        public Command LineaCommand
        {
            get { return _lineaCommand; }
            set
            {
                if (Equals(_lineaCommand, value))
                {
                    return;
                }

                _lineaCommand = value;

                RaisePropertyChanged(nameof(LineaCommand));
            }
        }

        private Command _subLineaCommand;
        public Command SubLineaCommand
        {
            get { return _subLineaCommand; }
            set
            {
                if (Equals(_subLineaCommand, value))
                {
                    return;
                }

                _subLineaCommand = value;

                RaisePropertyChanged(nameof(SubLineaCommand));
            }
        }

        /// <summary>
        /// Holds the ListView control itself rather than data for it. Swapping in a different
        /// ListView instance raises listViewProduct.
        /// </summary>
        ListView _listViewProduct;

        public ListView listViewProduct
        {
            get
            {
                return _listViewProduct;
            }
            set
            {
                if (Equals(_listViewProduct, value))
                {
                    return;
                }

                _listViewProduct = value;

                RaisePropertyChanged(nameof(listViewProduct));
            }
        }

        private Command _viewCommand;

        /// <summary>
        /// A command property with the usual early-return guard. Assigning null after a command
        /// clears it and raises the notification.
        /// </summary>
        public Command ViewCommand
        {
            get { return _viewCommand; }
            set
            {
                if (Equals(_viewCommand, value))
                {
                    return;
                }

                _viewCommand = value;

                RaisePropertyChanged(nameof(ViewCommand));
            }
        }

        private Command _focusCommand;

        public Command FocusCommand
        {
            get { return _focusCommand; }
            set
            {
                if (Equals(_focusCommand, value))
                {
                    return;
                }

                _focusCommand = value;

                RaisePropertyChanged(nameof(FocusCommand));
            }
        }

        private Command _searchFamily;
        public Command SearchFamily
        {
            get { return _searchFamily; }
            set
            {
                if (Equals(_searchFamily, value))
                {
                    return;
                }

                _searchFamily = value;

                RaisePropertyChanged(nameof(SearchFamily));
            }
        }

        private Command _searchLine;
        public Command SearchLine
        {
            get { return _searchLine; }
            set
            {
                if (Equals(_searchLine, value))
                {
                    return;
                }

                _searchLine = value;

                RaisePropertyChanged(nameof(SearchLine));
            }
        }

        private Command _wishlistCommand;
        /// <summary>
        /// Property named in lower camel case, unlike most Command properties here. Bindings must
        /// use the name exactly as spelled, wishlistCommand.
        /// </summary>
        public Command wishlistCommand
        {
            get { return _wishlistCommand; }
            set
            {
                if (Equals(_wishlistCommand, value))
                {
                    return;
                }

                _wishlistCommand = value;

                RaisePropertyChanged(nameof(wishlistCommand));
            }
        }

        private Command _favoriteCommand;
        public Command FavoriteCommand
        {
            get { return _favoriteCommand; }
            set
            {
                if (Equals(_favoriteCommand, value))
                {
                    return;
                }

                _favoriteCommand = value;

                RaisePropertyChanged(nameof(FavoriteCommand));
            }
        }

        private Command _checkOutCommand;
        public Command CheckOutCommand
        {
            get { return _checkOutCommand; }
            set
            {
                if (Equals(_checkOutCommand, value))
                {
                    return;
                }

                _checkOutCommand = value;

                RaisePropertyChanged(nameof(CheckOutCommand));
            }
        }

        private Command _categoryCommand;
        public Command CategoryCommand
        {
            get { return _categoryCommand; }
            set
            {
                if (Equals(_categoryCommand, value))
                {
                    return;
                }

                _categoryCommand = value;

                RaisePropertyChanged(nameof(CategoryCommand));
            }
        }

        /// <summary>
        /// OrderCategoryCommand follows the same guard; the blank line between get and set has no
        /// effect.
        /// </summary>
        private Command _orderCategoryCommand;
        public Command OrderCategoryCommand
        {
            get { return _orderCategoryCommand; }

            set
            {
                if (Equals(_orderCategoryCommand, value))
                {
                    return;
                }

                _orderCategoryCommand = value;

                RaisePropertyChanged(nameof(OrderCategoryCommand));
            }
        }

        private Command _shoopingCarCommand;
        public Command ShoopingCarCommand
        {
            get { return _shoopingCarCommand; }
            set
            {
                if (Equals(_shoopingCarCommand, value))
                {
                    return;
                }

                _shoopingCarCommand = value;

                RaisePropertyChanged(nameof(ShoopingCarCommand));
            }
        }

        private Command _orderListCommand;
        public Command OrderListCommand
        {
            get { return _orderListCommand; }
            set
            {
                if (Equals(_orderListCommand, value))
                {
                    return;
                }

                _orderListCommand = value;

                RaisePropertyChanged(nameof(OrderListCommand));
            }
        }

        /// <summary>
        /// These fields are declared here, but their properties (check, balance, Title, userNamelb)
        /// appear further down, after the region marker.
        /// </summary>
        private string _check;

        private decimal _balance;
        private string _title;
        private string _userNamelb;
        private Command _changeFilterStatusCommand;

        /// <summary>
        /// Raises only when a different Command instance replaces the stored one.
        /// </summary>
        public Command ChangeFilterStatusCommand
        {
            get { return _changeFilterStatusCommand; }
            set
            {
                if (Equals(_changeFilterStatusCommand, value))
                {
                    return;
                }

                _changeFilterStatusCommand = value;

                RaisePropertyChanged(nameof(ChangeFilterStatusCommand));
            }
        }

        // Variables locales
        Renmetor.ModelView.CheckOut orderInfo;
        /// <summary>
        /// The field initializer runs for each new page model, so every instance holds its own
        /// Connectivity object from construction onward.
        /// </summary>
        Connectivity conexion = new Connectivity();

        /// <summary>
        /// No initializer, so it is null until something in the class assigns it.
        /// </summary>
        Renmetor.Modelo.clienteModel Client;

        private string _subTitle;

        private ImageSource _imageUser;

        //Cantidad original
        decimal cantidad_original;

        #endregion
        /// <summary>
        /// pushCommand backs PushCommand below. It sits between the two region markers, outside
        /// both regions.
        /// </summary>
        private Command pushCommand;


        #region Command

        public Command PushCommand
        {
            get { return pushCommand; }
            set
            {
                if (Equals(pushCommand, value))
                {
                    return;
                }

                pushCommand = value;

                RaisePropertyChanged(nameof(PushCommand));
            }
        }

        public string check
        {
            get { return _check; }
            set
            {
                // Case-insensitive like the other string setters: "OK" replacing "ok" is ignored
                // and the stored text keeps its original casing.
                if (string.Equals(_check, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                _check = value;

                RaisePropertyChanged(nameof(check));
            }
        }


        /// <summary>
        /// The decimal is boxed and compared with decimal.Equals, which compares numeric value and
        /// not scale. For example, with 1.0m stored, assigning 1.00m returns early and the field
        /// keeps 1.0m, so formatting that shows trailing zeros keeps the old form.
        /// </summary>
        public decimal balance
        {
            get { return _balance; }
            set
            {
                if (Equals(_balance, value))
                {
                    return;
                }

                _balance = value;

                RaisePropertyChanged(nameof(balance));
            }
        }

        /// <summary>
        /// Title is compared ignoring case, so "Cart" followed by "CART" leaves the displayed title
        /// as "Cart".
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                if (string.Equals(_title, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                _title = value;

                RaisePropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// The label text follows the same case-insensitive rule. A user name differing only in
        /// letter case is not written.
        /// </summary>
        public string userNamelb
        {
            get { return _userNamelb; }
            set
            {
                if (string.Equals(_userNamelb, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                _userNamelb = value;

                RaisePropertyChanged(nameof(userNamelb));
            }
        }

        public string SubTitle
        {
            get { return _subTitle; }
            set
            {
                if (string.Equals(_subTitle, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                _subTitle = value;

                RaisePropertyChanged(nameof(SubTitle));
            }
        }

        /// <summary>
        /// An ImageSource is compared with object.Equals. Unless ImageSource overrides Equals, a
        /// freshly created source for the same picture counts as a change and raises imageUser
        /// again, so the bound image reloads.
        /// </summary>
        public ImageSource imageUser
        {
            get { return _imageUser; }
            set
            {
                if (Equals(_imageUser, value))
                {
                    return;
                }

                _imageUser = value;

                RaisePropertyChanged(nameof(imageUser));
            }
        }

        private Command _slideMenuCommand;
        public Command SlideMenuCommand
        {
            get { return _slideMenuCommand; }
            set
            {
                if (Equals(_slideMenuCommand, value))
                {
                    return;
                }

                _slideMenuCommand = value;

                RaisePropertyChanged(nameof(SlideMenuCommand));
            }
        }

        /// <summary>
        /// Starts null. It is set like the other commands and follows the same guard.
        /// </summary>
        private Command _orderCommand;

        public Command OrderCommand
        {
            get { return _orderCommand; }
            set
            {
                if (Equals(_orderCommand, value))
                {
                    return;
                }

                _orderCommand = value;

                RaisePropertyChanged(nameof(OrderCommand));
            }
        }



        
        
        /// <summary>
        /// Backs listCategoryOne, which is declared further down.
        /// </summary>
        private ObservableCollection<Orden> _listCategoryOne;

        /// <summary>
        /// These three fields back PlusCommand, MinusCommand and CompletedCommand, whose properties
        /// follow directly.
        /// </summary>
        private Command _plusCommand;
        private Command _minusCommand;
        private Command _completedCommand;

        /// <summary>
        /// Raises PlusCommand only for a new Command instance; reassigning the same one is a no-op.
        /// </summary>
        public Command PlusCommand
        {
            get { return _plusCommand; }
            set
            {
                if (Equals(_plusCommand, value))
                {
                    return;
                }

                _plusCommand = value;

                RaisePropertyChanged(nameof(PlusCommand));
            }

        }

        public Command MinusCommand
        {
            get { return _minusCommand; }
            set
            {
                if (Equals(_minusCommand, value))
                {
                    return;
                }

                _minusCommand = value;

                RaisePropertyChanged(nameof(MinusCommand));
            }
        }

        /// <summary>
        /// Same guard pattern. The blank line after the getter has no effect on behavior.
        /// </summary>
        public Command CompletedCommand
        {
            get { return _completedCommand; }

            set
            {
                if (Equals(_completedCommand, value))
                {
                    return;
                }

                _completedCommand = value;

                RaisePropertyChanged(nameof(CompletedCommand));
            }
        }

        private Command _searchCommand;
        public Command SearchCommand
        {
            get { return _searchCommand; }
            set
            {
                if (Equals(_searchCommand, value))
                {
                    return;
                }

                _searchCommand = value;

                RaisePropertyChanged(nameof(SearchCommand));
            }
        }


        /// <summary>
        /// These two fields back SearchItemCommand and SearchCategory below.
        /// </summary>
        private Command _searchItemCommand;

        private Command _searchCategory;

        public Command SearchItemCommand
        {
            get { return _searchItemCommand; }
            set
            {
                if (Equals(_searchItemCommand, value))
                {
                    return;
                }

                _searchItemCommand = value;

                RaisePropertyChanged(nameof(SearchItemCommand));
            }
        }

        public Command SearchCategory
        {
            get { return _searchCategory; }
            set
            {
                if (Equals(_searchCategory, value))
                {
                    return;
                }

                _searchCategory = value;

                RaisePropertyChanged(nameof(SearchCategory));
            }
        }

        private Command _fullScreenCommand;
        /// <summary>
        /// Starts null. Assigning a different Command raises FullScreenCommand for the bound
        /// control.
        /// </summary>
        public Command FullScreenCommand
        {
            get { return _fullScreenCommand; }
            set
            {
                if (Equals(_fullScreenCommand, value))
                {
                    return;
                }

                _fullScreenCommand = value;

                RaisePropertyChanged(nameof(FullScreenCommand));
            }
        }

        private Command _searchBarCommand;
        public Command SearchBarCommand
        {
            get { return _searchBarCommand; }
            set
            {
                if (Equals(_searchBarCommand, value))
                {
                    return;
                }

                _searchBarCommand = value;

                RaisePropertyChanged(nameof(SearchBarCommand));
            }
        }

        private Command _profileCommand;
        /// <summary>
        /// Notifies only when a different Command object is stored.
        /// </summary>
        public Command ProfileCommand
        {
            get { return _profileCommand; }
            set
            {
                if (Equals(_profileCommand, value))
                {
                    return;
                }

                _profileCommand = value;

                RaisePropertyChanged(nameof(ProfileCommand));
            }
        }
        /// <summary>
        /// Replacing the collection raises listCategoryOne, so bindings switch to the new list.
        /// Adding or removing items in the current ObservableCollection does not pass through this
        /// setter; the collection raises its own change events instead.
        /// </summary>
        public ObservableCollection<Orden> listCategoryOne
        {
            get { return _listCategoryOne; }
            set
            {
                if (Equals(_listCategoryOne, value))
                {
                    return;
                }

                _listCategoryOne = value;

                RaisePropertyChanged(nameof(listCategoryOne));
            }
        }

        private ObservableCollection<vw_Catalogo> _arbolCatalogo;


        /// <summary>
        /// Obtengo el arbol de categorias
        /// </summary>
        public ObservableCollection<vw_Catalogo> ArbolCatalogo
        {
            get { return _arbolCatalogo; }
            set
            {
                // Reassigning the same collection instance returns early, so after bulk edits to
                // the existing tree, the property alone does not signal a reload.
                if (Equals(_arbolCatalogo, value))
                {
                    return;
                }

                _arbolCatalogo = value;

                RaisePropertyChanged(nameof(ArbolCatalogo));
            }
        }
        /// <summary>
        /// Case-insensitive like the other strings. An icon value differing only in case is ignored
        /// and the old casing is kept.
        /// </summary>
        string _iconEspecial;
        public string iconEspecial
        {
            get { return _iconEspecial; }
            set
            {
                if (string.Equals(_iconEspecial, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                _iconEspecial = value;

                RaisePropertyChanged(nameof(iconEspecial));
            }
        }

        /// <summary>
        /// Starts null. Assigning "" afterward raises, but re-assigning null or a case variant of
        /// the stored text does not.
        /// </summary>
        private string _genCategory;
        public string genCategory
        {
            get { return _genCategory; }
            set
            {
                if (string.Equals(_genCategory, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                _genCategory = value;

                RaisePropertyChanged(nameof(genCategory));
            }
        }
        #endregion

    }
}
