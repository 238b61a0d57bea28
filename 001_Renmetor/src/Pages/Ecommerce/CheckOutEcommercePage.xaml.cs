/*
 * Sets up the checkout screen's code-behind: it hides the navigation bar and tints six icons with
 * the app color. Focused entries hand their ClassId to the page model's picker command. The
 * hardware back button works only when the page model's status is 1.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using FFImageLoading.Svg.Forms;
using System.Collections.Generic;
using Renmetor.PageModels.Ecommerce;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Ecommerce
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckOutEcommercePage : ContentPage
    {
        public CheckOutEcommercePage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // The app color comes from the StringAppColor resource as text, so the same hex string
            // tints every icon below.
            string color = Application.Current.Resources["StringAppColor"].ToString();

            // Each icon gets its own transformation list rather than sharing one instance.
            back.Transformations = new List<ITransformation> { new TintTransformation { HexColor = color, EnableSolidColor = true }, };
            my_cart.Transformations = new List<ITransformation> { new TintTransformation { HexColor = color, EnableSolidColor = true }, };
            branch.Transformations = new List<ITransformation> { new TintTransformation { HexColor = color, EnableSolidColor = true }, };
            branch_arrow.Transformations = new List<ITransformation> { new TintTransformation { HexColor = color, EnableSolidColor = true }, };
            addressIcon.Transformations = new List<ITransformation> { new TintTransformation { HexColor = color, EnableSolidColor = true }, };
            address_down.Transformations = new List<ITransformation> { new TintTransformation { HexColor = color, EnableSolidColor = true }, };
            
        }
               // Runs when one of the checkout page's entries gets focus; opens the matching picker
        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            // This cast throws if the BindingContext is anything other than a
            // CheckOutEcommercePageModel.
            var _viewModel = (CheckOutEcommercePageModel)BindingContext;
            var entry_ = (Entry)sender;
            // Unfocusing right away lets a later tap on the same entry raise Focused again.
            entry_.Unfocus();

            // ClassId tells the command which picker to open; nothing runs if the command is null.
            _viewModel.ValitePickerCommand?.Execute(entry_.ClassId);
        }

        protected override bool OnBackButtonPressed()
        {
            // The base result is ignored.
            base.OnBackButtonPressed();
            // Returning false lets the default back navigation go ahead only when status is 1;
            // returning true consumes the press in every other case.
            if (((CheckOutEcommercePageModel)BindingContext).status == 1)
            {
                return false;
            }
            return true;
        }

    }
}
