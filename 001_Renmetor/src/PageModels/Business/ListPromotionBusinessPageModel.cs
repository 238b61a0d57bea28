/*
 * Shows the currently valid promotions (coupons) of one business and lets the user filter them by
 * text, open one, or open the business detail. Init receives the business, loads its promotions
 * from db, fills in a placeholder marker for missing images and binds the result straight to the
 * page's ListView. Each change to SearchMainText runs SearchCuponCommand, which swaps the
 * ListView's ItemsSource for a filtered copy and leaves ListPromotions untouched. Choosing a
 * promotion pushes the detail page model with the business, the promotion and the business image
 * already built here.
 */
using FreshMvvm;
using MvvmHelpers;
using System;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Renmetor.Datos;
using Renmetor.Modelo;
using Rg.Plugins.Popup.Services;
using Renmetor.ModelView;
namespace Renmetor.PageModels.Business
{
    public class ListPromotionBusinessPageModel : BasePageModel
    {
        #region "Variables Globales"
        ImageSource _businessImage;
        accountBusiness _businessInfo;
        ObservableCollection<vw_itemPromotionBusiness> _listPromotions;
        Command _showPromotionCommand;
        Command _searchCuponCommand;
        Command _showDetailBusinessCommand;
        Command _selectPromotionCommand;
        vw_itemPromotionBusiness _selectedPromotion;
        string _searchMainText;
        /// <summary>
        /// Found by name in Init; search writes its ItemsSource directly instead of going through a
        /// binding, so ListPromotions always keeps the full unfiltered list.
        /// </summary>
        ListView listviewCupones;

        #endregion
        #region "Propiedades"

        public ImageSource businessImage
        {
            get
            {
                return _businessImage;
            }
            set
            {
                if (object.Equals(_businessImage, value)) return;

                _businessImage = value;
                RaisePropertyChanged(nameof(businessImage));
            }
        }
        public accountBusiness businessInfo
        {
            get
            {
                return _businessInfo;
            }
            set
            {
                if (object.Equals(_businessInfo, value)) return;

                _businessInfo = value;
                RaisePropertyChanged(nameof(businessInfo));
            }
        }
        public ObservableCollection<vw_itemPromotionBusiness> ListPromotions
        {
            get
            {
                return _listPromotions;
            }
            set
            {
                if (object.Equals(_listPromotions, value)) return;

                _listPromotions = value;
                RaisePropertyChanged(nameof(ListPromotions));
            }
        }
        public Command ShowPromotionCommand
        {
            get
            {
                return _showPromotionCommand;
            }
            set
            {
                if (object.Equals(_showPromotionCommand, value)) return;

                _showPromotionCommand = value;
                RaisePropertyChanged(nameof(ShowPromotionCommand));
            }
        }
        public Command SearchCuponCommand
        {
            get
            {
                return _searchCuponCommand;
            }
            set
            {
                if (object.Equals(_searchCuponCommand, value)) return;

                _searchCuponCommand = value;
                RaisePropertyChanged(nameof(SearchCuponCommand));
            }
        }
        public Command ShowDetailBusinessCommand
        {
            get
            {
                return _showDetailBusinessCommand;
            }
            set
            {
                if (object.Equals(_showDetailBusinessCommand, value)) return;

                _showDetailBusinessCommand = value;
                RaisePropertyChanged(nameof(ShowDetailBusinessCommand));
            }
        }
        public Command SelectPromotionCommand
        {
            get
            {
                return _selectPromotionCommand;
            }
            set
            {
                if (object.Equals(_selectPromotionCommand, value)) return;

                _selectPromotionCommand = value;
                RaisePropertyChanged(nameof(SelectPromotionCommand));
            }
        }
        public vw_itemPromotionBusiness SelectedPromotion
        {
            get
            {
                return _selectedPromotion;
            }
            set
            {
                if (object.Equals(_selectedPromotion, value)) return;

                _selectedPromotion = value;
                RaisePropertyChanged(nameof(SelectedPromotion));
                // Because of the Equals check above, setting the same promotion again does not
                // navigate. The navigation task starts without being awaited, so the setter
                // returns before the push finishes.
                if (value != null)
                {
                    SelectedItem(value);
                }
            }
        }
        public string SearchMainText
        {
            get
            {
                return _searchMainText;
            }
            set
            {
                if (_searchMainText == value)
                    return;
                _searchMainText = value;
                RaisePropertyChanged(nameof(SearchMainText));
                // The command is created in the constructor, so from then on every text change
                // filters at once.
                if (SearchCuponCommand != null)
                {
                    SearchCuponCommand.Execute(value);
                }
            }
        }
        #endregion

        public ListPromotionBusinessPageModel()
        {
            IsOneTitle = false;
            IsTwoTitles = true;
            TitleHeader = "Cupones";
            BackCommand = new Command(
                 async () =>
                 {
                     await Back();
                 });
            // A null text reaches SearchBusiness, where reading its Length throws; the exception
            // is caught and tracked there, and the list stays as it was.
            SearchCuponCommand = new Command<string>((text) =>
            {
                SearchBusiness(text);
            });
            ShowDetailBusinessCommand = new Command(
                async () =>
                {
                    await ShowDetailBusiness(businessInfo);
                });
            SelectPromotionCommand = new Command<vw_itemPromotionBusiness>(
                async (prom) =>
                {
                    await SelectedItem(prom);
                });
        }
        public override void Init(object initData)
        {
            base.Init(initData);
            // initData must be an accountBusiness. Another type throws InvalidCastException here,
            // and null throws on the next line.
            businessInfo = (accountBusiness)initData;
            SubtitleHeader = businessInfo.companyName;
            // Keeps only active promotions of this account for which now lies between startdate
            // and deadline, both ends inclusive. For example, a start yesterday and a deadline
            // tomorrow is kept, and a deadline one minute ago is dropped.
            ListPromotions = new ObservableCollection<vw_itemPromotionBusiness>
                (db.GetList<vw_itemPromotionBusiness>
                (p => p.accountId == businessInfo.accountId
                && p.deadline >= DateTime.Now
                && p.startdate <= DateTime.Now
                && p.active == true));
            // Null or empty image URLs are overwritten in place with the "notImage" marker, so
            // item templates always receive a non-empty value.
            foreach (var i in ListPromotions)
            {
                if (i.urlImagen == null || i.urlImagen == "")
                {
                    i.urlImagen = "notImage";
                }
            }
            // Relies on CurrentPage already being set and on the page having an element named
            // "listPromotions". If FindByName returns null, the next line throws.
            listviewCupones = CurrentPage.FindByName<ListView>("listPromotions");
            listviewCupones.ItemsSource = ListPromotions;
            // GetImage is called after the list is bound, so a bad business image string fails
            // only this step.
            businessImage = GetImage(businessInfo.urlImagen);


        }
        async Task Back()
        {
            try
            {
                // status works as a busy flag: while one pop is in progress it is 1, and further
                // back taps do nothing.
                if (status == 0)
                {
                    status = 1;
                    await CoreMethods.PopPageModel();
                    status = 0;
                }
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
        }
        async Task SelectedItem(vw_itemPromotionBusiness promotionInfo)
        {

            // Passes the already decoded businessImage along, so the detail page does not rebuild
            // it from the URL or base64 text.
            SelectPromotion PromotionSelected = new SelectPromotion()
            {
                business = businessInfo,
                promotionSelected = promotionInfo,
                businessImage = businessImage
            };
            await CoreMethods.PushPageModel<PromotionBusinessDetailPageModel>(PromotionSelected);
        }
        async Task ShowDetailBusiness(accountBusiness businessInfo)
        {
            await CoreMethods.PushPageModel<BusinessDetailPageModel>(businessInfo);
        }
        void SearchBusiness(string SearchText)
        {
            try
            {
                // Empty text restores the full list, and quantityItem gets its count.
                if (SearchText.Length == 0)
                {
                    listviewCupones.ItemsSource = ListPromotions;
                    quantityItem = ListPromotions.Count;
                }
                else
                {
                    // Case-insensitive substring match on itemPromotion, done by upper-casing both
                    // sides. For example, "pizza" matches "2x1 PIZZA Familiar". An item with a
                    // null itemPromotion throws, and the catch below tracks it.
                    var books = ListPromotions.Where(b => b.itemPromotion.ToUpper().Contains(SearchText.ToUpper())).ToList();
                    listviewCupones.ItemsSource = books;
                    quantityItem = books.Count();
                }
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
        }
        ImageSource GetImage(string urlImage)
        {
            // Handles three cases: an empty value decodes the shared placeholder, an absolute URI
            // loads remotely, and anything else is treated as base64 image data.
            if (String.IsNullOrEmpty(urlImage))
            {
                byte[] imageBytes = Convert.FromBase64String(variablesGlobal.notImage);
                // The bytes are decoded once. The factory builds a fresh MemoryStream on each
                // call, so the image can be loaded again.
                return ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
            else
            {
                Uri uriResult;
                if (Uri.TryCreate(urlImage, UriKind.Absolute, out uriResult))
                {
                    return ImageSource.FromUri(uriResult);
                }
                else
                {
                    // Text that is neither empty nor an absolute URI must be valid base64.
                    // Otherwise FormatException is thrown, and nothing here catches it, so it
                    // reaches Init.
                    byte[] imageBytes = Convert.FromBase64String(urlImage);

                    return ImageSource.FromStream(() => new MemoryStream(imageBytes));
                }
            }
        }
    }
}
