/*
 * Holds the bindable state of the tablet main page. It also wires that page's commands to handler
 * methods of this same partial class. Almost every setter follows one pattern: compare the
 * incoming value with the stored one, return early if they are equal, otherwise store it and raise
 * PropertyChanged with the property's own name. The state includes view instances (pull-to-refresh
 * layout, flow list, stack layouts), item collections, display strings, flags and totals. The
 * constructor creates one Connectivity instance and then assigns each Command property, so every
 * command exists once the page model is built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DLToolkit.Forms.Controls;
using Refractored.XamForms.PullToRefresh;
using Renmetor.Controls;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Xamarin.Forms;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {

        #region Variables

        /// <summary>
        /// Holds a reference to a PullToRefreshLayout view instance rather than plain data, so the
        /// page model and the view share the same control object.
        /// </summary>
        PullToRefreshLayout _pullcontrol;
        public PullToRefreshLayout pullcontrol
        {
            get { return _pullcontrol; }
            set
            {
                // The early return keeps PropertyChanged from firing when the same instance is
                // assigned again. Object.Equals also handles null on either side: assigning null
                // over null does nothing, while null to instance (or the reverse) does raise.
                if (Object.Equals(_pullcontrol, value))
                {
                    return;
                }

                _pullcontrol = value;
                // nameof ties the raised string to the property's identifier. Renaming the
                // property changes both together, and bindings match on this exact text,
                // "pullcontrol".
                RaisePropertyChanged(nameof(pullcontrol));
            }
        }

        private ObservableCollection<Carrete> _carruselCategory;
        /// <summary>
        /// Object.Equals on an ObservableCollection compares references. Assigning a new collection
        /// with identical items still raises, while Add or Remove on the current instance raises
        /// only the collection's own CollectionChanged, not this property's notification.
        /// </summary>
        public ObservableCollection<Carrete> CarruselCategory
        {
            get { return _carruselCategory; }
            set
            {
                if (Object.Equals(_carruselCategory, value))
                {
                    return;
                }

                _carruselCategory = value;
                RaisePropertyChanged(nameof(CarruselCategory));
            }
        }

        // Valida errores de WS o falta de internet
        bool _isError;
        public bool IsError
        {
            get { return _isError; }
            set
            {
                // Value comparison on a bool: setting true while already true raises nothing, so
                // listeners see only real transitions such as false to true.
                if (this._isError == value)
                {
                    return;
                }
                _isError = value;
                RaisePropertyChanged(nameof(IsError));
            }
        }

        IEnumerable<int> _q;
        /// <summary>
        /// Object.Equals here is reference identity unless the assigned object's type overrides
        /// Equals. A freshly built query over the same numbers raises again. If the value is a
        /// deferred LINQ query, each enumeration by a reader re-runs it.
        /// </summary>
        public IEnumerable<int> q
        {
            get { return _q; }
            set
            {
                if (Object.Equals(_q, value))
                {
                    return;
                }

                _q = value;
                RaisePropertyChanged(nameof(q));
            }
        }

        FlowListView _listViewProduct;
        /// <summary>
        /// Holds the FlowListView control instance itself; assigning another instance raises the
        /// notification, while changes made inside the same control do not.
        /// </summary>
        public FlowListView listViewProduct
        {
            get { return _listViewProduct; }
            set
            {
                if (Object.Equals(_listViewProduct, value))
                {
                    return;
                }

                _listViewProduct = value;
                RaisePropertyChanged(nameof(listViewProduct));
            }
        }

        /// <summary>
        /// Has no backing field of its own; it reads and writes btj directly. Code that assigns btj
        /// without going through this setter changes IsMain without raising PropertyChanged.
        /// </summary>
        public bool IsMain
        {
            get { return btj; }
            set
            {
                if (this.btj == value)
                {
                    return;
                }
                btj = value;
                RaisePropertyChanged(nameof(IsMain));
            }
        }

        bool _isLarge;
        /// <summary>
        /// Independent flag: setting IsLarge does not touch IsMedium, so both can be true at once
        /// unless the callers keep them apart.
        /// </summary>
        public bool IsLarge
        {
            get { return _isLarge; }
            set
            {
                if (this._isLarge == value)
                {
                    return;
                }
                _isLarge = value;
                RaisePropertyChanged(nameof(IsLarge));
            }
        }

        bool _isMedium;
        /// <summary>
        /// Same guard as IsLarge; nothing in this setter clears IsLarge when IsMedium becomes true.
        /// </summary>
        public bool IsMedium
        {
            get { return _isMedium; }
            set
            {
                if (this._isMedium == value)
                {
                    return;
                }
                _isMedium = value;
                RaisePropertyChanged(nameof(IsMedium));
            }
        }

        bool _isDetail;
        /// <summary>
        /// Plain notifying flag; only a change of value, not a repeated assignment, reaches
        /// bindings.
        /// </summary>
        public bool IsDetail
        {
            get { return _isDetail; }
            set
            {
                if (this._isDetail == value)
                {
                    return;
                }
                _isDetail = value;
                RaisePropertyChanged(nameof(IsDetail));
            }
        }

        bool _isDisconect;
        /// <summary>
        /// Kept separately from IsError; setting one never changes the other, so a view that shows
        /// both must read each flag.
        /// </summary>
        public bool IsDisconect
        {
            get { return _isDisconect; }
            set
            {
                if (this._isDisconect == value)
                {
                    return;
                }
                _isDisconect = value;
                RaisePropertyChanged(nameof(IsDisconect));
            }
        }

        /// <summary>
        /// Plain field with no property wrapper, so replacing it raises no notification; the
        /// constructor creates it once per page model.
        /// </summary>
        Connectivity conexion;

        bool _filterSpecial;
        /// <summary>
        /// Notifying flag; repeated assignments of the same value are dropped by the guard.
        /// </summary>
        public bool filterSpecial
        {
            get { return _filterSpecial; }
            set
            {
                if (this._filterSpecial == value)
                {
                    return;
                }
                _filterSpecial = value;
                RaisePropertyChanged(nameof(filterSpecial));
            }
        }

        /// <summary>
        /// Plain fields: neither downloadData nor imgItem is observable by bindings, and assigning
        /// them raises nothing.
        /// </summary>
        DownLoadFirstTime downloadData;

        ButtonImageControl imgItem;

        StackLayout _catalogo;
        /// <summary>
        /// Holds a StackLayout view instance; equality is by reference, so only assigning a
        /// different layout object notifies.
        /// </summary>
        public StackLayout catalogo
        {
            get { return _catalogo; }
            set
            {
                if (Object.Equals(_catalogo, value))
                {
                    return;
                }

                _catalogo = value;
                RaisePropertyChanged(nameof(catalogo));
            }
        }

        StackLayout _scrollCategories;
        /// <summary>
        /// Same reference-equality rule as catalogo: rebuilding children inside the same layout
        /// raises nothing here.
        /// </summary>
        public StackLayout scrollCategories
        {
            get { return _scrollCategories; }
            set
            {
                if (Object.Equals(_scrollCategories, value))
                {
                    return;
                }

                _scrollCategories = value;
                RaisePropertyChanged(nameof(scrollCategories));
            }
        }

        StackLayout _departamento;
        /// <summary>
        /// Another StackLayout reference with the same guard; assigning the current instance again
        /// is a no-op.
        /// </summary>
        public StackLayout departamento
        {
            get { return _departamento; }
            set
            {
                if (Object.Equals(_departamento, value))
                {
                    return;
                }

                _departamento = value;
                RaisePropertyChanged(nameof(departamento));
            }
        }

        ObservableCollection<Orden> _listCategoryOne;
        /// <summary>
        /// Collection of Orden items. Replacing the instance notifies this property; editing items
        /// in place relies on ObservableCollection's own CollectionChanged and on Orden's own
        /// notifications, if any.
        /// </summary>
        public ObservableCollection<Orden> listCategoryOne
        {
            get { return _listCategoryOne; }
            set
            {
                if (Object.Equals(_listCategoryOne, value))
                {
                    return;
                }

                _listCategoryOne = value;
                RaisePropertyChanged(nameof(listCategoryOne));
            }
        }

        ObservableCollection<vw_Catalogo> _arbolCatalogo;
        /// <summary>
        /// Collection of vw_Catalogo rows; the same reference-equality guard applies, so
        /// re-assigning the same instance after mutating it raises nothing.
        /// </summary>
        public ObservableCollection<vw_Catalogo> ArbolCatalogo
        {
            get { return _arbolCatalogo; }
            set
            {
                if (Object.Equals(_arbolCatalogo, value))
                {
                    return;
                }

                _arbolCatalogo = value;
                RaisePropertyChanged(nameof(ArbolCatalogo));
            }
        }

        ObservableCollection<Orden> _productListOne;
        /// <summary>
        /// Second Orden collection, separate from listCategoryOne; assigning one never updates the
        /// other.
        /// </summary>
        public ObservableCollection<Orden> ProductListOne
        {
            get { return _productListOne; }
            set
            {
                if (Object.Equals(_productListOne, value))
                {
                    return;
                }

                _productListOne = value;
                RaisePropertyChanged(nameof(ProductListOne));
            }
        }

        ObservableCollection<ImageSource> _carruselImage;
        /// <summary>
        /// Collection of ImageSource values; only replacing the whole collection raises this
        /// property's notification.
        /// </summary>
        public ObservableCollection<ImageSource> CarruselImage
        {
            get { return _carruselImage; }
            set
            {
                if (Object.Equals(_carruselImage, value))
                {
                    return;
                }

                _carruselImage = value;
                RaisePropertyChanged(nameof(CarruselImage));
            }
        }

        Xamarin.Forms.ImageSource _imageUser;
        /// <summary>
        /// ImageSource is a reference type, so a new source built from the same file or URI is a
        /// different object and still raises.
        /// </summary>
        public Xamarin.Forms.ImageSource imageUser
        {
            get { return _imageUser; }
            set
            {
                if (Object.Equals(_imageUser, value))
                {
                    return;
                }

                _imageUser = value;
                RaisePropertyChanged(nameof(imageUser));
            }
        }

        Xamarin.Forms.ImageSource _imageBannerDepartment1;
        /// <summary>
        /// The property name carries an underscore while the field name does not; nameof makes the
        /// raised name exactly "imageBannerDepartment_1", matching the property rather than the
        /// field.
        /// </summary>
        public Xamarin.Forms.ImageSource imageBannerDepartment_1
        {
            get { return _imageBannerDepartment1; }
            set
            {
                if (Object.Equals(_imageBannerDepartment1, value))
                {
                    return;
                }

                _imageBannerDepartment1 = value;
                RaisePropertyChanged(nameof(imageBannerDepartment_1));
            }
        }

        /// <summary>
        /// Plain field; the selected OptionMenu held here is not observable by bindings.
        /// </summary>
        OptionMenu _optionMenuSelected;

        int _shoppingCarItem;
        /// <summary>
        /// Integer guard: going from 3 to 3 raises nothing, while going from 3 to 4 raises once.
        /// </summary>
        public int shoppingCarItem
        {
            get { return _shoppingCarItem; }
            set
            {
                if (this._shoppingCarItem == value)
                {
                    return;
                }
                _shoppingCarItem = value;
                RaisePropertyChanged(nameof(shoppingCarItem));
            }
        }  

        int _departmentOneId;
        /// <summary>
        /// Same integer guard as shoppingCarItem; zero is an ordinary value here, with no special
        /// case.
        /// </summary>
        public int departmentOneId
        {
            get { return _departmentOneId; }
            set
            {
                if (this._departmentOneId == value)
                {
                    return;
                }
                _departmentOneId = value;
                RaisePropertyChanged(nameof(departmentOneId));
            }
        }

        string _checklb;
        public string checklb
        {
            get { return _checklb; }
            set
            {
                // Ordinal comparison is case-sensitive and culture-free: changing "Listo" to
                // "listo" raises. Null and the empty string count as different, so switching
                // between them also raises.
                if (String.Equals(_checklb, value, StringComparison.Ordinal))
                {
                    return;
                }

                _checklb = value;
                RaisePropertyChanged(nameof(checklb));
            }
        }

        /// <summary>
        /// Plain string fields: _searchMainText, _searchText and _isRefresh raise no notification
        /// when they change.
        /// </summary>
        string _searchMainText;

        string _userNamelb;
        public string userNamelb
        {
            get { return _userNamelb; }
            set
            {
                if (String.Equals(_userNamelb, value, StringComparison.Ordinal))
                {
                    return;
                }

                _userNamelb = value;
                RaisePropertyChanged(nameof(userNamelb));
            }
        }

        string _emaillb;
        public string emaillb
        {
            get { return _emaillb; }
            set
            {
                if (String.Equals(_emaillb, value, StringComparison.Ordinal))
                {
                    return;
                }

                _emaillb = value;
                RaisePropertyChanged(nameof(emaillb));
            }
        }

        string _searchText;
        bool _isRefresh;

        string _titleDepartment1;
        /// <summary>
        /// As with imageBannerDepartment_1, the raised name keeps the underscore of the property,
        /// "title_department1".
        /// </summary>
        public string title_department1
        {
            get { return _titleDepartment1; }
            set
            {
                if (String.Equals(_titleDepartment1, value, StringComparison.Ordinal))
                {
                    return;
                }

                _titleDepartment1 = value;
                RaisePropertyChanged(nameof(title_department1));
            }
        }

        string _waitlb;
        /// <summary>
        /// Same ordinal guard: only a change of exact characters reaches bindings.
        /// </summary>
        public string waitlb
        {
            get { return _waitlb; }
            set
            {
                if (String.Equals(_waitlb, value, StringComparison.Ordinal))
                {
                    return;
                }

                _waitlb = value;
                RaisePropertyChanged(nameof(waitlb));
            }
        }

        string _genCategory;
        public string genCategory
        {
            get { return _genCategory; }
            set
            {
                if (String.Equals(_genCategory, value, StringComparison.Ordinal))
                {
                    return;
                }

                _genCategory = value;
                RaisePropertyChanged(nameof(genCategory));
            }
        }

        string _categoryProduct;
        public string categoryProduct
        {
            get { return _categoryProduct; }
            set
            {
                if (String.Equals(_categoryProduct, value, StringComparison.Ordinal))
                {
                    return;
                }

                _categoryProduct = value;
                RaisePropertyChanged(nameof(categoryProduct));
            }
        }

        string _categorySelected;
        public string CategorySelected
        {
            get { return _categorySelected; }
            set
            {
                if (String.Equals(_categorySelected, value, StringComparison.Ordinal))
                {
                    return;
                }

                _categorySelected = value;
                RaisePropertyChanged(nameof(CategorySelected));
            }
        }

        string _titleHeaderMain;
        public string TitleHeaderMain
        {
            get { return _titleHeaderMain; }
            set
            {
                if (String.Equals(_titleHeaderMain, value, StringComparison.Ordinal))
                {
                    return;
                }

                _titleHeaderMain = value;
                RaisePropertyChanged(nameof(TitleHeaderMain));
            }
        }

        /// <summary>
        /// A public field, not a property. It raises no PropertyChanged, and Xamarin.Forms bindings
        /// resolve properties, not fields, so a binding path cannot read it.
        /// </summary>
        public string IconEspecial;

        /// <summary>
        /// Plain field holding an Orden; changing it raises no notification.
        /// </summary>
        Renmetor.ModelView.Orden _ordenSelected;

        bool _isLogoTitle;
        /// <summary>
        /// Independent of IsTextTitle: setting one does not clear the other, so callers decide
        /// whether both can be visible.
        /// </summary>
        public bool IsLogoTitle
        {
            get { return _isLogoTitle; }
            set
            {
                if (this._isLogoTitle == value)
                {
                    return;
                }
                _isLogoTitle = value;
                RaisePropertyChanged(nameof(IsLogoTitle));
            }
        }

        bool _isTextTitle;
        /// <summary>
        /// Notifying flag with the same equality guard as IsLogoTitle.
        /// </summary>
        public bool IsTextTitle
        {
            get { return _isTextTitle; }
            set
            {
                if (this._isTextTitle == value)
                {
                    return;
                }
                _isTextTitle = value;
                RaisePropertyChanged(nameof(IsTextTitle));
            }
        }

        /// <summary>
        /// Each group is keyed by an int and enumerates the Orden items sharing that key. Being a
        /// List, counting or indexing it does not re-run a grouping query.
        /// </summary>
        List<IGrouping<int, Orden>> categoryProducts;

        /// <summary>
        /// Starts at 1 at construction, whereas numberCategory starts at 0; both are plain fields
        /// with no notification.
        /// </summary>
        int numberItem = 1;

        int numberCategory = 0;

        decimal _totalOrder;
        public decimal totalOrder
        {
            get { return _totalOrder; }
            set
            {
                // Object.Equals boxes both decimals and uses decimal equality, so 10.5m and 10.50m
                // count as equal. Assigning 10.50m over 10.5m raises nothing, even though their
                // default string forms differ ("10.5" versus "10.50").
                if (Object.Equals(_totalOrder, value))
                {
                    return;
                }

                _totalOrder = value;
                RaisePropertyChanged(nameof(totalOrder));
            }
        }

        decimal _balance;
        /// <summary>
        /// Same decimal rule as totalOrder: a value differing only in trailing zeros does not
        /// raise.
        /// </summary>
        public decimal balance
        {
            get { return _balance; }
            set
            {
                if (Object.Equals(_balance, value))
                {
                    return;
                }

                _balance = value;
                RaisePropertyChanged(nameof(balance));
            }
        }

        Command _profileCommand;
        /// <summary>
        /// Command properties are assigned once in the constructor. The notifying setter lets a
        /// bound view pick up a replacement command if one is assigned later.
        /// </summary>
        public Command ProfileCommand
        {
            get { return _profileCommand; }
            set
            {
                if (Object.Equals(_profileCommand, value))
                {
                    return;
                }

                _profileCommand = value;
                RaisePropertyChanged(nameof(ProfileCommand));
            }
        }

        Command _orderCategoryCommand;
        public Command OrderCategoryCommand
        {
            get { return _orderCategoryCommand; }
            set
            {
                if (Object.Equals(_orderCategoryCommand, value))
                {
                    return;
                }

                _orderCategoryCommand = value;
                RaisePropertyChanged(nameof(OrderCategoryCommand));
            }
        }

        Command _changeFilterStatusCommand;
        public Command ChangeFilterStatusCommand
        {
            get { return _changeFilterStatusCommand; }
            set
            {
                if (Object.Equals(_changeFilterStatusCommand, value))
                {
                    return;
                }

                _changeFilterStatusCommand = value;
                RaisePropertyChanged(nameof(ChangeFilterStatusCommand));
            }
        }

        Command _viewCommand;
        public Command ViewCommand
        {
            get { return _viewCommand; }
            set
            {
                if (Object.Equals(_viewCommand, value))
                {
                    return;
                }

                _viewCommand = value;
                RaisePropertyChanged(nameof(ViewCommand));
            }
        }

        Command _favoriteCommand;
        public Command FavoriteCommand
        {
            get { return _favoriteCommand; }
            set
            {
                if (Object.Equals(_favoriteCommand, value))
                {
                    return;
                }

                _favoriteCommand = value;
                RaisePropertyChanged(nameof(FavoriteCommand));
            }
        }

        Command _slideMenuCommand;
        public Command SlideMenuCommand
        {
            get { return _slideMenuCommand; }
            set
            {
                if (Object.Equals(_slideMenuCommand, value))
                {
                    return;
                }

                _slideMenuCommand = value;
                RaisePropertyChanged(nameof(SlideMenuCommand));
            }
        }

        Command _wishlistCommand;
        public Command wishlistCommand
        {
            get { return _wishlistCommand; }
            set
            {
                if (Object.Equals(_wishlistCommand, value))
                {
                    return;
                }

                _wishlistCommand = value;
                RaisePropertyChanged(nameof(wishlistCommand));
            }
        }

        Command _orderListCommand;
        public Command OrderListCommand
        {
            get { return _orderListCommand; }
            set
            {
                if (Object.Equals(_orderListCommand, value))
                {
                    return;
                }

                _orderListCommand = value;
                RaisePropertyChanged(nameof(OrderListCommand));
            }
        }

        Command _plusCommand;
        public Command PlusCommand
        {
            get { return _plusCommand; }
            set
            {
                if (Object.Equals(_plusCommand, value))
                {
                    return;
                }

                _plusCommand = value;
                RaisePropertyChanged(nameof(PlusCommand));
            }
        }

        Command _minusCommand;
        public Command MinusCommand
        {
            get { return _minusCommand; }
            set
            {
                if (Object.Equals(_minusCommand, value))
                {
                    return;
                }

                _minusCommand = value;
                RaisePropertyChanged(nameof(MinusCommand));
            }
        }

        Command _completedCommand;
        public Command CompletedCommand
        {
            get { return _completedCommand; }
            set
            {
                if (Object.Equals(_completedCommand, value))
                {
                    return;
                }

                _completedCommand = value;
                RaisePropertyChanged(nameof(CompletedCommand));
            }
        }

        Command _checkOutCommand;
        public Command CheckOutCommand
        {
            get { return _checkOutCommand; }
            set
            {
                if (Object.Equals(_checkOutCommand, value))
                {
                    return;
                }

                _checkOutCommand = value;
                RaisePropertyChanged(nameof(CheckOutCommand));
            }
        }

        Command _refreshCommand;
        public Command RefreshCommand
        {
            get { return _refreshCommand; }
            set
            {
                if (Object.Equals(_refreshCommand, value))
                {
                    return;
                }

                _refreshCommand = value;
                RaisePropertyChanged(nameof(RefreshCommand));
            }
        }

        Command _imagenCommand;
        public Command ImagenCommand
        {
            get { return _imagenCommand; }
            set
            {
                if (Object.Equals(_imagenCommand, value))
                {
                    return;
                }

                _imagenCommand = value;
                RaisePropertyChanged(nameof(ImagenCommand));
            }
        }

        Command _searchCommand;
        public Command SearchCommand
        {
            get { return _searchCommand; }
            set
            {
                if (Object.Equals(_searchCommand, value))
                {
                    return;
                }

                _searchCommand = value;
                RaisePropertyChanged(nameof(SearchCommand));
            }
        }

        Command _categoryCommand;
        public Command CategoryCommand
        {
            get { return _categoryCommand; }
            set
            {
                if (Object.Equals(_categoryCommand, value))
                {
                    return;
                }

                _categoryCommand = value;
                RaisePropertyChanged(nameof(CategoryCommand));
            }
        }

        Command _lineaCommand;
        public Command LineaCommand
        {
            get { return _lineaCommand; }
            set
            {
                if (Object.Equals(_lineaCommand, value))
                {
                    return;
                }

                _lineaCommand = value;
                RaisePropertyChanged(nameof(LineaCommand));
            }
        }

        Command _familiaCommand;
        public Command FamiliaCommand
        {
            get { return _familiaCommand; }
            set
            {
                if (Object.Equals(_familiaCommand, value))
                {
                    return;
                }

                _familiaCommand = value;
                RaisePropertyChanged(nameof(FamiliaCommand));
            }
        }

        Command _departamentoCommand;
        public Command DepartamentoCommand
        {
            get { return _departamentoCommand; }
            set
            {
                if (Object.Equals(_departamentoCommand, value))
                {
                    return;
                }

                _departamentoCommand = value;
                RaisePropertyChanged(nameof(DepartamentoCommand));
            }
        }

        Command _subLineaCommand;
        public Command SubLineaCommand
        {
            get { return _subLineaCommand; }
            set
            {
                if (Object.Equals(_subLineaCommand, value))
                {
                    return;
                }

                _subLineaCommand = value;
                RaisePropertyChanged(nameof(SubLineaCommand));
            }
        }

        Command _searchDepartment;
        public Command SearchDepartment
        {
            get { return _searchDepartment; }
            set
            {
                if (Object.Equals(_searchDepartment, value))
                {
                    return;
                }

                _searchDepartment = value;
                RaisePropertyChanged(nameof(SearchDepartment));
            }
        }

        Command _searchFamily;
        public Command SearchFamily
        {
            get { return _searchFamily; }
            set
            {
                if (Object.Equals(_searchFamily, value))
                {
                    return;
                }

                _searchFamily = value;
                RaisePropertyChanged(nameof(SearchFamily));
            }
        }

        Command _searchLine;
        public Command SearchLine
        {
            get { return _searchLine; }
            set
            {
                if (Object.Equals(_searchLine, value))
                {
                    return;
                }

                _searchLine = value;
                RaisePropertyChanged(nameof(SearchLine));
            }
        }

        Command bvk;
        Command bvl;
        Command bvm;
        Command bvn;
        Command bvo;
        Command bvp;
        Command bvq;
        Command bvr;
        Command bvs;
        Command bvt;
        Command bvu;

        bool bvv;
        bool bvw;
        bool bvx;
        bool bvy;
        bool bvz;
        #endregion

        /// <summary>
        /// Runs the connectivity setup and command wiring in one pass. Every assignment below goes
        /// through a notifying setter, so each one raises PropertyChanged as it is made.
        /// </summary>
        public MainTabletPageModel()
        {
            // One Connectivity instance per page model, created before any command is assigned.
            conexion = new Connectivity();
            // The binding's CommandParameter is cast to string and passed to SelectProductsTablet.
            // SincronizarDatos, on the next line, reaches the same method but always with the
            // fixed argument "1".
            RefreshCommand = new Command<string>(SelectProductsTablet);
            SincronizarDatos = new Command(() => SelectProductsTablet("1"));
            // Command<int> casts its parameter to int, so the binding must supply an int; each of
            // the three search commands routes to a different method.
            SearchDepartment = new Command<int>(cleanFilters);
            SearchFamily = new Command<int>(cleanGroupFilter);
            SearchLine = new Command<int>(ViewByLine);
            // The tapped ButtonImageControl is expected as the command parameter and is handed to
            // Sub_Familia_Clicked.
            DepartamentoCommand = new Command<ButtonImageControl>(Sub_Familia_Clicked);
            // The async lambda becomes an async void action. Execute returns at the first
            // incomplete await, and any exception raised after that point does not come back
            // through Execute.
            ChangeFilterStatusCommand = new Command<string>(async option => await SerachSpecialItems(option));
            CategoryCommand = new Command(SelectCategories);
            // Plus, minus and completed entry each receive the Orden from the parameter but go to
            // separate validation methods, so a change to one path does not affect the others.
            PlusCommand = new Command<Orden>(ValidateMinPrice);
            MinusCommand = new Command<Orden>(ValidateMinPriceSubtract);
            CompletedCommand = new Command<Orden>(ValidateMinPriceComplete);
            // Parameterless commands: any CommandParameter set in the view is ignored by these
            // handlers.
            CheckOutCommand = new Command(CheckoutCatalogo);
            ShoopingCarCommand = new Command(() => ValidateAddItemsLayout());
            wishlistCommand = new Command(OpenWishList);
            ProfileCommand = new Command(OpenProfile);
            PushCommand = new Command(NotificationHanlde);
            OrderListCommand = new Command(OrderEvent);
            SearchCommand = new Command(SearchTextChange);
            SearchCategory = new Command(ExSearchText);
            GoToViewMain = new Command(ReturntoMainProducts);
            // These two commands take the same Orden parameter but call different methods.
            FullScreenCommand = new Command<Orden>(ShowFullImageProduct);
            ImagenCommand = new Command<Orden>(addProduct);
            InfoPromotionCommand = new Command<Orden>(ItemTapped);
            // Adapts an event-handler-shaped method. The sender is always null and the args are
            // EventArgs.Empty, with the Orden from the parameter added, so that method cannot rely
            // on sender when reached through this command.
            FavoriteCommand = new Command<Orden>(orden => CloseCreateWishList_Clicked(null, EventArgs.Empty, orden));
            // Same adaptation as FavoriteCommand, without an item: FilterBy_Clicked receives a
            // null sender and EventArgs.Empty.
            ViewCommand = new Command(() => FilterBy_Clicked(null, EventArgs.Empty));
            ChangeImageCommand = new Command(UserChangeImageProfile);
            SearchBarCommand = new Command(ChangeStatusSeachBar);
            // Flips menu on each execution: false becomes true, and a second execution returns it
            // to false.
            SlideMenuCommand = new Command(() => menu = !menu);
            // Assigned last, like the others, through its notifying setter.
            CloseSessionCommand = new Command(OnLogOutTapped);
        }
    }
}
