/*
 * Lists the tenant's active branches. Load first refreshes the local genSucursal rows from the
 * server when a connection exists, then reads them back from the local database. Show filters that
 * list by search text, orders it by name in the current direction, and sets both the ListView and
 * quantityItem. The search setter and the order commands each call Show again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.Services;
using Xamarin.Forms;

namespace Renmetor.PageModels.Sucursales
{
    /// <summary>
    /// The list of the company's branches (ListaSucursalesPage): the local genSucursal rows,
    /// brought up to date from the server when online.
    /// </summary>
    public class ListaSucursalesPageModel : BasePageModel
    {
        ListView listView;
        List<genSucursal> branches = new List<genSucursal>();
        /// <summary>
        /// Starts ascending; each order command flips it before re-showing.
        /// </summary>
        bool _showSearchBar, ascending = true;
        string _searchText, _categorySelected;

        public string icon_search => ShowSearchBar ? "Search" : "search_gray";
        public bool ShowSearchBar
        {
            get => _showSearchBar;
            set
            {
                _showSearchBar = value;
                // icon_search and NotShowSearchBar are computed from this flag, so they are
                // notified here as well.
                RaisePropertyChanged(nameof(icon_search));
                RaisePropertyChanged(nameof(NotShowSearchBar));
                RaisePropertyChanged(nameof(ShowSearchBar));
            }
        }
        public bool NotShowSearchBar => !ShowSearchBar;
        public string SearchText { get => _searchText; set { _searchText = value; RaisePropertyChanged(nameof(SearchText)); Show(); } }
        public string CategorySelected { get => _categorySelected; set { _categorySelected = value; RaisePropertyChanged(nameof(CategorySelected)); } }
        public genSucursal SucursalSelected
        {
            // Always reads null, so no selection is held; each non-null value set here opens that
            // branch's detail page.
            get => null;
            set { if (value != null) CoreMethods.PushPageModel<DetalleSucursalPageModel>(value); }
        }

        public Command ExitCommand { get; set; }
        public Command SearchBarCommand { get; set; }
        public Command OrderCategoryCommand { get; set; }
        public Command OrderListCommand { get; set; }
        public Command RefreshCommand { get; set; }

        public ListaSucursalesPageModel()
        {
            ExitCommand = new Command(async () => await CoreMethods.PopPageModel(false, true));
            SearchBarCommand = new Command(() => ShowSearchBar = !ShowSearchBar);
            // Both commands share one instance and have the same effect.
            OrderCategoryCommand = OrderListCommand = new Command(() => { ascending = !ascending; Show(); });
            RefreshCommand = new Command(async () => { await Load(); listView.IsRefreshing = false; });
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            listView = CurrentPage.FindByName<ListView>("ListaSucursales");
            CategorySelected = TODOS_FILTRO;
            // Not awaited, so Init returns before the server fetch finishes; Show runs once the
            // data is in.
            Load();
        }

        async Task Load()
        {
            if (await cn.CheckConnect())
            {
                var list = await RestClient.GetListado<genSucursal>(Constants.GetSucursales + "?tenantId=" + userConnected.tenantId, userConnected.userName, userConnected.password);
                // A null result leaves the local rows as they are, and they are still listed
                // below.
                if (list != null)
                    list.ForEach(db.UpdateSucursales);
            }
            // Rows whose active is not true are left out.
            branches = db.GetList<genSucursal>(a => a.tenantId == userConnected.tenantId && a.active == true);
            Show();
        }

        void Show()
        {
            // Name and address are joined with a space and matched case-insensitively, so "centro"
            // finds a branch whose name or address contains it.
            var found = branches.Where(a => string.IsNullOrEmpty(SearchText) || (a.genSucursalName + " " + a.direccion).ToUpper().Contains(SearchText.ToUpper()));
            var shown = (ascending ? found.OrderBy(a => a.genSucursalName) : found.OrderByDescending(a => a.genSucursalName)).ToList();
            if (listView != null)
                Device.BeginInvokeOnMainThread(() => listView.ItemsSource = shown);
            quantityItem = shown.Count;
        }
    }
}
