/*
 * Runs a product detail screen used while building an order. Init takes a CheckOut with the chosen
 * product and the full product list. It copies the product's fields into bindable properties,
 * builds an image carousel, picks case or unit sale size from a stored per-item row, and adds a
 * picker or entry for each active custom attribute. The quantity commands change the page
 * quantity, recompute the promotion balance over products with a positive quantity and store a
 * cart count. The unit command rescales the price between the item's measure and a size-one unit,
 * and checkout validates the selection, saves the cart and navigates on. Several handlers use the
 * inherited status field as a busy guard, so a second tap while one call awaits is ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Plugin.SecureStorage;
using Renmetor.Controls;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.PageModels.Ecommerce;
using Renmetor.PageModels.Order;
using Renmetor.PageModels.Security;
using Renmetor.PageModels.Tablet;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using CarouselView.FormsPlugin.Abstractions;
using FreshMvvm;

namespace Renmetor.PageModels.Products
{
    /// <summary>
    /// Page model behind the product detail page; it must be initialised through Init with a
    /// CheckOut before its commands are used, because most of them read product, orderInfo or
    /// customer set there.
    /// </summary>
    public class ProductDetailPageModel : BasePageModel
    {
        #region variables
        // status values of this page: free, busy
        const int FAIL = 0, SUCCESS = 1;
        /// <summary>
        /// Active custom attributes of the shown item, loaded in Init; SetValue looks entries up
        /// here by genCusFldId and writes the picked value back to the database.
        /// </summary>
        List<genAttribute> attributes = new List<genAttribute>();
        /// <summary>
        /// Replaced in Init by the page's own "pickerUnit" control, so this initial instance is
        /// only a placeholder until the page is found.
        /// </summary>
        PickerRender pickerUnit = new PickerRender();
        /// <summary>
        /// Sale size choices, filled in Init with exactly two entries, CASE then UNIT; SelectedUnit
        /// is set by matching Name against these constants.
        /// </summary>
        public ObservableCollection<UnitItem> ListUM;
        #endregion

        #region Initialization
        /// <summary>
        /// Wires every command to its handler; listCategoryOne starts empty and is only filled once
        /// Init runs.
        /// </summary>
        public ProductDetailPageModel()
        {
            listCategoryOne = new ObservableCollection<Orden>();
            ExitCommand = new Command(ExitCommandExecute);
            FavoriteCommand = new Command(FavoriteCommandExcute);
            CheckOutCommand = new Command(CheckOutCommandExecute);
            PlusCommand = new Command(PlusCommandExcute);
            MinusCommand = new Command(MinusCommandExcute);
            CompletedCommand = new Command(CompletedCommandExecute);
            UnitCommand = new Command<UnitItem>(UnitCommandExecute);
            InfoCommand = new Command(InfoCommandExecute);
            FullScreenCommand = new Command(FullScreenCommandExecute);
            InfoPromotionCommand = new Command(InfoPromotionCommandExecute);
        }

        /// <summary>
        /// Fills the page from the CheckOut in initData; any exception here is reported to App
        /// Center and leaves status at FAIL, so the guarded commands can still run.
        /// </summary>
        public override void Init(object initData)
        {
            try
            {
                base.Init(initData);
                // The attribute container has to be found before the attribute loop below, since
                // CreateAttributesView and CreateCustomFieldsView add their controls to
                // CustomFields.
                CustomFields = CurrentPage.FindByName<StackLayout>("Attributes");
                // A non-CheckOut initData throws InvalidCastException here, which the catch below
                // reports, and the rest of the page stays unfilled.
                orderInfo = (CheckOut)initData;
                product = orderInfo.producto;
                TitleHeader = Details;
                Icon = string.Empty;
                // Keeps only products with a positive quantity; the balance and the checkout both
                // work on this filtered copy, not on orderInfo.ProductList.
                listCategoryOne = new ObservableCollection<Orden>(orderInfo.ProductList.Where(a => a.cantidad > 0));
                minus = product.minus;
                plus = product.plus;
                cantidad = product.cantidad;
                CarruselImage = new ObservableCollection<Carrete>();
                // Extra images for the carousel: rows of the current tenant and item that are
                // active, leaving out the product's default image, which is added separately so it
                // is not shown twice.
                listImage = db.GetList<vw_ImagenesProducto>(a => a.tenantId == userConnected.tenantId && a.itemId == product.itemId
                && a.genImagenesProductoId != product.defaultImageId && a.active == true);
                nameProduct = product.name;
                code = product.code;
                priceList = product.precio;
                // baseUmName shows the unit size as text (for example 12 becomes "12"), not the
                // unit's name.
                baseUmName = product.baseUmSize.ToString();
                notes = product.notes;
                iconWishList = product.iconWishList;
                category = product.Departamento;
                // Negative stock is shown as zero: existencias of -5 gives 0, and 12 gives 12; the
                // stock colour below depends on this clamped value.
                inventory = Convert.ToDecimal(product.existencias) < 0 ? 0 : Convert.ToDecimal(product.existencias);
                minPrice = Convert.ToDecimal(product.minPrice);
                // The e-commerce user record supplies the accountId used by the wish-list calls in
                // FavoriteCommandExcute.
                ecommerceUsers = db.Get<vw_EcommerceUsers>(a => a.userLoginId == userConnected.userLoginId);
                // The unit-of-measure option is shown only when allowItemUM has a value and that
                // value is true; null counts as false.
                isVisibleUMConfig = product.allowItemUM.HasValue ? Convert.ToBoolean(product.allowItemUM) : false;
                colorBgStock = inventory > 0 ? "Green" : "Red";
                // Balance is the promotion total over the filtered list, and checkout compares it
                // with the customer's minimum order amount.
                balance = promotion.calcularBalance(listCategoryOne);
                ListUM = new ObservableCollection<UnitItem>
                {
                    new UnitItem { Name = CASE },
                    new UnitItem { Name = UNIT }
                };
                // Loads customer, which checkout needs for the minimum amount and
                // AddItemInShoppingCar needs for the account id.
                GetInfoUser();
                if (ListUM == null)
                {
                    ListUM = new ObservableCollection<UnitItem>();
                }

                // The picker is bound by code to SelectedUnit and shows each UnitItem by its Name.
                pickerUnit = CurrentPage.FindByName<PickerRender>("pickerUnit");
                pickerUnit.ItemDisplayBinding = new Binding("Name");
                pickerUnit.SetBinding(Picker.SelectedItemProperty, "SelectedUnit");
                pickerUnit.SelectedItem = SelectedUnit;
                pickerUnit.ItemsSource = ListUM;
                // A TamanoDeVentaPorItem row for the item means the unit size was chosen before,
                // so UNIT is preselected; with no row, CASE is. Setting SelectedUnit runs
                // UnitCommand, and because this choice matches the stored row, that call recolours
                // the buttons and refreshes the price without inserting or deleting a row.
                if (db.Get<TamanoDeVentaPorItem>(a => a.itemId == product.itemId) != null)
                {
                    SelectedUnit = ListUM.Where(a => a.Name.Equals(UNIT)).FirstOrDefault();
                }
                else
                {
                    SelectedUnit = ListUM.Where(a => a.Name.Equals(CASE)).FirstOrDefault();
                }
                brand = product.brand;
                model = product.modelo;
                upcCode = product.upcCode;
                // Each field's visibility comes from validate.IsShowElement with a setting code,
                // read from the local database.
                baseUmCodeVisible = validate.IsShowElement(db, "SM113");
                inventoryVisible = validate.IsShowElement(db, "SM114");
                minPriceVisible = validate.IsShowElement(db, "SM115");
                brandVisible = validate.IsShowElement(db, "SM127");
                modelVisible = validate.IsShowElement(db, "SM128");
                // Each taxonomy label becomes visible only when its text is non-empty; the flags
                // are never set back to false here, so they keep their default until then.
                if (!string.IsNullOrEmpty(product.Departamento))
                {
                    name_department = product.Departamento;
                    departmentVisible = true;
                }
                if (!string.IsNullOrEmpty(product.Familia))
                {
                    name_family = product.Familia;
                    familyVisible = true;
                }
                if (!string.IsNullOrEmpty(product.Linea))
                {
                    name_line = product.Linea;
                    lineVisible = true;
                }
                if (!string.IsNullOrEmpty(product.SubLinea))
                {
                    name_subline = product.SubLinea;
                    sublineVisible = true;
                }
                // Same check as above, repeated to colour the two size buttons: the selected size
                // gets LimeGreen and the other gets Gray.
                if (db.Get<TamanoDeVentaPorItem>(a => a.itemId == product.itemId) != null)
                {
                    colorBackgroundCase = Color.Gray;
                    colorBackgroundUnit = Color.LimeGreen;
                }
                else
                {
                    colorBackgroundCase = Color.LimeGreen;
                    colorBackgroundUnit = Color.Gray;
                }
                // The product's own image always comes first in the carousel. With extra rows,
                // each one follows in query order, and a URL that is not a valid absolute URI is
                // skipped rather than added.
                if (listImage.Count > 0)
                {
                    CarruselImage.Add(new Carrete() { source = product.source });
                    foreach (var item in listImage)
                    {
                        if (!Uri.TryCreate(item.URLImagen, UriKind.Absolute, out var imageUri))
                            continue;
                        var imgCarrusel = ImageSource.FromUri(imageUri);
                        CarruselImage.Add(new Carrete() { source = imgCarrusel });
                    }
                }
                else
                {
                    CarruselImage.Add(new Carrete() { source = product.source });
                }
                // Active attributes whose cross-reference is also active, linked to this item
                // through the "ITEMTBL" key table.
                attributes = db.GetList<genAttribute>(a => a.fieldId == product.itemId && a.keyCodeTableName.Equals("ITEMTBL") && a.active == true && a.activeXref == true);
                if (attributes != null)
                {
                    // Each attribute adds a title and one control. COMBOTYPE attributes get a
                    // picker of their options, preselected at valueId when it is positive and at
                    // index 0 otherwise, so valueId 3 selects the fourth option. Any other type
                    // gets an empty text entry.
                    foreach (var attribute in attributes)
                    {
                        var option = db.GetValueCombobox(attribute.genCusFldId);
                        if (attribute.valueId > 0)
                        {
                            if(attribute.keyCodeType.Equals("COMBOTYPE"))
                                CreateAttributesView(option, attribute.FielName, attribute.valueId);
                            else
                                CreateCustomFieldsView("", attribute.FielName);
                        }
                        else
                        {
                            if (attribute.keyCodeType.Equals("COMBOTYPE"))
                                CreateAttributesView(option, attribute.FielName, 0);
                            else
                                CreateCustomFieldsView("", attribute.FielName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Init errors are tracked but not shown to the user; the page keeps whatever
                // fields were set before the failure.
                Crashes.TrackError(ex);
                status = FAIL;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Every property below raises PropertyChanged only when the value actually changes;
        /// strings are compared ordinally and other values with object.Equals.
        /// </summary>
        public Orden product
        {
            get => _product;
            set
            {
                if (object.Equals(_product, value))
                    return;
                _product = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// The products in the current order with positive quantity; replacing the collection
        /// rather than editing it is what refreshes bindings in Plus and Completed.
        /// </summary>
        public ObservableCollection<Orden> listCategoryOne
        {
            get => _listCategoryOne;
            set
            {
                if (object.Equals(_listCategoryOne, value))
                    return;
                _listCategoryOne = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Holds a colour name as text, "Green" or "Red", set from the clamped inventory in Init.
        /// </summary>
        public string colorBgStock
        {
            get => _colorBgStock;
            set
            {
                if (string.Equals(_colorBgStock, value, StringComparison.Ordinal))
                    return;
                _colorBgStock = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// The StackLayout named "Attributes" on the page, which receives the attribute controls
        /// built at runtime.
        /// </summary>
        public StackLayout CustomFields
        {
            get => _layout;
            set
            {
                if (object.Equals(_layout, value))
                    return;
                _layout = value;
                RaisePropertyChanged();
            }

        }
        /// <summary>
        /// These flags come from IsShowElement in Init and control which detail rows the page
        /// shows.
        /// </summary>
        public bool brandVisible
        {
            get => _brandVisible;
            set
            {
                if (_brandVisible == value) return;
                _brandVisible = value;
                RaisePropertyChanged();
            }
        }
        public bool modelVisible
        {
            get => _modelVisible;
            set
            {
                if (_modelVisible == value) return;
                _modelVisible = value;
                RaisePropertyChanged();
            }
        }
        public bool baseUmCodeVisible
        {
            get => _baseUmCodeVisible;
            set
            {
                if (_baseUmCodeVisible == value) return;
                _baseUmCodeVisible = value;
                RaisePropertyChanged();
            }
        }
        public bool inventoryVisible
        {
            get => _inventoryVisible;
            set
            {
                if (_inventoryVisible == value) return;
                _inventoryVisible = value;
                RaisePropertyChanged();
            }
        }
        public bool minPriceVisible
        {
            get => _minPriceVisible;
            set
            {
                if (_minPriceVisible == value) return;
                _minPriceVisible = value;
                RaisePropertyChanged();
            }
        }

        #region Command
        #region Properties
        /// <summary>
        /// The command properties below are assigned once in the constructor; their setters only
        /// matter if a command is replaced later.
        /// </summary>
        public Command ExitCommand
        {
            get => _exitCommand;
            set
            {
                if (object.Equals(_exitCommand, value))
                    return;
                _exitCommand = value;
                RaisePropertyChanged();
            }
        }
        public Command FavoriteCommand
        {
            get => _FavoriteCommand;
            set
            {
                if (object.Equals(_FavoriteCommand, value))
                    return;
                _FavoriteCommand = value;
                RaisePropertyChanged();
            }
        }
        public Command PlusCommand
        {
            get => _plusCommand;
            set
            {
                if (object.Equals(_plusCommand, value))
                    return;
                _plusCommand = value;
                RaisePropertyChanged();
            }
        }
        public Command MinusCommand
        {
            get => _minusCommand;
            set
            {
                if (object.Equals(_minusCommand, value))
                    return;
                _minusCommand = value;
                RaisePropertyChanged();
            }
        }
        public Command CompletedCommand
        {
            get => _completedCommand;
            set
            {
                if (object.Equals(_completedCommand, value))
                    return;
                _completedCommand = value;
                RaisePropertyChanged();
            }
        }
        public Command InfoPromotionCommand
        {
            get => _InfoPromotionCommand;
            set
            {
                if (object.Equals(_InfoPromotionCommand, value))
                    return;
                _InfoPromotionCommand = value;
                RaisePropertyChanged();
            }
        }
        public Command UnitCommand
        {
            get => _unitCommand;
            set
            {
                if (object.Equals(_unitCommand, value))
                    return;
                _unitCommand = value;
                RaisePropertyChanged();
            }
        }
        public Command InfoCommand
        {
            get => _infoCommand;
            set
            {
                if (object.Equals(_infoCommand, value))
                    return;
                _infoCommand = value;
                RaisePropertyChanged();
            }
        }
        public Command FullScreenCommand
        {
            get => _fullScreenCommand;
            set
            {
                if (object.Equals(_fullScreenCommand, value))
                    return;
                _fullScreenCommand = value;
                RaisePropertyChanged();
            }
        }
        public Command CheckOutCommand
        {
            get => _checkOutCommand;
            set
            {
                if (object.Equals(_checkOutCommand, value))
                    return;
                _checkOutCommand = value;
                RaisePropertyChanged();
            }
        }
        #endregion
        #endregion
        #region Properties
        /// <summary>
        /// Clamped at zero in Init, so it is never negative when set from there.
        /// </summary>
        public decimal inventory
        {
            get => _inventory;
            set
            {
                if (object.Equals(_inventory, value))
                    return;
                _inventory = value;
                RaisePropertyChanged();
            }
        }
        public string category
        {
            get => _category;
            set
            {
                if (string.Equals(_category, value, StringComparison.Ordinal))
                    return;
                _category = value;
                RaisePropertyChanged();
            }
        }
        public string nameProduct
        {
            get => _nameProduct;
            set
            {
                if (string.Equals(_nameProduct, value, StringComparison.Ordinal))
                    return;
                _nameProduct = value;
                RaisePropertyChanged();
            }
        }
        public string code
        {
            get => _code;
            set
            {
                if (string.Equals(_code, value, StringComparison.Ordinal))
                    return;
                _code = value;
                RaisePropertyChanged();
            }
        }
        public string baseUmName
        {
            get => _baseUmName;
            set
            {
                if (string.Equals(_baseUmName, value, StringComparison.Ordinal))
                    return;
                _baseUmName = value;
                RaisePropertyChanged();
            }
        }
        public string notes
        {
            get => _notes;
            set
            {
                if (string.Equals(_notes, value, StringComparison.Ordinal))
                    return;
                _notes = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Unit price shown on the page; UnitCommandExecute rewrites it after rescaling
        /// product.precio.
        /// </summary>
        public decimal priceList
        {
            get => _priceList;
            set
            {
                if (object.Equals(_priceList, value))
                    return;
                _priceList = value;
                RaisePropertyChanged();
            }
        }
        public string brand
        {
            get => _brand;
            set
            {
                if (string.Equals(_brand, value, StringComparison.Ordinal))
                    return;
                _brand = value;
                RaisePropertyChanged();
            }
        }
        public string model
        {
            get => _modelName;
            set
            {
                if (string.Equals(_modelName, value, StringComparison.Ordinal))
                    return;
                _modelName = value;
                RaisePropertyChanged();
            }
        }
        public string upcCode
        {
            get => _upcCode;
            set
            {
                if (string.Equals(_upcCode, value, StringComparison.Ordinal))
                    return;
                _upcCode = value;
                RaisePropertyChanged();
            }
        }
        public string iconWishList
        {
            get => _iconWishList;
            set
            {
                if (string.Equals(_iconWishList, value, StringComparison.Ordinal))
                    return;
                _iconWishList = value;
                RaisePropertyChanged();
            }
        }
        public decimal minPrice
        {
            get => _minPrice;
            set
            {
                if (object.Equals(_minPrice, value))
                    return;
                _minPrice = value;
                RaisePropertyChanged();
            }
        }
        public ObservableCollection<Carrete> CarruselImage
        {
            get => _carousel;
            set
            {
                if (object.Equals(_carousel, value))
                    return;
                _carousel = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Quantity shown on the page. Plus and Minus change it directly, and Completed copies it
        /// into product.cantidad.
        /// </summary>
        public decimal cantidad
        {
            get => _cantidad;
            set
            {
                if (object.Equals(_cantidad, value))
                    return;
                _cantidad = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// minus and plus hold icon names: "minus" and "plus" when a quantity is set, and
        /// "minusGray" and "plusGray" once it drops to zero.
        /// </summary>
        public string minus
        {
            get => _minus;
            set
            {
                if (string.Equals(_minus, value, StringComparison.Ordinal))
                    return;
                _minus = value;
                RaisePropertyChanged();
            }
        }
        public string plus
        {
            get => _plus;
            set
            {
                if (string.Equals(_plus, value, StringComparison.Ordinal))
                    return;
                _plus = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Promotion total of the order, recomputed after every quantity or unit change and
        /// compared with the customer minimum at checkout.
        /// </summary>
        public decimal balance
        {
            get => _balance;
            set
            {
                if (object.Equals(_balance, value))
                    return;
                _balance = value;
                RaisePropertyChanged();
            }
        }
        public string name_department
        {
            get => _name_department;
            set
            {
                if (string.Equals(_name_department, value, StringComparison.Ordinal))
                    return;
                _name_department = value;
                RaisePropertyChanged();
            }
        }
        public string name_family
        {
            get => _name_family;
            set
            {
                if (string.Equals(_name_family, value, StringComparison.Ordinal))
                    return;
                _name_family = value;
                RaisePropertyChanged();
            }
        }
        public string name_line
        {
            get => _name_line;
            set
            {
                if (string.Equals(_name_line, value, StringComparison.Ordinal))
                    return;
                _name_line = value;
                RaisePropertyChanged();
            }
        }
        public string name_subline
        {
            get => _name_subline;
            set
            {
                if (string.Equals(_name_subline, value, StringComparison.Ordinal))
                    return;
                _name_subline = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Button colours for the two sale sizes; the selected size is LimeGreen and the other is
        /// Gray.
        /// </summary>
        public Color colorBackgroundCase
        {
            get => _colorBackgroundCase;
            set
            {
                if (object.Equals(_colorBackgroundCase, value))
                    return;
                _colorBackgroundCase = value;
                RaisePropertyChanged();
            }
        }
        public Color colorBackgroundUnit
        {
            get => _colorBackgroundUnit;
            set
            {
                if (object.Equals(_colorBackgroundUnit, value))
                    return;
                _colorBackgroundUnit = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Number of products with positive quantity, as returned by ShoppingCarItem after quantity
        /// changes.
        /// </summary>
        public int shoppingCarItem
        {
            get => _shoppingCarItem;
            set
            {
                if (_shoppingCarItem == value) return;
                _shoppingCarItem = value;
                RaisePropertyChanged();
            }
        }
        public bool departmentVisible
        {
            get => _departmentVisible;
            set
            {
                if (_departmentVisible == value) return;
                _departmentVisible = value;
                RaisePropertyChanged();
            }
        }
        public bool familyVisible
        {
            get => _familyVisible;
            set
            {
                if (_familyVisible == value) return;
                _familyVisible = value;
                RaisePropertyChanged();
            }
        }
        public bool lineVisible
        {
            get => _lineVisible;
            set
            {
                if (_lineVisible == value) return;
                _lineVisible = value;
                RaisePropertyChanged();
            }
        }
        public bool sublineVisible
        {
            get => _sublineVisible;
            set
            {
                if (_sublineVisible == value) return;
                _sublineVisible = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Set in Init from product.allowItemUM, with a missing value treated as false.
        /// </summary>
        public bool isVisibleUMConfig
        {
            get => _isVisibleUMConfig;
            set
            {
                if (_isVisibleUMConfig == value) return;
                _isVisibleUMConfig = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// The selected item will be shown.
        /// </summary>
        public ComboBoxValues OptionMenuSelected
        {
            // A null value is ignored, so the previous selection stays in place rather than being
            // cleared.
            get => _optionMenuSelected;
            set
            {
                if (object.Equals(_optionMenuSelected, value))
                    return;
                if (value != null)
                {
                    _optionMenuSelected = value as ComboBoxValues;
                    RaisePropertyChanged();
                }
            }
        }
        /// <summary>
        /// Selected sale size. Setting a different non-null item also runs UnitCommand with it, so
        /// both user picks and the preselection in Init recalculate the price.
        /// </summary>
        public UnitItem SelectedUnit
        {
            get { return _selectedUnit; }
            set
            {
                // UnitItem has no equality override, so this is a reference comparison; only the
                // instances held in ListUM match each other.
                if (_selectedUnit == value)
                    return;

                _selectedUnit = value as UnitItem;
                RaisePropertyChanged();
                if (_selectedUnit != null)
                {
                    UnitCommand?.Execute(value);
                }
            }
        }
        /// <summary>
        /// Sale-size option shown in the unit picker; only Name identifies it, and it is compared
        /// against CASE and UNIT.
        /// </summary>
        public class UnitItem
        {
            public string Name { get; set; }
        }
        #endregion

        #endregion
        #region Methods
        /// <summary>
        /// Adds a title label and a picker of combobox values to CustomFields. The picker starts at
        /// the given index, and a change is saved through SetValue, which stores the new index as
        /// valueId.
        /// </summary>
        void CreateAttributesView(List<ComboBoxValues> options, string name, int position)
        {
            var picker = new PickerRender
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = Device.Idiom == TargetIdiom.Phone ? 40 : 50,
                ItemsSource = options,
                Title = name,
                FontFamily = "SF-Pro-Display-Bold.ttf#SF Pro Display Bold",
                ItemDisplayBinding = new Binding("genCusComboboxvalue"),
            };
            // Set before the handler is attached, so the initial selection does not write to the
            // database.
            picker.SelectedIndex = position;
            picker.SelectedIndexChanged += SetValue;
            var lblTitle = new Label
            {
                Text = name,
                Margin = new Thickness(15, 0, 0, 0)
            };
            CustomFields.Children.Add(lblTitle);
            CustomFields.Children.Add(picker);
        }


        /// <summary>
        /// Non-combo attributes get a title and a free-text entry. The entry is not linked to any
        /// handler, so what is typed in it is not saved by this page model.
        /// </summary>
        void CreateCustomFieldsView(string value, string name)
        {
            var entry = new RoundedCustomEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = value
            };
            var lblTitle = new Label
            {
                Text = name,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            CustomFields.Children.Add(lblTitle);
            CustomFields.Children.Add(entry);
        }


        /// <summary>
        /// Saves the value selected for an attribute
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Eventargs.</param>
        public void SetValue(object sender, EventArgs e)
        {
            // The sender is the attribute picker built in CreateAttributesView, and its selected
            // item is a ComboBoxValues.
            var picker = (PickerRender)sender;
            var selectedOption = (ComboBoxValues)picker.SelectedItem;
            // The attribute is found through the option's genCusFldId, so the selected option must
            // belong to one of the attributes loaded in Init.
            var valor = attributes.Where(a => a.genCusFldId == selectedOption.genCusFldId).FirstOrDefault();
            // The index in the option list is stored as valueId, the same value
            // CreateAttributesView uses as the start position. For example, picking the third
            // option stores 2 and reopens on the third option.
            valor.valueId = picker.SelectedIndex;
            valor.stringValue = selectedOption.genCusComboboxvalue;
            db.Update<genAttribute>(valor);
        }
        void GetInfoUser()
        {
            // Reads the customer record linked to the logged-in user's contactId from the local
            // database.
            customer = db.Get<clienteModel>(a => a.contactId == userConnected.contactId);
        }
        /// <summary>
        /// Counts products with positive quantity and also stores that count as text under
        /// "isShopping" in secure storage. For example, quantities 2, 0 and 1 return 2 and store
        /// "2".
        /// </summary>
        public int ShoppingCarItem()
        {
            var shopping_car = listCategoryOne.Where(c => c.cantidad > 0).Count();
            CrossSecureStorage.Current.SetValue("isShopping", shopping_car.ToString());
            return shopping_car;
        }
        /// <summary>
        /// Writes one cart row per product with positive quantity, using the customer's accountId.
        /// It relies on customer having been loaded by GetInfoUser in Init.
        /// </summary>
        void AddItemInShoppingCar()
        {
            foreach (var item in listCategoryOne.Where(a => a.cantidad > 0))
            {
                var shoppingCar = new ShoppingCar();
                shoppingCar.cantidad = item.cantidad;
                shoppingCar.itemId = item.itemId;
                shoppingCar.tenantId = item.tenantId;
                shoppingCar.accountId = customer.accountId;
                db.UpdateShoopingCar(shoppingCar);
            }
        }
        /// <summary>
        /// Returns true for a registered user. For a guest it asks a question, opens the account
        /// creation form if the answer is yes, and returns false either way, so the caller stops
        /// its action.
        /// </summary>
        public async Task<bool> ValidateGuest()
        {
            if (userConnected.isGuest)
            {
                MessageBoxQuestion question = new MessageBoxQuestion(ValidateGuestUserMain);
                if (await question.Show())
                {
                    await CoreMethods.PushPageModel<CreationFormPageModel>(true);
                }
                return false;
            }
            return true;
        }
        #endregion

        #region Command
        #region Variables
        /// <summary>
        /// Extra product images read in Init; when it is empty, the carousel holds only the default
        /// image.
        /// </summary>
        List<vw_ImagenesProducto> listImage = new List<vw_ImagenesProducto>();
        /// <summary>
        /// Supplies accountId for the wish-list rows and server calls.
        /// </summary>
        vw_EcommerceUsers ecommerceUsers = new vw_EcommerceUsers();
        /// <summary>
        /// Starts as an empty record and is replaced in Init. Checkout reads montoMinimoEnOrden
        /// from it and may set a null amount to 0.
        /// </summary>
        clienteModel customer = new clienteModel();
        decimal _inventory, _cantidad, _priceList, _balance;
        string _colorBgStock, _category, _nameProduct, _code, _minus, _plus, _notes, _baseUmName, _brand, _modelName, _upcCode,
          _name_department, _name_family, _name_line, _name_subline, _iconWishList;
        decimal _minPrice;
        Color _colorBackgroundCase, _colorBackgroundUnit;
        StackLayout _layout;
        ComboBoxValues _optionMenuSelected;
        int _shoppingCarItem;
        bool _brandVisible, _modelVisible, _baseUmCodeVisible, _inventoryVisible, _minPriceVisible;
        bool _departmentVisible, _familyVisible, _lineVisible, _sublineVisible, _isVisibleUMConfig;
        Command _exitCommand, _FavoriteCommand, _plusCommand, _minusCommand, _completedCommand, _InfoPromotionCommand,
            _unitCommand, _infoCommand, _fullScreenCommand, _checkOutCommand;
        ObservableCollection<Carrete> _carousel;
        ObservableCollection<Orden> _listCategoryOne;
        Orden _product;
        /// <summary>
        /// The CheckOut passed to Init. Plus and Completed rebuild listCategoryOne from its
        /// ProductList, so changes made there through validate become visible.
        /// </summary>
        CheckOut orderInfo;
        /// <summary>
        /// Backing field for SelectedUnit, normally one of the two ListUM entries.
        /// </summary>
        UnitItem _selectedUnit;
        #endregion

        #region exitCommand
        /// <summary>
        /// Goes back to the previous page only when no guarded action is running, and passes
        /// product back as the return data.
        /// </summary>
        private async void ExitCommandExecute()
        {
            try
            {
                // status is set to SUCCESS while the pop is awaited, so repeated taps during the
                // animation do nothing.
                if (status == FAIL)
                {
                    status = SUCCESS;
                    await CoreMethods.PopPageModel(product, false, true);
                    status = FAIL;
                }
            }
            catch (Exception ex)
            {
                MessageBox message = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await message.Show();
                Crashes.TrackError(ex);
                status = FAIL;
            }
        }
        #endregion
        #region FavoriteCommand
        /// <summary>
        /// Toggles the product in the wish list, keeping the local table, the server and the heart
        /// icon in step. Guests are stopped by ValidateGuest first.
        /// </summary>
        private async void FavoriteCommandExcute()
        {
            try
            {
                if (status == FAIL)
                {
                    if (await ValidateGuest())
                    {
                        // When the product is already a favourite, it is removed: the local row is
                        // deleted if found, then the server delete is requested with item, account
                        // and tenant ids in the query string.
                        if (product.isWishList)
                        {
                            var exist_wish = db.Get<WishList>(a => a.itemId == product.itemId);
                            if (exist_wish != null)
                            {
                                db.Delete(exist_wish);
                            }
                            RestClient.Get<string>($"{Constants.DeleteWishList}?itemId={product.itemId}&accountId={ecommerceUsers.accountId}&tenantId={userConnected.tenantId}", userConnected.userName, userConnected.password);
                            log.FavoriteAction(userConnected, 2, (int)variablesGlobal.current_employee.accountId, 0, product.itemId, false);

                            // The icon is stored both on the page and on product, so the list page
                            // that receives product back shows the same state.
                            product.isWishList = false;
                            iconWishList = "heart";
                            product.iconWishList = iconWishList;

                            MessageBox DeleteWishList = new MessageBox("belneren_basic_icons_ok", RemoveItemInWishList, "belneren_basic_icons_line_arrow_right");
                            await DeleteWishList.Show();
                        }
                        else
                        {
                            // When the product is not yet a favourite, a local row is inserted
                            // with its display data, then a server record with account, creator
                            // and time is posted.
                            var wishList = new WishList
                            {
                                active = true,
                                code = product.code,
                                genCatalogoId = product.genCatalogoId,
                                imageDefault = product.FotoProducto64,
                                itemId = product.itemId,
                                listPrice = product.precio,
                                tenantId = product.tenantId,
                                accountId = ecommerceUsers.accountId,
                                name = product.name
                            };
                            db.Insert(wishList);
                            var wish_list = new WishListServer()
                            {
                                accountId = ecommerceUsers.accountId,
                                active = true,
                                createdById = userConnected.userLoginId,
                                insertDateTime = DateTime.Now,
                                itemId = product.itemId,
                                tenantId = product.tenantId,
                            };
                            RestClient.Post<WishList>(Constants.PostWishtList, wish_list, userConnected.userName, userConnected.password);
                            log.FavoriteAction(userConnected, 2, (int)variablesGlobal.current_employee.accountId, 0, wish_list.itemId, true);

                            product.isWishList = true;
                            iconWishList = "heartRed";
                            product.iconWishList = iconWishList;

                            MessageBox AddWishList = new MessageBox("belneren_basic_icons_ok", AddItemInWishList, "belneren_basic_icons_line_arrow_right");
                            await AddWishList.Show();
                        }
                        // The handler checks status but never sets it to busy, so this only resets
                        // it to the idle value.
                        status = FAIL;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, local or remote, shows the generic wish-list error and is tracked;
                // no state changes already made are rolled back.
                MessageBox msg = new MessageBox("belneren_basic_icons_attention", ErrorWishList, "belneren_basic_icons_line_arrow_right");
                await msg.Show();
                Crashes.TrackError(ex);
                status = FAIL;
            }
        }

        #endregion
        #region CheckOutCommand
        /// <summary>
        /// Validates the current selection and opens the next checkout step. The checks run in
        /// order and the first failing one shows a message and stops.
        /// </summary>
        private async void CheckOutCommandExecute()
        {
            try
            {
                if (status == FAIL)
                {
                    try
                    {
                        // The inner finally resets status on every exit path, including an
                        // exception caught by the outer catch.
                        status = SUCCESS;
                        // The logged-in user is reloaded so the guest test below uses the current
                        // stored session.
                        userConnected = db.GetLog();
                        // With setting SEM1 on, any selected product whose total is zero or less
                        // blocks checkout, with the same message as an empty order.
                        if (validate.IsShowElement(db, "SEM1") && listCategoryOne.Any(a => a.totalAmount <= 0 && a.cantidad > 0))
                        {
                            MessageBox message = new MessageBox("belneren_basic_icons_attention", MessageMinItemOrder, "belneren_basic_icons_line_arrow_right");
                            await message.Show();
                            status = FAIL;
                        }
                        else if (listCategoryOne.Where(a => a.cantidad > 0).ToList().Count > 0)
                        {
                            var validateMinIteOrder = validate.IsShowElement(db, "SM104");
                            var outStocklb = listCategoryOne.Where(a => a.outStocklb && a.cantidad > 0);
                            // With SM104 on, selected out-of-stock products block checkout. With
                            // it off, they only raise a warning unless Constants.tenantData is
                            // 104, and checkout then continues.
                            if (validateMinIteOrder && outStocklb.Count() > 0)
                            {
                                MessageBox message = new MessageBox("belneren_basic_icons_attention", MessageValidateInventoryOrder, "belneren_basic_icons_line_arrow_right");
                                await message.Show();
                                status = FAIL;
                            }
                            else
                            {
                                if (!validateMinIteOrder && outStocklb.Count() > 0 && Constants.tenantData != 104)
                                {
                                    MessageBox message = new MessageBox("belneren_basic_icons_attention", MessageValidateInventoryOrder2, "belneren_basic_icons_line_arrow_right");
                                    await message.Show();
                                }
                                // A missing minimum amount counts as 0, so any non-negative
                                // balance passes the check below.
                                if (customer.montoMinimoEnOrden == null)
                                {
                                    customer.montoMinimoEnOrden = 0;
                                }
                                // The balance must reach the customer's minimum. For example, a
                                // balance of 80 against a minimum of 100 shows the minimum-price
                                // message ending in the currency symbol and 100, and does not
                                // navigate.
                                if (balance >= customer.montoMinimoEnOrden)
                                {
                                    // The cart is saved before navigating. Guests go to the guest
                                    // login with validateIsGuest set, phones go to the e-commerce
                                    // checkout, and other devices go to the catalogue checkout.
                                    // Each receives the selected products, the whole list and the
                                    // customer.
                                    AddItemInShoppingCar();
                                    if (userConnected.isGuest)
                                    {
                                        await CoreMethods.PushPageModel<LoginGuestPageModel>(new CheckOut
                                        {
                                            ProductSelected = listCategoryOne.Where(a => a.cantidad > 0).ToList(),
                                            ProductList = listCategoryOne.ToList(),
                                            CustomerInfo = customer,
                                            validateIsGuest = true
                                        });
                                    }
                                    else
                                    {
                                        if (Device.Idiom == TargetIdiom.Phone)
                                        {
                                            await CoreMethods.PushPageModel<CheckOutEcommercePageModel>(new CheckOut
                                            {
                                                ProductSelected = listCategoryOne.Where(a => a.cantidad > 0).ToList(),
                                                ProductList = listCategoryOne.ToList(),
                                                CustomerInfo = customer
                                            });
                                        }
                                        else
                                        {
                                            await CoreMethods.PushPageModel<CheckoutCatalogoPageModel>(new CheckOut
                                            {
                                                ProductSelected = listCategoryOne.Where(a => a.cantidad > 0).ToList(),
                                                ProductList = listCategoryOne.ToList(),
                                                CustomerInfo = customer
                                            });
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBox message = new MessageBox("belneren_basic_icons_attention", $"{MessageValidateMinPriceOrder}{stringSymbol}{customer.montoMinimoEnOrden}", "belneren_basic_icons_line_arrow_right");
                                    await message.Show();
                                }
                            }
                        }
                        else
                        {
                            // Reached when no product has a positive quantity.
                            MessageBox message = new MessageBox("belneren_basic_icons_attention", MessageMinItemOrder, "belneren_basic_icons_line_arrow_right");
                            await message.Show();
                        }
                    }
                    finally
                    {
                        status = FAIL;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports and tracks the error. The status reset has already run in the inner
                // finally.
                MessageBox msg = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await msg.Show();
                Crashes.TrackError(ex);
            }
        }
        #endregion
        #region PlusCommandExcute
        /// <summary>
        /// Adds one to the page quantity, sets the active icons, lets validate.PlusList update the
        /// product, then rebuilds the list from orderInfo, recomputes the balance and refreshes the
        /// cart count. There is no busy guard, so fast taps each add one.
        /// </summary>
        private async void PlusCommandExcute()
        {
            try
            {
                cantidad = cantidad + 1;
                minus = "minus";
                plus = "plus";
                validate.PlusList(product);

                // The list is rebuilt after PlusList, so a product that just went from zero to one
                // joins the balance.
                listCategoryOne = new ObservableCollection<Orden>(orderInfo.ProductList.Where(a => a.cantidad > 0));
                balance = promotion.calcularBalance(listCategoryOne);
                shoppingCarItem = ShoppingCarItem();
            }
            catch (Exception ex)
            {
                MessageBox msg = new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");
                await msg.Show();
                Crashes.TrackError(ex);
            }

        }
        #endregion
        #region MinusCommandExcute
        /// <summary>
        /// Takes one from the page quantity and calls validate.MinusList in both branches. Unlike
        /// Plus, it does not rebuild listCategoryOne, so the balance is recomputed over the current
        /// list.
        /// </summary>
        private async void MinusCommandExcute()
        {
            try
            {
                cantidad = cantidad - 1;
                // Reaching exactly zero greys out both icons. Going below zero (from 0 to -1) does
                // not match this test, so the else branch clamps the value back to 0 and leaves
                // the icons as they were.
                if (cantidad == 0)
                {
                    minus = "minusGray";
                    plus = "plusGray";
                    validate.MinusList(product);
                }
                else
                {
                    cantidad = cantidad < 0 ? 0 : cantidad;
                    validate.MinusList(product);
                }

                balance = promotion.calcularBalance(listCategoryOne);
                shoppingCarItem = ShoppingCarItem();
            }
            catch (Exception ex)
            {
                MessageBox msg = new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");
                await msg.Show();
                Crashes.TrackError(ex);
            }
        }
        #endregion
        #region CompletedCommand
        /// <summary>
        /// Runs when a typed quantity is confirmed. The page value is copied into product.cantidad
        /// before the clamp below, which changes only the page value.
        /// </summary>
        private async void CompletedCommandExecute()
        {
            try
            {
                product.cantidad = cantidad;
                cantidad = cantidad < 0 ? 0 : cantidad;
                // After validate.CompleteList the list is rebuilt, the balance and cart count are
                // refreshed, and the icons follow the clamped quantity: zero gives the grey pair,
                // anything else the active pair.
                validate.CompleteList(product);
                listCategoryOne = new ObservableCollection<Orden>(orderInfo.ProductList.Where(a => a.cantidad > 0));
                balance = promotion.calcularBalance(listCategoryOne);
                shoppingCarItem = ShoppingCarItem();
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
            }
            catch (Exception ex)
            {
                MessageBox msg = new MessageBox("belneren_basic_icons_attention", MessageErrorChangeQuantity, "belneren_basic_icons_line_arrow_right");
                await msg.Show();
                Crashes.TrackError(ex);
            }
        }
        #endregion
        #region UnitCommand
        /// <summary>
        /// Switches the product between its original measure and a size-one unit. A
        /// TamanoDeVentaPorItem row records the original measure id for as long as the unit size is
        /// active.
        /// </summary>
        private async void UnitCommandExecute(UnitItem option)
        {
            try
            {
                if (status == FAIL)
                {
                    status = SUCCESS;
                    var exist = db.Get<TamanoDeVentaPorItem>(a => a.itemId == product.itemId);
                    // Choosing CASE restores the original measure only if a row exists: the active
                    // itemUM with the stored id replaces the product's measure, the price goes
                    // back to precioBase, and the row is deleted. With no row, only the colours
                    // change.
                    if (option.Name.Equals(CASE))
                    {
                        colorBackgroundCase = Color.LimeGreen;
                        colorBackgroundUnit = Color.Gray;
                        if (exist != null)
                        {
                            var units = db.Get<itemUM>(u => u.itemUMId == exist.original_UM_Id && u.active == true);
                            if (units != null)
                            {
                                product.baseItemUMId = units.itemUMId;
                                product.baseUmName = units.name;
                                product.baseUmSize = units.umsize;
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
                        // Choosing UNIT acts only when no row exists yet. It saves the current
                        // measure id, then takes the first active itemUM of size 1 from the whole
                        // table.
                        if (exist == null)
                        {
                            var TamanoDeVentaPorItem = new TamanoDeVentaPorItem();
                            TamanoDeVentaPorItem.itemId = product.itemId;
                            TamanoDeVentaPorItem.original_UM_Id = product.baseItemUMId;
                            db.Insert(TamanoDeVentaPorItem);

                            var um = db.GetList<itemUM>().Where(u => u.umsize == 1 && u.active == true).FirstOrDefault();
                            if (um != null)
                            {
                                // The price is divided by a size above 1, so 24 for a size of 12
                                // becomes 2. Otherwise it is multiplied by the size, or by 1 when
                                // the size is 0 or less, so a size of 1 keeps 24.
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
                                // The product then takes the size-one unit's id, name and size. If
                                // no such unit is found, the row is still saved but the price and
                                // measure stay unchanged.
                                product.baseItemUMId = um.itemUMId;
                                product.baseUmName = um.name;
                                product.baseUmSize = um.umsize;
                            }
                        }
                    }
                    // The line total follows the current price: a price of 2 with a quantity of 5
                    // gives 10. The shown price, size and order balance are refreshed to match.
                    product.totalAmount = product.precio * product.cantidad;
                    priceList = product.precio;
                    baseUmName = product.baseUmSize.ToString();
                    balance = promotion.calcularBalance(listCategoryOne);
                }
                status = FAIL;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                status = FAIL;
            }
        }
        #endregion
        #region InfoCommand
        /// <summary>
        /// Shows the product notes in an alert, or an attention message when there are none, and
        /// blocks repeat taps while either is open.
        /// </summary>
        private async void InfoCommandExecute()
        {
            try
            {
                if (status == FAIL)
                {
                    status = SUCCESS;
                    if (string.IsNullOrEmpty(notes))
                    {
                        MessageBox info = new MessageBox("belneren_basic_icons_attention", VALIDATENOTESMESSAGE, "belneren_basic_icons_line_arrow_right");
                        await info.Show();
                    }
                    else
                    {
                        await CoreMethods.DisplayAlert(DESCRIPTION, notes, stringAccept);
                    }
                    status = FAIL;
                }

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                status = FAIL;
            }
        }
        #endregion
        #region FullScreenCommand
        /// <summary>
        /// Opens the full-screen image page at the carousel's current position, or at 0 if the
        /// control is not found, passing the same image collection and product. This handler has no
        /// busy guard.
        /// </summary>
        private async void FullScreenCommandExecute()
        {
            var carousel = CurrentPage.FindByName<CarouselViewControl>("carousel");
            int position = 0;
            if (carousel != null)
            {
                position = carousel.Position;
            }
            await CoreMethods.PushPageModel<FullScreenImagePageModel>(new ParameterCarrete()
            {
                position = position,
                Images = CarruselImage,
                product = product
            });
        }
        #endregion
        #region InfoPromotionCommand
        /// <summary>
        /// Opens the product information page with product as its data. status stays busy until
        /// that push completes.
        /// </summary>
        private async void InfoPromotionCommandExecute()
        {
            try
            {
                if (status == FAIL)
                {
                    status = SUCCESS;
                    await CoreMethods.PushPageModel<InfoProductPageModel>(product);
                    status = FAIL;
                }
            }
            catch (Exception ex)
            {
                MessageBox message = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await message.Show();
                Crashes.TrackError(ex);
                status = FAIL;
            }
        }
        #endregion


        #endregion
    }
}
