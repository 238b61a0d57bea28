/*
 * Holds the bindable state and command wiring for a page that edits an order. Plain fields back
 * public properties, and each setter stores a new value and calls RaisePropertyChanged only when
 * the value really changes. Two setters do more: SearchText runs SearchCommand and OrdenSelected
 * runs ImagenCommand with the new value, so binding a text box or a list selection to them starts
 * work as well as storing a value. The constructor binds many of the commands to handler methods
 * of this partial class, and any command it does not assign stays null until something else sets
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

using Xamarin.Forms;
using FreshMvvm;

using MvvmHelpers;
using Plugin.SecureStorage;
using Renmetor.Helpers;
using Acr.UserDialogs;
using ZXing.Net.Mobile.Forms;
using System.Collections;
using Humanizer;
using Humanizer.Localisation;

using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;

namespace Renmetor.PageModels.Ecommerce {
public partial class EditOrderPageModel : BasePageModel {
/// <summary>
/// The page model keeps a reference to a view element. Like every reference-typed property here, it
/// is compared with object.Equals, so only a different instance, or null, counts as a change.
/// </summary>
private Xamarin.Forms.StackLayout _departamento;
/// <summary>
/// Every property below uses the same setter pattern. It returns early when the new value equals
/// the stored one; otherwise it assigns the value and raises PropertyChanged with the property's
/// public name. That string must match the property, not the field, or bindings will not refresh:
/// list_itemId raises "list_itemId", not "_listItemId".
/// </summary>
public Xamarin.Forms.StackLayout departamento { get{ return _departamento; } set { if (object.Equals((object)_departamento, (object)value)) {return;} _departamento = value; RaisePropertyChanged("departamento"); } }
/// <summary>
/// Compared by reference, so assigning a new sequence with the same ids, such as a fresh {1, 2},
/// still notifies. Assigning the same instance again is ignored even if its contents changed in the
/// meantime.
/// </summary>
private System.Collections.Generic.IEnumerable<int> _listItemId;
public System.Collections.Generic.IEnumerable<int> list_itemId { get{ return _listItemId; } set { if (object.Equals((object)_listItemId, (object)value)) {return;} _listItemId = value; RaisePropertyChanged("list_itemId"); } }
private bool _isShow;
/// <summary>
/// Booleans compare by value, so setting true over true raises nothing and only a real flip
/// notifies the view.
/// </summary>
public bool isShow { get{ return _isShow; } set { if (_isShow == value) {return;} _isShow = value; RaisePropertyChanged("isShow"); } }
private string _cod;
/// <summary>
/// Strings use ordinal comparison, so "abc" to "ABC" notifies but null to null does not. An empty
/// string and null count as different values, so switching between them raises "cod".
/// </summary>
public string cod { get{ return _cod; } set { if (string.Equals(_cod, value, System.StringComparison.Ordinal)) {return;} _cod = value; RaisePropertyChanged("cod"); } }
private string _categorySelected;
public string CategorySelected { get{ return _categorySelected; } set { if (string.Equals(_categorySelected, value, System.StringComparison.Ordinal)) {return;} _categorySelected = value; RaisePropertyChanged("CategorySelected"); } }
private int _quantity;
/// <summary>
/// Compared by value: setting quantity from 3 to 3 raises nothing, while 3 to 4 raises one
/// "quantity" event.
/// </summary>
public int quantity { get{ return _quantity; } set { if (_quantity == value) {return;} _quantity = value; RaisePropertyChanged("quantity"); } }
private int _shoppingCarItem;
public int shoppingCarItem { get{ return _shoppingCarItem; } set { if (_shoppingCarItem == value) {return;} _shoppingCarItem = value; RaisePropertyChanged("shoppingCarItem"); } }
private bool _isMedium;
public bool IsMedium { get{ return _isMedium; } set { if (_isMedium == value) {return;} _isMedium = value; RaisePropertyChanged("IsMedium"); } }
private bool _menuCategory;
public bool menuCategory { get{ return _menuCategory; } set { if (_menuCategory == value) {return;} _menuCategory = value; RaisePropertyChanged("menuCategory"); } }
private bool _menu;
public bool menu { get{ return _menu; } set { if (_menu == value) {return;} _menu = value; RaisePropertyChanged("menu"); } }
private bool _isDisconect;
public bool IsDisconect { get{ return _isDisconect; } set { if (_isDisconect == value) {return;} _isDisconect = value; RaisePropertyChanged("IsDisconect"); } }
private Xamarin.Forms.Command _exitPhoneCommand;
/// <summary>
/// Command properties notify too, so a view that bound before a command is replaced picks up the
/// new instance. Reassigning the same instance does nothing.
/// </summary>
public Xamarin.Forms.Command ExitPhoneCommand { get{ return _exitPhoneCommand; } set { if (object.Equals((object)_exitPhoneCommand, (object)value)) {return;} _exitPhoneCommand = value; RaisePropertyChanged("ExitPhoneCommand"); } }
private Xamarin.Forms.Command _exitCommand;
public Xamarin.Forms.Command ExitCommand { get{ return _exitCommand; } set { if (object.Equals((object)_exitCommand, (object)value)) {return;} _exitCommand = value; RaisePropertyChanged("ExitCommand"); } }
private Xamarin.Forms.Command _selectedCommand;
public Xamarin.Forms.Command SelectedCommand { get{ return _selectedCommand; } set { if (object.Equals((object)_selectedCommand, (object)value)) {return;} _selectedCommand = value; RaisePropertyChanged("SelectedCommand"); } }
private Xamarin.Forms.Command _deleteCommand;
public Xamarin.Forms.Command DeleteCommand { get{ return _deleteCommand; } set { if (object.Equals((object)_deleteCommand, (object)value)) {return;} _deleteCommand = value; RaisePropertyChanged("DeleteCommand"); } }
private Xamarin.Forms.Command _infoPromotionCommand;
public Xamarin.Forms.Command InfoPromotionCommand { get{ return _infoPromotionCommand; } set { if (object.Equals((object)_infoPromotionCommand, (object)value)) {return;} _infoPromotionCommand = value; RaisePropertyChanged("InfoPromotionCommand"); } }
private Xamarin.Forms.Command _imagenCommand;
public Xamarin.Forms.Command ImagenCommand { get{ return _imagenCommand; } set { if (object.Equals((object)_imagenCommand, (object)value)) {return;} _imagenCommand = value; RaisePropertyChanged("ImagenCommand"); } }
private Xamarin.Forms.Command _searchDepartment;
public Xamarin.Forms.Command SearchDepartment { get{ return _searchDepartment; } set { if (object.Equals((object)_searchDepartment, (object)value)) {return;} _searchDepartment = value; RaisePropertyChanged("SearchDepartment"); } }
private Xamarin.Forms.Command _departamentoCommand;
public Xamarin.Forms.Command DepartamentoCommand { get{ return _departamentoCommand; } set { if (object.Equals((object)_departamentoCommand, (object)value)) {return;} _departamentoCommand = value; RaisePropertyChanged("DepartamentoCommand"); } }
private Xamarin.Forms.Command _familiaCommand;
public Xamarin.Forms.Command FamiliaCommand { get{ return _familiaCommand; } set { if (object.Equals((object)_familiaCommand, (object)value)) {return;} _familiaCommand = value; RaisePropertyChanged("FamiliaCommand"); } }
private Xamarin.Forms.Command _lineaCommand;
public Xamarin.Forms.Command LineaCommand { get{ return _lineaCommand; } set { if (object.Equals((object)_lineaCommand, (object)value)) {return;} _lineaCommand = value; RaisePropertyChanged("LineaCommand"); } }
private Xamarin.Forms.Command _subLineaCommand;
public Xamarin.Forms.Command SubLineaCommand { get{ return _subLineaCommand; } set { if (object.Equals((object)_subLineaCommand, (object)value)) {return;} _subLineaCommand = value; RaisePropertyChanged("SubLineaCommand"); } }
private Xamarin.Forms.ListView _listViewProduct;
/// <summary>
/// Another view element held by the page model; changes are detected by instance, as with
/// departamento.
/// </summary>
public Xamarin.Forms.ListView listViewProduct { get{ return _listViewProduct; } set { if (object.Equals((object)_listViewProduct, (object)value)) {return;} _listViewProduct = value; RaisePropertyChanged("listViewProduct"); } }
private Xamarin.Forms.Command _viewCommand;
public Xamarin.Forms.Command ViewCommand { get{ return _viewCommand; } set { if (object.Equals((object)_viewCommand, (object)value)) {return;} _viewCommand = value; RaisePropertyChanged("ViewCommand"); } }
private Xamarin.Forms.Command _focusCommand;
public Xamarin.Forms.Command FocusCommand { get{ return _focusCommand; } set { if (object.Equals((object)_focusCommand, (object)value)) {return;} _focusCommand = value; RaisePropertyChanged("FocusCommand"); } }
private Xamarin.Forms.Command _searchFamily;
public Xamarin.Forms.Command SearchFamily { get{ return _searchFamily; } set { if (object.Equals((object)_searchFamily, (object)value)) {return;} _searchFamily = value; RaisePropertyChanged("SearchFamily"); } }
private Xamarin.Forms.Command _searchLine;
public Xamarin.Forms.Command SearchLine { get{ return _searchLine; } set { if (object.Equals((object)_searchLine, (object)value)) {return;} _searchLine = value; RaisePropertyChanged("SearchLine"); } }
private Xamarin.Forms.Command _favoriteCommand;
public Xamarin.Forms.Command FavoriteCommand { get{ return _favoriteCommand; } set { if (object.Equals((object)_favoriteCommand, (object)value)) {return;} _favoriteCommand = value; RaisePropertyChanged("FavoriteCommand"); } }
private Xamarin.Forms.Command _checkOutCommand;
public Xamarin.Forms.Command CheckOutCommand { get{ return _checkOutCommand; } set { if (object.Equals((object)_checkOutCommand, (object)value)) {return;} _checkOutCommand = value; RaisePropertyChanged("CheckOutCommand"); } }
private Xamarin.Forms.Command _categoryCommand;
public Xamarin.Forms.Command CategoryCommand { get{ return _categoryCommand; } set { if (object.Equals((object)_categoryCommand, (object)value)) {return;} _categoryCommand = value; RaisePropertyChanged("CategoryCommand"); } }
private Xamarin.Forms.Command _orderCategoryCommand;
public Xamarin.Forms.Command OrderCategoryCommand { get{ return _orderCategoryCommand; } set { if (object.Equals((object)_orderCategoryCommand, (object)value)) {return;} _orderCategoryCommand = value; RaisePropertyChanged("OrderCategoryCommand"); } }
private Xamarin.Forms.Command _shoopingCarCommand;
public Xamarin.Forms.Command ShoopingCarCommand { get{ return _shoopingCarCommand; } set { if (object.Equals((object)_shoopingCarCommand, (object)value)) {return;} _shoopingCarCommand = value; RaisePropertyChanged("ShoopingCarCommand"); } }
private string _checklb;
public string checklb { get{ return _checklb; } set { if (string.Equals(_checklb, value, System.StringComparison.Ordinal)) {return;} _checklb = value; RaisePropertyChanged("checklb"); } }
private decimal _balance;
/// <summary>
/// The decimals are boxed and compared with object.Equals, which compares numeric value. So moving
/// from 1.0m to 1.00m counts as no change and raises nothing, even though the scale differs.
/// </summary>
public decimal balance { get{ return _balance; } set { if (object.Equals((object)_balance, (object)value)) {return;} _balance = value; RaisePropertyChanged("balance"); } }
private string _title;
public string Title { get{ return _title; } set { if (string.Equals(_title, value, System.StringComparison.Ordinal)) {return;} _title = value; RaisePropertyChanged("Title"); } }
private string _subTitle;
public string SubTitle { get{ return _subTitle; } set { if (string.Equals(_subTitle, value, System.StringComparison.Ordinal)) {return;} _subTitle = value; RaisePropertyChanged("SubTitle"); } }
private Xamarin.Forms.Command _orderCommand;
public Xamarin.Forms.Command OrderCommand { get{ return _orderCommand; } set { if (object.Equals((object)_orderCommand, (object)value)) {return;} _orderCommand = value; RaisePropertyChanged("OrderCommand"); } }
private Xamarin.Forms.Command _orderListCommand;
public Xamarin.Forms.Command OrderListCommand { get{ return _orderListCommand; } set { if (object.Equals((object)_orderListCommand, (object)value)) {return;} _orderListCommand = value; RaisePropertyChanged("OrderListCommand"); } }
private Xamarin.Forms.Command _plusCommand;
public Xamarin.Forms.Command PlusCommand { get{ return _plusCommand; } set { if (object.Equals((object)_plusCommand, (object)value)) {return;} _plusCommand = value; RaisePropertyChanged("PlusCommand"); } }
private Xamarin.Forms.Command _minusCommand;
public Xamarin.Forms.Command MinusCommand { get{ return _minusCommand; } set { if (object.Equals((object)_minusCommand, (object)value)) {return;} _minusCommand = value; RaisePropertyChanged("MinusCommand"); } }
private Xamarin.Forms.Command _completedCommand;
public Xamarin.Forms.Command CompletedCommand { get{ return _completedCommand; } set { if (object.Equals((object)_completedCommand, (object)value)) {return;} _completedCommand = value; RaisePropertyChanged("CompletedCommand"); } }
private Xamarin.Forms.Command _searchCommand;
public Xamarin.Forms.Command SearchCommand { get{ return _searchCommand; } set { if (object.Equals((object)_searchCommand, (object)value)) {return;} _searchCommand = value; RaisePropertyChanged("SearchCommand"); } }
private Xamarin.Forms.Command _searchItemCommand;
public Xamarin.Forms.Command SearchItemCommand { get{ return _searchItemCommand; } set { if (object.Equals((object)_searchItemCommand, (object)value)) {return;} _searchItemCommand = value; RaisePropertyChanged("SearchItemCommand"); } }
private Xamarin.Forms.Command _searchCategory;
public Xamarin.Forms.Command SearchCategory { get{ return _searchCategory; } set { if (object.Equals((object)_searchCategory, (object)value)) {return;} _searchCategory = value; RaisePropertyChanged("SearchCategory"); } }
private Xamarin.Forms.Command _fullScreenCommand;
public Xamarin.Forms.Command FullScreenCommand { get{ return _fullScreenCommand; } set { if (object.Equals((object)_fullScreenCommand, (object)value)) {return;} _fullScreenCommand = value; RaisePropertyChanged("FullScreenCommand"); } }
private Xamarin.Forms.Command _refreshCommand;
public Xamarin.Forms.Command RefreshCommand { get{ return _refreshCommand; } set { if (object.Equals((object)_refreshCommand, (object)value)) {return;} _refreshCommand = value; RaisePropertyChanged("RefreshCommand"); } }
private System.Collections.ObjectModel.ObservableCollection<Renmetor.ModelView.Orden> _listCategoryOne;
/// <summary>
/// Replacing the collection raises "listCategoryOne". Adding or removing items instead goes through
/// the collection's own change events and never passes through this setter.
/// </summary>
public System.Collections.ObjectModel.ObservableCollection<Renmetor.ModelView.Orden> listCategoryOne { get{ return _listCategoryOne; } set { if (object.Equals((object)_listCategoryOne, (object)value)) {return;} _listCategoryOne = value; RaisePropertyChanged("listCategoryOne"); } }
private System.Collections.ObjectModel.ObservableCollection<Renmetor.ModelView.Orden> _listAllItem;
public System.Collections.ObjectModel.ObservableCollection<Renmetor.ModelView.Orden> list_all_item { get{ return _listAllItem; } set { if (object.Equals((object)_listAllItem, (object)value)) {return;} _listAllItem = value; RaisePropertyChanged("list_all_item"); } }
private System.Collections.ObjectModel.ObservableCollection<Renmetor.Modelo.SQL.vw_Catalogo> _arbolCatalogo;
/// <summary>
/// Same rule as the other collections: a new instance notifies, while edits to the existing one
/// rely on ObservableCollection's own events.
/// </summary>
public System.Collections.ObjectModel.ObservableCollection<Renmetor.Modelo.SQL.vw_Catalogo> ArbolCatalogo { get{ return _arbolCatalogo; } set { if (object.Equals((object)_arbolCatalogo, (object)value)) {return;} _arbolCatalogo = value; RaisePropertyChanged("ArbolCatalogo"); } }
private string _genCategory;
public string genCategory { get{ return _genCategory; } set { if (string.Equals(_genCategory, value, System.StringComparison.Ordinal)) {return;} _genCategory = value; RaisePropertyChanged("genCategory"); } }
private string _searchText;
/// <summary>
/// After notifying, the new text is passed to SearchCommand, so each distinct edit runs the search,
/// and setting the same text again runs nothing because of the early return. The null check matters
/// because the constructor does not assign SearchCommand; until something sets it, a change only
/// stores and announces the text.
/// </summary>
public string SearchText { get{ return _searchText; } set { if (string.Equals(_searchText, value, System.StringComparison.Ordinal)) {return;} _searchText = value; RaisePropertyChanged("SearchText"); if (SearchCommand != null) SearchCommand.Execute(value); } }
private Renmetor.ModelView.Orden _ordenSelected;
/// <summary>
/// After notifying, the new selection is passed to ImagenCommand, which the constructor binds to
/// ToucheItem. Clearing the selection passes null to that handler. Setting an item equal to the
/// current one runs nothing, since the early return fires first.
/// </summary>
public Renmetor.ModelView.Orden OrdenSelected { get{ return _ordenSelected; } set { if (object.Equals((object)_ordenSelected, (object)value)) {return;} _ordenSelected = value; RaisePropertyChanged("OrdenSelected"); if (ImagenCommand != null) ImagenCommand.Execute(value); } }
/// <summary>
/// The plain private fields from here on raise no change notification, so views cannot bind to
/// them. They are state used only by the class's own methods.
/// </summary>
private Renmetor.Helpers.Connectivity conexion;
private Renmetor.Modelo.clienteModel customerModel;
private decimal cantidad_original;
private Renmetor.Modelo.orderHeader OrderHeader;
private Renmetor.ModelView.CheckOut orderInfo;
private bool isWishList;
private string iconWishList;

/// <summary>
/// Assigns the commands through their property setters, so each assignment also raises
/// PropertyChanged. The Command&lt;Orden&gt; instances hand their parameter to the handler as an
/// Orden, while SelectedCommand accepts any object and SubLineaCommand takes a ButtonImageControl.
/// </summary>
public EditOrderPageModel()
{
    // Commands built from a parameterless action, such as this one, CheckOutCommand,
    // CategoryCommand, SearchItemCommand and RefreshCommand, ignore any CommandParameter the view
    // supplies.
    ExitCommand = new Command(CancelOrder);
    // Although named like the exit command, this one is typed to Orden and forwards the bound item
    // to its handler.
    ExitPhoneCommand = new Command<Orden>(OnRemoveOneItemfromProductPageButtonClicked);
    CheckOutCommand = new Command(CheckOutOrder);
    CategoryCommand = new Command(OpenSearchDepartment);
    // Must be set for the OrdenSelected setter to do more than notify, because that setter
    // forwards each new selection here.
    ImagenCommand = new Command<Orden>(ToucheItem);
    FullScreenCommand = new Command<Orden>(OpenImageFullScreen);
    FavoriteCommand = new Command<Orden>(ChangeWishList);
    InfoPromotionCommand = new Command<Orden>(OnGoToInfoProductButtonClicked);
    // Typed to object, so whatever the view passes, such as a tapped item or an event argument,
    // reaches ToggleListItem unchanged.
    SelectedCommand = new Command<object>(ToggleListItem);
    DeleteCommand = new Command<Orden>(RemoveOneItem);
    PlusCommand = new Command<Orden>(OnAddOneItemfromProductPageButtonClicked);
    // Plus and minus are separate commands with separate handlers, each receiving the Orden row
    // the button is bound to.
    MinusCommand = new Command<Orden>(MinusElement);
    CompletedCommand = new Command<Orden>(OnCompletedListButtonClicked);
    // Typed to ButtonImageControl, so the value the view sets as CommandParameter reaches the
    // handler as that control type.
    SubLineaCommand = new Command<Renmetor.Controls.ButtonImageControl>(OnButtonMenuCategoryPressed);
    SearchItemCommand = new Command(SearchProductsWithOutItems);
    // OnSortTapped has an event-handler shape, so the lambda adapts it to a command by passing
    // null as the sender and EventArgs.Empty as the arguments. Any parameter the view gives the
    // command is dropped.
    OrderListCommand = new Command(() => OnSortTapped(null, EventArgs.Empty));
    // Bound to a parameterless action, so a pull-to-refresh or button can trigger it without
    // passing any item.
    RefreshCommand = new Command(RefreshOrderCategory);
}
}
 //Termina la clase
}
