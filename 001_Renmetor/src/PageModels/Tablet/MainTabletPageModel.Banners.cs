/*
 * Builds the tablet main page's banner carousel and parts of its category section from entries in
 * listConfig, and loads the signed-in user's details for display. CreateBanner reads the item and
 * category counts and three banner entries, falling back to a single placeholder image when the
 * first banner entry is missing or empty. The StackLayout helpers append views to a body passed in
 * by the caller: images whose aspect depends on device idiom, and a header row whose tap and arrow
 * both invoke SearchDepartment with the department id. GetInfoUser reads customer and employee
 * records from the local db and pushes name, email and image to bound properties on the main
 * thread.
 */
using System;
using System.Linq;
using Renmetor.Helpers;
using ImageCircle.Forms.Plugin.Abstractions;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Renmetor.Controls;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Renmetor.Datos;
using Plugin.SecureStorage;
using System.Globalization;
using Renmetor.Modelo.SQL;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        private void CreateBanner()
        {
            // SM101 gives numberItem and SM107 gives numberCategory: a missing entry yields 6 or
            // 3, an empty parameter yields 0, and a non-numeric parameter makes Convert.ToInt32
            // throw FormatException.
            var config = listConfig.Where(a => a.code.Equals("SM101")).FirstOrDefault();
            var rn = listConfig.Where(a => a.code.Equals("SM107")).FirstOrDefault();

            if (config == null)
            {
                numberItem = 6;
            }
            else
            {
                numberItem = String.IsNullOrEmpty(config.parameter) ? 0 : Convert.ToInt32(config.parameter);
            }
            if (rn == null)
            {
                numberCategory = 3;
            }
            else
            {
                numberCategory = String.IsNullOrEmpty(rn.parameter) ? 0 : Convert.ToInt32(rn.parameter);
            }

            // Carousel order follows these codes: SM135 first, then SM136, then SM137.
            var bn = listConfig.Where(a => a.code.Equals("SM135")).FirstOrDefault();
            var bn1 = listConfig.Where(a => a.code.Equals("SM136")).FirstOrDefault();
            var bn2 = listConfig.Where(a => a.code.Equals("SM137")).FirstOrDefault();


            // Only SM135 decides whether the placeholder is used; when it is missing or its
            // parameter is empty, the carousel holds exactly one image and the method returns.
            if (bn == null)
            {
                ImageSource image = objectFill.convertToImage(variablesGlobal.notImageTablet);
                CarruselImage = new ObservableCollection<ImageSource>();
                CarruselImage.Add(image);
                return;
            }
            else if (String.IsNullOrEmpty(bn.parameter))
            {
                ImageSource image = objectFill.convertToImage(variablesGlobal.notImageTablet);
                CarruselImage = new ObservableCollection<ImageSource>();
                CarruselImage.Add(image);
                return;
            }

            else
            {
                ImageSource _banner850 = objectFill.convertToImage(bn.parameter);
                ImageSource _banner1024 = objectFill.convertToImage(bn1.parameter);
                ImageSource _banner1280 = objectFill.convertToImage(bn2.parameter);

                // Each call assigns a new collection, so images from an earlier call are dropped
                // instead of accumulating.
                CarruselImage = new ObservableCollection<ImageSource>
                {
                    _banner850,
                    _banner1024,
                    _banner1280
                };
            }
        }


        /// <summary>
        /// Height is fixed at 170; tablets use AspectFill, which crops to fill the box, while other
        /// idioms use AspectFit, which shows the whole image.
        /// </summary>
        public void CreateBannerCategory(StackLayout body, ImageSource banner)
        {
            var banner_main = new CachedImage
            {
                HeightRequest = 170,
                BitmapOptimizations = true,
                Source = banner,
            };

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                banner_main.Aspect = Aspect.AspectFill;
            }
            else
                banner_main.Aspect = Aspect.AspectFit;

            body.Children.Add(banner_main);
        }

        /// <summary>
        /// Adds a two-column header row to body; the returned value is the imageBannerDepartment_1
        /// field, not anything built from the arguments.
        /// </summary>
        public ImageSource CreateAllViewButton(StackLayout body, int departmentOneId, string departamento)
        {
            Grid leftRightGrid = new Grid
            {
                Margin = new Thickness(20, 0, 20, 0)
            };
            ColumnDefinition leftColumn = new ColumnDefinition();
            ColumnDefinition rightColumn = new ColumnDefinition();

            StackLayout result = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 0),
                Spacing = 3,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Label lb = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = departamento,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
            lb.FontAttributes = FontAttributes.Bold;
            ConvertFontFamily(lb);
            TapGestureRecognizer tapSearch = new TapGestureRecognizer();
            // This path binding resolves against the inherited BindingContext, whereas the arrow
            // button below binds with Source set to this page model explicitly.
            tapSearch.SetBinding(TapGestureRecognizer.CommandProperty, "SearchDepartment");
            // The department id travels as the command parameter, so the title tap and the arrow
            // both search the same department.
            tapSearch.CommandParameter = departmentOneId;
            result.GestureRecognizers.Add(tapSearch);

            Label all = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Text = this.VerTodo,
                Margin = new Thickness(0, 0, 0, 0)
            };

            all.SetBinding(Label.FontSizeProperty, "BodySize");
            ConvertFontFamily(all);

            ButtonImageControl button = new ButtonImageControl
            {
                WidthRequest = 15,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                EventCommandParameter = departmentOneId,
                Source = "adelante",
            };
            button.SetBinding(ButtonImageControl.EventCommandProperty, new Binding { Source = this, Path = "SearchDepartment" });

            result.Children.Add(all);
            result.Children.Add(button);

            // Two equal star columns: the department title sits in the left half and the "see all"
            // text plus arrow are right-aligned in the right half.
            leftRightGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            leftRightGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            leftRightGrid.Children.Add(lb, 0, 0);
            leftRightGrid.Children.Add(result, 1, 0);
            body.Children.Add(leftRightGrid);

            return imageBannerDepartment_1;
        }


        public void ConvertFontFamily(Label label)
        {
            // iOS takes the font's family name; other platforms take the asset file name and
            // family joined by '#'.
            if (Device.RuntimePlatform == "iOS")
            {
                label.FontFamily = "SF-Pro-Display-Bold";
            }
            else
            {
                label.FontFamily = "SFNSDisplay-Bold.otf#SFNSDisplay Bold";
            }
        }

        /// <summary>
        /// Same idiom-based aspect rule as CreateBannerCategory, with no fixed height and a 35-unit
        /// bottom margin before the next section.
        /// </summary>
        public void CreateBanner(StackLayout body, ImageSource banner)
        {
            var banner_main = new CachedImage
            {
                Source = banner,
                Margin = new Thickness(20, 0, 20, 35),
            };

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                banner_main.Aspect = Aspect.AspectFill;
            }
            else
                banner_main.Aspect = Aspect.AspectFit;

            body.Children.Add(banner_main);
        }

        public void ValidarCategorias(StackLayout body)
        {
            // A body holding exactly one child switches the page out of main mode into the error
            // state; any other count leaves both flags untouched.
            if (body.Children.Count == 1)
            {
                IsMain = false;
                IsError = true;
                return;
            }
        }


        private void GetInfoUser()
        {


            customer = db.Get<Modelo.clienteModel>(a => a.contactId == userConnected.contactId);

            // The employee record is cached in variablesGlobal, so the db is queried only while
            // current_employee is still null.
            variablesGlobal.current_employee = variablesGlobal.current_employee != null ? variablesGlobal.current_employee : db.Get<Renmetor.Modelo.SQL.vw_employees>(e => e.userLoginId == userConnected.userLoginId && e.tenantId == userConnected.tenantId);

            customerModel = objectFill.Fill_Cliente(customer);
            customerModel.makeOrder = true;

            // The bound label and image properties are set on the UI thread, so this method can
            // run from a background task.
            Device.BeginInvokeOnMainThread(() =>
            {
                userNamelb = variablesGlobal.current_employee.name;
                emaillb = variablesGlobal.current_employee.email;
                imageUser = customerModel.image;
            });


        }
    }
}
