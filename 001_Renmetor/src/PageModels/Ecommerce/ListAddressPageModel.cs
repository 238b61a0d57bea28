/*
 * Shows a list of contact addresses passed in on navigation, filters it by typed search text, and
 * returns the chosen address to the previous page. Init copies the incoming collection, finds the
 * page's ListView and binds it directly. Setting SearchText runs SearchCommand, which swaps the
 * ListView's ItemsSource and updates quantityItem. Setting AddressSelected runs SetAddress, which
 * pops the page with that address. Init must run before any search, because the search reads
 * listViewModel and ListAddress.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

using Xamarin.Forms;

using FreshMvvm;

using Renmetor.Modelo;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.Pages.ContentViews.PopupView;

using CarouselView.FormsPlugin.Abstractions;

namespace Renmetor.PageModels.Ecommerce
{
    public class ListAddressPageModel : BasePageModel
    {
        #region Commands
        Command _SetAddress;
        public Command SetAddress
        {
            get { return _SetAddress; }
            set
            {
                if (object.Equals(_SetAddress, value))
                    return;
                
                _SetAddress = value;
                RaisePropertyChanged();
            }
        }


        Command _SearchCommand;
        public Command SearchCommand
        {
            get { return _SearchCommand; }
            set
            {
                if (object.Equals(_SearchCommand, value))
                    return;

                _SearchCommand = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Properties

        ObservableCollection<contactAddress> _ListAddress;
        public ObservableCollection<contactAddress> ListAddress
        {
            get { return _ListAddress; }
            set
            {
                if (object.Equals(_ListAddress, value))
                    return;

                _ListAddress = value;
                RaisePropertyChanged();
            }
        }


        ListView _listViewModel;
        public ListView listViewModel
        {
            get { return _listViewModel; }
            set
            {
                if (object.Equals(_listViewModel, value))
                    return;

                _listViewModel = value;
                RaisePropertyChanged();
            }
        }


        contactAddress _addressSelected;
        public contactAddress AddressSelected
        {
            get { return _addressSelected; }
            set
            {
                if (object.Equals(_addressSelected, value))
                    return;

                _addressSelected = value;
                RaisePropertyChanged();

                // Only a non-null selection triggers navigation, so clearing the selection does
                // not pop the page.
                if (value != null)
                    SetAddress.Execute(value);
            }
        }


        string _searchText;
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // Ordinal comparison means a case-only change still counts as new text and reruns
                // the search.
                if (String.Equals(_searchText, value, StringComparison.Ordinal))
                    return;

                _searchText = value;
                RaisePropertyChanged();
                // The field is already updated at this point, and SearchCommand ignores the
                // parameter and reads SearchText itself.
                SearchCommand?.Execute(value);
            }
        }
        #endregion


        public ListAddressPageModel()
        {
            SetAddress = new Command(async () =>
            {
                // The selected address is handed back as the return data of the pop.
                await CoreMethods.PopPageModel(AddressSelected);
            });

            BackCommand = new Command(async () => await CoreMethods.PopPageModel());


            SearchCommand = new Command(async () =>
            {
                try
                {
                    // An empty string restores the full list and its count.
                    if (SearchText.Length == 0)
                    {
                        listViewModel.ItemsSource = ListAddress;
                        quantityItem = ListAddress.Count();
                    }
                    else
                    {
                        var text = SearchText;

                        // Matching is whole-line equality, ignoring case, not a substring match:
                        // "main st" matches "MAIN ST" but not "12 Main St".
                        listViewModel.ItemsSource = ListAddress.Where(c => c.addressLine.ToUpper().Equals(text.ToUpper()));
                        // The filter runs a second time here to get the count shown alongside the
                        // list.
                        quantityItem = ListAddress.Where(c => c.addressLine.ToUpper().Equals(text.ToUpper())).Count();
                    }
                        
                }
                catch (Exception ex)
                {
                    // Any exception during the search shows the NoSearchDirection message and is
                    // then reported to App Center.
                    MessageBox msb = new MessageBox("belneren_basic_icons_attention", NoSearchDirection, "belneren_basic_icons_line_arrow_right");
                    await msb.Show();

                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }


            });
        }


        public override void Init(object initData)
        {
            base.Init(initData);

            // The ListView is looked up by its x:Name on the page, so renaming it in the page
            // markup would leave this null.
            this.listViewModel = CurrentPage.FindByName<ListView>("ListAddress");

            // initData is cast to ObservableCollection<contactAddress>, and any other type throws
            // here. The items go into a new collection, so adding to or removing from it leaves
            // the caller's collection unchanged.
            this.ListAddress = new ObservableCollection<contactAddress>((ObservableCollection<contactAddress>)initData);

            this.listViewModel.ItemsSource = this.ListAddress;
            this.TitleHeader = AddressLineTitle;
            // quantityItem starts at the full count, and the search keeps it in step with the
            // filtered list.
            this.quantityItem = this.ListAddress.Count;
            Icon = "";

        }

    }
}
