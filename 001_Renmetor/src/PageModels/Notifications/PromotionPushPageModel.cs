/*
 * Backs a screen that shows one promotion named by a push notification. Init takes the
 * PushNotifications object, looks the promotion up in the local database by the connected user's
 * tenant and the notification's promotion id, and copies its fields into bindable strings. If no
 * local row exists, it downloads promotions from the server, stores them and looks once more.
 * ExitCommand pops the page and hands the same push object back to the previous page model.
 */
using System;
using Xamarin.Forms;
using FreshMvvm;
using Renmetor.Modelo;
using Plugin.Messaging;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using Plugin.SecureStorage;
using Acr.UserDialogs;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Rg.Plugins.Popup.Services;

namespace Renmetor.PageModels.Notifications
{
    public class PromotionPushPageModel : BasePageModel
    {
        /// <summary>
        /// Replaced by the navigation data in Init; SearchPromotion reads the promotion id from it.
        /// </summary>
        PushNotifications _push = new PushNotifications();
        /// <summary>
        /// Overwritten by each lookup in SearchPromotion, where it is null when no local row
        /// matches.
        /// </summary>
        vw_itemPromotion _promotion = new vw_itemPromotion();


        /// <summary>
        /// Backing fields for the display strings that GetPropertiePromotion fills.
        /// </summary>
        string _name_promotion, _code_promotion, _type_promotion, _description, _fecha_inicio, _fecha_final, _active_code;
        public string name_promotion
        {
            get { return _name_promotion; }
            set
            {
                // The ordinal comparison skips PropertyChanged when the text is unchanged; the
                // other setters follow the same pattern.
                if (string.Equals(_name_promotion, value, StringComparison.Ordinal))
                    return;

                _name_promotion = value;
                RaisePropertyChanged(nameof(name_promotion));
            }
        }

        public string code_promotion
        {
            get { return _code_promotion; }
            set
            {
                if (string.Equals(_code_promotion, value, StringComparison.Ordinal))
                    return;

                _code_promotion = value;
                RaisePropertyChanged(nameof(code_promotion));
            }
        }


        public string type_promotion
        {
            get { return _type_promotion; }
            set
            {
                if (string.Equals(_type_promotion, value, StringComparison.Ordinal))
                    return;

                _type_promotion = value;
                RaisePropertyChanged(nameof(type_promotion));
            }
        }

        public string description
        {
            get { return _description; }
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                    return;

                _description = value;
                RaisePropertyChanged(nameof(description));
            }
        }

        public string fecha_inicio
        {
            get { return _fecha_inicio; }
            set
            {
                if (string.Equals(_fecha_inicio, value, StringComparison.Ordinal))
                    return;

                _fecha_inicio = value;
                RaisePropertyChanged(nameof(fecha_inicio));
            }
        }

        public string fecha_final
        {
            get { return _fecha_final; }
            set
            {
                if (string.Equals(_fecha_final, value, StringComparison.Ordinal))
                    return;

                _fecha_final = value;
                RaisePropertyChanged(nameof(fecha_final));
            }
        }

        public string active_code
        {
            get { return _active_code; }
            set
            {
                if (string.Equals(_active_code, value, StringComparison.Ordinal))
                    return;

                _active_code = value;
                RaisePropertyChanged(nameof(active_code));
            }
        }

        Command _exitCommand;
        public Command ExitCommand
        {
            get { return _exitCommand; }
            set
            {
                if (object.Equals(_exitCommand, value))
                    return;

                _exitCommand = value;
                RaisePropertyChanged(nameof(ExitCommand));
            }
        }

        public PromotionPushPageModel()
        {
            ExitCommand = new Command(async () => {
                // Passes _push back as return data to the page model being returned to.
                await CoreMethods.PopPageModel(_push, false, true);
            });
        }



        #region "Lifecycle"

        public override void Init(object initData)
        {
            base.Init(initData);

            // Expects a PushNotifications: any other type throws InvalidCastException, and null
            // leaves _push null, so SearchPromotion then fails.
            _push = (PushNotifications)initData;
            TitleHeader = PromotionsTitle;            
            SearchPromotion();
        }


        private void SearchPromotion(bool downloadIfMissing = true)
        {
            // The id is run through Convert.ToInt32 so it can be compared with the integer
            // itemPromotionId column.
            var promotionId = Convert.ToInt32(_push.itemPromotionId);

            _promotion = db.Get<vw_itemPromotion>(a =>
               a.tenantId == userConnected.tenantId
               && a.itemPromotionId == promotionId);

            // A missing row triggers at most one download, because the retry passes false.
            if (_promotion != null)
            {
                GetPropertiePromotion();
            }
            else if (downloadIfMissing)
            {
                // Not awaited, since DownloadPromotion is async void: SearchPromotion returns at
                // once and the properties are filled later, when the retry finds the row.
                DownloadPromotion();
            }

        }
        async void DownloadPromotion()
        {

            UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Black);

            var items = await new SyncServerModel().GetPromotions(userConnected);

            // When the server returns null, nothing is stored, the lookup is not retried and the
            // properties stay empty, but the loading mask is still hidden.
            if (items != null)
            {
                foreach (var item in items)
                {
                    db.Insert(item);
                }
                // Retries without downloading so that a promotion still absent after the sync
                // cannot start an endless download loop.
                SearchPromotion(false);
            }

            UserDialogs.Instance.HideLoading();
        }

        private void GetPropertiePromotion()
        {
            name_promotion = _promotion.itemPromotion.ToString();
            code_promotion = _promotion.Codigo.ToString();
            type_promotion = _promotion.itemPromotionType.ToString();
            description = _promotion.descripcion.ToString();
            fecha_inicio = _promotion.startdate.ToString();
            // The deadline goes through Convert.ToDateTime before formatting, whereas startdate is
            // formatted as it is.
            fecha_final = Convert.ToDateTime(_promotion.deadline).ToString();
            // With no coupon code, the fixed text "No requiere." is shown instead of an empty
            // field.
            active_code = _promotion.CuponCode != null ? _promotion.CuponCode : "No requiere.";
        }

        #endregion






    }
}
