// Stand-in for the Rg.Plugins.Popup NuGet package (not served here): the page the app's popups derive
// from (MessageBox, MessageBoxQuestion, MenuOptionPoupView, CategoriesView, CategoriesViewTablet), with
// the attributes their XAML sets. Nothing is drawn; PopupNavigation keeps the popups on a real stack.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        /// <summary>Whether a tap outside the content closes the popup.</summary>
        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        /// <summary>How the popup would enter and leave; kept as set, since nothing is drawn.</summary>
        public IPopupAnimation Animation { get; set; }
    }
}
