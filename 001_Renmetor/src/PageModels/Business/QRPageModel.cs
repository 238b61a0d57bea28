/*
 * Displays a QR code for the chosen promotion and lets the user capture the screen once storage
 * checks pass. Init must run before either command is used. It reads the SelectPromotion passed by
 * the detail page and builds the code value from the promotion and the connected user. It then
 * creates the barcode view and adds it to the page's stackQR layout. The download command reads
 * its value from that barcode, so it depends on Init having created it. Back moves forward to the
 * business main page rather than popping this one.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PCLStorage;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.ModelView;
using Renmetor.PageModels.Ecommerce;
using Renmetor.Services;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace Renmetor.PageModels.Business
{
    public class QRPageModel : BasePageModel
    {
        Command _DownloadQRCommand;
        public Command DownloadQRCommand
        {
            get
            {
                return _DownloadQRCommand;
            }

            set
            {
                if (object.Equals(_DownloadQRCommand, value))
                {
                    return;
                }
                _DownloadQRCommand = value;
                RaisePropertyChanged("DownloadQRCommand");
            }
        }

        Command _SendEmailQRCommand;
        public Command SendEmailQRCommand
        {
            get
            {
                return _SendEmailQRCommand;
            }

            set
            {
                if (object.Equals(_SendEmailQRCommand, value))
                {
                    return;
                }
                _SendEmailQRCommand = value;
                RaisePropertyChanged("SendEmailQRCommand");
            }
        }

        SelectPromotion _parameter;
        public SelectPromotion parameter
        {
            get
            {
                return _parameter;
            }

            set
            {
                if (object.Equals(_parameter, value))
                {
                    return;
                }
                _parameter = value;
                RaisePropertyChanged("parameter");
            }
        }

        /// <summary>
        /// Created in Init and null until then.
        /// </summary>
        ZXingBarcodeImageView barcode;
        StackLayout stackQR;
        /// <summary>
        /// Resolved once, when the page model is constructed.
        /// </summary>
        ISaveImageDevice service = DependencyService.Get<ISaveImageDevice>();
        vw_itemPromotionBusiness cupon;

        public QRPageModel()
        {
            

            IsOneTitle = true;
            IsTwoTitles = false;
            TitleHeader = "Codigo QR";

            parameter = new SelectPromotion();
           
            BackCommand = new Command(async()=> await this.Back());
            DownloadQRCommand = new Command(async()=> await SaveImage(barcode.BarcodeValue));

        }

        public override void Init(object initData)
        {
            base.Init(initData);

            parameter = (SelectPromotion)initData;

            cupon = parameter.promotionSelected;

            // Joins four values with "/". For example, promotion 12, coupon "AB1", login 7 and
            // contact 3 give "12/AB1/7/3", which becomes the QR content.
            var URL = cupon.itemPromotionId.ToString() + "/" + cupon.CuponCode
            + "/" + userConnected.userLoginId.ToString() + "/" + userConnected.contactId.ToString();
            barcode = new ZXingBarcodeImageView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = "zxingBarcodeImageView"
            };
            // Android gets a 500-pixel barcode bitmap; every other platform gets 160.
            var size = Device.RuntimePlatform == "Android" ? 500 : 160;
            barcode.BarcodeFormat = ZXing.BarcodeFormat.QR_CODE;
            barcode.BarcodeOptions.Width = size;
            barcode.BarcodeOptions.Height = size;
            barcode.BarcodeValue = URL;
            barcode.Margin = new Thickness(0);
            // The current page must already be available and contain a StackLayout named stackQR
            // for the barcode to be shown.
            stackQR = CurrentPage.FindByName<StackLayout>("stackQR");
            stackQR.Children.Add(barcode);

        }

        async Task Back()
        {
            if (status == ValuesStatus.isProcess)
            {
                return;
            }
            status = ValuesStatus.isProcess;

            UserDialogs.Instance.ShowLoading("");
            // Navigates by pushing BusinessMainPageModel with true as init data instead of
            // popping. The loading dialog shown above is not hidden in this method.
            await CoreMethods.PushPageModel<BusinessMainPageModel>(true);

            status = ValuesStatus.idle;
        }

        async Task SaveImage(string valueQR, IFolder rootFolder = null)
        {
            // The storage permission and the storage validation are checked in turn. If either one
            // fails, the method ends without any alert.
            bool isGrantedPermissintStorage = await new ValidateList().PermisonStorage();
            if (isGrantedPermissintStorage)
            {
                var isGPS = await validateGPS.ValidateStorage();
                if (isGPS)
                {
                    var screenshotManager = DependencyService.Get<IScreenshotManager>();
                    // The confirmation alert appears only after the screen capture has completed.
                    await screenshotManager.CaptureAsync();
                    await CoreMethods.DisplayAlert(stringTitleMessage, CODE_QR_DECARGAR_MENSAJE,stringAccept);
                }
            }
        }


       


    }
}
