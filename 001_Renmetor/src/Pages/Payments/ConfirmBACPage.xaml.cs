/*
 * Code-behind for a page showing a payment gateway in a web view, whose page model's status
 * decides whether the hardware back button works. When the web view heads to a URL containing
 * "finish_gateway.php", the handler pulls a code string out of that URL and hands it to the page
 * model's FinishCommand.
 */
using Renmetor.PageModels.Payments;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmBACPage : ContentPage
    {
        public ConfirmBACPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// The URL is split on every '=' and read by position, with no parameter names checked. For
        /// example, "…?a=ABC&amp;b=1x&amp;c=1&amp;d=00" gives five pieces: piece 2 "1x&amp;c"
        /// starts with '1', piece 3 "1&amp;d" starts with "1", piece 4 equals "00", so the code is
        /// "ABC". If any check fails, code_str stays empty and FinishCommand still runs with "".
        /// </summary>
        private void cwv_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.Contains("finish_gateway.php"))
            {
                ConfirmBACPageModel code = (ConfirmBACPageModel)BindingContext;
                if (code != null)
                {
                    string code_str ="";

                    string[] code_and_more_str = e.Url.Split('=');

                    // Piece 4 must be exactly "00", so anything after it, such as "00&e", fails
                    // the check.
                    if (code_and_more_str.Length > 4)
                    {
                        string authorized = code_and_more_str[2];

                        if (authorized.Length > 1) {
                            if (authorized[0].Equals('1'))
                            {
                                string[] settle = code_and_more_str[3].Split('&');
                                if (settle.Length > 1 && settle[0].Equals("1") && code_and_more_str[4].Equals("00"))
                                {
                                    string[] full_code_str = code_and_more_str[1].Split('&');

                                    if (full_code_str.Length > 1)
                                    {
                                        code_str = full_code_str[0];
                                    }
                                    
                                }

                            }
                        }
                    }
                    else if (code_and_more_str.Length == 2)
                    {
                        code_str = code_and_more_str[1];
                    }


                    code.FinishCommand.Execute(code_str);
                }

            }
        }

        /// <summary>
        /// Returning true consumes the back press and keeps the page open, so back only works when
        /// the page model's status is 1.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            if (((ConfirmBACPageModel)BindingContext).status == 1)
            {
                return false;
            }
            else
            {
                return true;
            }

        }
    }
}
