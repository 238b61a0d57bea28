/*
 * Drives a business detail screen. Init takes an accountBusiness as navigation data, loads that
 * account's promotions from the local db, copies the business image URL onto each one, and sets
 * three visibility flags through validate.IsShowElement. The bindable properties raise change
 * notifications only when the new value differs from the stored one. The commands wired in the
 * constructor either push another page model, passing it the business or its email, or open the
 * phone dialer. Back and Call share the status field: it is 1 while one of them runs, so a tap
 * that arrives meanwhile is ignored.
 */
using System;
using System.Threading.Tasks;
using FreshMvvm;
using MvvmHelpers;
using Renmetor.PageModels.Client;
using Renmetor.Modelo;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Plugin.Messaging;
using Renmetor.Pages.ContentViews.PopupView;

namespace Renmetor.PageModels.Business
{
    public class BusinessDetailPageModel : BasePageModel
    {
        bool _enableAddressLine;
        bool _enableEmail;
        bool _enablePhone;
        /// <summary>
        /// Starts as an empty instance, so bindings read before Init see an object rather than
        /// null.
        /// </summary>
        accountBusiness _businessInfo = new accountBusiness();
        ObservableCollection<vw_itemPromotionBusiness> _promotions;
        Command _showPromotionCommand;
        Command _callCommand;
        Command _showLocationCommand;
        Command _sendEmailCommand;
        vw_itemPromotionBusiness _selectedPromotion;

        public bool enableAddressLine
        {
            get { return _enableAddressLine; }
            set
            {
                if (_enableAddressLine == value)
                    return;
                _enableAddressLine = value;
                RaisePropertyChanged("enableAddressLine");
            }
        }

        public bool enableEmail
        {
            get { return _enableEmail; }
            set
            {
                if (_enableEmail == value)
                    return;
                _enableEmail = value;
                RaisePropertyChanged("enableEmail");
            }
        }

        public bool enablePhone
        {
            get { return _enablePhone; }
            set
            {
                if (_enablePhone == value)
                    return;
                _enablePhone = value;
                RaisePropertyChanged("enablePhone");
            }
        }


        public accountBusiness businessInfo
        {
            get { return _businessInfo; }
            set
            {
                if (Equals(_businessInfo, value))
                    return;

                _businessInfo = value;
                RaisePropertyChanged("businessInfo");
            }
        }

        public ObservableCollection<vw_itemPromotionBusiness> ListPromotions
        {
            get { return _promotions; }
            set
            {
                if (Equals(_promotions, value))
                    return;

                _promotions = value;
                RaisePropertyChanged("ListPromotions");
            }
        }

        public Command ShowPromotionCommand
        {
            get { return _showPromotionCommand; }
            set
            {
                if (Equals(_showPromotionCommand, value))
                    return;

                _showPromotionCommand = value;
                RaisePropertyChanged("ShowPromotionCommand");
            }
        }

        public Command CallCommand
        {
            get { return _callCommand; }
            set
            {
                if (Equals(_callCommand, value))
                    return;

                _callCommand = value;
                RaisePropertyChanged("CallCommand");
            }
        }


        public Command ShowLocationCommand
        {
            get { return _showLocationCommand; }
            set
            {
                if (Equals(_showLocationCommand, value))
                    return;

                _showLocationCommand = value;
                RaisePropertyChanged("ShowLocationCommand");
            }
        }


        public Command SendEmailCommand
        {
            get { return _sendEmailCommand; }
            set
            {
                if (Equals(_sendEmailCommand, value))
                    return;

                _sendEmailCommand = value;
                RaisePropertyChanged("SendEmailCommand");
            }
        }

        /// <summary>
        /// Selecting a promotion navigates to its detail page. Because of the equality check,
        /// picking the same item again does nothing until the selection changes.
        /// </summary>
        public vw_itemPromotionBusiness SelectedPromotion
        {
            get { return _selectedPromotion; }
            set
            {
                if (Equals(_selectedPromotion, value)) return;
                _selectedPromotion = value;
                RaisePropertyChanged("SelectedPromotion");
                if (value != null)
                    SelectedItem(value);
            }
        }

        /// <summary>
        /// Sets the two-title header and creates every command once, so the bound command instances
        /// never change afterwards.
        /// </summary>
        public BusinessDetailPageModel()
        {
            IsOneTitle = false;
            IsTwoTitles = true;
            TitleHeader = "Detalle";

            BackCommand = new Command(async () => await Back());

            ShowPromotionCommand = new Command(async () => await ShowPromotion());

            CallCommand = new Command(() => Call());

            ShowLocationCommand = new Command(async () => await ShowLocation());

            SendEmailCommand = new Command(async () => await SendEmail());
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // A non-accountBusiness argument makes this cast throw. A null argument gets through
            // the cast, but the next line then throws on companyName.
            businessInfo = (accountBusiness)initData;
            SubtitleHeader = businessInfo.companyName;

            // Holds only the promotions whose accountId matches this business.
            ListPromotions = new ObservableCollection<vw_itemPromotionBusiness>
                (db.GetList<vw_itemPromotionBusiness>(p => p.accountId == businessInfo.accountId));
            // Overwrites the image URL on each loaded promotion, so every row shows the business
            // image.
            foreach (var item in ListPromotions)
            {
                item.urlImagen = businessInfo.urlImagen;
            }

            // Each flag comes from a db lookup keyed by the given code and controls whether the
            // address, email or phone element is shown.
            enableAddressLine = validate.IsShowElement(db, "SEM4");
            enableEmail = validate.IsShowElement(db, "SEM5");
            enablePhone = validate.IsShowElement(db, "SEM6");
        }

        async Task Back()
        {
            // Stays at 1 until PopPageModel completes, so a double tap cannot pop two pages.
            if (status == 0)
            {
                status = 1;
                await CoreMethods.PopPageModel();
                status = 0;
            }
        }

        /// <summary>
        /// Despite its name, the parameter is the selected promotion, and that promotion is what
        /// the detail page receives.
        /// </summary>
        async Task SelectedItem(vw_itemPromotionBusiness businessInfo)
        {
            try
            {
                await CoreMethods.PushPageModel<PromotionBusinessDetailPageModel>(businessInfo);
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
        }

        async Task ShowPromotion()
        {
            var dateNow = DateTime.Now;
            // Counts a promotion as current when startdate <= now < deadline. For example, with a
            // deadline of 18:00 and a time of 17:00 it matches, and at 18:00 it no longer does.
            // Only whether at least one match exists matters here.
            if (db.Get<vw_itemPromotionBusiness>(p => p.accountId == businessInfo.accountId
                && p.deadline > dateNow && p.startdate <= dateNow) != null)
            {
                // Passes the business, not a promotion, so the list page can load its coupons.
                await CoreMethods.PushPageModel<ListPromotionBusinessPageModel>(businessInfo);
            }
            else
            {
                await new MessageBox("belneren_basic_icons_attention", "No hay cupones disponibles para este negocio",
                    "belneren_basic_icons_line_arrow_right").Show();
            }
        }

        void Call()
        {
            if (status == 0)
            {
                status = 1;
                // A null or empty number, or a device that cannot make calls, skips dialing with
                // no message to the user.
                if (!string.IsNullOrEmpty(businessInfo.number))
                {
                    var phoneCallTask = CrossMessaging.Current.PhoneDialer;
                    if (phoneCallTask.CanMakePhoneCall)
                        phoneCallTask.MakePhoneCall(businessInfo.number.ToString());
                }
                status = 0;
            }
        }


        async Task ShowLocation()
        {
            // Treats the location as missing when both coordinates are 0 or either one is null.
            // Latitude 0 with longitude 5 still goes to the map. The == 0 checks are safe on null
            // because a nullable compared with 0 is false.
            if ((businessInfo.BillLatitude == 0 && businessInfo.BIlLongitude == 0)
                || businessInfo.BillLatitude == null || businessInfo.BIlLongitude == null)
            {
                await new MessageBox("belneren_basic_icons_attention", "Negocio no tiene ubicacion asignada para mostrar en el mapa",
                    "belneren_basic_icons_line_arrow_right").Show();
            }
            else
            {
                await CoreMethods.PushPageModel<BusinessMapPageModel>(businessInfo);
            }
            return;
        }

        async Task SendEmail()
        {
            try
            {
                // Only the contact email string is passed, and it is not checked for null or empty
                // before navigation.
                await CoreMethods.PushPageModel<EmailPageModel>(businessInfo.contactemail);
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
        }
    }
}
