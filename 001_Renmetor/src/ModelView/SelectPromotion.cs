/*
 * Bundles a business, its chosen promotion and the business image, so all three can be passed as
 * one object.
 */
using Xamarin.Forms;

namespace Renmetor.ModelView
{
    public class SelectPromotion
    {
        public Renmetor.Modelo.accountBusiness business { get; set; }
        public Renmetor.Modelo.vw_itemPromotionBusiness promotionSelected { get; set; }
        public ImageSource businessImage { get; set; }
    }
}
