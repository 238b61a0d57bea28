/*
 * Tablet popup that shows the catalog department tree and one "specials" filter toggle. The
 * constructor builds the tree through HelperProductView and adopts the caller's filter list, using
 * entry 0 as the specials flag. Each toggle or clear updates that flag, recolors the button and
 * label, and sends a status string to the caller's command. The caller holds the same list, so it
 * sees every change made here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Renmetor.Modelo.SQL;
using Renmetor.Helpers;
using Renmetor.Datos;
using Renmetor.Modelo;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace Renmetor.Pages.ContentViews.PopupView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesViewTablet : PopupPage
    {
        private ObservableCollection<vw_Catalogo> asr;
        /// <summary>
        /// The setter only raises a change notification when a different collection is assigned.
        /// </summary>
        public ObservableCollection<vw_Catalogo> ArbolCatalogo { get { return asr; } set { if (Equals(asr, value)) { return; } asr = value; OnPropertyChanged(nameof(ArbolCatalogo)); } }

        Command ChangeStatusCommand;

        List<bool> current_filter = new List<bool>();

        HelperProductView helper_product = new HelperProductView();

        public CategoriesViewTablet(string stringAll, Command SearchDepartment, Command DepartamentoCommand, DataAcces db, UserLog userConnected, List<bool> list_filter, Command ChangeFilterStatusCommand)
        {
            InitializeComponent();

            ChangeStatusCommand = ChangeFilterStatusCommand;

            ArbolCatalogo = helper_product.CreateViewDeparment(Departamento, stringAll, SearchDepartment, DepartamentoCommand, db, userConnected);

            // Keeps a reference to the caller's list, not a copy. It needs at least one element,
            // because the next line reads index 0.
            current_filter = list_filter;

            // Runs the status command on open, with an empty option instead of "special".
            ChangeDesignOption(btnSpecials, lblSpecials, current_filter[0], "");
        }

        void Tap_Clear(System.Object sender, System.EventArgs e)
        {
            btnSpecials.BackgroundColor = Color.White;
            lblSpecials.TextColor = Color.Black;
            // Clear sets the colors directly rather than calling ChangeDesignOption, then sends
            // "all" in place of an option.
            current_filter[0] = false;

            ChangeStatusCommand.Execute("all");

        }

        async void CloseClick(System.Object sender, System.EventArgs e)
		{
            await PopupNavigation.Instance.PopAsync(true);
		}

		

		

		void btnSpecials_Clicked(System.Object sender, System.EventArgs e)
		{
            var button = sender as Button;

            if(button!=null)
			{
                // Turning the flag off also sends "special". The receiver can only tell on from
                // off by reading the shared list.
                current_filter[0] = !current_filter[0];

                ChangeDesignOption(btnSpecials, lblSpecials, current_filter[0], "special");
			}
		}

        void ChangeDesignOption(Button btnOption, Label lblOption, bool isOption, string option)
		{
            // The highlight color comes from the app-wide AppColor resource.
            var color = (Color)Application.Current.Resources["AppColor"];

            if (isOption)
            {

                btnOption.BackgroundColor = color;
                lblOption.TextColor = color;

            }
            else
            {

                btnOption.BackgroundColor = Color.White;
                lblOption.TextColor = Color.Black;

            }

            // The command runs for both states. For example, a flag of false still sends the
            // option after painting white and black.
            ChangeStatusCommand.Execute(option);
		}
    }
}
