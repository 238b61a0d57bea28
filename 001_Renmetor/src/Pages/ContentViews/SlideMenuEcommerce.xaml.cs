/*
 * Builds the side menu: after loading the XAML it picks one of two fixed option lists and binds it
 * to OptionMenuList. A BasePageModel instance supplies both the connected user for the check and
 * the text of every entry. If BasePageModel.db.ConfiScreenMain returns true, the menu has three
 * entries; otherwise it has eight.
 */
using FFImageLoading.Svg.Forms;
using Renmetor.Datos;
using Renmetor.ModelView;
using Renmetor.PageModels;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SlideMenuEcommerce : ContentView
    {
        public SlideMenuEcommerce()
        {
            InitializeComponent();
            var menus = new ObservableCollection<OptionMenu>();
            var menuBinding = new BasePageModel();
            // The shared variablesGlobal.action flag is reset each time this view is constructed,
            // before the menu is built.
            variablesGlobal.action = false;



            // When true, the short list puts the profile entry (code 6) first, ahead of main (1)
            // and settings (2).
            if (BasePageModel.db.ConfiScreenMain(menuBinding.userConnected))
            {

                menus = new ObservableCollection<OptionMenu>
            {
                new OptionMenu{iconOption="user.svg",descriptionOption=menuBinding.PROFILE,codeOption=6},
                new OptionMenu{iconOption="iconos_FENROTIA_main.svg",descriptionOption=menuBinding.Main,codeOption=1},
                new OptionMenu{iconOption="iconos_FENROTIA_settings.svg",descriptionOption=menuBinding.titleSettings,codeOption=2},

             };

            }

            else
            {
                // Each entry's codeOption is a distinct number from 1 to 8, so no two entries
                // share a code.
                menus = new ObservableCollection<OptionMenu>
            {
                new OptionMenu {iconOption="iconos_FENROTIA_main.svg", descriptionOption=menuBinding.Main,codeOption=1},
                new OptionMenu{iconOption="user.svg",descriptionOption=menuBinding.PROFILE,codeOption=6},
                new OptionMenu{iconOption="iconos_FENROTIA_orders.svg",descriptionOption=menuBinding.OrdersTitle,codeOption=8},
                new OptionMenu{iconOption="iconos_FENROTIA_wishlist.svg",descriptionOption=menuBinding.whislistTitle,codeOption=7},
                new OptionMenu{iconOption="iconos_FENROTIA_branch_offices.svg",descriptionOption=menuBinding.BranchOfficesTitle,codeOption=3},
                new OptionMenu{iconOption="iconos_FENROTIA_addresses.svg",descriptionOption=menuBinding.AddressLineTitle,codeOption=4},
                new OptionMenu {iconOption="iconos_FENROTIA_settings.svg", descriptionOption=menuBinding.titleSettings,codeOption=2},
                new OptionMenu{iconOption="iconos_FENROTIA_coverage_area.svg",descriptionOption=menuBinding.About,codeOption=5},

             };
            }


            OptionMenuList.ItemsSource = menus;
            // Clearing the selection right away lets a tap on the same row raise ItemSelected
            // again. The null assignment raises the event once more with no selected item.
            OptionMenuList.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null; // de-select the row
            };

        }

       
    }



}
