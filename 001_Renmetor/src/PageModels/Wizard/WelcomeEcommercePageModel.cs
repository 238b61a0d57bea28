/*
 * Runs a welcome wizard that shows either promotional carousel slides or step views, depending on
 * the tenant, and then leads into the login page. On continue it checks connectivity, signs in
 * with the demo credentials, downloads mobile configuration, stores it in the local database and
 * pushes the login page model. The inherited status flag marks a run in progress: it is set to 1
 * at the start and put back to 0 on every completed or failed path. Init fills exactly one of the
 * two slide collections, and the view binds to whichever one is populated.
 */
using System;
using System.Collections.ObjectModel;
using FreshMvvm;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Xamarin.Forms;
using Renmetor.Helpers;
using Renmetor.PageModels.Login;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Pages.ContentViews.Wizard;
using Renmetor.Services;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Acr.UserDialogs;
using Newtonsoft.Json;

namespace Renmetor.PageModels.Wizard
{
    public class WelcomeEcommercePageModel : BasePageModel
    {
        /// <summary>
        /// Step views for tenants other than 31; Init leaves this null when the tenant is 31.
        /// </summary>
        private ObservableCollection<ContentView> wizard_diga;
        public ObservableCollection<ContentView> Wizard_diga
        {
            get { return wizard_diga; }
            set
            {
                // Equals compares the references here, so assigning the same collection again
                // raises no change notification.
                if (Equals(wizard_diga, value))
                {
                    return;
                }
                wizard_diga = value;
                RaisePropertyChanged("Wizard_diga");
            }
        }

        /// <summary>
        /// Carousel items, filled by Init only when Constants.tenantData is 31; it stays unset for
        /// other tenants.
        /// </summary>
        private ObservableCollection<WizardCarrusel> wizardGopromo;
        public ObservableCollection<WizardCarrusel> wizard_gopromo
        {
            get { return wizardGopromo; }
            set
            {
                if (Equals(wizardGopromo, value))
                {
                    return;
                }
                wizardGopromo = value;
                RaisePropertyChanged("wizard_gopromo");
            }
        }

        private Command continueCommand;
        public Command ContinueCommand
        {
            get { return continueCommand; }
            set
            {
                if (Equals(continueCommand, value))
                {
                    return;
                }
                continueCommand = value;
                RaisePropertyChanged("ContinueCommand");
            }
        }

        public WelcomeEcommercePageModel()
        {
            this.ContinueCommand = new Command(async () =>
            {
                try
                {
                    // A tap while status is 1 does nothing, so a second tap cannot start a
                    // parallel sign-in and navigation.
                    if (status == 0)
                    {
                        status = 1;
                        UserDialogs.Instance.ShowLoading(WaitInfo, MaskType.Black);
                        // On each failure branch the loading overlay is hidden before the message
                        // is awaited, and status goes back to 0 so the user can tap again.
                        if (!await cn.CheckConnect())
                        {
                            UserDialogs.Instance.HideLoading();
                            var mb = new MessageBox("belneren_basic_icons_attention", "Asegurate de tener conexión Wi-Fi o de datos para poder continuar.", "belneren_basic_icons_line_arrow_right");
                            await mb.Show();
                            status = 0;
                            return;
                        }
                        else
                        {
                            // The token is created with the demo account, not the user's own
                            // credentials, since the user has not logged in yet.
                            if(!await fill_object.CreateTokenAuthenticate(Constants.demoUser, Constants.demoPass))
                            {
                                UserDialogs.Instance.HideLoading();
                                var mb = new MessageBox("belneren_basic_icons_attention", ValidateUserName, "belneren_basic_icons_line_arrow_right");
                                await mb.Show();
                                status = 0;
                                return;
                            }
                            else
                            {
                                // For example, with tenantData 31 the query becomes
                                // "?tenantIdAdmin=31&tenantId=31&genConfigNameGroupId=6&genConfigNameSubGroupId=12",
                                // requested with the same demo credentials.
                                ConfigMobile Config = await RestClient.Get<ConfigMobile>(Constants.GetConfig + @"?tenantIdAdmin=" + Constants.tenantData + "&tenantId=" + Constants.tenantData + "&genConfigNameGroupId=6" + "&genConfigNameSubGroupId=12", Constants.demoUser, Constants.demoPass);
                                // Configuration and country lists are stored independently, so a
                                // response that carries only one of them still saves that one.
                                if(Config.ResultConfig != null)
                                {
                                    db.InsertListNew(Config.ResultConfig);
                                }

                                if (Config.ResultCountry != null)
                                {
                                    db.InsertListNew(Config.ResultCountry);
                                }
                                
                                // Status is reset and the overlay hidden only after the push has
                                // been awaited, so taps during navigation are still ignored.
                                await CoreMethods.PushPageModel<LoginEcommercePageModel>(true);
                                status = 0;
                                UserDialogs.Instance.HideLoading();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the connectivity check, sign-in, download, inserts or
                    // navigation ends here, is reported to App Center Crashes, and resets status
                    // for another try.
                    status = 0;
                    UserDialogs.Instance.HideLoading();
                    Crashes.TrackError(e);
                    var mb = new MessageBox("belneren_basic_icons_attention", "No se pudo ingresar a la pantalla principal.", "belneren_basic_icons_line_arrow_right");
                    await mb.Show();
                }
            });
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // Tenant 31 gets three image carousel items; every other tenant gets the step views
            // instead.
            if (Constants.tenantData == 31)
            {
                ObservableCollection<WizardCarrusel> listItems = new ObservableCollection<WizardCarrusel>();
                listItems.Add(new WizardCarrusel()
                {
                    image = "slideBusiness1",
                    title = "Codigos de Promociones",
                    description = "Adquiere cupones con las mejores ofertas de tu preferencia",
                    aspect = Aspect.AspectFit
                });
                listItems.Add(new WizardCarrusel()
                {
                    image = "slideBusiness2",
                    title = "1,000+ Cupones",
                    description = "Consigue cupones nuevos a diario!",
                    aspect = Aspect.AspectFit
                });
                listItems.Add(new WizardCarrusel()
                {
                    image = "slideBusiness3",
                    title = "Mas de 100 negocios",
                    description = "Obten una amplia variedad de negocos conservicios exclusivos.",
                    aspect = Aspect.AspectFit
                });
                wizard_gopromo = listItems;
            }
            else
            {
                // Five views are built in order, each taking two heading texts, a description text
                // and a slide image name.
                Wizard_diga = new ObservableCollection<ContentView>()
                {
                    new StepOne(MULTIPLES, CATALOGS, WIZARD_STEP_ONE_TEXT, "slideEcommerce1"),
                    new StepOne(MULTIPLES, PriceListTitle, WIZARD_STEP_TWO_TEXT, "slideEcommerce2"),
                    new StepOne(PRODUCT_VIEWS, FAVORITE_LIST, WIZARD_STEP_THREE_TEXT, "slideEcommerce3"),
                    new StepOne(PROMOTIONS_FLEX, AND_NOTIFICATIONS, WIZARD_STEP_FOUR_TEXT, "slideEcommerce4"),
                    new StepOne(CUSTOM_ACCOUNT, FOR_WHOLESALES_CUSTOMERS, WIZARD_STEP_FIVE_TEXT, "slideEcommerce5"),
                };
            }
        }
    }
}
