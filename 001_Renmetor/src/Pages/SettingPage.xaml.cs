/*
 * Builds the settings screen in code, choosing a phone or a tablet layout by device idiom, and
 * binds every control to a settings page model through binding paths. InitializeComponent builds
 * both layouts, registers the named images of each, then shows the one the idiom selects. The two
 * layouts share the same row scheme: account info frames, language and currency selectors, a
 * delete-data button and a logout button. Commands, texts, font sizes and currency visibility all
 * come from the BindingContext, which is read directly only when the currency picker takes focus.
 */
using Plugin.Settings;
using Plugin.DeviceInfo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Renmetor.Language;
using Plugin.SecureStorage;
using Renmetor.Helpers;
using FFImageLoading.Svg.Forms;
using Renmetor.Controls;
namespace Renmetor.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPage : ContentPage
    {
        // The currency picker opened with no currency downloaded: say so (ValidateCurrency).
        void PickerRender_Focused(object sender, FocusEventArgs e)
        {
            // Raised for the picker built in CreateCurrencyPicker, the only control this handler
            // is attached to.
            var picker = (Picker)sender;
            // Null and empty lists are treated alike; the command runs with a null parameter, and
            // nothing happens when the BindingContext is not a SettingPageModel or its
            // ValidateCurrency is null.
            if (picker.ItemsSource == null || picker.ItemsSource.Count == 0)
                (BindingContext as Renmetor.PageModels.SettingPageModel)?.ValidateCurrency?.Execute(null);
        }

        /// <summary>
        /// Background of the rounded info frames on both layouts.
        /// </summary>
        private static readonly Color FrameColor = Color.FromHex("#F8F8FF");
        /// <summary>
        /// Grey used for the muted frame captions and for the Language and Currency field labels.
        /// </summary>
        private static readonly Color MutedTextColor = Color.FromHex("#B7C6CE");

        /// <summary>
        /// These fields are set while a layout is being built, so they already hold the created
        /// images when RegisterNames runs; the Tablet fields belong to the tablet layout only.
        /// </summary>
        private SvgCachedImage back;
        private SvgCachedImage about;
        private SvgCachedImage language_down;
        private SvgCachedImage currency_down;
        private SvgCachedImage backTablet;
        private SvgCachedImage aboutTablet;
        private SvgCachedImage language_down_Tablet;
        private SvgCachedImage currency_downTablet;

        public SettingPage()
        {
            // Must run first: it builds the layouts and registers the names that the FindByName
            // lookups below rely on.
            InitializeComponent();
            // Each lookup returns the instance already stored in the field by the layout builders,
            // so these lines leave the fields as they were.
            back = this.FindByName<SvgCachedImage>("back");
            about= this.FindByName<SvgCachedImage>("about");
            language_down = this.FindByName<SvgCachedImage>("language_down");
            currency_down = this.FindByName<SvgCachedImage>("currency_down");
            backTablet = this.FindByName<SvgCachedImage>("backTablet");
            aboutTablet = this.FindByName<SvgCachedImage>("aboutTablet");
            language_down_Tablet = this.FindByName<SvgCachedImage>("language_down_Tablet");
            currency_downTablet = this.FindByName<SvgCachedImage>("currency_downTablet");
            // Leaves 25 units of top padding on iOS and none elsewhere, the same value
            // InitializeComponent sets.
            Padding = new Thickness(0, Device.RuntimePlatform == Device.iOS ? 25 : 0, 0, 0);
        }

        /// <summary>
        /// Both layouts are always built, so all eight image fields are set, but only the one
        /// chosen by OnIdiom becomes the page content.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = new OnIdiom<View>
            {
                Phone = CreatePhoneLayout(),
                Tablet = CreateTabletLayout()
            };

            RegisterNames();

            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 25, 0, 0) : default(Thickness);
            Content = layout;
        }

        private void RegisterNames()
        {
            // Reuses the page's name scope if one exists, otherwise creates one and attaches it,
            // so FindByName on the page finds these names.
            Xamarin.Forms.Internals.INameScope nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            RegisterName(nameScope, "back", back);
            RegisterName(nameScope, "about", about);
            RegisterName(nameScope, "language_down", language_down);
            RegisterName(nameScope, "currency_down", currency_down);
            RegisterName(nameScope, "backTablet", backTablet);
            RegisterName(nameScope, "aboutTablet", aboutTablet);
            RegisterName(nameScope, "language_down_Tablet", language_down_Tablet);
            RegisterName(nameScope, "currency_downTablet", currency_downTablet);
        }

        /// <summary>
        /// Registers one element under a name and, only when its StyleId is still null, copies the
        /// name into StyleId; an existing StyleId is kept.
        /// </summary>
        private static void RegisterName(Xamarin.Forms.Internals.INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Outer phone grid: a 60-unit header row, a star row for the scrolling settings, and an
        /// 80-unit row for the logout area.
        /// </summary>
        private View CreatePhoneLayout()
        {
            var grid = new Grid();
            AddRows(grid,
                new GridLength(60),
                new GridLength(0.8, GridUnitType.Star),
                new GridLength(80));

            // Title, back arrow and separator all go into header row 0 and overlap; their layout
            // options keep the title centred, the arrow at the start and the line at the bottom.
            grid.Children.Add(CreateTitleLabel());
            back = CreateBackImage();
            grid.Children.Add(back);
            grid.Children.Add(CreateSeparator(LayoutOptions.End));

            var settings = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AddStarColumns(settings);
            // Fifteen rows: 0 account header, 1 to 3 info frames, 5 general header (70 units), 6
            // to 9 language and currency, 13 the delete button; rows 4, 10 and 11 stay empty, and
            // rows 12 and 14 are absolute heights of 0.05.
            AddRows(settings,
                new GridLength(60),
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                new GridLength(70),
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                new GridLength(0.05),
                GridLength.Auto,
                new GridLength(0.05));

            var frameMargin = new Thickness(10, 0);
            settings.Children.Add(CreateSectionLabel("AccountSetting", 0, LayoutOptions.Fill));
            settings.Children.Add(CreateInfoFrame(1, frameMargin, CreateFrameCaption("Tenant", true), CreateFrameValue("lbTenantId")));
            settings.Children.Add(CreateInfoFrame(2, frameMargin, CreateFrameCaption(Translate("UserName"), true), CreateFrameValue("lbUserConnected")));
            about = CreateAboutImage();
            settings.Children.Add(CreateInfoFrame(3, frameMargin, CreateFrameCaption(Translate("About"), false), about));

            settings.Children.Add(CreateSectionLabel("GeneralSetting", 5, LayoutOptions.CenterAndExpand));
            settings.Children.Add(CreateFieldLabel("Language", 6, new Thickness(20, 0, 20, 0)));
            settings.Children.Add(CreateLanguageEntry());
            // The arrow sits in column 1 of row 7, over the right end of the language entry, which
            // spans both columns; tapping either one runs ChangeLanguage.
            language_down = CreateArrowDown(7);
            AddTapCommand(language_down, "ChangeLanguage");
            settings.Children.Add(language_down);

            var currencyLabel = CreateFieldLabel("Currency", 8, new Thickness(20, 0, 20, 0));
            // The currency label, picker and arrow all bind IsVisible to the same property, so
            // they show or hide together.
            currencyLabel.SetBinding(VisualElement.IsVisibleProperty, "visibleChangeCurrency");
            settings.Children.Add(currencyLabel);
            settings.Children.Add(CreateCurrencyPicker());
            currency_down = CreateArrowDown(9);
            currency_down.SetBinding(VisualElement.IsVisibleProperty, "visibleChangeCurrency");
            settings.Children.Add(currency_down);
            settings.Children.Add(CreateDeleteButton(Resource<Style>("btnLogin")));

            grid.Children.Add(Place(new ScrollView { Content = settings }, 1));

            var logout = CreateLogoutButton();
            // These local values win over setters in the btnLogin style assigned afterwards, so
            // the border width and text colour stay.
            logout.BorderWidth = 1;
            logout.SetDynamicResource(Button.TextColorProperty, "AppColor");
            logout.Style = Resource<Style>("btnLogin");
            grid.Children.Add(CreateLogoutArea(logout));

            return grid;
        }

        /// <summary>
        /// Tablet variant: the header row is a star share (0.05 against 0.8) instead of 60 units,
        /// and a final 10-unit row pads the bottom.
        /// </summary>
        private View CreateTabletLayout()
        {
            var grid = new Grid();
            AddRows(grid,
                new GridLength(0.05, GridUnitType.Star),
                new GridLength(0.8, GridUnitType.Star),
                new GridLength(80),
                new GridLength(10));

            grid.Children.Add(CreateTitleLabel());
            backTablet = CreateBackImage();
            grid.Children.Add(backTablet);
            grid.Children.Add(CreateSeparator(LayoutOptions.EndAndExpand));

            // The 200-unit side margins narrow the settings column on wide screens; RowSpacing
            // spreads the rows apart.
            var settings = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 10,
                Margin = new Thickness(200, 0, 200, 0)
            };
            AddStarColumns(settings);
            // Same row scheme as the phone grid, except the general header is in row 4 (75 units)
            // and row 5 stays empty.
            AddRows(settings,
                new GridLength(60),
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                new GridLength(75),
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto,
                new GridLength(0.05),
                GridLength.Auto,
                new GridLength(0.05));

            // Each info frame gets 25 units above it on tablets, instead of the 10-unit side
            // margins used on phones.
            var frameMargin = new Thickness(0, 25, 0, 0);
            settings.Children.Add(CreateSectionLabel("AccountSetting", 0, LayoutOptions.End));
            settings.Children.Add(CreateInfoFrame(1, frameMargin, CreateFrameCaption("Tenant", true), CreateFrameValue("lbTenantId")));
            settings.Children.Add(CreateInfoFrame(2, frameMargin, CreateFrameCaption(Translate("UserName"), true), CreateFrameValue("lbUserConnected")));
            aboutTablet = CreateAboutImage();
            settings.Children.Add(CreateInfoFrame(3, frameMargin, CreateFrameCaption(Translate("About"), false), aboutTablet));

            settings.Children.Add(CreateSectionLabel("GeneralSetting", 4, LayoutOptions.End));
            settings.Children.Add(CreateFieldLabel("Language", 6, new Thickness(25, 0, 20, 0)));
            settings.Children.Add(CreateLanguageEntry());
            language_down_Tablet = CreateArrowDown(7);
            AddTapCommand(language_down_Tablet, "ChangeLanguage");
            settings.Children.Add(language_down_Tablet);

            var currencyLabel = CreateFieldLabel("Currency", 8, new Thickness(25, 0, 20, 0));
            currencyLabel.SetBinding(VisualElement.IsVisibleProperty, "visibleChangeCurrency");
            settings.Children.Add(currencyLabel);
            settings.Children.Add(CreateCurrencyPicker());
            currency_downTablet = CreateArrowDown(9);
            currency_downTablet.SetBinding(VisualElement.IsVisibleProperty, "visibleChangeCurrency");
            settings.Children.Add(currency_downTablet);
            settings.Children.Add(CreateDeleteButton(Resource<Style>("inactiveButtonTablet")));

            grid.Children.Add(Place(new ScrollView { Content = settings }, 1));

            var logout = CreateLogoutButton();
            // The tablet logout button takes only the style, without the phone's border width and
            // text colour.
            logout.Style = Resource<Style>("inactiveButtonTablet");
            grid.Children.Add(CreateLogoutArea(logout));

            return grid;
        }

        /// <summary>
        /// Font size is bound, not fixed, so the page model controls the title size.
        /// </summary>
        private static Label CreateTitleLabel()
        {
            var label = Place(new Label
            {
                Text = Translate("Settings"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation
            }, 0);
            label.SetBinding(Label.FontSizeProperty, "BodyTitleSize");
            return label;
        }

        /// <summary>
        /// Tapping the 35-unit arrow runs the bound BackCommand.
        /// </summary>
        private static SvgCachedImage CreateBackImage()
        {
            var image = Place(new SvgCachedImage
            {
                HeightRequest = 35,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = SvgSource("arrow_left.svg")
            }, 0);
            AddTapCommand(image, "BackCommand");
            return image;
        }

        private static BoxView CreateSeparator(LayoutOptions verticalOptions)
        {
            return Place(new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = verticalOptions,
                HeightRequest = 1,
                BackgroundColor = Color.Silver
            }, 0);
        }

        /// <summary>
        /// Spans both columns of the given row; colour and font are resolved once, when the label
        /// is created.
        /// </summary>
        private static Label CreateSectionLabel(string key, int row, LayoutOptions verticalOptions)
        {
            var label = Place(new Label
            {
                VerticalOptions = verticalOptions,
                Text = Translate(key),
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Resource<Color>("AppColor"),
                FontFamily = BoldFontFamily()
            }, row, 0, 2);
            label.SetBinding(Label.FontSizeProperty, "SubTitleSize");
            return label;
        }

        /// <summary>
        /// Caption on the left and value pushed to the right by its EndAndExpand option, both in
        /// one horizontal stack inside a borderless rounded frame spanning both columns.
        /// </summary>
        private static Frame CreateInfoFrame(int row, Thickness margin, View caption, View value)
        {
            return Place(new Frame
            {
                BackgroundColor = FrameColor,
                CornerRadius = 30,
                HeightRequest = 20,
                HasShadow = false,
                Margin = margin,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { caption, value }
                }
            }, row, 0, 2);
        }

        /// <summary>
        /// Muted captions use the grey colour; the About caption passes false and keeps the default
        /// colour.
        /// </summary>
        private static Label CreateFrameCaption(string text, bool muted)
        {
            var label = new Label
            {
                Text = text,
                HorizontalTextAlignment = TextAlignment.Start
            };
            label.SetBinding(Label.FontSizeProperty, "BodySize");
            if (muted)
            {
                label.TextColor = MutedTextColor;
            }
            return label;
        }

        /// <summary>
        /// Text comes from the binding path given, for example lbTenantId or lbUserConnected.
        /// </summary>
        private static Label CreateFrameValue(string path)
        {
            var label = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
            label.SetBinding(Label.FontSizeProperty, "BodySize");
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// Stands in the value slot of the About frame; tapping it runs CmAbout.
        /// </summary>
        private static SvgCachedImage CreateAboutImage()
        {
            var image = new SvgCachedImage
            {
                HeightRequest = 25,
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = SvgSource("arrow_right.svg")
            };
            AddTapCommand(image, "CmAbout");
            return image;
        }

        private static Label CreateFieldLabel(string key, int row, Thickness margin)
        {
            var label = Place(new Label
            {
                Text = Translate(key),
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = margin,
                TextColor = MutedTextColor
            }, row);
            label.SetBinding(Label.FontSizeProperty, "BodySize");
            return label;
        }

        /// <summary>
        /// Disabled so it cannot be typed into; it only shows CurrentLanguage, or the Language
        /// placeholder, and a tap runs ChangeLanguage. Row 7 is fixed here and matches
        /// CreateArrowDown(7) in both layouts.
        /// </summary>
        private static RoundedCustomEntry CreateLanguageEntry()
        {
            var entry = Place(new RoundedCustomEntry
            {
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 60,
                Margin = new Thickness(10, 0, 10, 0)
            }, 7, 0, 2);
            entry.SetBinding(Entry.PlaceholderProperty, "Language");
            entry.SetBinding(Entry.TextProperty, "CurrentLanguage");
            entry.SetBinding(Entry.FontSizeProperty, "BodySize");
            AddTapCommand(entry, "ChangeLanguage");
            return entry;
        }

        /// <summary>
        /// Always placed in column 1 of the given row, over the right half of the control spanning
        /// that row.
        /// </summary>
        private static SvgCachedImage CreateArrowDown(int row)
        {
            return Place(new SvgCachedImage
            {
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = SvgSource("arrow_down.svg"),
                Margin = new Thickness(20, 0, 20, 0)
            }, row, 1);
        }

        /// <summary>
        /// Not static because it attaches the instance handler PickerRender_Focused.
        /// </summary>
        private PickerRender CreateCurrencyPicker()
        {
            // Each item in ListCurrency is shown by its name property; row 9 matches the arrow
            // created with CreateArrowDown(9).
            var picker = Place(new PickerRender
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 60,
                Margin = new Thickness(10, 0, 10, 0),
                ItemDisplayBinding = new Binding("name")
            }, 9, 0, 2);
            picker.SetBinding(Picker.FontSizeProperty, "BodySize");
            picker.SetBinding(Picker.ItemsSourceProperty, "ListCurrency");
            picker.SetBinding(Picker.SelectedItemProperty, "CurrencySelected");
            picker.Focused += PickerRender_Focused;
            // The Title, MainCurrency, is what the picker shows while no item is selected.
            picker.SetBinding(Picker.TitleProperty, "MainCurrency");
            picker.SetBinding(VisualElement.IsVisibleProperty, "visibleChangeCurrency");
            return picker;
        }

        /// <summary>
        /// The CloseSession command receives the string "save" as its parameter.
        /// </summary>
        private static Button CreateLogoutButton()
        {
            var button = new Button
            {
                Text = Translate("LOGOUT"),
                CommandParameter = "save"
            };
            button.SetBinding(Button.CommandProperty, "CloseSession");
            button.SetDynamicResource(Button.BorderColorProperty, "SecondAppColor");
            return button;
        }

        // "Delete data": the question, then the confirmation screen (SettingPageModel.DeleteCommand).
        private static Button CreateDeleteButton(Style style)
        {
            // Row 13 spans both columns, below the empty rows and the 0.05-unit spacer in row 12.
            var button = Place(new Button { Text = Translate("Data"), Style = style }, 13, 0, 2);
            button.SetBinding(Button.CommandProperty, "DeleteCommand");
            button.SetDynamicResource(Button.BorderColorProperty, "SecondAppColor");
            return button;
        }

        /// <summary>
        /// Fills row 2 of the outer grid with a stack that holds the single button.
        /// </summary>
        private static StackLayout CreateLogoutArea(Button button)
        {
            var stack = Place(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            }, 2);
            stack.Children.Add(button);
            return stack;
        }

        /// <summary>
        /// The binding path resolves against the BindingContext that reaches the view, so the
        /// command comes from the page model.
        /// </summary>
        private static void AddTapCommand(View view, string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Two equal star columns, used by the rows whose controls span both or sit in column 1.
        /// </summary>
        private static void AddStarColumns(Grid grid)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        }

        /// <summary>
        /// Adds the rows in argument order, so the first height is row 0.
        /// </summary>
        private static void AddRows(Grid grid, params GridLength[] heights)
        {
            foreach (var height in heights)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = height });
            }
        }

        /// <summary>
        /// Sets the grid attachments and returns the same view, so it can wrap an initializer
        /// inline; column 0 and span 1 are the defaults.
        /// </summary>
        private static T Place<T>(T view, int row, int column = 0, int columnSpan = 1) where T : View
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnSpan);
            return view;
        }

        private static string Translate(string key)
        {
            // Runs the Extension markup extension for the key with no service provider and casts
            // its result to string.
            return (string)((IMarkupExtension)new Extension { Text = key }).ProvideValue(null);
        }

        private static T Resource<T>(string key)
        {
            Application.Current.Resources.TryGetValue(key, out var value);   // also finds the styles of the merged Styles/*.xaml
            // A missing key leaves value null: for Style that returns null and no style is
            // applied, but unboxing null for Color throws.
            return (T)value;
        }

        private static ImageSource SvgSource(string file)
        {
            // Turns a file name into an ImageSource the same way an SVG source string in XAML
            // would be converted.
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(file);
        }

        private static string BoldFontFamily()
        {
            // iOS takes the font's registered name, and Android takes the asset file name followed
            // by '#' and the family name.
            if (Device.RuntimePlatform == Device.iOS)
            {
                return "SF-Pro-Display-Bold";
            }
            if (Device.RuntimePlatform == Device.Android)
            {
                return "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";
            }
            // On any other platform null leaves the default font family.
            return null;
        }
    }
}
