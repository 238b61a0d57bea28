/*
 * Shows the details of the promotion that applies to an order line. Init receives an Orden as
 * navigation data, and GetPromActive picks one of its promotions. Init copies that promotion's
 * name, code, type, description, dates and coupon into bindable string properties that notify the
 * view only when their value changes. ExitCommand pops the page; if navigation fails it shows a
 * message and reports the error to App Center.
 */
using FreshMvvm;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Pages.ContentViews.PopupView;
using System;
using System.Linq;
using Xamarin.Forms;

namespace Renmetor.PageModels
{
    public class InfoProductPageModel : BasePageModel
    {
        #region [ATRIBUTOS]
        private string n_promotion;

        public string name_promotion
        {
            get { return n_promotion; }
            set
            {
                // Ordinal comparison makes a case-only difference count as a change; an equal
                // value returns early with no PropertyChanged. The properties below follow the
                // same pattern.
                if (String.Equals(n_promotion, value, StringComparison.Ordinal))
                    return;

                n_promotion = value;
                RaisePropertyChanged("name_promotion");
            }
        }

        private string c_promotion;

        public string code_promotion
        {
            get { return c_promotion; }
            set
            {
                if (String.Equals(c_promotion, value, StringComparison.Ordinal))
                    return;

                c_promotion = value;
                RaisePropertyChanged("code_promotion");
            }
        }

        private string t_promotion;

        public string type_promotion
        {
            get { return t_promotion; }
            set
            {
                if (String.Equals(t_promotion, value, StringComparison.Ordinal))
                    return;

                t_promotion = value;
                RaisePropertyChanged("type_promotion");
            }
        }

        private string dscrpcn;

        public string description
        {
            get { return dscrpcn; }
            set
            {
                if (String.Equals(dscrpcn, value, StringComparison.Ordinal))
                    return;

                dscrpcn = value;
                RaisePropertyChanged("description");
            }
        }

        private string ac_code;

        public string active_code
        {
            get { return ac_code; }
            set
            {
                if (String.Equals(ac_code, value, StringComparison.Ordinal))
                    return;

                ac_code = value;
                RaisePropertyChanged("active_code");
            }
        }

        private string fi;

        public string fecha_inicio
        {
            get { return fi; }
            set
            {
                if (String.Equals(fi, value, StringComparison.Ordinal))
                    return;

                fi = value;
                RaisePropertyChanged("fecha_inicio");
            }
        }

        private string ff;

        public string fecha_final
        {
            get { return ff; }
            set
            {
                if (String.Equals(ff, value, StringComparison.Ordinal))
                    return;

                ff = value;
                RaisePropertyChanged("fecha_final");
            }
        }
        #endregion

        #region[COMANDOS]
        private Command exitCommand;
        public Command ExitCommand
        {
            get => exitCommand;
            set
            {
                if (Equals(exitCommand, value))
                    return;
                exitCommand = value;
                RaisePropertyChanged("ExitCommand");
            }
        }
        #endregion

        #region[MODELOVISTA]
        Orden orden = new Orden();
        #endregion

        public InfoProductPageModel()
        {
            // Any exception from popping the page is caught inside the lambda because the async
            // delegate is not awaited by anything.
            this.ExitCommand = new Command(async () =>
            {
                try
                {
                    await CoreMethods.PopPageModel(false, true);
                }
                catch (Exception e)
                {
                    MessageBox messageBox = new MessageBox("belneren_basic_icons_attention", "No se pudo regresar a la vista de productos", "belneren_basic_icons_line_arrow_right");
                    await messageBox.Show();

                    Crashes.TrackError(e);
                }
            });
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // initData must be an Orden; another type throws InvalidCastException here.
            orden = (Orden)initData;

            Icon = "atras";
            IsOneTitle = true;
            IsTwoTitles = false;

            SubtitleHeader = "";
            TitleHeader = PromotionsTitle;

            vw_itemPromotion itemPromotion = GetPromActive(orden);
            // With no usable promotion Init stops here, leaving every promotion field at its
            // previous value.
            if (itemPromotion == null)
                return;

            name_promotion = itemPromotion.itemPromotion.ToString();
            code_promotion = itemPromotion.Codigo.ToString();
            type_promotion = itemPromotion.itemPromotionType.ToString();
            description = itemPromotion.descripcion.ToString();
            fecha_inicio = (itemPromotion.startdate).ToString();
            // The deadline goes through Convert.ToDateTime before ToString, so it is shown in the
            // current culture's date format, while startdate uses its own ToString.
            fecha_final = (Convert.ToDateTime(itemPromotion.deadline)).ToString();

            // A missing coupon is shown as an empty string rather than null.
            if (itemPromotion.CuponCode != null)
                active_code = itemPromotion.CuponCode.ToString();
            else
                active_code = "";
        }

        #region [SELECCION PROMOCIONES PRODUCTO]
        /// <summary>
        /// Prefers the first promotion in list order that is active, already released, inside its
        /// start-to-deadline window, and whose quantity band covers orden.cantidad, with
        /// endQuantity 0 meaning no upper limit. For example, with cantidad 5 a promotion with
        /// startQuantity 10 is skipped, while one with startQuantity 1 and endQuantity 0 is taken
        /// if its dates include now.
        /// </summary>
        private vw_itemPromotion GetPromActive(Orden orden)
        {
            bool idProm = false;
            foreach (var prom in orden.promotions)
            {
                if (!idProm)
                {
                    if (orden.cantidad >= prom.startQuantity && (orden.cantidad <= prom.endQuantity || prom.endQuantity == 0))
                    {
                        if (prom.active == true && prom.releaseDate <= DateTime.Now)
                        {
                            if (DateTime.Now >= Convert.ToDateTime(prom.startdate) &&
                                DateTime.Now <= Convert.ToDateTime(prom.deadline))
                            {
                                return prom;
                            }
                        }
                    }
                }
            }
            // Fallback when no promotion passed every test: the first one whose date window
            // includes now, ignoring quantity, active flag and release date; null if none.
            return orden.promotions.Where(p => DateTime.Now >= Convert.ToDateTime(p.startdate) && DateTime.Now <= Convert.ToDateTime(p.deadline)).FirstOrDefault();
        }
        #endregion
    }
}
