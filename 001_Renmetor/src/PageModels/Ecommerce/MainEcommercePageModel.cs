/*
 * Holds the bindable state of a page model: a set of Command properties, visibility and layout
 * flags, the collections and images a page binds to, and a few view controls the model keeps
 * references to. Every public property follows the same pattern: a private backing field, a getter
 * that returns it, and a setter that returns early when the new value equals the stored one.
 * Otherwise the setter stores the value and calls RaisePropertyChanged from BasePageModel, so
 * bound views refresh only on a real change. The private fields at the end carry working state and
 * get no change notification.
 */
namespace Renmetor.PageModels.Ecommerce {
    using Xamarin.Forms;
    using MvvmHelpers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Renmetor.Controls;

    using Renmetor.Helpers;
    using System.Collections.ObjectModel;
    using Renmetor.Modelo.SQL;
    using Renmetor.ModelView;
    using Refractored.XamForms.PullToRefresh;
    using System.Runtime.CompilerServices;

    public partial class MainEcommercePageModel : BasePageModel {
        /// <summary>
        /// Backing store for listViewProduct. It has no initializer, so it stays null until that
        /// property is first assigned.
        /// </summary>
        ListView gcx;
        /// <summary>
        /// Backing store for IsMain. It starts as false, the default for bool, until the setter
        /// assigns true.
        /// </summary>
        bool gcy;
        private Command _profileCommand;

        /// <summary>
        /// Command properties use the static object.Equals(a, b). It is true when both values are
        /// null or when a.Equals(b) holds, so assigning the instance already stored raises nothing.
        /// </summary>
        public Command ProfileCommand {
            get { return _profileCommand; }
            set {
                // The early return stops redundant notifications. For example, assigning the same
                // Command twice raises PropertyChanged once, on the first assignment only.
                if (Equals(_profileCommand, value)) return;
                _profileCommand = value;
                // RaisePropertyChanged is called with no argument. The property name it reports
                // therefore has to be worked out inside BasePageModel, so renaming this property
                // changes the name that bindings see.
                RaisePropertyChanged();
            }

        }
        private Command _refreshCommand;

        public Command RefreshCommand {
            get { return _refreshCommand; }
            set {
                // A new model has this field null. Assigning null again makes Equals(null, null)
                // true, so nothing is raised. Assigning the first non-null command raises one
                // notification.
                if (Equals(_refreshCommand, value)) return;
                _refreshCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _viewCommand;

        public Command ViewCommand {
            get { return _viewCommand; }
            set {
                if (Equals(_viewCommand, value)) return;
                _viewCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _ShoopingCarCommand;

        public Command ShoopingCarCommand {
            get { return _ShoopingCarCommand; }
            set {
                if (Equals(_ShoopingCarCommand, value)) return;
                _ShoopingCarCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _FavoriteCommand;

        public Command FavoriteCommand {
            get { return _FavoriteCommand; }
            set {
                if (Equals(_FavoriteCommand, value)) return;
                _FavoriteCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _SlideMenuCommand;

        public Command SlideMenuCommand {
            get { return _SlideMenuCommand; }
            set {
                if (Equals(_SlideMenuCommand, value)) return;
                _SlideMenuCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _wishlistCommand;

        public Command wishlistCommand {
            get { return _wishlistCommand; }
            set {
                if (Equals(_wishlistCommand, value)) return;
                _wishlistCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _OrderListCommand;

        public Command OrderListCommand {
            get { return _OrderListCommand; }
            set {
                if (Equals(_OrderListCommand, value)) return;
                _OrderListCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _PlusCommand;

        public Command PlusCommand {
            get { return _PlusCommand; }
            set {
                if (Equals(_PlusCommand, value)) return;
                _PlusCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _MinusCommand;

        public Command MinusCommand {
            get { return _MinusCommand; }
            set {
                if (Equals(_MinusCommand, value)) return;
                _MinusCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _CompletedCommand;

        public Command CompletedCommand {
            get { return _CompletedCommand; }
            set {
                if (Equals(_CompletedCommand, value)) return;
                _CompletedCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _CheckOutCommand;

        public Command CheckOutCommand {
            get { return _CheckOutCommand; }
            set {
                if (Equals(_CheckOutCommand, value)) return;
                _CheckOutCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _viewAllCommand;

        public Command viewAllCommand {
            get { return _viewAllCommand; }
            set {
                if (Equals(_viewAllCommand, value)) return;
                _viewAllCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _ImagenCommand;

        public Command ImagenCommand {
            get { return _ImagenCommand; }
            set {
                if (Equals(_ImagenCommand, value)) return;
                _ImagenCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _searchCommand;

        /// <summary>
        /// The public name SearchCommand is capitalised, but its backing field is not. Bindings
        /// depend on the property name, not on the field.
        /// </summary>
        public Command SearchCommand {
            get { return _searchCommand; }
            set {
                if (Equals(_searchCommand, value)) return;
                _searchCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _CategoryCommand;

        public Command CategoryCommand {
            get { return _CategoryCommand; }
            set {
                if (Equals(_CategoryCommand, value)) return;
                _CategoryCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _LineaCommand;

        public Command LineaCommand {
            get { return _LineaCommand; }
            set {
                if (Equals(_LineaCommand, value)) return;
                _LineaCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _FamiliaCommand;

        public Command FamiliaCommand {
            get { return _FamiliaCommand; }
            set {
                if (Equals(_FamiliaCommand, value)) return;
                _FamiliaCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _DepartamentoCommand;

        public Command DepartamentoCommand {
            get { return _DepartamentoCommand; }
            set {
                if (Equals(_DepartamentoCommand, value)) return;
                _DepartamentoCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _SubLineaCommand;

        public Command SubLineaCommand {
            get { return _SubLineaCommand; }
            set {
                if (Equals(_SubLineaCommand, value)) return;
                _SubLineaCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _SearchDepartment;

        /// <summary>
        /// This property and the Search… commands after it hold Command objects, though their names
        /// lack the Command suffix. A binding must use the property name exactly as written here.
        /// </summary>
        public Command SearchDepartment {
            get { return _SearchDepartment; }
            set {
                if (Equals(_SearchDepartment, value)) return;
                _SearchDepartment = value;
                RaisePropertyChanged();
            }
        }
        private Command _SearchFamily;

        public Command SearchFamily {
            get { return _SearchFamily; }
            set {
                if (Equals(_SearchFamily, value)) return;
                _SearchFamily = value;
                RaisePropertyChanged();
            }
        }
        private Command _SearchLine;

        public Command SearchLine {
            get { return _SearchLine; }
            set {
                if (Equals(_SearchLine, value)) return;
                _SearchLine = value;
                RaisePropertyChanged();
            }
        }
        private Command _InfoPromotionCommand;

        public Command InfoPromotionCommand {
            get { return _InfoPromotionCommand; }
            set {
                if (Equals(_InfoPromotionCommand, value)) return;
                _InfoPromotionCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _SearchMainCommand;

        public Command SearchMainCommand {
            get { return _SearchMainCommand; }
            set {
                if (Equals(_SearchMainCommand, value)) return;
                _SearchMainCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _SincronizarDatos;

        public Command SincronizarDatos {
            get { return _SincronizarDatos; }
            set {
                if (Equals(_SincronizarDatos, value)) return;
                _SincronizarDatos = value;
                RaisePropertyChanged();
            }
        }
        private Command _PushCommand;
        /// <summary>
        /// This property and the ones after it, up to GoToViewMain, follow the same guarded setter
        /// as the commands above. The only change is that they have no blank line between the field
        /// and the property.
        /// </summary>
        public Command PushCommand {
            get { return _PushCommand; }
            set {
                if (Equals(_PushCommand, value)) return;
                _PushCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _ChangeImageCommand;
        public Command ChangeImageCommand {
            get { return _ChangeImageCommand; }
            set {
                if (Equals(_ChangeImageCommand, value)) return;
                _ChangeImageCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _OrderCategoryCommand;
        public Command OrderCategoryCommand {
            get { return _OrderCategoryCommand; }
            set {
                if (Equals(_OrderCategoryCommand, value)) return;
                _OrderCategoryCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _searchctegory;
        public Command SearchCategory {
            get { return _searchctegory; }
            set {
                if (Equals(_searchctegory, value)) return;
                _searchctegory = value;
                RaisePropertyChanged();
            }
        }
        private Command _fullScreenCommand;
        public Command FullScreenCommand {
            get { return _fullScreenCommand; }
            set {
                if (Equals(_fullScreenCommand, value)) return;
                _fullScreenCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _closeSessionCommand;
        public Command CloseSessionCommand {
            get { return _closeSessionCommand; }
            set {
                if (Equals(_closeSessionCommand, value)) return;
                _closeSessionCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _changeFilterStatusCommand;
        public Command ChangeFilterStatusCommand {
            get { return _changeFilterStatusCommand; }
            set {
                if (Equals(_changeFilterStatusCommand, value)) return;
                _changeFilterStatusCommand = value;
                RaisePropertyChanged();
            }
        }
        private Command _GoToViewMain;
        public Command GoToViewMain {
            get { return _GoToViewMain; }
            set {
                if (Equals(_GoToViewMain, value)) return;
                _GoToViewMain = value;
                RaisePropertyChanged();
            }
        }

        #region Variables

        /// <summary>
        /// Bool flags compare with ==, and all of them start as false. So the first assignment of
        /// false raises nothing, and only the first switch to true notifies the view.
        /// </summary>
        private bool _isShoopingCar;

        public bool isShoopingCar {
            get { return _isShoopingCar; }
            set {
                if (_isShoopingCar == value) return;
                _isShoopingCar = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Backing field for IsDisconect. It follows the same false-by-default rule, so a view
        /// bound to it sees no change until the setter receives true.
        /// </summary>
        private bool _IsDisconect;

        public bool IsDisconect {
            get { return _IsDisconect; }
            set {
                if (_IsDisconect == value) return;
                _IsDisconect = value;
                RaisePropertyChanged();
            }
        }

        private bool _IsError;

        public bool IsError {
            get { return _IsError; }
            set {
                if (_IsError == value) return;
                _IsError = value;
                RaisePropertyChanged();
            }
        }

        private bool _IsLogoTitle;

        public bool IsLogoTitle {
            get { return _IsLogoTitle; }
            set {
                if (_IsLogoTitle == value) return;
                _IsLogoTitle = value;
                RaisePropertyChanged();
            }
        }

        private bool _IsTextTitle;

        public bool IsTextTitle {
            get { return _IsTextTitle; }
            set {
                if (_IsTextTitle == value) return;
                _IsTextTitle = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Backing field for q. Its content is only ever read or written through the property
        /// below.
        /// </summary>
        private IEnumerable<int> _q;

        /// <summary>
        /// The guard compares q with Equals. Sequences such as List&lt;int&gt; or a LINQ query do
        /// not override Equals, so the comparison is by reference. Assigning a fresh sequence with
        /// the same numbers still raises a notification. If a deferred query is stored, each reader
        /// enumerates it again.
        /// </summary>
        public IEnumerable<int> q {
            get { return _q; }
            set {
                if (Equals(_q, value)) return;
                _q = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Groups of Orden keyed by an int, the shape returned by a GroupBy over Orden items. It is
        /// private and has no property, so changing it does not update any binding.
        /// </summary>
        private List<IGrouping<int, Orden>> categoryProducts;

        /// <summary>
        /// Exposes the ListView stored in gcx. A ListView does not override Equals, so only
        /// assigning a different control instance, or null, raises a notification.
        /// </summary>
        public ListView listViewProduct {
            get { return gcx; }
            set {
                if (Equals(gcx, value)) return;
                gcx = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Public face of gcy. A view bound to IsMain sees a change only when the bool actually
        /// flips.
        /// </summary>
        public bool IsMain {
            get { return gcy; }
            set {
                if (gcy == value) return;
                gcy = value;
                RaisePropertyChanged();
            }
        }

        private bool _isLarge;

        /// <summary>
        /// IsLarge, IsMedium and IsDetail are separate flags with separate setters. Nothing here
        /// clears the others when one is set, so more than one can be true at once.
        /// </summary>
        public bool IsLarge {
            get { return _isLarge; }
            set {
                if (_isLarge == value) return;
                _isLarge = value;
                RaisePropertyChanged();
            }
        }
        private bool _isMedium;

        public bool IsMedium {
            get { return _isMedium; }
            set {
                if (_isMedium == value) return;
                _isMedium = value;
                RaisePropertyChanged();
            }
        }

        private bool _isDetail;

        public bool IsDetail {
            get { return _isDetail; }
            set {
                if (_isDetail == value) return;
                _isDetail = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Keeps a reference to a StackLayout control. Like the ListView, it compares by reference,
        /// so replacing its children does not raise PropertyChanged for this property.
        /// </summary>
        private StackLayout _departamento;

        public StackLayout departamento {
            get { return _departamento; }
            set {
                if (Equals(_departamento, value)) return;
                _departamento = value;
                RaisePropertyChanged();
            }
        }

        private PullToRefreshLayout _pullcontrol;

        /// <summary>
        /// Holds the PullToRefreshLayout control from Refractored.XamForms.PullToRefresh. This is
        /// separate from the IsRefresh flag further down, and setting one does not change the
        /// other.
        /// </summary>
        public PullToRefreshLayout pullcontrol {
            get { return _pullcontrol; }
            set {
                if (Equals(_pullcontrol, value)) return;
                _pullcontrol = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<Orden> _listCategoryOne;

        /// <summary>
        /// ObservableCollection does not override Equals, so this guard compares references. Adding
        /// or removing items raises CollectionChanged on the collection itself, not PropertyChanged
        /// here. Only assigning a different collection instance notifies through this setter.
        /// </summary>
        public ObservableCollection<Orden> listCategoryOne {
            get { return _listCategoryOne; }
            set {
                if (Equals(_listCategoryOne, value)) return;
                _listCategoryOne = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<vw_Catalogo> _ArbolCatalogo;

        /// <summary>
        /// The same reference rule holds for this collection of vw_Catalogo rows. Replacing the
        /// collection raises PropertyChanged, while editing it in place relies on the collection's
        /// own events.
        /// </summary>
        public ObservableCollection<vw_Catalogo> ArbolCatalogo {
            get { return _ArbolCatalogo; }
            set {
                if (Equals(_ArbolCatalogo, value)) return;
                _ArbolCatalogo = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<Orden> _ProductListOne;

        /// <summary>
        /// ProductListOne is typed like listCategoryOne but has its own backing field. Assigning
        /// one does not affect the other, unless both are given the same instance.
        /// </summary>
        public ObservableCollection<Orden> ProductListOne {
            get { return _ProductListOne; }
            set {
                if (Equals(_ProductListOne, value)) return;
                _ProductListOne = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<ImageSource> _carruselImage;

        /// <summary>
        /// Images for a carousel view. Swapping the whole collection notifies through this setter,
        /// and adding one image goes through CollectionChanged.
        /// </summary>
        public ObservableCollection<ImageSource> CarruselImage {
            get { return _carruselImage; }
            set {
                if (Equals(_carruselImage, value)) return;
                _carruselImage = value;
                RaisePropertyChanged();
            }
        }

        private bool _isRefresh;

        /// <summary>
        /// Flag for a refresh state. The guard means setting it to true twice in a row raises only
        /// one notification.
        /// </summary>
        public bool IsRefresh {
            get { return _isRefresh; }
            set {
                if (_isRefresh == value) return;
                _isRefresh = value;
                RaisePropertyChanged();
            }
        }

        private ImageSource _imageUser;
        /// <summary>
        /// ImageSource instances compare by reference here. Building a new source for the same
        /// picture still counts as a change and raises a notification.
        /// </summary>
        public ImageSource imageUser {
            get { return _imageUser; }
            set {
                if (Equals(_imageUser, value)) return;
                _imageUser = value;
                RaisePropertyChanged();
            }
        }

        private ImageSource _imageBannerDepartment_1;

        /// <summary>
        /// Same reference-based rule as imageUser, applied to the department banner image.
        /// </summary>
        public ImageSource imageBannerDepartment_1 {
            get { return _imageBannerDepartment_1; }
            set {
                if (Equals(_imageBannerDepartment_1, value)) return;
                _imageBannerDepartment_1 = value;
                RaisePropertyChanged();
            }
        }

        private int _shoppingCarItem;

        /// <summary>
        /// Integers compare with ==. For example, going from 3 to 3 raises nothing, going from 3 to
        /// 4 raises once, and the count starts at 0.
        /// </summary>
        public int shoppingCarItem {
            get { return _shoppingCarItem; }
            set {
                if (_shoppingCarItem == value) return;
                _shoppingCarItem = value;
                RaisePropertyChanged();
            }
        }

        private int _departmentOneId;

        /// <summary>
        /// An int id that starts at 0 until assigned. A view or query that reads it before
        /// assignment gets 0.
        /// </summary>
        public int departmentOneId {
            get { return _departmentOneId; }
            set {
                if (_departmentOneId == value) return;
                _departmentOneId = value;
                RaisePropertyChanged();
            }
        }

        private bool _filterSpecial;

        /// <summary>
        /// Another notifying flag, false by default. Toggling it twice raises two notifications.
        /// </summary>
        public bool filterSpecial {
            get { return _filterSpecial; }
            set {
                if (_filterSpecial == value) return;
                _filterSpecial = value;
                RaisePropertyChanged();
            }
        }

        private string _checklb;

        public string checklb {
            get { return _checklb; }
            set {
                // The comparison is ordinal. "abc" and "ABC" count as different and raise a
                // notification. Two nulls count as equal and raise nothing. A null and "" count as
                // different.
                if (string.Equals(_checklb, value,StringComparison.Ordinal)) return;
                _checklb = value;
                RaisePropertyChanged();
            }
        }

        private string _userNamelb;

        public string userNamelb {
            get { return _userNamelb; }
            set {
                // Same ordinal, case-sensitive rule as checklb. Changing only the case of the user
                // name still notifies the view.
                if (string.Equals(_userNamelb, value, StringComparison.Ordinal)) return;
                _userNamelb = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Plain text fields with no property in this declaration, so writing to them raises no
        /// PropertyChanged.
        /// </summary>
        private string _departmentText;
        private string _familyText;
        private string _lineText;
        private string _subLineText;
        private string _categoryText;
        private string _titleText;
        /// <summary>
        /// Subtotal and total are decimal, which stores base-10 amounts exactly. For example, 0.1m
        /// + 0.2m equals 0.3m, unlike with double.
        /// </summary>
        private decimal _subtotal;
        private decimal _total;

        #endregion

        #region Variables ModelView

        /// <summary>
        /// The selected menu option and the selection flags below are private fields with no
        /// notifying property in this declaration.
        /// </summary>
        private OptionMenu _optionMenuSelected;
        private bool _rowSelectedMenu;
        /// <summary>
        /// Search texts start as null, not as an empty string, until something assigns them.
        /// </summary>
        private string _searchMainText;
        private string _searchText;

        /// <summary>
        /// A notification flag and a pending count that start as false and 0. Changing them raises
        /// no PropertyChanged.
        /// </summary>
        private bool isNotifications;
        private int pendingNotification;
        private bool _rowSelectedMenuChild;
        /// <summary>
        /// The selected Orden starts as null, so any code that reads it before a selection must
        /// handle null.
        /// </summary>
        private Orden _ordenSelected;
        /// <summary>
        /// Starts as false, the bool default. Reading it gives false until something sets it.
        /// </summary>
        private bool _isFirstLoad;

        #endregion

        #region Class

        /// <summary>
        /// The field initializer runs each time a MainEcommercePageModel is created, before its
        /// constructor body. So every instance gets its own Connectivity object and never starts
        /// with null here.
        /// </summary>
        private Connectivity conexion = new Connectivity();
        /// <summary>
        /// The image button control and the download helper have no initializer. They stay null
        /// until assigned.
        /// </summary>
        private ButtonImageControl imgItem;
        private DownLoadFirstTime downloadData;

        /// <summary>
        /// Both counters start at 0 for each new instance and have no notifying property.
        /// </summary>
        private int numberItem;
        private int numberCategory;

        #endregion
    }
}
