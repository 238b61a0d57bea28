/*
 * Runs a tablet product detail screen that shows one Orden at a time, lets the user change its
 * quantity and sales unit, and jumps to other products by search, by a related-products carousel
 * or by an expandable category tree. Init receives a CheckOut payload with the starting product,
 * the full product list and the customer data, then calls Fill_Info_Product to fill every bound
 * property and ListarCatalogo to build the tree. The commands built in the constructor share two
 * pieces of state: the `product` field, which each navigation command replaces before calling
 * Fill_Info_Product again, and ListProducts, whose entries with cantidad above zero are the cart
 * counted on screen and sent to checkout. Several async commands set a `status` flag to 1 while
 * they run, so repeated taps are ignored until it goes back to 0.
 */
using System; 
using System.IO;
using Xamarin.Forms;
using FreshMvvm;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using System.Windows.Input;
using Renmetor.Datos;
using System.Linq;
using Acr.UserDialogs;
using CarouselView.FormsPlugin.Abstractions;
using Renmetor.Helpers;
using Renmetor.Controls;
using Xamarin.Essentials;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace Renmetor.PageModels.Tablet
{
    /// <summary>
    /// Every property setter in this class follows one pattern: compare with the stored value,
    /// return early when equal, otherwise store the value and raise PropertyChanged with the
    /// property name written as a string literal. Renaming a property therefore also means changing
    /// that string, or the bound view stops refreshing without any error.
    /// </summary>
    public class CarreteDetailPageModel : BasePageModel
    {
        #region Propiedades FreshMVVM
        CarouselViewControl _carouselControl;
        public CarouselViewControl carouselControl
        {
            get { return _carouselControl; }
            set
            {
                if (Equals(_carouselControl, value))
                {
                    return;
                }
                _carouselControl = value;
                RaisePropertyChanged("carouselControl");
            }
        }
        Modelo.SQL.ComboBoxValues _optionMenuSelected;

        /// <summary>
        /// Font or layout size chosen on every Fill_Info_Product call: 10 when the SM130 check
        /// through ValidateList.IsShowElement is true, 20 otherwise.
        /// </summary>
        int _validateSize;
        public int validateSize
        {
            get { return _validateSize; }
            set
            {
                if (_validateSize == value)
                {
                    return;
                }
                _validateSize = value;
                RaisePropertyChanged("validateSize");
            }
        }
        /// <summary>
        /// Number of distinct entries in ListProducts with cantidad above zero, recomputed by
        /// ShoppingCarItem after each quantity change and in Init. Each assignment is followed by
        /// setting isPending to whether the count is above zero.
        /// </summary>
        int _shoppingCarItem;
        public int shoppingCarItem
        {
            get { return _shoppingCarItem; }
            set
            {
                if (_shoppingCarItem == value)
                {
                    return;
                }
                _shoppingCarItem = value;
                RaisePropertyChanged("shoppingCarItem");
            }
        }

        /// <summary>
        /// Points to the page element named "Attributes", looked up in Init. Fill_Info_Product
        /// clears it and appends a title and a value view for each product attribute and custom
        /// field, so it has to be found before Fill_Info_Product first runs or the Clear call
        /// fails.
        /// </summary>
        StackLayout _CustomFields;
        public StackLayout CustomFields
        {
            get { return _CustomFields; }
            set
            {
                if (Equals(_CustomFields, value))
                {
                    return;
                }
                _CustomFields = value;
                RaisePropertyChanged("CustomFields");
            }
        }

        /// <summary>
        /// Points to the page element named "Departamento", looked up in Init; ListarCatalogo
        /// clears it and fills it with one row per top-level category, and the expand commands add
        /// and remove nested rows under those rows.
        /// </summary>
        StackLayout _departamento;
        public StackLayout departamento
        {
            get { return _departamento; }
            set
            {
                if (Equals(_departamento, value))
                {
                    return;
                }
                _departamento = value;
                RaisePropertyChanged("departamento");
            }
        }

        bool _isCommentary;
        public bool isCommentary
        {
            get { return _isCommentary; }
            set
            {
                if (_isCommentary == value)
                {
                    return;
                }
                _isCommentary = value;
                RaisePropertyChanged("isCommentary");
            }
        }
        /// <summary>
        /// brandVisible, modelVisible, baseUmCodeVisible, inventoryVisible and minPriceVisible are
        /// recomputed on each Fill_Info_Product call, each from its own code passed to
        /// ValidateList.IsShowElement together with db.
        /// </summary>
        bool _brandVisible;
        public bool brandVisible
        {
            get { return _brandVisible; }
            set
            {
                if (_brandVisible == value)
                {
                    return;
                }
                _brandVisible = value;
                RaisePropertyChanged("brandVisible");
            }
        }
        bool _modelVisible;
        public bool modelVisible
        {
            get { return _modelVisible; }
            set
            {
                if (_modelVisible == value)
                {
                    return;
                }
                _modelVisible = value;
                RaisePropertyChanged("modelVisible");
            }
        }
        bool _baseUmCodeVisible;
        public bool baseUmCodeVisible
        {
            get { return _baseUmCodeVisible; }
            set
            {
                if (_baseUmCodeVisible == value)
                {
                    return;
                }
                _baseUmCodeVisible = value;
                RaisePropertyChanged("baseUmCodeVisible");
            }
        }

        bool _inventoryVisible;
        public bool inventoryVisible
        {
            get { return _inventoryVisible; }
            set
            {
                if (_inventoryVisible == value)
                {
                    return;
                }
                _inventoryVisible = value;
                RaisePropertyChanged("inventoryVisible");
            }
        }
        bool _minPriceVisible;
        public bool minPriceVisible
        {
            get { return _minPriceVisible; }
            set
            {
                if (_minPriceVisible == value)
                {
                    return;
                }
                _minPriceVisible = value;
                RaisePropertyChanged("minPriceVisible");
            }
        }
        /// <summary>
        /// IsExistProductCategory and IsNotExistProductCategory are always set as a pair with
        /// opposite values at the end of Fill_Info_Product: the first is true when the
        /// related-products carousel has at least one entry, the second when it is empty.
        /// </summary>
        bool _IsExistProductCategory;
        public bool IsExistProductCategory
        {
            get { return _IsExistProductCategory; }
            set
            {
                if (_IsExistProductCategory == value)
                { return; }
                _IsExistProductCategory = value;
                RaisePropertyChanged("IsExistProductCategory");
            }
        }
        bool _IsNotExistProductCategory;
        public bool IsNotExistProductCategory
        {
            get { return _IsNotExistProductCategory; }
            set
            {
                if (_IsNotExistProductCategory == value)
                {
                    return;
                }
                _IsNotExistProductCategory = value;
                RaisePropertyChanged("IsNotExistProductCategory");
            }
        }



        /// <summary>
        /// The command properties below are assigned in the constructor. Besides view bindings,
        /// several are also run from code: SearchCommand from the SearchText setter, UnitCommand
        /// from the SelectedUnit setter, and the category commands from tap handlers that
        /// ListarCatalogo and the expand commands attach to generated rows.
        /// </summary>
        Xamarin.Forms.Command _ExitCommand;
        public Xamarin.Forms.Command ExitCommand
        {
            get { return _ExitCommand; }
            set
            {
                if (Equals(_ExitCommand, value))
                {
                    return;
                }
                _ExitCommand = value;
                RaisePropertyChanged("ExitCommand");
            }
        }

        Xamarin.Forms.Command _FavoriteCommand;
        public Xamarin.Forms.Command FavoriteCommand
        {
            get { return _FavoriteCommand; }
            set
            {
                if (Equals(_FavoriteCommand, value))
                {
                    return;
                }
                _FavoriteCommand = value;
                RaisePropertyChanged("FavoriteCommand");
            }
        }

        Xamarin.Forms.Command _PlusCommand;
        public Xamarin.Forms.Command PlusCommand
        {
            get { return _PlusCommand; }
            set
            {
                if (Equals(_PlusCommand, value))
                {
                    return;
                }
                _PlusCommand = value;
                RaisePropertyChanged("PlusCommand");
            }
        }

        Xamarin.Forms.Command _MinusCommand;
        public Xamarin.Forms.Command MinusCommand
        {
            get { return _MinusCommand; }
            set
            {
                if (Equals(_MinusCommand, value))
                {
                    return;
                }
                _MinusCommand = value;
                RaisePropertyChanged("MinusCommand");
            }
        }

        Xamarin.Forms.Command _CompletedCommand;
        public Xamarin.Forms.Command CompletedCommand
        {
            get { return _CompletedCommand; }
            set
            {
                if (Equals(_CompletedCommand, value))
                {
                    return;
                }
                _CompletedCommand = value;
                RaisePropertyChanged("CompletedCommand");
            }
        }

        Xamarin.Forms.Command _InfoPromotionCommand;
        public Xamarin.Forms.Command InfoPromotionCommand
        {
            get { return _InfoPromotionCommand; }
            set
            {
                if (Equals(_InfoPromotionCommand, value))
                {
                    return;
                }
                _InfoPromotionCommand = value;
                RaisePropertyChanged("InfoPromotionCommand");
            }
        }

        Xamarin.Forms.Command _UnitCommand;
        public Xamarin.Forms.Command UnitCommand
        {
            get { return _UnitCommand; }
            set
            {
                if (Equals(_UnitCommand, value))
                {
                    return;
                }
                _UnitCommand = value;
                RaisePropertyChanged("UnitCommand");
            }
        }

        Xamarin.Forms.Command _InfoCommand;
        public Xamarin.Forms.Command InfoCommand
        {
            get { return _InfoCommand; }
            set
            {
                if (Equals(_InfoCommand, value))
                {
                    return;
                }
                _InfoCommand = value;
                RaisePropertyChanged("InfoCommand");
            }
        }

        Xamarin.Forms.Command _FullScreenCommand;
        public Xamarin.Forms.Command FullScreenCommand
        {
            get { return _FullScreenCommand; }
            set
            {
                if (Equals(_FullScreenCommand, value))
                {
                    return;
                }
                _FullScreenCommand = value;
                RaisePropertyChanged("FullScreenCommand");
            }
        }
        /// <summary>
        /// DepartmentCommand, FamilyCommand, LineCommand and SubLineCommand take an int id and
        /// switch the screen to the first matching active product. DepartamentoCommand,
        /// FamiliaCommand and LineaCommand further down take the tapped ButtonImageControl instead
        /// and expand or collapse one level of the category tree.
        /// </summary>
        Xamarin.Forms.Command _DepartmentCommand;
        public Xamarin.Forms.Command DepartmentCommand
        {
            get { return _DepartmentCommand; }
            set
            {
                if (Equals(_DepartmentCommand, value))
                {
                    return;
                }
                _DepartmentCommand = value;
                RaisePropertyChanged("DepartmentCommand");
            }
        }
        Xamarin.Forms.Command _FamilyCommand;
        public Xamarin.Forms.Command FamilyCommand
        {
            get { return _FamilyCommand; }
            set
            {
                if (Equals(_FamilyCommand, value))
                {
                    return;
                }
                _FamilyCommand = value;
                RaisePropertyChanged("FamilyCommand");
            }
        }
        Xamarin.Forms.Command _LineCommand;
        public Xamarin.Forms.Command LineCommand
        {
            get { return _LineCommand; }
            set
            {
                if (Equals(_LineCommand, value))
                {
                    return;
                }
                _LineCommand = value;
                RaisePropertyChanged("LineCommand");
            }
        }
        Xamarin.Forms.Command _SubLineCommand;
        public Xamarin.Forms.Command SubLineCommand
        {
            get { return _SubLineCommand; }
            set
            {
                if (Equals(_SubLineCommand, value))
                {
                    return;
                }
                _SubLineCommand = value;
                RaisePropertyChanged("SubLineCommand");
            }
        }
        /// <summary>
        /// Toggles menuCategory; the int-id category commands close it again after a successful
        /// jump to a product.
        /// </summary>
        Xamarin.Forms.Command _CategoryCommand;
        public Xamarin.Forms.Command CategoryCommand
        {
            get { return _CategoryCommand; }
            set
            {
                if (Equals(_CategoryCommand, value))
                {
                    return;
                }
                _CategoryCommand = value;
                RaisePropertyChanged("CategoryCommand");
            }
        }
        Xamarin.Forms.Command _DepartamentoCommand;
        public Xamarin.Forms.Command DepartamentoCommand
        {
            get { return _DepartamentoCommand; }
            set
            {
                if (Equals(_DepartamentoCommand, value))
                {
                    return;
                }
                _DepartamentoCommand = value;
                RaisePropertyChanged("DepartamentoCommand");
            }
        }
        Xamarin.Forms.Command _FamiliaCommand;
        public Xamarin.Forms.Command FamiliaCommand
        {
            get { return _FamiliaCommand; }
            set
            {
                if (Equals(_FamiliaCommand, value))
                {
                    return;
                }
                _FamiliaCommand = value;
                RaisePropertyChanged("FamiliaCommand");
            }
        }
        Xamarin.Forms.Command _LineaCommand;
        public Xamarin.Forms.Command LineaCommand
        {
            get { return _LineaCommand; }
            set
            {
                if (Equals(_LineaCommand, value))
                {
                    return;
                }
                _LineaCommand = value;
                RaisePropertyChanged("LineaCommand");
            }
        }
        Xamarin.Forms.Command _SubLineaCommand;
        public Xamarin.Forms.Command SubLineaCommand
        {
            get { return _SubLineaCommand; }
            set
            {
                if (Equals(_SubLineaCommand, value))
                {
                    return;
                }
                _SubLineaCommand = value;
                RaisePropertyChanged("SubLineaCommand");
            }
        }
        /// <summary>
        /// Assigned in the constructor and run from the SearchText setter on every text change, so
        /// the shown product follows the text as it is typed.
        /// </summary>
        Xamarin.Forms.Command _SearchCommand;
        public Xamarin.Forms.Command SearchCommand
        {
            get { return _SearchCommand; }
            set
            {
                if (Equals(_SearchCommand, value))
                {
                    return;
                }
                _SearchCommand = value;
                RaisePropertyChanged("SearchCommand");
            }
        }
        Xamarin.Forms.Command _CheckOutCommand;
        public Xamarin.Forms.Command CheckOutCommand
        {
            get { return _CheckOutCommand; }
            set
            {
                if (Equals(_CheckOutCommand, value))
                {
                    return;
                }
                _CheckOutCommand = value;
                RaisePropertyChanged("CheckOutCommand");
            }
        }
        /// <summary>
        /// Receives the Carrete tapped in the related-products carousel; its position field carries
        /// the itemId written when CarruselCategory was filled.
        /// </summary>
        Xamarin.Forms.Command _ChangeProductCommand;
        public Xamarin.Forms.Command ChangeProductCommand
        {
            get { return _ChangeProductCommand; }
            set
            {
                if (Equals(_ChangeProductCommand, value))
                {
                    return;
                }
                _ChangeProductCommand = value;
                RaisePropertyChanged("ChangeProductCommand");
            }
        }
        Xamarin.Forms.Command _ViewCommand;
        public Xamarin.Forms.Command ViewCommand
        {
            get { return _ViewCommand; }
            set
            {
                if (Equals(_ViewCommand, value))
                {
                    return;
                }
                _ViewCommand = value;
                RaisePropertyChanged("ViewCommand");
            }
        }
        /// <summary>
        /// Stock shown for the product, taken from product.existencias and clamped so negative
        /// stock shows as 0.
        /// </summary>
        decimal _inventory;
        public decimal inventory
        {
            get { return _inventory; }
            set
            {
                if (Equals(_inventory, value))
                {
                    return;
                }
                _inventory = value;
                RaisePropertyChanged("inventory");
            }
        }
        /// <summary>
        /// Set to product.Departamento in Fill_Info_Product.
        /// </summary>
        string _category;
        public string category
        {
            get { return _category; }
            set
            {
                if (string.Equals(_category, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _category = value;
                RaisePropertyChanged("category");
            }
        }
        string _nameProduct;
        public string nameProduct
        {
            get { return _nameProduct; }
            set
            {
                if (string.Equals(_nameProduct, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _nameProduct = value;
                RaisePropertyChanged("nameProduct");
            }
        }
        string _code;
        public string code
        {
            get { return _code; }
            set
            {
                if (string.Equals(_code, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _code = value;
                RaisePropertyChanged("code");
            }
        }
        /// <summary>
        /// Filled with product.baseUmSize formatted as text, both in Fill_Info_Product and after
        /// UnitCommand changes the sales unit, so a product with baseUmSize 12 shows "12".
        /// </summary>
        string _baseUmName;
        public string baseUmName
        {
            get { return _baseUmName; }
            set
            {
                if (string.Equals(_baseUmName, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _baseUmName = value;
                RaisePropertyChanged("baseUmName");
            }
        }
        /// <summary>
        /// Empty string rather than null when the product has no notes; InfoCommand tests it with
        /// IsNullOrEmpty to pick between the notes and a fixed message.
        /// </summary>
        string _notes;
        public string notes
        {
            get { return _notes; }
            set
            {
                if (string.Equals(_notes, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _notes = value;
                RaisePropertyChanged("notes");
            }
        }
        /// <summary>
        /// Shown price, copied from product.precio; UnitCommand rewrites it after converting the
        /// price between case and unit.
        /// </summary>
        decimal _priceList;
        public decimal priceList
        {
            get { return _priceList; }
            set
            {
                if (Equals(_priceList, value))
                {
                    return;
                }
                _priceList = value;
                RaisePropertyChanged("priceList");
            }
        }
        string _brand;
        public string brand
        {
            get { return _brand; }
            set
            {
                if (string.Equals(_brand, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _brand = value;
                RaisePropertyChanged("brand");
            }
        }
        string _model;
        public string model
        {
            get { return _model; }
            set
            {
                if (string.Equals(_model, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _model = value;
                RaisePropertyChanged("model");
            }
        }
        string _upcCode;
        public string upcCode
        {
            get { return _upcCode; }
            set
            {
                if (string.Equals(_upcCode, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _upcCode = value;
                RaisePropertyChanged("upcCode");
            }
        }
        string _iconWishList;
        public string iconWishList
        {
            get { return _iconWishList; }
            set
            {
                if (string.Equals(_iconWishList, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _iconWishList = value;
                RaisePropertyChanged("iconWishList");
            }
        }
        decimal _minPrice;
        public decimal minPrice
        {
            get { return _minPrice; }
            set
            {
                if (Equals(_minPrice, value))
                {
                    return;
                }
                _minPrice = value;
                RaisePropertyChanged("minPrice");
            }
        }
        /// <summary>
        /// Breadcrumb text built in Fill_Info_Product from the product's Departamento, Familia,
        /// Linea and SubLinea, joined with " &gt; " up to the deepest level that is not empty.
        /// </summary>
        string _categoriesProduct;
        public string categoriesProduct
        {
            get { return _categoriesProduct; }
            set
            {
                if (string.Equals(_categoriesProduct, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _categoriesProduct = value;
                RaisePropertyChanged("categoriesProduct");
            }
        }
        /// <summary>
        /// Images of the shown product for the main carousel, recreated on each Fill_Info_Product
        /// call; the product's own source is always the first entry, followed by any extra image
        /// URLs that parse as absolute URIs.
        /// </summary>
        ObservableCollection<Carrete> _CarruselImage;
        public ObservableCollection<Carrete> CarruselImage
        {
            get { return _CarruselImage; }
            set
            {
                if (Equals(_CarruselImage, value))
                {
                    return;
                }
                _CarruselImage = value;
                RaisePropertyChanged("CarruselImage");
            }
        }

        /// <summary>
        /// Related products for the second carousel, recreated on each Fill_Info_Product call. Each
        /// entry's position holds the itemId that ChangeProductCommand looks up in ListProducts.
        /// </summary>
        ObservableCollection<Carrete> _CarruselCategory;
        public ObservableCollection<Carrete> CarruselCategory
        {
            get { return _CarruselCategory; }
            set
            {
                if (Equals(_CarruselCategory, value))
                {
                    return;
                }
                _CarruselCategory = value;
                RaisePropertyChanged("CarruselCategory");
            }
        }

        /// <summary>
        /// Flat rows of the tenant's catalogue view whose department is active, loaded in
        /// ListarCatalogo. The expand commands filter these rows by parent id to build the next
        /// tree level on demand.
        /// </summary>
        ObservableCollection<vw_Catalogo> _ArbolCatalogo;
        public ObservableCollection<vw_Catalogo> ArbolCatalogo
        {
            get { return _ArbolCatalogo; }
            set
            {
                if (Equals(_ArbolCatalogo, value))
                {
                    return;
                }
                _ArbolCatalogo = value;
                RaisePropertyChanged("ArbolCatalogo");
            }
        }

        /// <summary>
        /// Quantity shown for the current product. PlusCommand and MinusCommand change it and pass
        /// the product to ValidateList; CompletedCommand is the only place in this file that copies
        /// it into product.cantidad.
        /// </summary>
        decimal _cantidad;
        public decimal cantidad
        {
            get { return _cantidad; }
            set
            {
                if (Equals(_cantidad, value))
                {
                    return;
                }
                _cantidad = value;
                RaisePropertyChanged("cantidad");
            }
        }
        /// <summary>
        /// minus and plus hold image names for the quantity buttons: "minus"/"plus" when active and
        /// "minusGray"/"plusGray" when the quantity is zero. Fill_Info_Product copies them from the
        /// product on each product change.
        /// </summary>
        string _minus;
        public string minus
        {
            get { return _minus; }
            set
            {
                if (string.Equals(_minus, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _minus = value;
                RaisePropertyChanged("minus");
            }
        }
        string _plus;
        public string plus
        {
            get { return _plus; }
            set
            {
                if (string.Equals(_plus, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _plus = value;
                RaisePropertyChanged("plus");
            }
        }
        string _commentary;
        public string commentary
        {
            get { return _commentary; }
            set
            {
                if (string.Equals(_commentary, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _commentary = value;
                RaisePropertyChanged("commentary");
            }
        }
        /// <summary>
        /// name_department, name_family, name_line and name_subline are reset to empty with their
        /// visibility flags set to false on every Fill_Info_Product call, then filled only for
        /// levels the product has, so values from a previous product never remain.
        /// </summary>
        string _name_department;
        public string name_department
        {
            get { return _name_department; }
            set
            {
                if (string.Equals(_name_department, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _name_department = value;
                RaisePropertyChanged("name_department");
            }
        }
        string _name_family;
        public string name_family
        {
            get { return _name_family; }
            set
            {
                if (string.Equals(_name_family, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _name_family = value;
                RaisePropertyChanged("name_family");
            }
        }
        string _name_line;
        public string name_line
        {
            get { return _name_line; }
            set
            {
                if (string.Equals(_name_line, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _name_line = value;
                RaisePropertyChanged("name_line");
            }
        }
        string _name_subline;
        public string name_subline
        {
            get { return _name_subline; }
            set
            {
                if (string.Equals(_name_subline, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _name_subline = value;
                RaisePropertyChanged("name_subline");
            }
        }
        /// <summary>
        /// colorBackgroundCase and colorBackgroundUnit mark the active sales unit: LimeGreen for
        /// the selected one and Gray for the other. A TamañoDeVentaPorItem row for the item means
        /// unit mode; no row means case mode.
        /// </summary>
        Xamarin.Forms.Color _colorBackgroundCase;
        public Xamarin.Forms.Color colorBackgroundCase
        {
            get { return _colorBackgroundCase; }
            set
            {
                if (Equals(_colorBackgroundCase, value))
                {
                    return;
                }
                _colorBackgroundCase = value;
                RaisePropertyChanged("colorBackgroundCase");
            }
        }
        Xamarin.Forms.Color _colorBackgroundUnit;
        public Xamarin.Forms.Color colorBackgroundUnit
        {
            get { return _colorBackgroundUnit; }
            set
            {
                if (Equals(_colorBackgroundUnit, value))
                {
                    return;
                }
                _colorBackgroundUnit = value;
                RaisePropertyChanged("colorBackgroundUnit");
            }
        }
        bool _departmentVisible;
        public bool departmentVisible
        {
            get { return _departmentVisible; }
            set
            {
                if (_departmentVisible == value)
                { return; }
                _departmentVisible = value;
                RaisePropertyChanged("departmentVisible");
            }
        }
        bool _familyVisible;
        public bool familyVisible
        {
            get { return _familyVisible; }
            set
            {
                if (_familyVisible == value)
                { return; }
                _familyVisible = value;
                RaisePropertyChanged("familyVisible");
            }
        }
        bool _lineVisible;
        public bool lineVisible
        {
            get { return _lineVisible; }
            set
            {
                if (_lineVisible == value)
                { return; }
                _lineVisible = value;
                RaisePropertyChanged("lineVisible");
            }
        }
        bool _sublineVisible;
        public bool sublineVisible
        {
            get { return _sublineVisible; }
            set
            {
                if (_sublineVisible == value)
                { return; }
                _sublineVisible = value;
                RaisePropertyChanged("sublineVisible");
            }
        }
        /// <summary>
        /// From product.allowItemUM; a null value is treated as false.
        /// </summary>
        bool _isVisibleUMConfig;
        public bool isVisibleUMConfig
        {
            get { return _isVisibleUMConfig; }
            set
            {
                if (_isVisibleUMConfig == value)
                { return; }
                _isVisibleUMConfig = value;
                RaisePropertyChanged("isVisibleUMConfig");
            }
        }
        bool _menuCategory;
        public bool menuCategory
        {
            get { return _menuCategory; }
            set
            {
                if (_menuCategory == value)
                { return; }
                _menuCategory = value;
                RaisePropertyChanged("menuCategory");
            }
        }


        /// <summary>
        /// A null assignment is ignored instead of clearing the selection, so once an option is
        /// stored it can only be replaced by another non-null option.
        /// </summary>
        public ComboBoxValues OptionMenuSelected
        {
            get { return _optionMenuSelected; }
            set
            {
                if (Equals(_optionMenuSelected, value))
                {
                    return;
                }
                if (value != null)
                {
                    _optionMenuSelected = value;
                    RaisePropertyChanged("OptionMenuSelected");
                }
            }
        }

        /// <summary>
        /// Setting a non-null unit runs UnitCommand with its Name, which is "case" or "Unit" from
        /// ListUM. Setting null stores null and notifies but runs no command. The change
        /// notification fires before the command runs.
        /// </summary>
        UnitItem _selectedUnit;
        public UnitItem SelectedUnit
        {
            get { return _selectedUnit; }
            set
            {
                if (Equals(_selectedUnit, value))
                {
                    return;
                }
                _selectedUnit = value;

                RaisePropertyChanged("SelectedUnit");
                if (_selectedUnit != null)
                {
                    UnitCommand?.Execute(value.Name);
                }
            }
        }

        /// <summary>
        /// Each change runs SearchCommand right after notifying, so the first product matching the
        /// current text is shown as the user types.
        /// </summary>
        string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (string.Equals(_searchText, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _searchText = value;
                RaisePropertyChanged("SearchText");
                SearchCommand?.Execute(value);
            }
        }

        #endregion
        #region Variables 
        /// <summary>
        /// The Orden currently shown. Init sets it from the CheckOut payload; each navigation
        /// command replaces it with an entry found in ListProducts before calling
        /// Fill_Info_Product, and the quantity, unit and exit commands all act on it.
        /// </summary>
        Orden product = new Orden();
        /// <summary>
        /// Extra images of the shown product, excluding its default image, reloaded by
        /// Fill_Info_Product.
        /// </summary>
        List<vw_ImagenesProducto> listImage = new List<vw_ImagenesProducto>();
        /// <summary>
        /// Other products in the same catalogue ids as the shown one, reloaded by Fill_Info_Product
        /// to fill CarruselCategory.
        /// </summary>
        List<ordenModel> listImageCategory = new List<ordenModel>();
        /// <summary>
        /// Full product list received from Init. Entries with cantidad above zero are counted as
        /// cart items, checked for stock and minimum amount, and passed on to checkout.
        /// </summary>
        List<Orden> ListProducts = new List<Orden>();
        vw_EcommerceUsers ecommerceUsers = new vw_EcommerceUsers();
        List<genAttribute> attributes = new List<genAttribute>();
        /// <summary>
        /// Recreated on each Fill_Info_Product call with the two entries "case" and "Unit".
        /// UnitCommand only tests for exactly "case", so any other name switches to unit mode.
        /// </summary>
        public ObservableCollection<UnitItem> ListUM;
        PickerRender pickerUnit = new PickerRender();
        /// <summary>
        /// Helper used for cart list updates (PlusList, MinusList, CompleteList) and for the
        /// configuration visibility checks in Fill_Info_Product.
        /// </summary>
        ValidateList validate = new ValidateList();
        /// <summary>
        /// Customer data from Init. CheckOutCommand sets makeOrder, reads montoMinimoEnOrden and
        /// passes the object on to the checkout page.
        /// </summary>
        clienteModel customerModel = new clienteModel();
        #endregion
        #region Constructor

        /// <summary>
        /// Only builds the commands. The data they read (product, ListProducts, ArbolCatalogo,
        /// customerModel) is supplied by Init and ListarCatalogo, so running a command before Init
        /// works on the empty defaults created by the field initializers.
        /// </summary>
        public CarreteDetailPageModel()
        {

            // Offers three layout choices in an action sheet and returns the chosen title to the
            // previous page model through PopPageModel, closing this page. Cancel leaves the page
            // open.
            ViewCommand = new Xamarin.Forms.Command(async () => {

                try
                {
                    // status is 1 while the action sheet is open, so a second tap in that time
                    // does nothing; it is reset after the sheet closes and also in the catch
                    // block.
                    if (status == 0)
                    {
                        status = 1;


                        string action = await CoreMethods.DisplayActionSheet(ViewTitle, stringCancel, null, LargeTitle, MediumTitle, Details);

                        // The sheet returns the cancel text on Cancel and may return null or empty
                        // when dismissed; both cases skip navigation.
                        if (action != stringCancel && !string.IsNullOrEmpty(action))
                        {
                            await CoreMethods.PopPageModel(action);
                        }

                        status = 0;

                    }
                }
                catch (Exception e)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorShowLayout, stringAccept);
                    Crashes.TrackError(e);
                    status = 0;
                }
            });

            ChangeProductCommand = new Xamarin.Forms.Command<Carrete>(async (Carrete info_product) =>
            {
                try
                {
                    // Looks up the tapped related product by itemId, for example a Carrete with
                    // position 42 selects the Orden whose itemId is 42. When the item is not in
                    // ListProducts the current product stays on screen.
                    Orden temp = ListProducts.Where(p => p.itemId == info_product.position).FirstOrDefault();
                    if (temp == null) return;
                    product = temp;
                    // The related-product catalogue ids are rebuilt from the new product's
                    // DepartamentoId: the genCatalogoId of every active product in that
                    // department. Init, SearchCommand and DepartmentCommand use the same recipe.
                    List<int> catalogo = ListProducts.Where(p => p.active == true && p.DepartamentoId == product.DepartamentoId).Select(p => p.genCatalogoId).ToList();


                    Fill_Info_Product(catalogo);

                }
                catch (Exception e)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, e.Message, stringAccept);
                    Crashes.TrackError(e);
                }
            });

            SearchCommand = new Xamarin.Forms.Command(async () =>
            {
                try
                {
                    if (SearchText.Length > 0)
                    {
                        string producto = SearchText;
                        // Case-insensitive substring match on name, code, Departamento, Familia,
                        // Linea and SubLinea; listPrice is compared with the upper-cased text as
                        // it is. For example "tor" matches a product named "Motor" because "MOTOR"
                        // contains "TOR". The first match in ListProducts order wins.
                        Orden temp = ListProducts.Where(c => c.name.ToUpper().Contains(producto.ToUpper()) || c.code.ToUpper().Contains(producto.ToUpper()) || c.listPrice.Contains(producto.ToUpper()) || c.Departamento.ToUpper().Contains(producto.ToUpper()) || c.Familia.ToUpper().Contains(producto.ToUpper()) || c.Linea.ToUpper().Contains(producto.ToUpper()) || c.SubLinea.ToUpper().Contains(producto.ToUpper())).FirstOrDefault();

                        // No match leaves the current product on screen; exceptions here are only
                        // tracked, with no alert shown to the user.
                        if (temp != null)
                        {
                            product = temp;

                            List<int> catalogo = ListProducts.Where(p => p.active == true && p.DepartamentoId == product.DepartamentoId).Select(p => p.genCatalogoId).ToList();

                            Fill_Info_Product(catalogo);
                        }
                    }

                }
                catch (Exception e)
                {
                    Crashes.TrackError(e);
                }
            });

            DepartamentoCommand = new Xamarin.Forms.Command<ButtonImageControl>(async (ButtonImageControl button) =>
            {
                try
                {
                    // The tapped icon sits in a header row, which sits in the outer row layout
                    // built by ListarCatalogo, so Parent.Parent is that outer layout. Child 0 is
                    // the header; any children after it are the expanded family rows.
                    StackLayout secondLayout = (StackLayout)button.Parent.Parent;
                    // ClassId holds the genDepartamentoId written as text when the icon was
                    // created; an id of 0 does nothing.
                    int catId = Convert.ToInt32(button.ClassId);
                    if (catId != 0)
                    {
                        // More than one child means the level is open, so the tap collapses it.
                        // Removing index 1 repeatedly shifts the remaining rows down until only
                        // the header is left; deeper levels go with their rows because they are
                        // nested inside them.
                        if (secondLayout.Children.Count > 1)
                        {
                            for (int i = 1; secondLayout.Children.Count > 1; ++i)
                            {
                                secondLayout.Children.Remove(secondLayout.Children[1]);
                            }
                        }
                        else
                        {
                            // From the flat ArbolCatalogo rows, keeps those of this department
                            // that have an active family with an id above zero. GroupBy with First
                            // leaves one row per genFamiliaId, so three rows sharing family 7 but
                            // differing in line give a single family entry.
                            var catalogoTable = ArbolCatalogo.Where(a => a.genDepartamentoId == catId && a.genFamiliaId > 0 && a.activeFamilia == true)
                                .GroupBy(a => a.genFamiliaId)
                                .Select(a => a.First());

                            if (catalogoTable != null)
                            {
                                // A department with no active families shows an alert and adds
                                // nothing, so the next tap runs the same check again.
                                if (catalogoTable.Count() == 0)
                                {
                                    await CoreMethods.DisplayAlert(stringTitleMessage, NOT_SUBCATEGORY, stringAccept);

                                }
                                else
                                {
                                    foreach (vw_Catalogo catalogo in catalogoTable)
                                    {
                                        Label labelCategory = new Label();
                                        labelCategory.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                                        labelCategory.Text = "> " + catalogo.Familia.ToUpper();
                                        // Family rows are indented 40, line rows 60 and sub-line
                                        // rows 80, and only the expand commands set these margins,
                                        // so the nesting depth is visible.
                                        labelCategory.Margin = new Thickness(40, 0, 0, 0);


                                        TapGestureRecognizer tapGestureRecognizerCategory = new TapGestureRecognizer();
                                        // Tapping the family row switches to the first product of
                                        // that family through FamilyCommand. Each handler captures
                                        // the foreach variable of its own iteration, so every row
                                        // sends its own genFamiliaId.
                                        tapGestureRecognizerCategory.Tapped += (sender, e) =>
                                        {
                                            FamilyCommand?.Execute(catalogo.genFamiliaId);
                                        };


                                        StackLayout layout = new StackLayout()
                                        {
                                            HorizontalOptions = LayoutOptions.FillAndExpand,

                                        };

                                        StackLayout layoutNameSubcategory = new StackLayout();
                                        layoutNameSubcategory.Margin = new Thickness(0, 0, 20, 0);
                                        layoutNameSubcategory.ClassId = catalogo.genFamiliaId.ToString();
                                        layoutNameSubcategory.BackgroundColor = Color.White;
                                        layoutNameSubcategory.Orientation = StackOrientation.Horizontal;


                                        // The expand icon carries the family id in ClassId. Its
                                        // tap passes the icon itself to FamiliaCommand, which
                                        // finds its row through Parent.Parent exactly as this
                                        // command does for departments.
                                        ButtonImageControl IconCategory = new ButtonImageControl()
                                        {
                                            WidthRequest = 40,
                                            HeightRequest = 40,
                                            Source = ImageSource.FromFile("add"),
                                            IsOpaque = true,
                                            HorizontalOptions = LayoutOptions.EndAndExpand,
                                            VerticalOptions = LayoutOptions.Center,
                                            ClassId = catalogo.genFamiliaId.ToString()
                                        };


                                        TapGestureRecognizer g = new TapGestureRecognizer();
                                        g.Tapped += (sender, e) =>
                                        {
                                            ButtonImageControl Icon = (ButtonImageControl)sender;
                                            FamiliaCommand?.Execute(Icon);
                                        };
                                        IconCategory.GestureRecognizers.Add(g);

                                        layoutNameSubcategory.Children.Add(labelCategory);
                                        layoutNameSubcategory.Children.Add(IconCategory);

                                        layout.GestureRecognizers.Add(tapGestureRecognizerCategory);
                                        layout.Children.Add(layoutNameSubcategory);

                                        // Appended after the header, so the new row sits at index
                                        // 1 or later, which is what the collapse branch removes.
                                        secondLayout.Children.Add(layout);
                                    }
                                }
                            }
                            else
                            {
                                await CoreMethods.DisplayAlert(stringTitleMessage, NOT_SUBCATEGORY, stringAccept);
                            }
                        }
                    }
                }
                catch (Exception error)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorSearchDepartment, stringAccept);
                    Crashes.TrackError(error);
                }
            });
            // Works like DepartamentoCommand one level lower: it toggles the list of active lines
            // under the tapped family. It has no check for a zero id, so a 0 simply matches no
            // lines and shows the alert.
            FamiliaCommand = new Xamarin.Forms.Command<ButtonImageControl>(async (ButtonImageControl button) =>
            {
                try
                {
                    StackLayout secondLayout = (StackLayout)button.Parent.Parent;
                    int catId = Convert.ToInt32(button.ClassId);

                    if (secondLayout.Children.Count > 1)
                    {
                        for (int i = 1; secondLayout.Children.Count > 1; ++i)
                        {
                            secondLayout.Children.Remove(secondLayout.Children[1]);
                        }
                    }
                    else
                    {
                        // Rows of this family with an active line id above zero, reduced to one
                        // row per genLineaId.
                        var catalogoTable = ArbolCatalogo.Where(a => a.genFamiliaId == catId && a.genLineaId > 0 && a.activeLinea == true).GroupBy(a => a.genLineaId)
                          .Select(a => a.First());

                        if (catalogoTable.Count() == 0)
                        {
                            await CoreMethods.DisplayAlert(stringTitleMessage, NOT_SUBCATEGORY, stringAccept);

                        }
                        else
                        {
                            foreach (vw_Catalogo catalogo in catalogoTable)
                            {
                                Label labelSubCategory = new Label();
                                labelSubCategory.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                                labelSubCategory.Text = "> " + catalogo.Linea.ToUpper();
                                labelSubCategory.Margin = new Thickness(60, 0, 0, 0);


                                TapGestureRecognizer tapGestureRecognizerSubCategory = new TapGestureRecognizer();
                                tapGestureRecognizerSubCategory.Tapped += (sender, e) =>
                                {
                                    LineCommand?.Execute(catalogo.genLineaId);
                                };

                                StackLayout layout = new StackLayout()
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand
                                };

                                StackLayout layoutNameSubcategory = new StackLayout();
                                layoutNameSubcategory.Margin = new Thickness(0, 0, 20, 0);
                                layoutNameSubcategory.ClassId = catalogo.genLineaId.ToString();
                                layoutNameSubcategory.BackgroundColor = Color.White;
                                layoutNameSubcategory.Orientation = StackOrientation.Horizontal;


                                ButtonImageControl IconCategory = new ButtonImageControl()
                                {
                                    WidthRequest = 40,
                                    HeightRequest = 40,
                                    Source = ImageSource.FromFile("add"),
                                    IsOpaque = true,
                                    HorizontalOptions = LayoutOptions.EndAndExpand,
                                    VerticalOptions = LayoutOptions.Center,
                                    ClassId = catalogo.genLineaId.ToString()
                                };

                                TapGestureRecognizer g = new TapGestureRecognizer();
                                g.Tapped += (sender, e) =>
                                {
                                    ButtonImageControl Icon = (ButtonImageControl)sender;
                                    LineaCommand?.Execute(Icon);
                                };
                                IconCategory.GestureRecognizers.Add(g);

                                layoutNameSubcategory.Children.Add(labelSubCategory);
                                layoutNameSubcategory.Children.Add(IconCategory);

                                layout.GestureRecognizers.Add(tapGestureRecognizerSubCategory);
                                layout.Children.Add(layoutNameSubcategory);

                                secondLayout.Children.Add(layout);
                            }
                        }
                    }
                }
                catch (Exception error)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorSearchDepartment, stringAccept);
                    Crashes.TrackError(error);
                }
            });
            // Toggles the list of active sub-lines under the tapped line. Sub-lines are the last
            // level: their rows get no expand icon, only a tap that passes genSubLineaId to
            // SubLineaCommand.
            LineaCommand = new Xamarin.Forms.Command<ButtonImageControl>(async (ButtonImageControl button) =>
            {
                try
                {
                    StackLayout secondLayout = (StackLayout)button.Parent.Parent;
                    int catId = Convert.ToInt32(button.ClassId);
                    if (secondLayout.Children.Count > 1)
                    {
                        for (int i = 1; secondLayout.Children.Count > 1; ++i)
                        {
                            secondLayout.Children.Remove(secondLayout.Children[1]);
                        }
                    }
                    else
                    {
                        // Rows of this line with an active sub-line id above zero, reduced to one
                        // row per genSubLineaId.
                        var catalogoTable = ArbolCatalogo.Where(a => a.genLineaId == catId && a.genSubLineaId > 0 && a.activeSubLinea == true).GroupBy(a => a.genSubLineaId)
                          .Select(a => a.First());

                        if (catalogoTable.Count() == 0)
                        {
                            await CoreMethods.DisplayAlert(stringTitleMessage, NOT_SUBCATEGORY, stringAccept);

                        }
                        else
                        {
                            foreach (vw_Catalogo catalogo in catalogoTable)
                            {
                                Label labelsubcategory = new Label();
                                labelsubcategory.Text = "> " + catalogo.SubLinea.ToUpper();
                                labelsubcategory.Margin = new Thickness(80, 0, 0, 0);

                                TapGestureRecognizer tapGestureRecognizerCategory = new TapGestureRecognizer();
                                tapGestureRecognizerCategory.Tapped += (sender, e) =>
                                {
                                    StackLayout category = (StackLayout)sender;
                                    SubLineaCommand?.Execute(catalogo.genSubLineaId);
                                };


                                StackLayout layout = new StackLayout()
                                {
                                    Margin = new Thickness(0, 0, 0, 0),
                                    ClassId = catalogo.genSubLineaId.ToString(),
                                    BackgroundColor = Color.White
                                };

                                layout.GestureRecognizers.Add(tapGestureRecognizerCategory);
                                layout.Children.Add(labelsubcategory);

                                secondLayout.Children.Add(layout);

                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorSearchDepartment, stringAccept);
                    Crashes.TrackError(e);
                }
            });


            CategoryCommand = new Xamarin.Forms.Command(() =>
            {
                menuCategory = menuCategory ? false : true;
            });

            // Switches to the first active product of the given department in ListProducts order,
            // with a loading indicator shown for the duration.
            DepartmentCommand = new Xamarin.Forms.Command<int>(async (int categoryId) => {

                try
                {
                    UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.None);

                    Orden temp = ListProducts.Where(p => p.active == true && p.DepartamentoId == categoryId).FirstOrDefault();

                    if (temp != null)
                    {
                        product = temp;
                        List<int> catalogo = ListProducts.Where(p => p.active == true && p.DepartamentoId == product.DepartamentoId).Select(p => p.genCatalogoId).ToList();

                        // Related products are drawn from the catalogue ids of all active products
                        // in that department, the same list Init builds.
                        Fill_Info_Product(catalogo);
                        menuCategory = false;

                        // HideLoading is called separately in the found branch, the not-found
                        // branch and the catch, so the indicator closes on every path.
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        await CoreMethods.DisplayAlert(stringTitleMessage, "No hay productos para esta categoria.", stringAccept);

                        UserDialogs.Instance.HideLoading();
                    }


                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorSearchDepartment, stringAccept);
                    Crashes.TrackError(ex);
                }
            });
            FamilyCommand = new Xamarin.Forms.Command<int>(async (int categoryId) => {

                try
                {
                    UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.None);
                    // Catalogue ids come from vw_Catalogo rows of this family where both family
                    // and department are active. The same list picks the product and feeds the
                    // related carousel: for family 5 with ids [11, 12], the first active product
                    // with genCatalogoId 11 or 12 is shown, and the other items in 11 and 12
                    // become related products.
                    List<int> familyCatalogo = db.GetList<vw_Catalogo>(c => c.genFamiliaId == categoryId && c.activeFamilia == true && c.activeDepartamento == true).Select(c => c.genCatalogoId).ToList();

                    Orden temp = ListProducts.Where(p => p.active == true && familyCatalogo.Contains(p.genCatalogoId)).FirstOrDefault();

                    if (temp != null)
                    {
                        product = temp;
                        Fill_Info_Product(familyCatalogo);
                        menuCategory = false;
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        await CoreMethods.DisplayAlert(stringTitleMessage, "No hay productos para esta categoria.", stringAccept);

                        UserDialogs.Instance.HideLoading();
                    }
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorSearchDepartment, stringAccept);
                    Crashes.TrackError(ex);
                }
            });

            LineCommand = new Xamarin.Forms.Command<int>(async (int categoryId) => {
                try
                {
                    UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.None);
                    // Same flow as FamilyCommand, with vw_Catalogo filtered by genLineaId and
                    // activeLinea instead of the family fields.
                    List<int> familyCatalogo = db.GetList<vw_Catalogo>(c => c.genLineaId == categoryId && c.activeLinea == true && c.activeDepartamento == true).Select(c => c.genCatalogoId).ToList();

                    Orden temp = ListProducts.Where(p => p.active == true && familyCatalogo.Contains(p.genCatalogoId)).FirstOrDefault();

                    if (temp != null)
                    {
                        product = temp;
                        Fill_Info_Product(familyCatalogo);
                        menuCategory = false;
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        await CoreMethods.DisplayAlert(stringTitleMessage, "No hay productos para esta categoria.", stringAccept);

                        UserDialogs.Instance.HideLoading();
                    }
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorSearchDepartment, stringAccept);
                    Crashes.TrackError(ex);
                }
            });

            SubLineCommand = new Xamarin.Forms.Command<int>(async (int categoryId) => {
                try
                {
                    UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.None);
                    // Same flow as FamilyCommand, with vw_Catalogo filtered by genSubLineaId and
                    // activeSubLinea.
                    List<int> familyCatalogo = db.GetList<vw_Catalogo>(c => c.genSubLineaId == categoryId && c.activeSubLinea == true && c.activeDepartamento == true).Select(c => c.genCatalogoId).ToList();

                    Orden temp = ListProducts.Where(p => p.active == true && familyCatalogo.Contains(p.genCatalogoId)).FirstOrDefault();

                    if (temp != null)
                    {
                        product = temp;
                        Fill_Info_Product(familyCatalogo);
                        menuCategory = false;
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        await CoreMethods.DisplayAlert(stringTitleMessage, "No hay productos para esta categoria.", stringAccept);

                        UserDialogs.Instance.HideLoading();
                    }
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorSearchDepartment, stringAccept);
                    Crashes.TrackError(ex);
                }
            });

            ExitCommand = new Xamarin.Forms.Command(async () =>
            {
                try
                {
                    // Resets variablesGlobal.isVisibleImage before closing, then returns the
                    // product currently shown, which may differ from the one received in Init, to
                    // the previous page model.
                    variablesGlobal.isVisibleImage = 0;
                    await CoreMethods.PopPageModel(product);
                }
                catch (Exception e)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorShowLayout, stringAccept);
                    Crashes.TrackError(e);
                }
            });


            PlusCommand = new Xamarin.Forms.Command(async () =>
            {
                try
                {
                    {
                        // No upper limit is applied here; the buttons switch to their active
                        // images and ValidateList.PlusList receives the product, after which the
                        // cart count and isPending are refreshed.
                        cantidad += 1;

                        minus = "minus";
                        plus = "plus";

                        validate.PlusList(product);
                        shoppingCarItem = ShoppingCarItem();
                        isPending = shoppingCarItem > 0 ? true : false;
                    }
                }
                catch (Exception e)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorChangeQuantity, stringAccept);
                    Crashes.TrackError(e);
                }
            });



            MinusCommand = new Xamarin.Forms.Command(async () =>
            {
                try
                {
                    // At zero no decrement happens; the buttons turn grey and MinusList still
                    // receives the product. Going from 1 to 0 keeps the active images until the
                    // next tap at zero or until CompletedCommand runs.
                    if (cantidad != 0)
                    {
                        cantidad -= 1;
                        // cantidad is a decimal, so a typed value such as 0.5 becomes -0.5 after
                        // the decrement and is clamped back to 0 here.
                        cantidad = cantidad < 0 ? 0 : cantidad;
                        validate.MinusList(product);
                        shoppingCarItem = ShoppingCarItem();
                        isPending = shoppingCarItem > 0 ? true : false;

                    }
                    else
                    {
                        minus = "minusGray";
                        plus = "plusGray";
                        validate.MinusList(product);
                    }
                }
                catch (Exception e)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorChangeQuantity, stringAccept);
                    Crashes.TrackError(e);
                }
            });


            CompletedCommand = new Xamarin.Forms.Command(async () =>
            {
                try
                {
                    // Runs when quantity entry is finished: negative input becomes 0, the value is
                    // stored in product.cantidad and handed to ValidateList.CompleteList, then the
                    // button images follow whether the result is zero and the cart count is
                    // refreshed.
                    cantidad = cantidad < 0 ? 0 : cantidad;
                    product.cantidad = cantidad;
                    validate.CompleteList(product);
                    if (cantidad == 0)
                    {
                        minus = "minusGray";
                        plus = "plusGray";
                    }
                    else
                    {
                        minus = "minus";
                        plus = "plus";
                    }
                    shoppingCarItem = ShoppingCarItem();
                    isPending = shoppingCarItem > 0 ? true : false;

                }
                catch (Exception e)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorChangeQuantity, stringAccept);
                    Crashes.TrackError(e);

                }
            });

            UnitCommand = new Xamarin.Forms.Command<string>(async (string option) =>
            {
                try
                {
                    if (status == 0)
                    {
                        status = 1;

                        // A TamañoDeVentaPorItem row for this item means it is currently sold by
                        // unit and holds the original unit of measure id needed to switch back.
                        var exist = db.Get<TamañoDeVentaPorItem>(a => a.itemId == product.itemId);

                        // "case" restores case mode only when a row exists: the original itemUM is
                        // reloaded (only if still active), the price is reset from precioBase, and
                        // the row is deleted. Without a row only the colours change.
                        if (option.Equals("case"))
                        {
                            colorBackgroundCase = Color.LimeGreen;
                            colorBackgroundUnit = Color.Gray;

                            if (exist != null)
                            {
                                itemUM um = db.Get<itemUM>(u => u.itemUMId == exist.original_UM_Id && u.active == true);

                                if (um != null)
                                {
                                    product.baseItemUMId = um.itemUMId;
                                    product.baseUmName = um.name;
                                    product.baseUmSize = um.umsize;
                                }

                                product.listPrice = product.precioBase.ToString();
                                product.precio = product.precioBase;


                                db.Delete(exist);

                            }

                        }
                        else
                        {
                            colorBackgroundCase = Color.Gray;
                            colorBackgroundUnit = Color.LimeGreen;
                            // Any other option switches to unit mode only when no row exists yet,
                            // so a second "Unit" tap changes nothing but the colours. The row is
                            // inserted first so the original baseItemUMId is kept for the way
                            // back.
                            if (exist == null)
                            {
                                db.Insert(new Modelo.TamañoDeVentaPorItem()
                                {
                                    itemId = product.itemId,
                                    original_UM_Id = product.baseItemUMId
                                });

                                // The target unit is the first active itemUM with umsize 1. If
                                // none exists the row is still inserted but price and unit stay
                                // unchanged.
                                var item = db.GetList<itemUM>().Where(u => u.umsize == 1 && u.active == true).FirstOrDefault();

                                if (item != null)
                                {
                                    // Converts the case price to a unit price. A case of 12 priced
                                    // 60 becomes 60 / 12 = 5. A size of 1 multiplies by 1 and
                                    // leaves the price unchanged, and a size of 0 or less also
                                    // multiplies by 1.
                                    if (product.baseUmSize > 1)
                                    {
                                        product.precio = product.precio / Convert.ToDecimal(product.baseUmSize);
                                        product.listPrice = product.precio.ToString();

                                    }
                                    else
                                    {
                                        product.precio = product.precio * Convert.ToDecimal(product.baseUmSize > 0 ? product.baseUmSize : 1);
                                        product.listPrice = product.precio.ToString();
                                    }

                                    product.baseItemUMId = item.itemUMId;
                                    product.baseUmName = item.name;
                                    product.baseUmSize = item.umsize;
                                }

                            }
                        }

                        // The line total uses the new precio and product.cantidad, not the
                        // cantidad property, so a quantity not yet confirmed by CompletedCommand
                        // is not included.
                        product.totalAmount = product.precio * product.cantidad;


                        priceList = product.precio;
                        baseUmName = $"{product.baseUmSize}";
                    }

                    // status is reset after the guarded block and also in the catch block, so a
                    // failed unit change does not block later taps.
                    status = 0;

                }
                catch (Exception e)
                {
                    Crashes.TrackError(e);
                    status = 0;

                }
            });

            InfoCommand = new Xamarin.Forms.Command(async () =>
            {
                try
                {
                    if (status == 0)
                    {
                        status = 1;
                        // notes is never null after Fill_Info_Product, so the empty check decides
                        // between a fixed "no description" alert and showing the notes themselves.
                        if (string.IsNullOrEmpty(notes))
                        {
                            await CoreMethods.DisplayAlert(stringTitleMessage, "Producto no tiene descripción.", stringAccept);
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert("Descripción", notes, stringAccept);
                        }

                        status = 0;

                    }
                }
                catch (Exception e)
                {
                    Crashes.TrackError(e);
                    status = 0;

                }
            });


            FullScreenCommand = new Xamarin.Forms.Command(async () =>
            {
                int position = 0;
                // Reads the current slide from the carousel named "carousel" on the page; if it is
                // not found the full-screen view opens at position 0.
                var c = CurrentPage.FindByName<CarouselView.FormsPlugin.Abstractions.CarouselViewControl>("carousel");

                if (c != null)
                {
                    position = c.Position;
                }


                // Passes the same CarruselImage collection and the shown product, so the
                // full-screen page starts on the slide the user was viewing.
                await CoreMethods.PushPageModel<Products.FullScreenImagePageModel>(new ParameterCarrete()
                {
                    position = position,
                    Images = CarruselImage,
                    product = product
                });
            });

            CheckOutCommand = new Xamarin.Forms.Command(async () =>
            {
                try
                {
                    if (status == 0 )
                    {
                        // The inner finally resets status on every path out of the checks,
                        // including the early return when stock blocks the order.
                        try
                        {
                            status = 1;

                            // makeOrder is set to true before the checks, so the message branches
                            // below that test it pick the Order variants in this command.
                            customerModel.makeOrder = true;
                            

                            // At least one product must have a quantity above zero; otherwise the
                            // minimum-item message is shown and nothing is pushed.
                            if (ListProducts.Where(a => a.cantidad > 0).ToList().Count > 0)
                            {
                                                    
                                // Looks for an active SM104 configuration row for the connected
                                // user's tenant. Without one the stock check is skipped entirely.
                                Renmetor.Modelo.SQL.vw_Config config = db.Get<Renmetor.Modelo.SQL.vw_Config>(a => a.code.Equals("SM104") && a.tenantId == userConnected.tenantId && a.active == true);
                                if (config != null)
                                {
                                    var list = ListProducts.Where(a => a.outStocklb == true && a.cantidad > 0);
                                    // With flagged items in the cart (outStocklb with a quantity),
                                    // parameter "1" blocks checkout with a message, "0" only warns
                                    // and lets checkout continue, and any other value skips the
                                    // check.
                                    if (config.parameter == "1" && list.Count() > 0)
                                    {
                                        string  message = "";
                                        if(customerModel.makeOrder)
                                        {
                                            message = MessageValidateInventoryOrder;
                                        }
                                        else
                                        {
                                            message = MessageValidateInventoryInvoice;
                                        }

                                        await CoreMethods.DisplayAlert(stringTitleMessage, message, stringAccept);

                                        return;
                                    }
                                    else if (config.parameter == "0" && list.Count() > 0)
                                    {
                                        string message = "";
                                        if (customerModel.makeOrder)
                                        {
                                            message = MessageValidateInventoryOrder2;
                                        }
                                        else
                                        {
                                            message = MessageValidateInventoryInvoice2;
                                        }
                                        await CoreMethods.DisplayAlert(stringTitleMessage, message, stringAccept);

                                    }
                                }
                                
                                // When a minimum order amount is set, the balance that
                                // promotion.calcularBalance computes over all of ListProducts must
                                // reach it. With a minimum of 100 and a balance of 80 the alert
                                // shows the minimum message followed by the currency symbol and
                                // 100, and no page is pushed.
                                if (customerModel.montoMinimoEnOrden != null)
                                {
                                    if (promotion.calcularBalance(new ObservableCollection<Orden>(ListProducts)) >= customerModel.montoMinimoEnOrden)
                                    {

                                        // In this branch the selected products are those with
                                        // totalAmount above zero; the full list and the customer
                                        // data are passed along as well.
                                        await CoreMethods.PushPageModel<Tablet.CheckoutCatalogoPageModel>(new CheckOut()
                                        {
                                            ProductSelected = ListProducts.Where(a => a.totalAmount > 0).ToList(),
                                            ProductList = ListProducts.ToList(),
                                            CustomerInfo = customerModel,
                                        });


                                    }
                                    else
                                    {
                                        string message = "";
                                        if (customerModel.makeOrder)
                                        {
                                            message = $"{MessageValidateMinPriceOrder}{stringSymbol}{customerModel.montoMinimoEnOrden}";
                                        }
                                        else
                                        {
                                             message = $"{MessageValidateMinPriceInvoice}{stringSymbol}{customerModel.montoMinimoEnOrden}";
                                        }
                                        await CoreMethods.DisplayAlert(stringTitleMessage, message, stringAccept);
                                    }
                                }
                                else
                                {

                                    // Without a minimum amount, products are selected by cantidad
                                    // above zero and checkout opens directly.
                                    await CoreMethods.PushPageModel<Tablet.CheckoutCatalogoPageModel>(new CheckOut()
                                    {
                                        ProductSelected = ListProducts.Where(a => a.cantidad > 0).ToList(),
                                        ProductList = ListProducts.ToList(),
                                        CustomerInfo = customerModel,
                                    });
                                }

                            }
                            else
                            {
                                string message = "";
                                if (customerModel.makeOrder)
                                {
                                    message = MessageMinItemOrder;
                                }
                                else
                                {
                                     message = MessageMinItemInvoice;
                                }
                                await CoreMethods.DisplayAlert(stringTitleMessage, message, stringAccept);
                            }
                        }
                        finally
                        {
                            status = 0;
                        }
                    }
                }
                catch (Exception e)
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorShowLayout, stringAccept);
                    Crashes.TrackError(e);
                    status = 0;
                }
            });

        }
        #endregion 


        /// <summary>
        /// initData must be a CheckOut, since it is cast directly. The two page elements are found
        /// first because Fill_Info_Product clears CustomFields and ListarCatalogo clears
        /// departamento.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            CustomFields = CurrentPage.FindByName<StackLayout>("Attributes");
            departamento = CurrentPage.FindByName<StackLayout>("Departamento");
            CheckOut checkOut = (CheckOut)initData;
            product = checkOut.producto;
            ListProducts = checkOut.ProductList;
            customerModel = checkOut.CustomerInfo;
            // The cart count is set from the received list before the product is displayed, so the
            // badge is correct as soon as the page appears.
            shoppingCarItem = ShoppingCarItem();
            isPending = shoppingCarItem > 0 ? true : false;
            List<int> catalogo = ListProducts.Where(p => p.active == true && p.DepartamentoId == product.DepartamentoId).Select(p => p.genCatalogoId).ToList();
            Fill_Info_Product(catalogo);
            // Runs after Fill_Info_Product and also loads ArbolCatalogo, which the expand commands
            // need before any tree icon is tapped.
            ListarCatalogo();
        }

        #region Metodos
        /// <summary>
        /// Counts products, not units: 3 of one product and 2 of another give 2.
        /// </summary>
        public int ShoppingCarItem()
        {
            int count = ListProducts.Where(c => c.cantidad > 0).Count();
            return count;
        }

        /// <summary>
        /// Rebuilds the top tree level from db.GetArbol for the connected tenant, while
        /// ArbolCatalogo is loaded separately as the flat view used to expand lower levels. Each
        /// department gets an outer row whose tap jumps to a product through DepartmentCommand and
        /// a header with a plus icon whose tap expands the row through DepartamentoCommand. Calling
        /// it again clears everything, which collapses all open levels.
        /// </summary>
        public void ListarCatalogo()
        {

            departamento.Children.Clear();
            List<vw_Catalogo> arbolCatalogo = db.GetArbol(userConnected.tenantId);
            ArbolCatalogo = new ObservableCollection<vw_Catalogo>(db.GetList<vw_Catalogo>(a => a.tenantId == userConnected.tenantId && a.activeDepartamento == true));



            foreach (var catalogo in arbolCatalogo)
            {

                Label labelCategory = new Label();
                labelCategory.Text = "> " + catalogo.Departamento.ToUpper();
                labelCategory.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                labelCategory.FontAttributes = FontAttributes.Bold;
                labelCategory.HorizontalOptions = LayoutOptions.Start;


                TapGestureRecognizer tapGestureRecognizerCategory = new TapGestureRecognizer();
                tapGestureRecognizerCategory.Tapped += (sender, e) =>
                {
                    StackLayout category = (StackLayout)sender;
                    DepartmentCommand?.Execute(catalogo.genDepartamentoId);
                };


                StackLayout layout = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,

                };

                StackLayout layoutNameCategory = new StackLayout();
                layoutNameCategory.Margin = new Thickness(20, 10, 20, 0);
                // Both the header and its icon carry the department id in ClassId;
                // DepartamentoCommand reads it from the icon.
                layoutNameCategory.ClassId = catalogo.genDepartamentoId.ToString();
                layoutNameCategory.BackgroundColor = Color.WhiteSmoke;
                layoutNameCategory.Orientation = StackOrientation.Horizontal;
                layoutNameCategory.HorizontalOptions = LayoutOptions.FillAndExpand;

                ButtonImageControl IconCategory = new ButtonImageControl()
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Source = ImageSource.FromFile("add"),
                    IsOpaque = true,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    ClassId = catalogo.genDepartamentoId.ToString()
                };

                TapGestureRecognizer g = new TapGestureRecognizer();
                g.Tapped += (sender, e) =>
                {
                    ButtonImageControl Icon = (ButtonImageControl)sender;
                    DepartamentoCommand?.Execute(Icon);
                };
                IconCategory.GestureRecognizers.Add(g);

                layoutNameCategory.Children.Add(labelCategory);
                layoutNameCategory.Children.Add(IconCategory);


                layout.GestureRecognizers.Add(tapGestureRecognizerCategory);
                layout.Children.Add(layoutNameCategory);

                departamento.Children.Add(layout);
            }
        }

        /// <summary>
        /// Copies the current product into the bound properties and reloads its images, related
        /// products and attribute views. ListCatalogoId only decides which other products appear in
        /// the related carousel. The carousels and CustomFields are recreated or cleared on every
        /// call, so nothing from the previous product remains.
        /// </summary>
        public void Fill_Info_Product(List<int> ListCatalogoId)
        {
            TitleHeader = product.lbName;
            Icon = "";
            minus = product.minus;
            plus = product.plus;
            cantidad = product.cantidad;
            CarruselImage = new ObservableCollection<Carrete>();
            CarruselCategory = new ObservableCollection<Carrete>();
            // The default image is excluded here because product.source is added separately as the
            // first slide.
            listImage = db.GetList<vw_ImagenesProducto>(a => a.tenantId == userConnected.tenantId && a.itemId == product.itemId && a.genImagenesProductoId != product.defaultImageId && a.active == true);

            // Related products are the active ordenModel rows in the given catalogue ids,
            // excluding the shown item itself.
            listImageCategory = db.GetList<ordenModel>(p => p.active == true && ListCatalogoId.Contains(p.genCatalogoId) && p.itemId != product.itemId).ToList();
            nameProduct = product.name;
            code = product.code;
            priceList = product.precio;
            baseUmName = $"{product.baseUmSize}";
            notes = string.IsNullOrEmpty(product.notes) ? "" : product.notes;
            iconWishList = product.iconWishList;
            category = product.Departamento;
            // Negative stock is shown as 0, for example existencias of -3 displays 0.
            inventory = Convert.ToDecimal(product.existencias) < 0 ? 0 : Convert.ToDecimal(product.existencias);
            minPrice = Convert.ToDecimal(product.minPrice);
            ecommerceUsers = db.Get<vw_EcommerceUsers>(a => a.userLoginId == userConnected.userLoginId);
            isVisibleUMConfig = product.allowItemUM.HasValue ? Convert.ToBoolean(product.allowItemUM) : false;
            ListUM = new ObservableCollection<UnitItem>(){
                new UnitItem() { Name = "case" },
                new UnitItem() { Name = "Unit"}
            };
            brand = product.brand;
            model = product.modelo;
            upcCode = product.upcCode;

            baseUmCodeVisible = validate.IsShowElement(db, "SM113");
            inventoryVisible = validate.IsShowElement(db, "SM114");
            minPriceVisible = validate.IsShowElement(db, "SM115");
            brandVisible = validate.IsShowElement(db, "SM127");
            modelVisible = validate.IsShowElement(db, "SM128");

            bool isTablet = validate.IsShowElement(db, "SM130");
            validateSize = isTablet == true ? 10 : 20;

            name_department = "";
            departmentVisible = false;
            categoriesProduct = "";
            name_family = "";
            familyVisible = false;
            name_line = "";
            lineVisible = false;
            name_subline = "";
            sublineVisible = false;

            // The breadcrumb is rebuilt at each level, each longer string replacing the previous
            // one. Departamento "Tools" and Familia "Hand" with no Linea give "Tools > Hand"; an
            // empty Familia with Linea "Saws" gives "Tools >  > Saws".
            if (!string.IsNullOrEmpty(product.Departamento))
            {
                name_department = product.Departamento;
                departmentVisible = true;
                categoriesProduct = $"{name_department}";
            }
            if (!string.IsNullOrEmpty(product.Familia))
            {
                name_family = product.Familia;
                familyVisible = true;
                categoriesProduct = $"{name_department} > {name_family}";
            }
            if (!string.IsNullOrEmpty(product.Linea))
            {
                name_line = product.Linea;
                lineVisible = true;
                categoriesProduct = $"{name_department} > {name_family} > {name_line}";
            }
            if (!string.IsNullOrEmpty(product.SubLinea))
            {
                name_subline = product.SubLinea;
                sublineVisible = true;
                categoriesProduct = $"{name_department} > {name_family} > {name_line} > {name_subline}";
            }

            // The same row that UnitCommand inserts and deletes decides which unit button is
            // highlighted when the product is shown.
            TamañoDeVentaPorItem exist = db.Get<Modelo.TamañoDeVentaPorItem>(a => a.itemId == product.itemId);
            if (exist != null)
            {
                colorBackgroundCase = Color.Gray;
                colorBackgroundUnit = Color.LimeGreen;
            }
            else
            {
                colorBackgroundCase = Color.LimeGreen;
                colorBackgroundUnit = Color.Gray;
            }

            // Extra images are added only when there is at least one; entries whose URL does not
            // parse as an absolute URI are skipped instead of failing.
            if (listImage.Count > 0)
            {
                CarruselImage.Add(new Carrete() { source = product.source });
                foreach (var image in listImage)
                {
                    if (!Uri.TryCreate(image.URLImagen, UriKind.Absolute, out var imageUri))
                        continue;
                    var imageSource = ImageSource.FromUri(imageUri);

                    CarruselImage.Add(new Carrete() { source = imageSource });
                }
            }
            else
            {
                CarruselImage.Add(new Carrete() { source = product.source });
            }
            CustomFields.Children.Clear();
            // Kept in a field because SetValue later looks up the edited attribute in this list by
            // genCusFldId.
            attributes = db.GetList<genAttribute>(a => a.fieldId == product.itemId && a.keyCodeTableName.Equals("ITEMTBL") && a.active == true && a.activeXref == true);
            if (attributes != null)
            {
                foreach (var attribute in attributes)
                {
                    List<ComboBoxValues> list = db.GetValueCombobox(attribute.genCusFldId);


                    // Combo attributes with a stored valueId above zero preselect that picker
                    // index; all others start at index 0. SetValue writes SelectedIndex back into
                    // valueId, so the stored value is a position in the list returned by
                    // GetValueCombobox.
                    if (attribute.valueId > 0 && attribute.keyCodeType.Equals("COMBOTYPE"))
                    {
                        CreateAttributesView(list, attribute.FielName, attribute.valueId);
                    }
                    else
                    {
                        CreateAttributesView(list, attribute.FielName, 0);
                    }
                }
            }
            // Only custom fields that are not combos are shown as text here, since combo values
            // are already covered by the pickers above.
            List<CustomField> customFieldList = db.GetList<CustomField>().Where(a => a.regId == product.itemId && a.keyCodeTableName.Equals("ITEMTBL")).ToList();

            foreach (var c in customFieldList)
            {

                if (!c.keyCodeType.Equals("COMBOTYPE"))
                {
                    CreateCustomFieldsView(c.value, c.FielName);
                }
            }

            if (listImageCategory.Count > 0)
            {
                // Inside this loop `product` is the ordenModel row, not the shown Orden field.
                foreach (ordenModel product in listImageCategory)
                {
                    if (!string.IsNullOrEmpty(product.UrlImage))
                    {
                        // Each entry's position is the related item's itemId, which
                        // ChangeProductCommand uses to find the Orden.
                        var imageSource = ImageSource.FromUri(new Uri(product.UrlImage));

                        CarruselCategory.Add(new Carrete() { source = imageSource, position = product.itemId });
                    }
                    else
                    {
                        // Without a URL, the image is decoded from the base64 imageDefault string;
                        // the bytes are captured once and the stream factory opens a new
                        // MemoryStream each time the image loads.
                        byte[] imageBytes = Convert.FromBase64String(product.imageDefault);


                        var imageSource = ImageSource.FromStream(() => new MemoryStream(imageBytes));

                        CarruselCategory.Add(new Carrete() { source = imageSource, position = product.itemId });
                    }
                }
                IsExistProductCategory = true;
                IsNotExistProductCategory = false;
            }
            else
            {
                IsExistProductCategory = false;
                IsNotExistProductCategory = true;
            }

        }

        /// <summary>
        /// For guest users it asks whether to register and opens CreationFormPageModel with true on
        /// a yes; it returns false for every guest whatever the answer, and true for everyone else.
        /// </summary>
        public async Task<bool> ValidateGuest()
        {

            if (userConnected.isGuest)
            {
                bool response = await CoreMethods.DisplayAlert(stringTitleMessage, ValidateGuestUserMain, yes, no);

                if (response == true)
                {
                    await CoreMethods.PushPageModel<Security.CreationFormPageModel>(true);
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion


        #region Componentes
        /// <summary>
        /// Carousel entry: position is the related product's itemId in CarruselCategory and stays 0
        /// for the main image slides.
        /// </summary>
        public class Carrete
        {
            public ImageSource source { get; set; }
            public int position { get; set; }
            public string name { get; set; }
        }
        /// <summary>
        /// Sales unit option shown to the user; Name is the exact string passed to UnitCommand.
        /// </summary>
        public class UnitItem
        {
            public string Name { get; set; }
        }
        #endregion

        #region Parameters
        /// <summary>
        /// Payload for the full-screen image page: the starting slide, the image collection and the
        /// shown product.
        /// </summary>
        public class ParameterCarrete
        {
            public int position { get; set; }
            public ObservableCollection<Carrete> Images { get; set; }
            public Orden product { get; set; }
        }
        #endregion

        #region Componente custon Fields


        /// <summary>
        /// Adds a title label followed by a picker listing the combo options by
        /// genCusComboboxvalue. SelectedIndex is set before the SelectedIndexChanged handler is
        /// attached, so the preselection does not call SetValue and write to the database.
        /// </summary>
        private void CreateAttributesView(List<ComboBoxValues> options, string name, int position)
        {
            PickerRender c_option = new PickerRender()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40,
                ItemsSource = options,
                Title = name,
                FontFamily = "SF-Pro-Display-Bold.otf#SF Pro Display Bold"
            };
            c_option.ItemDisplayBinding = new Binding("genCusComboboxvalue");
            c_option.SelectedIndex = position;
            c_option.SelectedIndexChanged += new EventHandler(SetValue);


            Label title = new Label()
            {
                Text = name
            };
            CustomFields.Children.Add(title);
            CustomFields.Children.Add(c_option);
        }
        /// <summary>
        /// Adds a read-only pair of labels, the field name in a small font above its value.
        /// </summary>
        private void CreateCustomFieldsView(string value, string name)
        {
            Label c_value = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = value,
            };
            Label title = new Label()
            {
                Text = name,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            };

            CustomFields.Children.Add(title);
            CustomFields.Children.Add(c_value);
        }

        /// <summary>
        /// Saves a picker change: the attribute is found by the chosen option's genCusFldId, its
        /// valueId becomes the picker index and its stringValue the option text, and the row is
        /// updated in db. Picking the third option stores valueId 2.
        /// </summary>
        public void SetValue(object sender, EventArgs e)
        {
            PickerRender picker = (PickerRender)sender;
            ComboBoxValues option = (ComboBoxValues)picker.SelectedItem;

            genAttribute att = attributes.Where(a => a.genCusFldId == option.genCusFldId).FirstOrDefault();
            att.valueId = picker.SelectedIndex;
            att.stringValue = option.genCusComboboxvalue;
            db.Update(att);

        }

        #endregion
    }
}
