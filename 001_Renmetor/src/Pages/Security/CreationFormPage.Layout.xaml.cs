/*
 * Builds the account-creation form in code. It produces two complete layouts, one for phones and
 * one for tablets, and the device idiom decides which becomes the page content. Both layouts use
 * the same small factory methods, so entries, password toggles, the birthdate picker and the
 * register button bind to the same view-model paths, such as mail, password, isPass, Age and
 * RegisterCommand. All data flows through bindings against the page's BindingContext. The page
 * itself keeps references only to the two root grids, the back images and the birthdate pickers.
 * InitializeComponent is the only place these fields are assigned, so it must run before any of
 * them is used.
 */
using System;
using Xamarin.Essentials;
using Renmetor.Controls;
using Renmetor.Helpers;
using Renmetor.Services;
using Renmetor.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

namespace Renmetor.Pages.Security
{
    public partial class CreationFormPage : ContentPage
    {
        /// <summary>
        /// Root grid of the phone layout, assigned once in InitializeComponent from
        /// CreatePhoneLayout.
        /// </summary>
        private Grid CreateUserForm;
        /// <summary>
        /// Back arrow of the phone layout; tapping it runs the view model's BackCommand.
        /// </summary>
        private SvgCachedImage back;
        /// <summary>
        /// The phone layout's birthdate picker, kept so ShowDatetimePicker can focus it.
        /// </summary>
        private CustomDatePicker DatetimePicker;
        /// <summary>
        /// Tablet counterparts of the three fields above, filled by CreateTabletLayout. Both
        /// layouts are built, so both sets exist whichever idiom is shown.
        /// </summary>
        private Grid CreateUserFormTablet;
        private SvgCachedImage backTablet;
        private CustomDatePicker DatetimePickerTablet;


        private void DateEntry_Focused(object sender, FocusEventArgs e)
        {
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        #region [VisualLogic]
        private void IconShowPassword_Tapped(object sender, EventArgs e)
        {
        }

        private void IconShowPasswordConfirm_Tapped(object sender, EventArgs e)
        {
        }
        #endregion

        //Métodos para la Vista[DatetimePicker] 
        #region [DatetimePicker]
        private void ShowDatetimePicker(object sender, EventArgs e)
        {
            // Focusing the phone layout's picker opens its date selection from an outside event,
            // such as a tap elsewhere on the form.
            this.DatetimePicker.Focus();
        }

        private void HideDatetimePicker(object sender, EventArgs e)
        {
        }
        #endregion

        #region [Layout]
        /// <summary>
        /// Sets up the page with a fresh name scope, a white background and a 25-unit top padding
        /// on iOS only (zero elsewhere), then builds both layouts. Both grids are built every time,
        /// even though OnIdiom hands only one of them to Content according to the device idiom.
        /// </summary>
        private void InitializeComponent()
        {
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, new Xamarin.Forms.Internals.NameScope());
            BackgroundColor = Color.White;
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 25, 0, 0) : new Thickness(0);

            CreateUserForm = CreatePhoneLayout();
            CreateUserFormTablet = CreateTabletLayout();

            Content = new OnIdiom<View>
            {
                Phone = CreateUserForm,
                Tablet = CreateUserFormTablet
            };
        }

        /// <summary>
        /// Builds the phone form as a three-row grid sized 0.1 : 0.8 : 0.1 star. On a 600-unit-tall
        /// area inside the 10 margin, the header gets about 60, the scrolling fields 480 and the
        /// register button 60. The title and back arrow share the header cell: the title centres
        /// itself while StartAndExpand pushes the arrow to the start.
        /// </summary>
        private Grid CreatePhoneLayout()
        {
            var form = new Grid
            {
                Margin = new Thickness(10),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.8, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) }
                }
            };

            AddToRow(form, CreateTitleLabel(), 0);

            back = CreateBackImage();
            AddToRow(form, back, 0);

            // Single-column grid of auto-height rows. Each field's row index sets its vertical
            // order, so moving a field means changing the number passed to AddToRow.
            var fields = new Grid();
            for (int row = 0; row < 9; row++)
            {
                fields.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var mailEntry = CreatePhoneEntry("mail", "Email");
            mailEntry.Behaviors.Add(new EmailValidatorBehavior());
            mailEntry.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 60 });
            AddToRow(fields, mailEntry, 0);

            var passwordEntry = CreatePhoneEntry("password", "Password");
            // isPass controls masking, so the view model flips it to show or hide the password.
            // IsVisible is the same flag the other text fields bind to.
            passwordEntry.SetBinding(Entry.IsPasswordProperty, "isPass");
            passwordEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            AddToRow(fields, passwordEntry, 1);

            // The toggle shares row 1 with the password entry. It is aligned End with an 18-unit
            // right margin, so it sits over the entry's right edge instead of taking space of its
            // own. The "new" parameter tells ShowPasswordCommand which of the two password fields
            // to toggle.
            AddToRow(fields, CreatePasswordToggle("iconPass", "new"), 1);

            var passwordConfirmEntry = CreatePhoneEntry("passwordConfirm", "CONFIRM_PASSWORD");
            passwordConfirmEntry.SetBinding(Entry.IsPasswordProperty, "isPassConfirm");
            passwordConfirmEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            AddToRow(fields, passwordConfirmEntry, 2);

            AddToRow(fields, CreatePasswordToggle("iconPassConfirm", "confirm"), 2);

            var firstNameEntry = CreatePhoneEntry("firstname", "Name");
            firstNameEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            firstNameEntry.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 60 });
            AddToRow(fields, firstNameEntry, 3);

            var lastNameEntry = CreatePhoneEntry("lastname", "LastName");
            lastNameEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            lastNameEntry.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 60 });
            AddToRow(fields, lastNameEntry, 4);

            var phoneEntry = CreatePhoneEntry("phone", "Phone");
            phoneEntry.Keyboard = Keyboard.Telephone;
            phoneEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            // The phone number gets its mask and maximum length from a behavior whose bindings are
            // set up in CreateMaskedPhoneBehavior.
            phoneEntry.Behaviors.Add(CreateMaskedPhoneBehavior());
            AddToRow(fields, phoneEntry, 6);

            var addressEntry = CreatePhoneEntry("address", "AdressLineOnly");
            addressEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            AddToRow(fields, addressEntry, 7);

            // The picker goes beside its label in a horizontal stack inside a rounded frame. The
            // frame's visibility follows IsActiveBirthdayDate rather than the IsVisible flag used
            // by the text fields.
            DatetimePicker = CreateBirthdatePicker();
            DatetimePicker.Margin = new Thickness(20, 0);

            var birthdateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            birthdateLayout.Children.Add(CreateBirthdateLabel());
            birthdateLayout.Children.Add(DatetimePicker);

            var birthdateFrame = new Frame
            {
                CornerRadius = 30f,
                Margin = new Thickness(0),
                HeightRequest = 20,
                HasShadow = false,
                BorderColor = Color.FromHex("#B5B5BA"),
                Content = birthdateLayout
            };
            Grid.SetColumn(birthdateFrame, 0);
            birthdateFrame.SetBinding(VisualElement.IsVisibleProperty, "IsActiveBirthdayDate");
            AddToRow(fields, birthdateFrame, 8);

            var scroll = new ScrollView { Content = fields };
            AddToRow(form, scroll, 1);

            // The style is a static lookup of btnLogin, which throws if the application resources
            // lack that key. The background colour follows the AppColor resource dynamically.
            var registerButton = new Button
            {
                Text = Translate("REGISTER"),
                TextColor = Color.White,
                Style = (Style)Application.Current.Resources["btnLogin"]
            };
            BindRegisterCommand(registerButton);
            registerButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppColor");
            AddToRow(form, registerButton, 2);

            return form;
        }

        /// <summary>
        /// Builds the tablet form with a 0.05 : 0.75 : 0.20 star split and a silver 1-unit
        /// separator pinned to the bottom of the header row. It has the same fields and bindings as
        /// the phone form, but the password entries sit in two-column grids and field styling comes
        /// from the entryTablet resource.
        /// </summary>
        private Grid CreateTabletLayout()
        {
            var form = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.05, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.75, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.20, GridUnitType.Star) }
                }
            };

            AddToRow(form, CreateTitleLabel(), 0);

            backTablet = CreateBackImage();
            AddToRow(form, backTablet, 0);

            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 1,
                BackgroundColor = Color.Silver
            };
            AddToRow(form, separator, 0);

            var fields = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // Row 0 is an 80-unit top gap. Rows 1 to 17 alternate: odd rows are auto-height and
            // even rows are fixed 25-unit spacers, so row 2 is 25 and row 3 is auto. With
            // RowSpacing 0 those spacers are the only gaps, which is why fields go only into odd
            // rows 1, 3, 5 up to 15.
            fields.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            for (int row = 1; row < 18; row++)
            {
                fields.RowDefinitions.Add(new RowDefinition { Height = row % 2 == 0 ? new GridLength(25) : GridLength.Auto });
            }

            var mailEntry = CreateTabletEntry("mail", "Email");
            mailEntry.Behaviors.Add(new EmailValidatorBehavior());
            mailEntry.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 60 });
            AddToRow(fields, mailEntry, 1);

            var passwordGrid = CreatePasswordGrid();
            var passwordEntry = CreateTabletEntry("password", "Password");
            passwordEntry.SetBinding(Entry.IsPasswordProperty, "isPass");
            passwordEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            // The entry spans both columns (0.8 and 0.2 star) while the toggle sits in column 1
            // only, so the toggle overlaps the right fifth of the entry.
            AddToColumn(passwordGrid, passwordEntry, 0, 2);
            AddToColumn(passwordGrid, CreatePasswordToggle("iconPass", "new"), 1, 1);
            passwordGrid.RowSpacing = 10;
            AddToRow(fields, passwordGrid, 3);

            var passwordConfirmGrid = CreatePasswordGrid();
            passwordConfirmGrid.WidthRequest = 355;
            var passwordConfirmEntry = CreateTabletEntry("passwordConfirm", "CONFIRM_PASSWORD");
            passwordConfirmEntry.SetBinding(Entry.IsPasswordProperty, "isPassConfirm");
            passwordConfirmEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            AddToColumn(passwordConfirmGrid, passwordConfirmEntry, 0, 2);
            AddToColumn(passwordConfirmGrid, CreatePasswordToggle("iconPassConfirm", "confirm"), 1, 1);
            AddToRow(fields, passwordConfirmGrid, 5);

            var firstNameEntry = CreateTabletEntry("firstname", "Name");
            firstNameEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            firstNameEntry.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 60 });
            AddToRow(fields, firstNameEntry, 7);

            var lastNameEntry = CreateTabletEntry("lastname", "LastName");
            lastNameEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            lastNameEntry.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 60 });
            AddToRow(fields, lastNameEntry, 9);

            var phoneEntry = CreateTabletEntry("phone", "Phone");
            phoneEntry.Keyboard = Keyboard.Telephone;
            phoneEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            phoneEntry.Behaviors.Add(CreateMaskedPhoneBehavior());
            AddToRow(fields, phoneEntry, 11);

            var addressEntry = CreateTabletEntry("address", "AdressLineOnly");
            addressEntry.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            AddToRow(fields, addressEntry, 13);

            // No horizontal margin is set on this picker, unlike the phone one. The frame's fixed
            // 315 width and centring keep it aligned with the entries.
            DatetimePickerTablet = CreateBirthdatePicker();

            var birthdateLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            birthdateLayout.SetBinding(VisualElement.IsVisibleProperty, "IsActiveBirthdayDate");
            birthdateLayout.Children.Add(CreateBirthdateLabel());
            birthdateLayout.Children.Add(DatetimePickerTablet);

            var birthdateFrame = new Frame
            {
                WidthRequest = 315,
                CornerRadius = 30f,
                HeightRequest = 20,
                HasShadow = false,
                BorderColor = Color.FromHex("#B5B5BA"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Content = birthdateLayout
            };
            birthdateFrame.SetBinding(VisualElement.IsVisibleProperty, "IsActiveBirthdayDate");
            AddToRow(fields, birthdateFrame, 15);

            var scroll = new ScrollView { Content = fields };
            AddToRow(form, scroll, 1);

            // The tablet button takes its whole look from the active_buttonTablet resource,
            // applied dynamically, so replacing that resource restyles the button.
            var registerButton = new Button { Text = Translate("REGISTER") };
            BindRegisterCommand(registerButton);
            registerButton.SetDynamicResource(VisualElement.StyleProperty, "active_buttonTablet");
            AddToRow(form, registerButton, 2);

            return form;
        }

        private static Label CreateTitleLabel()
        {
            return new Label
            {
                Text = Translate("CreateAccount"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation
            };
        }

        /// <summary>
        /// Loads the back arrow from an SVG name through FFImageLoading's converter. The tap
        /// recognizer binds its command to BackCommand on whatever BindingContext the image
        /// inherits, so the page needs no click handler.
        /// </summary>
        private static SvgCachedImage CreateBackImage()
        {
            var image = new SvgCachedImage
            {
                HeightRequest = 35,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("arrow_left.svg")
            };
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");
            image.GestureRecognizers.Add(tap);
            return image;
        }

        /// <summary>
        /// Phone entry with a fixed 50-unit height and a translated placeholder. Text binds to
        /// textPath, and Entry text binds two-way by default, so typing updates the view model. The
        /// font size comes from BodySize.
        /// </summary>
        private static RoundedCustomEntry CreatePhoneEntry(string textPath, string placeholderKey)
        {
            var entry = new RoundedCustomEntry
            {
                HeightRequest = 50,
                ReturnType = ReturnType.Done,
                Placeholder = Translate(placeholderKey)
            };
            entry.SetBinding(Entry.TextProperty, textPath);
            entry.SetBinding(Entry.FontSizeProperty, "BodySize");
            return entry;
        }

        /// <summary>
        /// The tablet entry has no fixed height or font binding; its size comes from the
        /// entryTablet style resource.
        /// </summary>
        private static RoundedCustomEntry CreateTabletEntry(string textPath, string placeholderKey)
        {
            var entry = new RoundedCustomEntry
            {
                ReturnType = ReturnType.Done,
                Placeholder = Translate(placeholderKey),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            entry.SetDynamicResource(VisualElement.StyleProperty, "entryTablet");
            entry.SetBinding(Entry.TextProperty, textPath);
            return entry;
        }

        /// <summary>
        /// Two columns at 0.8 : 0.2 star; for example, a 355-unit-wide grid gives the entry column
        /// 284 and the toggle column 71.
        /// </summary>
        private static Grid CreatePasswordGrid()
        {
            return new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) }
                }
            };
        }

        /// <summary>
        /// Eye-icon toggle whose image source binds to iconPath and whose command binds to
        /// ShowPasswordCommand. The parameter is a fixed string rather than a binding, so each
        /// toggle always identifies the same field.
        /// </summary>
        private static ButtonImageControl CreatePasswordToggle(string iconPath, string parameter)
        {
            var toggle = new ButtonImageControl
            {
                Margin = new Thickness(0, 0, 18, 0),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            toggle.SetBinding(CachedImage.SourceProperty, iconPath);
            toggle.SetBinding(ButtonImageControl.EventCommandProperty, "ShowPasswordCommand");
            toggle.SetValue(ButtonImageControl.EventCommandParameterProperty, parameter);
            return toggle;
        }

        /// <summary>
        /// Behaviors do not inherit the entry's BindingContext, so the mask and length are bound
        /// with the page as source through the "BindingContext." prefix. Each call returns a new
        /// instance, so the phone and tablet entries never share one behavior.
        /// </summary>
        private MaskedPhone CreateMaskedPhoneBehavior()
        {
            var mask = new MaskedPhone();
            mask.SetBinding(MaskedPhone.MaskProperty, new Binding("BindingContext.maskedPhone", source: this));
            mask.SetBinding(MaskedPhone.MaskLongProperty, new Binding("BindingContext.longitudPhone", source: this));
            return mask;
        }

        /// <summary>
        /// BoldFontFamily is null on platforms other than iOS and Android, which leaves this label
        /// in the default font.
        /// </summary>
        private static Label CreateBirthdateLabel()
        {
            var label = new Label
            {
                Text = Translate("BIRTHDATE"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = BoldFontFamily
            };
            label.SetBinding(Label.FontSizeProperty, "BodySize");
            return label;
        }

        /// <summary>
        /// The picker range runs from DatePicker's own default minimum to today. Today is evaluated
        /// when the layout is built, so a later birthdate cannot be chosen. Date binds to Age, and
        /// each picker calls DatePicker_DateSelected when a date is picked.
        /// </summary>
        private CustomDatePicker CreateBirthdatePicker()
        {
            var picker = new CustomDatePicker
            {
                MinimumDate = (DateTime)DatePicker.MinimumDateProperty.DefaultValue,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = (Color)Application.Current.Resources["AppColor"]
            };
            picker.SetBinding(DatePicker.DateProperty, "Age");
            picker.MaximumDate = DateTime.Today;
            picker.DateSelected += DatePicker_DateSelected;
            return picker;
        }

        /// <summary>
        /// The command is bound with the page as source, so it reads RegisterCommand from the
        /// current BindingContext. The parameter path "." passes the button's own inherited binding
        /// context, the whole view-model object, to the command.
        /// </summary>
        private void BindRegisterCommand(Button button)
        {
            button.SetBinding(Button.CommandProperty, new Binding("BindingContext.RegisterCommand", source: this));
            button.SetBinding(Button.CommandParameterProperty, ".");
        }

        /// <summary>
        /// iOS resolves the font by its family name, and Android by asset file name plus "#" and
        /// the family name. Any other platform gets null.
        /// </summary>
        private static string BoldFontFamily
        {
            get
            {
                if (Device.RuntimePlatform == Device.iOS)
                    return "SF-Pro-Display-Bold";
                if (Device.RuntimePlatform == Device.Android)
                    return "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";
                return null;
            }
        }

        /// <summary>
        /// Reuses the XAML language markup extension from code: it is given the key and asked for
        /// its value with no service provider. The result is cast to string, which throws if the
        /// extension returns anything else.
        /// </summary>
        private static string Translate(string key)
        {
            var extension = new Renmetor.Language.Extension { Text = key };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Sets the Grid.Row attached property before adding the view; the column stays at its
        /// default, 0.
        /// </summary>
        private static void AddToRow(Grid grid, View view, int row)
        {
            Grid.SetRow(view, row);
            grid.Children.Add(view);
        }

        /// <summary>
        /// The row stays 0; for example, column 0 with span 2 makes a view cover both columns of a
        /// password grid.
        /// </summary>
        private static void AddToColumn(Grid grid, View view, int column, int columnSpan)
        {
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
        }
        #endregion
    }

}
