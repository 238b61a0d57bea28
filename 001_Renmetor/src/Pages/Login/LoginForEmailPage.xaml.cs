/*
 * A login page with separate phone and tablet controls that keeps a "remember me" choice in static
 * properties of LoginForEmailPageModel. The constructor tints the two back images with the app
 * color. Both the constructor and OnAppearing fill the username, password and check box for the
 * current idiom when the stored flag is true. The check boxes update the shared _remember field.
 * The login handlers shown either copy the entered credentials into the page model or clear them,
 * depending on that field.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginForEmailPage : ContentPage
    {
        /// <summary>
        /// Current remember choice, read by both login handlers. It starts false, so a login
        /// without ticking a box clears any stored credentials.
        /// </summary>
        bool _remember;

        public LoginForEmailPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Tint the back arrows with the app color
            string appColor = Application.Current.Resources["StringAppColor"].ToString();
            // With EnableSolidColor set, TintTransformation paints the image in the solid color
            // from the StringAppColor resource.
            back.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation
                {
                    HexColor = appColor,
                    EnableSolidColor = true
                }
            };

            backTablet.Transformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.TintTransformation
                {
                    HexColor = appColor,
                    EnableSolidColor = true
                }
            };

            // Remember Me check logic
            if (Device.Idiom == TargetIdiom.Phone)
            {
                // Convert.ToBoolean reads back the "true" or "false" string that the login
                // handlers store.
                if (Convert.ToBoolean(PageModels.Login.LoginForEmailPageModel.GetRememberMe))
                {
                    entryUserNameMobile.Text = PageModels.Login.LoginForEmailPageModel.Username;
                    entryPassMobile.Text = PageModels.Login.LoginForEmailPageModel.Password;
                    // The field is set directly because a stored true must count even if the user
                    // never touches the check box.
                    _remember = true;
                    chkRememberMobile.IsChecked = true;
                }
            }
            else
            {
                if (Convert.ToBoolean(PageModels.Login.LoginForEmailPageModel.GetRememberMe))
                {
                    entryUserNameTablet.Text = PageModels.Login.LoginForEmailPageModel.Username;
                    entryPassTablet.Text = PageModels.Login.LoginForEmailPageModel.Password;
                    _remember = true;
                    chkRememberTablet.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Repeats the constructor's fill each time the page is shown, so credentials saved by a
        /// later login click appear when the user returns to this page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Remember Me check logic
            if (Device.Idiom == TargetIdiom.Phone)
            {
                if (Convert.ToBoolean(PageModels.Login.LoginForEmailPageModel.GetRememberMe))
                {
                    entryUserNameMobile.Text = PageModels.Login.LoginForEmailPageModel.Username;
                    entryPassMobile.Text = PageModels.Login.LoginForEmailPageModel.Password;
                    _remember = true;
                    chkRememberMobile.IsChecked = true;
                }
            }
            else
            {
                if (Convert.ToBoolean(PageModels.Login.LoginForEmailPageModel.GetRememberMe))
                {
                    entryUserNameTablet.Text = PageModels.Login.LoginForEmailPageModel.Username;
                    entryPassTablet.Text = PageModels.Login.LoginForEmailPageModel.Password;
                    _remember = true;
                    chkRememberTablet.IsChecked = true;
                }
            }
        }

        private void btnLoginTablet_Clicked(System.Object sender, System.EventArgs e)
        {
            string userName = entryUserNameTablet.Text;
            string pass = entryPassTablet.Text;
            // When remembering, the entered text is stored even if it is unchanged, and the flag
            // is written as the string "true".
            if (_remember)
            {
                PageModels.Login.LoginForEmailPageModel.Username = userName;
                PageModels.Login.LoginForEmailPageModel.Password = pass;
                PageModels.Login.LoginForEmailPageModel.GetRememberMe = "true";
            }
            else
            {
                // When not remembering, the earlier saved values are overwritten with empty
                // strings, so the next visit finds nothing to fill.
                PageModels.Login.LoginForEmailPageModel.Username = string.Empty;
                PageModels.Login.LoginForEmailPageModel.Password = string.Empty;
                PageModels.Login.LoginForEmailPageModel.GetRememberMe = "false";
            }
        }

        private void chkRememberTablet_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            // e.Value is the new checked state. Both layouts share this one field, so the last box
            // toggled decides the choice.
            _remember = e.Value;
        }

        private void chkRememberMobile_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            _remember = e.Value;
        }

        /// <summary>
        /// Same logic as the tablet handler, but it reads the mobile entry fields.
        /// </summary>
        private void btnLoginMobile_Clicked(System.Object sender, System.EventArgs e)
        {
            string userName = entryUserNameMobile.Text;
            string pass = entryPassMobile.Text;
            if (_remember)
            {
                PageModels.Login.LoginForEmailPageModel.Username = userName;
                PageModels.Login.LoginForEmailPageModel.Password = pass;
                PageModels.Login.LoginForEmailPageModel.GetRememberMe = "true";
            }
            else
            {
                PageModels.Login.LoginForEmailPageModel.Username = string.Empty;
                PageModels.Login.LoginForEmailPageModel.Password = string.Empty;
                PageModels.Login.LoginForEmailPageModel.GetRememberMe = "false";
            }
        }


    }
}
