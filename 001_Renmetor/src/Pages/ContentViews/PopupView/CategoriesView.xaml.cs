/*
 * Builds a department catalog tree through HelperProductView when the popup is created, exposes it
 * through a property that raises change notifications, and closes the popup on tap.
 */
using System;
using System.Net.Http;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Renmetor.Pages.ContentViews.PopupView
{
    public partial class CategoriesView : PopupPage
    {
        private ObservableCollection<vw_Catalogo> arbolCatalogo;
        public ObservableCollection<vw_Catalogo> ArbolCatalogo
        {
            get { return arbolCatalogo; }
            set
            {
                // Skips the assignment and the change notification when the new collection equals
                // the current one, so bindings refresh only on a real change.
                if (object.Equals(arbolCatalogo, value))
                    return;
                arbolCatalogo = value;
                OnPropertyChanged("ArbolCatalogo");
            }
        }

        HelperProductView helper_product = new HelperProductView();

        public CategoriesView(string stringAll, Command SearchDepartment, Command DepartamentoCommand, DataAcces db, UserLog userConnected)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the page's XAML content is loaded before the tree
            // is built.
            ArbolCatalogo = helper_product.CreateViewDeparment(Departamento, stringAll, SearchDepartment, DepartamentoCommand, db, userConnected);
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Pops the top entry of the shared popup stack, which closes this page when it is on
            // top.
            await PopupNavigation.Instance.PopAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
