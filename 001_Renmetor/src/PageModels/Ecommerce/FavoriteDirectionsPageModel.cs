/*
 * Shows a customer's saved addresses and lets the user search, delete, sync, edit and add them.
 * Init receives the address list, binds it to the phone and tablet list views it finds on the
 * page, loads the user's name and image, starts a tariff download and then asks the device for a
 * position. Selection lives in each item's isSelected flag, and the AddressSelected setter keeps
 * at most one item flagged. EditCommand, SyncCommand and AddCommand share the inherited status
 * value as a busy flag, so only one of them runs at a time. When a pushed page returns,
 * ReverseInit reloads the active addresses from the local database.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.PageModels.Client;
using Renmetor.Services;
using System;
using Microsoft.AppCenter.Crashes;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public class FavoriteDirectionsPageModel : BasePageModel
    {
        private string _userNamelb;
        private ImageSource _imageUser;
        private ObservableCollection<contactAddress> _ListAddress;
        private List<contactAddress> _ContactAddressList;
        /// <summary>
        /// Toggled by SlideMenuCommand; starts closed.
        /// </summary>
        private bool _menu = false;
        private Xamarin.Forms.Image _ImageLoad;
        /// <summary>
        /// Both list views are looked up by name in Init. Until Init has run they are null, so
        /// SearchCommand and FillAddressList would throw before then.
        /// </summary>
        private ListView listViewAddress;
        private contactAddress _addressSelected;
        private ListView addressLineListTablet;
        private ProgressBar _progressBar;
        private Label _progresslb;
        private Command _slideMenuCommand;
        private Command _searchCommand;
        private Command _deleteCommand;
        private Command _editCommand;
        private Command _syncCommand;
        private Command _wishlistCommand;
        private Command _orderListCommand;
        private Command _exitCommand;
        private Command _addCommand;
        private Command _searchBarCommand;
        private string _searchText;
        private bool _showSearchBar = false;
        /// <summary>
        /// Replaced by GetInfoUser; its contactId and tenantId are the filter that ReverseInit and
        /// GetAddress use to reload addresses.
        /// </summary>
        private Cliente customerModel = new Cliente();
        private clienteModel customer = new clienteModel();
        private FillObject objectFill = new FillObject();
        private FillList listFill = new FillList();
        /// <summary>
        /// Device position captured in Init and used by EditCommand when an address has no
        /// coordinates. It is set to null if the lookup fails or times out. Until the lookup
        /// finishes, it still holds this freshly constructed instance.
        /// </summary>
        private Position position = new Position();

        public string userNamelb
        {
            get { return _userNamelb; }
            set
            {
                if (_userNamelb == value) return;
                _userNamelb = value;
                RaisePropertyChanged(nameof(userNamelb));
            }
        }

        public ImageSource imageUser
        {
            get { return _imageUser; }
            set
            {
                if (Equals(_imageUser, value)) return;
                _imageUser = value;
                RaisePropertyChanged(nameof(imageUser));
            }
        }

        public ObservableCollection<contactAddress> ListAddress
        {
            get { return _ListAddress; }
            set
            {
                if (Equals(_ListAddress, value)) return;
                _ListAddress = value;
                RaisePropertyChanged(nameof(ListAddress));
            }
        }
        
        public List<contactAddress> ContactAddressList
        {
            get { return _ContactAddressList; }
            set
            {
                if (Equals(_ContactAddressList, value)) return;
                _ContactAddressList = value;
                RaisePropertyChanged(nameof(ContactAddressList));
            }
        }

        public bool menu
        {
            get { return _menu; }
            set
            {
                if (_menu == value) return;
                _menu = value;
                RaisePropertyChanged(nameof(menu));
            }
        }

        public Xamarin.Forms.Image ImageLoad
        {
            get { return _ImageLoad; }
            set
            {
                if (Equals(_ImageLoad, value)) return;
                _ImageLoad = value;
                RaisePropertyChanged(nameof(ImageLoad));
            }
        }

        /// <summary>
        /// Exposes the phone list view that Init finds on the page, so the commands can swap its
        /// ItemsSource directly.
        /// </summary>
        public ListView _listViewAddress
        {
            get { return listViewAddress; }
            set
            {
                if (Equals(listViewAddress, value)) return;
                listViewAddress = value;
                RaisePropertyChanged(nameof(_listViewAddress));
            }
        }

        public ListView _AddressLineListTablet
        {
            get { return addressLineListTablet; }
            set
            {
                if (Equals(addressLineListTablet, value)) return;
                addressLineListTablet = value;
                RaisePropertyChanged(nameof(_AddressLineListTablet));
            }
        }

        public ProgressBar progressBar
        {
            get { return _progressBar; }
            set
            {
                if (Equals(_progressBar, value)) return;
                _progressBar = value;
                RaisePropertyChanged(nameof(progressBar));
            }
        }

        public Label progresslb
        {
            get { return _progresslb; }
            set
            {
                if (Equals(_progresslb, value)) return;
                _progresslb = value;
                RaisePropertyChanged(nameof(progresslb));
            }
        }

        public Command SlideMenuCommand
        {
            get { return _slideMenuCommand; }
            set
            {
                if (Equals(_slideMenuCommand, value)) return;
                _slideMenuCommand = value;
                RaisePropertyChanged(nameof(SlideMenuCommand));
            }
        }

        public Command SearchCommand
        {
            get { return _searchCommand; }
            set
            {
                if (Equals(_searchCommand, value)) return;
                _searchCommand = value;
                RaisePropertyChanged(nameof(SearchCommand));
            }
        }

        public Command DeleteCommand
        {
            get { return _deleteCommand; }
            set
            {
                if (Equals(_deleteCommand, value)) return;
                _deleteCommand = value;
                RaisePropertyChanged(nameof(DeleteCommand));
            }
        }
        
        public Command EditCommand
        {
            get { return _editCommand; }
            set
            {
                if (Equals(_editCommand, value)) return;
                _editCommand = value;
                RaisePropertyChanged(nameof(EditCommand));
            }
        }

        public Command SyncCommand
        {
            get { return _syncCommand; }
            set
            {
                if (Equals(_syncCommand, value)) return;
                _syncCommand = value;
                RaisePropertyChanged(nameof(SyncCommand));
            }
        }

        public Command wishlistCommand
        {
            get { return _wishlistCommand; }
            set
            {
                if (Equals(_wishlistCommand, value)) return;
                _wishlistCommand = value;
                RaisePropertyChanged(nameof(wishlistCommand));
            }
        }
        
        public Command OrderListCommand
        {
            get { return _orderListCommand; }
            set
            {
                if (Equals(_orderListCommand, value)) return;
                _orderListCommand = value;
                RaisePropertyChanged(nameof(OrderListCommand));
            }
        }

        public Command ExitCommand
        {
            get { return _exitCommand;}
            set
            {
                if (Equals(_exitCommand, value)) return;
                _exitCommand = value;
                RaisePropertyChanged(nameof(ExitCommand));
            }
        }

        public Command AddCommand{
            get{return _addCommand;}
            set{
                if(Equals(_addCommand, value))return;
                _addCommand = value;
                RaisePropertyChanged(nameof(AddCommand));
            }
        }
        
        public Command SearchBarCommand
        {
            get
            {
                return _searchBarCommand;
            }
            set
            {
                if(Equals(_searchBarCommand, value)) return;
                _searchBarCommand = value;
                RaisePropertyChanged(nameof(SearchBarCommand));
            }
        }

        /// <summary>
        /// Besides raising the change, a non-null value moves the isSelected flag onto the new
        /// item. For example, if A is flagged and B is assigned, A is cleared and B is set.
        /// Assigning null leaves every flag as it was. The lookup reads ListAddress, so that list
        /// must already be set.
        /// </summary>
        public contactAddress AddressSelected
        {
            get { return _addressSelected; }
            set
            {
                if (Equals(_addressSelected, value)) return;
                _addressSelected = value;
                RaisePropertyChanged(nameof(AddressSelected));
                if (_addressSelected != null)
                {
                    // Only the first flagged item is cleared. This is enough because this setter
                    // keeps at most one flagged.
                    var previus = ListAddress.Where(a => a.isSelected).FirstOrDefault();

                    if (previus != null)
                        previus.isSelected = false;

                    _addressSelected.isSelected = true;
                }
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // An ordinal comparison means only an exact change re-runs the search; a change of
                // case alone still counts as a change. The command ignores the value passed to it
                // and reads SearchText itself.
                if (string.Equals(_searchText, value, StringComparison.Ordinal)) return;
                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
                SearchCommand?.Execute(value);
            }
        }

        /// <summary>
        /// Returns the name of the search icon image. It is grey while the search bar is hidden.
        /// </summary>
        public string icon_search
        {
            get
            {
                if (!ShowSearchBar) return $"search_gray";
                return $"Search";
            }            
        }

        public bool ShowSearchBar
        {
            get
            {
                return _showSearchBar;
            }
            set
            {
                if(_showSearchBar == value) return;
                _showSearchBar = value;
                // icon_search and NotShowSearchBar are computed from this flag and have no
                // setters, so their changes are raised here by hand.
                RaisePropertyChanged(nameof(icon_search));
                RaisePropertyChanged(nameof(NotShowSearchBar));
                RaisePropertyChanged(nameof(ShowSearchBar));
            }
        }

        public bool NotShowSearchBar{
            get{
                return !ShowSearchBar;
            }
        }

        public FavoriteDirectionsPageModel()
        {
            // Returns to the page this one was pushed from.
            ExitCommand = new Command(async () => {
                await CoreMethods.PopPageModel();
            });

            SearchBarCommand = new Command(() => {
                ChangeStatusSeachBar();
            });

            SlideMenuCommand = new Command(() => { menu = !menu; });

            // Empty text rebinds the full list. Otherwise both list views show only matches.
            // addressLine is matched after upper-casing both sides, while postalCode is matched as
            // stored against the upper-cased text. For example, "mayor" matches "Calle Mayor 5". A
            // null SearchText or a null field throws, and that lands in the catch, which shows the
            // search error.
            SearchCommand = new Command(async ()=>{
                try{
                    if(SearchText.Length == 0){
                        FillAddressList(ListAddress);
                    }else{
                        var text = SearchText;
                        // The Where is lazy, so each of these three statements runs the filter
                        // again over ListAddress. quantityItem gets the number of matches.
                        this._listViewAddress.ItemsSource = ListAddress.Where(c=>(c.addressLine.ToUpper().Contains(text.ToUpper()))||c.postalCode.Contains(text.ToUpper()));
                        this._AddressLineListTablet.ItemsSource = ListAddress.Where(c=>(c.addressLine.ToUpper().Contains(text.ToUpper()))||c.postalCode.Contains(text.ToUpper()));
                        quantityItem = ListAddress.Where(c=>(c.addressLine.ToUpper().Contains(text.ToUpper()))||c.postalCode.Contains(text.ToUpper())).Count();
                    }
                }catch(Exception e){
                    var buscarMB = new MessageBox("belneren_basic_icons_attention", MessageErrorSearch, "belneren_basic_icons_line_arrow_right");
                    await buscarMB.Show();
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                }
            });

            // Uses the flagged item as the selection. It asks for confirmation, then deletes the
            // local row, removes the item from the list and rebinds it. The server delete runs
            // last. If that server call throws, the catch still shows the delete error, even
            // though the local row and the list item are already gone.
            DeleteCommand = new Command(async () => {
                try
                {
                    AddressSelected = ListAddress.FirstOrDefault(a => a.isSelected);

                    if (AddressSelected != null)
                    {
                        var questionDeleteMB = new MessageBoxQuestion(QUESTION_DELETE_ADDRESS);
                        var isQuestion = await questionDeleteMB.Show();

                        if (isQuestion)
                        {
                            // db.Delete returns a tuple. A positive Item1 is taken as success;
                            // zero falls to the error message and the list is left untouched.
                            if (db.Delete(AddressSelected).Item1 > 0)
                            {
                                var successDeleteMB = new MessageBox("belneren_basic_icons_ok", DeleteSuccessMessage, "belneren_basic_icons_line_arrow_right");
                                await successDeleteMB.Show();
                                ListAddress.Remove(AddressSelected);
                                // Rebinding resets both views to the full list, which drops any
                                // active search filter, and recounts quantityItem.
                                FillAddressList(ListAddress);

                                // Only addresses with a positive contactAddressId are sent to the
                                // server delete. Zero or negative ids are removed only locally.
                                if(AddressSelected.contactAddressId > 0){
                                    await RestClient.Get<contactAddress>($"Suppliapi/contactAddress/DeleteAddress?tenantId={userConnected.tenantId}&contactAddressId={AddressSelected.contactAddressId}", userConnected.userName, userConnected.password);
                                }
                            }
                            else
                            {
                                var errorDeleteMB = new MessageBox("belneren_basic_icons_attention", ErrorDeleteMessage, "belneren_basic_icons_line_arrow_right");
                                await errorDeleteMB.Show();
                            }
                        }
                    }
                    else
                    {
                        var validateMB = new MessageBox("belneren_basic_icons_attention", VALIDATE_ADDRESS_SELECT, "belneren_basic_icons_line_arrow_right");
                        await validateMB.Show();
                    }
                }
                catch (Exception e)
                {
                    var errorMB = new MessageBox("belneren_basic_icons_attention", ErrorDeleteMessage, "belneren_basic_icons_line_arrow_right");
                    await errorMB.Show();
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                }
            });
  
            // Opens the map page for the flagged address. A status other than zero means another
            // command is running, so the call is ignored. Coordinates count as missing only when
            // both are zero or both are null. In that case the device position from Init is
            // written into the address object itself. For example, (0, 0) with a device position
            // of (40.4, -3.7) becomes (40.4, -3.7) before the push. Mixed pairs such as (0, null)
            // match neither test and go to the map unchanged.
            EditCommand = new Command(async () =>
            {
                if (status != 0) return;
                try
                {
                    try
                    {
                        status = 1;
                        UserDialogs.Instance.ShowLoading(WaitAddress, MaskType.Black);

                        AddressSelected = ListAddress.FirstOrDefault(a => a.isSelected);

                        if (AddressSelected != null)
                        {
                            if ((AddressSelected.latitude == 0 && AddressSelected.longitude == 0) || ((AddressSelected.latitude== null)&&(AddressSelected.longitude == null)))
                            {
                                // A null position means the lookup in Init failed. The address
                                // then keeps its missing coordinates and the second test shows
                                // VALIDATE_LOCATION.
                                if(position != null){
                                    AddressSelected.latitude = position.Latitude;
                                    AddressSelected.longitude = position.Longitude;
                                }
                            }

                            if ((AddressSelected.latitude == 0 && AddressSelected.longitude == 0) || ((AddressSelected.latitude == null) && (AddressSelected.longitude == null)))
                            {
                                UserDialogs.Instance.HideLoading();
                                var locationMB = new MessageBox("belneren_basic_icons_attention", VALIDATE_LOCATION, "belneren_basic_icons_line_arrow_right");
                                await locationMB.Show();
                                status = 0;
                            }
                            else
                            {
                                await CoreMethods.PushPageModel<MapaPageModel>(AddressSelected);
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            var addressMB = new MessageBox("belneren_basic_icons_attention", VALIDATE_ADDRESS_SELECT, "belneren_basic_icons_line_arrow_right");
                            await addressMB.Show();
                        }
                    }
                    finally {
                        // Runs after the awaited push or any message, so the loading dialog is
                        // hidden and status is released on every path, including before the outer
                        // catch runs.
                        status = 0;
                        UserDialogs.Instance.HideLoading();
                    }
                }
                catch (Exception e)
                {
                    var messageErrorMB = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                    await messageErrorMB.Show();
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                    status = 0;
                }
            });
    
            // Uploads the flagged address after confirmation, but only when the connection check
            // passes. The object the server returns replaces the local one, both in the list and
            // in the database. Every branch sets status back to zero, and the reset after the
            // question also covers the user answering no.
            SyncCommand = new Command(async () =>
            {
                if (status != 0) return;
                try
                {
                    status = 1;
                    AddressSelected = ListAddress.FirstOrDefault(a => a.isSelected);

                    if (AddressSelected != null)
                    {
                        var questionDeleteMB = new MessageBoxQuestion(QUESTION_SYNC_ADDRESS);
                        var isQuestion = await questionDeleteMB.Show();

                        if (isQuestion)
                        {
                            if (await cn.CheckConnect())
                            {
                                var _Address = await RestClient.Post<contactAddress>("Suppliapi/contactAddress/PostAddress", AddressSelected, userConnected.userName, userConnected.password);

                                if (_Address != null)
                                {
                                    // The returned object is given the local Id and selection
                                    // flag, so db.Update receives the same Id and the item stays
                                    // highlighted in the list.
                                    _Address.Id = AddressSelected.Id;
                                    _Address.isSelected = AddressSelected.isSelected;
                                    // Replacing by index raises a collection replace, so the bound
                                    // list views show the server copy in the same position.
                                    ListAddress[ListAddress.IndexOf(AddressSelected)] = _Address;
                                    AddressSelected = _Address;

                                    // Runs after AddressSelected is switched to the returned
                                    // object, so the server copy is what gets saved.
                                    db.Update(AddressSelected);

                                    var successSyncMB = new MessageBox("belneren_basic_icons_ok", SyncInfoSuccess, "belneren_basic_icons_line_arrow_right");
                                    await successSyncMB.Show();
                                    status = 0;
                                }
                                else
                                {
                                    var syncMB = new MessageBox("belneren_basic_icons_attention", SyncError, "belneren_basic_icons_line_arrow_right");
                                    await syncMB.Show();
                                    status = 0;
                                }
                            }
                            else
                            {
                                var errorConexionMB = new MessageBox("belneren_basic_icons_attention", MessageErrorConexion, "belneren_basic_icons_line_arrow_right");
                                await errorConexionMB.Show();
                                status = 0;
                            }
                        }
                        status = 0;
                    }
                    else
                    {
                        var validateMB = new MessageBox("belneren_basic_icons_attention", VALIDATE_ADDRESS_SELECT, "belneren_basic_icons_line_arrow_right");
                        await validateMB.Show();
                        status = 0;
                    }
                }
                catch (Exception e)
                {
                    var errorMB = new Renmetor.Pages.ContentViews.PopupView.MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                    await errorMB.Show();
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                    status = 0;
                }
            });
            
            // Gets the current GPS position through ValidateList and pushes the map editor with a
            // new address that holds only those coordinates. A null position shows the GPS error
            // instead. It shares the status gate and loading dialog with EditCommand.
            AddCommand = new Command(async () =>
            {                   
                if (status != 0) return;
                try
                {
                    try
                    {
                        status = 1;
                        UserDialogs.Instance.ShowLoading(WaitAddress, MaskType.Black);

                        var currentPosition = await new ValidateList().PosicionActual();

                        if(currentPosition != null){
                            await CoreMethods.PushPageModel<MapaEditPageModel>(new contactAddress
                            {
                                latitude = currentPosition.Latitude,
                                longitude = currentPosition.Longitude                               
                            });
                        }else{
                            UserDialogs.Instance.HideLoading();
                                var errorGPSMB = new MessageBox("belneren_basic_icons_attention", ErrorGPSMessage, "belneren_basic_icons_line_arrow_right");
                                await errorGPSMB.Show();
                                status = 0;
                        }                        
                    }
                    finally {
                        status = 0;
                        UserDialogs.Instance.HideLoading();
                    }
                }
                catch (Exception e)
                {
                    // By the time this catch runs, the inner finally has already hidden the dialog
                    // and reset status, so these calls repeat that work.
                    UserDialogs.Instance.HideLoading();
                    var errorMessageMB = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                    await errorMessageMB.Show();
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                    status = 0;
                }
            });
        }

        /// <summary>
        /// initData must be a List&lt;contactAddress&gt;. Any other type fails the cast, and null
        /// makes the collection constructor throw. Neither of these is caught here. The page must
        /// contain views named AddressLineList, AddressLineListTablet, progressBar and
        /// TextProgress, and the two list views must be found before FillAddressList binds them.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);
            ListAddress = new System.Collections.ObjectModel.ObservableCollection<contactAddress>(((List<contactAddress>)initData));
            SearchItem = AddressLineTitle;
            _listViewAddress = (ListView)CurrentPage.FindByName("AddressLineList");
            _AddressLineListTablet = (ListView)CurrentPage.FindByName("AddressLineListTablet");
            progressBar = (ProgressBar)CurrentPage.FindByName("progressBar");
            progresslb = (Label)CurrentPage.FindByName("TextProgress");
            FillAddressList(ListAddress);
            // Must run before ReverseInit, because it sets the customerModel whose ids filter the
            // reload.
            GetInfoUser();
            // Not awaited, so the tariff download runs in the background while Init continues, and
            // its result is discarded.
            DescargaAranceles();
            LogoSplash = objectFill.FillLogoSplash(db, userConnected);

            try
            {

                // Waits at most five seconds for a fix. Any failure leaves position null, which
                // makes EditCommand skip its coordinate fallback.
                var _position = CrossGeolocator.Current;
                this.position = await _position.GetPositionAsync(TimeSpan.FromSeconds(5));
            }catch(Exception){
                this.position = null;
            }
        }

        /// <summary>
        /// Ignores returnedData and reloads the active addresses for the customer's contactId and
        /// tenantId from the local database, so edits saved by the map pages show up. Items built
        /// by the reload start unflagged unless the stored isSelected says otherwise.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            ListAddress = new System.Collections.ObjectModel.ObservableCollection<contactAddress>(db.GetList<contactAddress>(a=>a.active == true && a.contactId == customerModel.contactId && a.tenantId == customerModel.tenantId));
            this.FillAddressList(ListAddress);
        }

        
        /// <summary>
        /// Points both list views at the given collection and sets quantityItem to its count. No
        /// filtering is applied.
        /// </summary>
        private void FillAddressList(ObservableCollection<contactAddress> list)
        {
            _listViewAddress.ItemsSource = list;
            _AddressLineListTablet.ItemsSource = list;
            quantityItem = list.Count();
        }

        /// <summary>
        /// Loads the local customer record for the connected user's contactId, converts it with
        /// Fill_Cliente and sets makeOrder to true on the result. The name and image it shows come
        /// from the loaded record.
        /// </summary>
        private void GetInfoUser()
        {
            customer = db.Get<clienteModel>(customer => customer.contactId == userConnected.contactId);
            customerModel = objectFill.Fill_Cliente(customer);
            customerModel.makeOrder = true;
            userNamelb = customer.name;
            imageUser = customerModel.image;
        }

        /// <summary>
        /// Returns true whenever the device is connected and nothing throws, even if the server
        /// returned no list. It returns false when offline, and also when an exception occurs,
        /// which is logged to App Center. A non-null list is written to the local database with
        /// InsertListNew.
        /// </summary>
        private async Task<bool> DescargaAranceles(){
            try{
                if(await cn.CheckConnect()){
                    var list = await RestClient.GetListado<vw_Tariffs>($"{Constants.GetTariffs}?tenantId={userConnected.tenantId.ToString()}", userConnected.userName, userConnected.password);

                    if(list != null)
                        db.InsertListNew<vw_Tariffs>(list);

                    return true;
                }
                else{
                    return false;
                }
            }
            catch(Exception e){
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                return false;
            }
        }

        /// <summary>
        /// Applies the same active/contact/tenant filter as ReverseInit, so it depends on
        /// GetInfoUser having set customerModel.
        /// </summary>
        private List<contactAddress> GetAddress(){
            return db.GetList<contactAddress>(a=>a.active == true && a.contactId == customerModel.contactId && a.tenantId == customerModel.tenantId);
        }

        /// <summary>
        /// Flips the search bar. The ShowSearchBar setter then refreshes the icon and the inverse
        /// flag.
        /// </summary>
        private void ChangeStatusSeachBar(){
            ShowSearchBar = !ShowSearchBar;
        }
    }
}
