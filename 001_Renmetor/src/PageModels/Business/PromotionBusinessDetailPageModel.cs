/*
 * Shows the details of one business promotion and leads on to its QR code page. Init takes the
 * SelectPromotion passed in during navigation, exposes its selected promotion for binding and puts
 * the business's company name in the header subtitle. When a non-guest asks for a code, the same
 * SelectPromotion object is handed on unchanged to QRPageModel.
 */
using System;
using System.Threading.Tasks;
using Renmetor.Modelo;
using Renmetor.ModelView;
using Renmetor.Pages.ContentViews.PopupView;
using Xamarin.Forms;

namespace Renmetor.PageModels.Business
{
    public class PromotionBusinessDetailPageModel : BasePageModel
    {
        vw_itemPromotionBusiness _promotion;
        public vw_itemPromotionBusiness promotion { get { return _promotion; } set{
                // Setters skip equal values, so bindings are notified only on a real change.
                if (object.Equals(_promotion, value))
                {
                    return;
                }
                _promotion = value;
                RaisePropertyChanged("promotion");
            }
        }

        Command _GenerateQRCommand;
        public Command GenerateQRCommand
        {
            get
            {
                return _GenerateQRCommand;
            }

            set
            {
                if (object.Equals(_GenerateQRCommand, value))
                {
                    return;
                }
                _GenerateQRCommand = value;
                RaisePropertyChanged("GenerateQRCommand");
            }
        }

        SelectPromotion _parameters;
        public SelectPromotion parameters
        {
            get
            {
                return _parameters;
            }

            set
            {
                if (object.Equals(_parameters, value))
                {
                    return;
                }
                _parameters = value;
                RaisePropertyChanged("parameters");
            }
        }
         
        public PromotionBusinessDetailPageModel()
        {
            
            // Gives parameters a non-null value until Init replaces it with the navigation data.
            parameters = new SelectPromotion();

            BackCommand = new Command(async()=> await this.Back());
            GenerateQRCommand = new Command(async () => await GenerateQRCode());

        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // The cast assumes initData is a SelectPromotion; any other type throws here, and a
            // null one fails on the next line when promotionSelected is read.
            parameters = (SelectPromotion)initData;

            promotion = parameters.promotionSelected;

            this.SubtitleHeader = parameters.business.companyName;

        }
         

        async Task Back()
        {
            // The status flag turns repeated taps during the pop into no-ops until it returns to
            // idle.
            if (status == ValuesStatus.isProcess)
            {
                return;
            }
            status = ValuesStatus.isProcess;

            await CoreMethods.PopPageModel();

            status = ValuesStatus.idle;
        }

        async Task GenerateQRCode()
        {
            // Guests only see a message box and stay on this page; no navigation happens for them.
            if (userConnected.isGuest)
            {
                var showMessage = new MessageBox("belneren_basic_icons_attention",
                                               "Esta funcionalidad no esta disponible para usuarios invitados."
                                                 , "belneren_basic_icons_line_arrow_right");
                await showMessage.Show();
            }
            else {
                await CoreMethods.PushPageModel<QRPageModel>(parameters);
            }
        }



    }
}
