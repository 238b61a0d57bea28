/*
 * Shows a popup menu built from a list of option models and lets the caller await the option the
 * user picks. The constructor sets the title and cancel text, then builds one tappable horizontal
 * row per option and stores the option's text in that row's ClassId. A row gets a tinted SVG icon
 * only when the title differs from both the order-by and view titles. Show creates a fresh
 * completion source, pushes the page and awaits it, and the tap and close handlers pop the page
 * and complete that source with the row's text, or null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Renmetor.ModelView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.PopupView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOptionPoupView : Rg.Plugins.Popup.Pages.PopupPage
    {
        //=================================================
        TaskCompletionSource<string> _tcs;

        public async Task<string> Show()
        {
            // A new source for each call means each Show awaits only its own outcome. The handlers
            // use TrySetResult, so a second tap or close after the first one changes nothing
            // instead of throwing.
            _tcs = new TaskCompletionSource<string>();

            await Task.Delay(5);

            await PopupNavigation.Instance.PushAsync(this, true);

            // Resumes only once a handler completes the source, and each handler pops the page
            // before setting the result.
            return await _tcs.Task;
        }
        //=============================================

        List<PopupMenuModel> optionsMenu;
        Language.TextLanguage language = new Language.TextLanguage();
        public MenuOptionPoupView(List<PopupMenuModel> listOptions, string titlePopup)
        {
            InitializeComponent();

            lblTitle.Text = titlePopup;
            lblTitle.FontSize = 18;
            btnCancel.Text = language.stringCancel.ToUpper();
            // The rows are built once below, so they reflect the list as it is at construction.
            optionsMenu = listOptions;

            CreateOptionMenu();
        }

        //Genera lo elementos que se visualizan en el Popup del aplicativo.
        void CreateOptionMenu()
        {
            //Preguntamos si el mensaje que se muestra es de Ordenar por o Ver
            var isMenuMultipleselection = lblTitle.Text.Equals(language.OrderByTitle) || lblTitle.Text.Equals(language.ViewTitle) ? true : false;

            // Each option yields exactly one row. The value Show returns is this text, so two
            // options with the same text can't be told apart by the caller.
            foreach (var item in optionsMenu)
            {
                //Stacklayout contenedor de los elementos del menu
                StackLayout stackOption = new StackLayout()
                {

                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 20,
                    Margin = new Thickness(0, 15, 0, 0),
                    ClassId = item.text
                };

                //Recognition para seleccionar la opcion del menu
                TapGestureRecognizer tapOption = new TapGestureRecognizer();
                tapOption.Tapped += TapGestureRecognizer_Tapped;
                stackOption.GestureRecognizers.Add(tapOption);

                //Label se muestra sobre la opcion del menu
                var lblText = new Label()
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = isMenuMultipleselection == false ? LayoutOptions.Start : LayoutOptions.CenterAndExpand,
                    Text = item.text,
                    FontSize = 20
                };

                //Si la opcion a mostrar no es ordenar por o Ver se muestra el icono
                if (!isMenuMultipleselection)
                {
                    var svgIcon = new SvgCachedImage()
                    {
                        HeightRequest = 30,
                        WidthRequest = 30,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        Source = item.nameIcon,
                        Transformations = new List<FFImageLoading.Work.ITransformation> {new TintTransformation
                                    {
                                        // The icon is tinted as a solid fill with the app's
                                        // resource color, so every icon shows in that one color
                                        // whatever its own fills.
                                        HexColor = Application.Current.Resources["StringAppColor"].ToString(),
                                        EnableSolidColor = true
                                    }
                            }
                    };

                    stackOption.Children.Add(svgIcon);
                }

                //Agregamos el label como hijo en el stackLayout del menu
                stackOption.Children.Add(lblText);

                //Lo adicionamos en el Stackbody de interactividad
                stackBody.Children.Add(stackOption);
            }
        }

        //Evento para identificar la opcion que se selecciona en el menu.
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The page is popped before the result is set. If popping throws, the catch below
                // still completes the source with null.
                await PopupNavigation.Instance.PopAsync(true);

                // The sender is the row the recognizer was attached to. An option whose text is
                // null gives a null ClassId, which reaches the caller the same way a cancel does.
                var frameOptionSelected = (StackLayout)sender;
                if (frameOptionSelected.ClassId != null)
                    _tcs?.TrySetResult(frameOptionSelected.ClassId);
                else
                    _tcs?.TrySetResult(null);
            }
            catch
            {
                _tcs?.TrySetResult(null);
            }

        }

        /// <summary>
        /// Cancel path: the page closes and the awaiting caller receives null.
        /// </summary>
        async void CloseClick(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
            _tcs?.TrySetResult(null);
        }
    }
}
