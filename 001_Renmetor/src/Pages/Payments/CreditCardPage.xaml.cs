/*
 * Code-behind for a card-entry page that checks the form locally before moving on to the terms
 * page. It checks the cardholder name, the month and year picker indexes and the card number,
 * including a Luhn check. Valid input pushes a new TermsPage onto the app's main NavigationPage.
 * Invalid input shows a help alert instead.
 */
using Renmetor.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditCardPage : ContentPage
    {
        public CreditCardPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            // Pops the current page off the app's main NavigationPage.
            attentionBAC.BackCommand = new Command((e) => (App.Current.MainPage as NavigationPage).PopAsync());
        }

        protected override void OnAppearing()
        {
            attetionclient.Source = Images.UrlClientService("1");
            attetionclient.DownsampleUseDipUnits = false;
            // With DIP units turned off, the image is downsampled to the card element's height as
            // a raw width value. That height is read each time the page appears.
            attetionclient.DownsampleWidth =(int)(cardcommerce.Height);
            base.OnAppearing();

        }

        /// <summary>
        /// Re-entry guard so repeated taps during one run are ignored.
        /// </summary>
        bool ctrl_sbtmt = false;
        private void buttonSubmit_Clicked(object sender, EventArgs e)
        {
            if (ctrl_sbtmt)
                return;
            ctrl_sbtmt = true;

            int year_now = DateTime.Now.Year;
            int month_now = DateTime.Now.Month;

            // The card number passes either as 15 to 18 characters starting with 5, 6 or 4, or as
            // exactly 14 characters starting with 3. It must then also pass Luhn. For example, a
            // 16-character number starting with "4" passes the length and prefix test and is then
            // Luhn-checked.
            if (!string.IsNullOrEmpty(entryName.Text)
                && App.RegexAlpha(entryName.Text)
                && monthPicker.SelectedIndex > -1 && monthPicker.SelectedIndex <= year_now - month_now
                && yearPicker.SelectedIndex >= 0 && yearPicker.SelectedIndex < 16
                && (
                     entryCreditNumber.Text != null && ((entryCreditNumber.Text.Length > 14 && entryCreditNumber.Text.Length < 19)
                      &&
                      ( (entryCreditNumber.Text[0].Equals('5')) || ( entryCreditNumber.Text[0].Equals('6')) || ( entryCreditNumber.Text[0].Equals('4')))
                      || (entryCreditNumber.Text.Length == 14 && entryCreditNumber.Text[0].Equals('3')))
                      && (Sistem.LuhnValidator(entryCreditNumber.Text))
                    ) 
                )
            {
                (App.Current.MainPage as NavigationPage).PushAsync(new TermsPage());
            }else {
                DisplayAlert("Ayuda del comprador:", 
                    "Introduzca los datos de su tarjeta de crédito.\n\n" +
                    "Solo se aceptan tarjetas 'Visa', 'MasterCard' y 'Diners Club'.\n\n" +
                    "Aceptamos tarjetas de alrededor de todo el mundo. Los pagos son realizados por la compañía 'Credit Card Commerce Gateway' en seco y efectivo seguros.",
                    "Continuar");
            }
            // PushAsync is not awaited, so the guard clears as soon as navigation starts.
            ctrl_sbtmt = false;
        }
    }
}
