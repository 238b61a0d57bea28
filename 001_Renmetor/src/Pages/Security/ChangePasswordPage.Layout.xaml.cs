/*
 * Builds phone and tablet change-password layouts in code, whose controls all send string
 * parameters to one bound command.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Security
{
	public partial class ChangePasswordPage : ContentPage
	{
        private SvgCachedImage back;
        private SvgCachedImage backTablet;


        private void InitializeComponent()
        {
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, new Xamarin.Forms.Internals.NameScope());
            this.BackgroundColor = Color.White;

            Padding = new Thickness(0, Device.RuntimePlatform == Device.iOS ? 25 : 0, 0, 0);

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.10, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.7, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.2, GridUnitType.Star) }
                }
            };

            var lblTitle = new Label
            {
                Text = Translate("CHANGE_PASSWORD"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation
            };

            Grid.SetRow(lblTitle, 0);
            grid.Children.Add(lblTitle);

            back = new SvgCachedImage();
            back.HeightRequest = 35;
            back.WidthRequest = 35;
            back.HorizontalOptions = LayoutOptions.StartAndExpand;
            back.Source = "arrow_left.svg";
            Grid.SetRow(back, 0);

            var backTap = new TapGestureRecognizer
            {
                CommandParameter = "close"
            };

            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangePasswordCommand");

            back.GestureRecognizers.Add(backTap);

            grid.Children.Add(back);

            var line = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            Grid.SetRow(line, 0);

            line.HeightRequest = 1;
            line.BackgroundColor = Color.Silver;

            grid.Children.Add(line);

            var stackLayout = new Grid
            {
                RowSpacing = 20,
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var image = new CachedImage
            {
                Transformations =
                {
                    new FFImageLoading.Transformations.CircleTransformation() { BorderSize = 1, BorderHexColor = "#000000"  }
                },
                HeightRequest = 150,
                WidthRequest = 150,
                Aspect = Aspect.AspectFill,
                DownsampleToViewSize = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            image.SetBinding(CachedImage.SourceProperty, "ImageUser");

            var imageTap = new TapGestureRecognizer();

            imageTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeImageCommand");

            image.GestureRecognizers.Add(imageTap);

            Grid.SetRow(image, 0);

            stackLayout.Children.Add(image);

            var currentPassword = new Renmetor.Controls.RoundedCustomEntry
            {
                Placeholder = Translate("CURRENT_PASSWORD"),
                IsPassword = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50
            };

            currentPassword.SetBinding(Entry.TextProperty, "CurrentPassword");

            currentPassword.SetBinding(IsVisibleProperty, "isValidate");

            currentPassword.ReturnType = ReturnType.Done;

            Grid.SetRow(currentPassword, 1);
            stackLayout.Children.Add(currentPassword);

            var newPassword = new Renmetor.Controls.RoundedCustomEntry
            {
                Placeholder = Translate("NEW_PASSWORD"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                IsPassword = true
            };

            newPassword.SetBinding(Entry.TextProperty, "NewPassword");

            newPassword.ReturnType = ReturnType.Done;

            newPassword.SetBinding(IsVisibleProperty, "isDefaultView");

            Grid.SetRow(newPassword, 2);
            stackLayout.Children.Add(newPassword);

            var confirmPassword = new Renmetor.Controls.RoundedCustomEntry
            {
                Placeholder = Translate("REPEAT_NEW_PASSWORD"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                IsPassword = true
            };

            confirmPassword.SetBinding(Entry.TextProperty, "ConfirmPassword");

            confirmPassword.ReturnType = ReturnType.Done;

            confirmPassword.SetBinding(IsVisibleProperty, "isDefaultView");

            confirmPassword.IsEnabled = true;
            Grid.SetRow(confirmPassword, 3);

            stackLayout.Children.Add(confirmPassword);

            // Forgot password reminder
            var forgotYourPasswordLabel = new Label
            {
                Text = Translate("FORGOT_YOUR_PASSWORD"),
                TextColor = (Color)Application.Current.Resources["SecondAppColor"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };

            forgotYourPasswordLabel.SetBinding(Label.FontSizeProperty, "BodySize");

            forgotYourPasswordLabel.SetBinding(IsVisibleProperty, "isValidate");

            var forgotTap = new TapGestureRecognizer
            {
                CommandParameter = "recovery"
            };

            forgotTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangePasswordCommand");

            forgotYourPasswordLabel.GestureRecognizers.Add(forgotTap);

            Grid.SetRow(forgotYourPasswordLabel, 4);
            stackLayout.Children.Add(forgotYourPasswordLabel);

            var lblCode = new Label
            {
                Text = Translate("INSERT_CODE_4"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontFamily = Device.OnPlatform(
                    iOS: "SF-Pro-Display-Bold",
                    Android: "SF-Pro-Display-Bold.ttf#SF Pro Display Bold",
                    WinPhone: null
                    )
            };

            lblCode.SetBinding(Label.FontSizeProperty, "BodySize");

            lblCode.SetBinding(Label.IsVisibleProperty, "isShowEntryCode");

            Grid.SetRow(lblCode, 1);

            stackLayout.Children.Add(lblCode);

            var code = new Renmetor.Controls.RoundedCustomEntry
            {
                Placeholder = "####",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                Keyboard = Keyboard.Numeric,
                MaxLength = 4
            };

            code.SetBinding(Entry.TextProperty, "code");

            code.SetBinding(Label.IsVisibleProperty, "isShowEntryCode");
            
            Grid.SetRow(code, 2);
            stackLayout.Children.Add(code);

            var btnInserirCode = new Button
            {
                Text = Translate("INSERT_CODE"),
                Style = Application.Current.Resources["btnLogin"] as Style,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.White
            };

            btnInserirCode.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppColor");

            btnInserirCode.SetBinding(Button.FontSizeProperty, "BodySize");

            btnInserirCode.SetBinding(Button.CommandProperty, "ChangePasswordCommand");

            btnInserirCode.CommandParameter = "insertCode";

            btnInserirCode.SetBinding(Button.IsVisibleProperty, "isShowEntryCode");

            Grid.SetRow(btnInserirCode, 3);

            stackLayout.Children.Add(btnInserirCode);

            Grid.SetRow(stackLayout, 1);

            grid.Children.Add(stackLayout);

            var buttonsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var btnSave = new Button
            {
                Text = Translate("Save"),
                Style = Application.Current.Resources["btnLogin"] as Style,
                TextColor = Color.White
            };

            btnSave.SetBinding(Button.CommandProperty, "ChangePasswordCommand");

            btnSave.CommandParameter = "save";

            btnSave.SetBinding(Button.IsVisibleProperty, "isDefaultView");

            btnSave.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppColor");

            btnSave.SetDynamicResource(Button.BorderColorProperty, "SecondAppColor");

            buttonsLayout.Children.Add(btnSave);

            var btnCancelar = new Button
            {
                Text = Translate("Cancel"),
                Style = Application.Current.Resources["btnLogin"] as Style
            };

            btnCancelar.SetBinding(Button.CommandProperty, "ChangePasswordCommand");

            btnCancelar.CommandParameter = "close";

            btnCancelar.SetBinding(Button.IsVisibleProperty, "isDefaultView");

            btnCancelar.BackgroundColor = new Color(248 / 255.0, 248 / 255.0, 1);

            btnCancelar.SetDynamicResource(Button.TextColorProperty, "AppColor");

            btnCancelar.SetDynamicResource(Button.BorderColorProperty, "SecondAppColor");

            buttonsLayout.Children.Add(btnCancelar);

            Grid.SetRow(buttonsLayout, 2);

            grid.Children.Add(buttonsLayout);

            var gridTablet = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.05, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.7, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.2, GridUnitType.Star) }
                }
            };

            var lblTitleTablet = new Label
            {
                Text = Translate("CHANGE_PASSWORD"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation
            };

            Grid.SetRow(lblTitleTablet, 0);
            gridTablet.Children.Add(lblTitleTablet);

            backTablet = new SvgCachedImage();
            backTablet.HeightRequest = 35;
            backTablet.WidthRequest = 35;
            backTablet.HorizontalOptions = LayoutOptions.StartAndExpand;
            backTablet.Source = "arrow_left.svg";
            Grid.SetRow(backTablet, 0);

            var backTabletTap = new TapGestureRecognizer
            {
                CommandParameter = "close"
            };

            backTabletTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangePasswordCommand");

            backTablet.GestureRecognizers.Add(backTabletTap);

            gridTablet.Children.Add(backTablet);

            var btnSaveCancelTablet = new Renmetor.Controls.ButtonImageControl
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "close",
                Margin = new Thickness(0, 0, 50, 0),
                WidthRequest = 30,
                HeightRequest = 30
            };

            btnSaveCancelTablet.SetBinding(Renmetor.Controls.ButtonImageControl.EventCommandProperty, new Binding { Path = "ChangePasswordCommand" });

            btnSaveCancelTablet.SetValue(Renmetor.Controls.ButtonImageControl.EventCommandParameterProperty, "close");

            gridTablet.Children.Add(btnSaveCancelTablet);

            var lineTablet = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            Grid.SetRow(lineTablet, 0);


            lineTablet.HeightRequest = 1;
            lineTablet.BackgroundColor = Color.Silver;

            gridTablet.Children.Add(lineTablet);

            var stackLayoutTablet = new Grid
            {
                RowSpacing = 20,
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var lblNameTablet = new Label
            {
                Margin = new Thickness(0, 23, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontFamily = Device.OnPlatform(
                iOS: "SF-Pro-Display-Bold",
                Android: "SF-Pro-Display-Bold.ttf#SF Pro Display Bold",
                WinPhone: null
                    )
            };

            lblNameTablet.SetBinding(Label.TextProperty, "Name");

            lblNameTablet.SetBinding(Label.FontSizeProperty, "BodySize");

            lblNameTablet.SetBinding(Label.IsVisibleProperty, "isDefaultView");

            Grid.SetRow(lblNameTablet, 1);

            stackLayoutTablet.Children.Add(lblNameTablet);

            var imageTablet = new CachedImage
            {
                Transformations =
                {
                    new FFImageLoading.Transformations.CircleTransformation() { BorderSize = 2, BorderHexColor = "#000000"  }
                },
                HeightRequest = 150,
                WidthRequest = 150,
                Aspect = Aspect.AspectFill,
                DownsampleToViewSize = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            imageTablet.SetBinding(CachedImage.IsVisibleProperty, "isDefaultView");

            imageTablet.SetBinding(CachedImage.SourceProperty, "ImageUser");

            var imageTabletTap = new TapGestureRecognizer();

            imageTabletTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeImageCommand");

            imageTablet.GestureRecognizers.Add(imageTabletTap);

            Grid.SetRow(imageTablet, 0);

            stackLayoutTablet.Children.Add(imageTablet);

            var currentPasswordTablet = new Renmetor.Controls.RoundedCustomEntry
            {
                Placeholder = Translate("CURRENT_PASSWORD"),
                IsPassword = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            currentPasswordTablet.SetDynamicResource(VisualElement.StyleProperty, "entryTablet");

            currentPasswordTablet.SetBinding(Entry.TextProperty, "CurrentPassword");

            currentPasswordTablet.SetBinding(IsVisibleProperty, "isValidate");

            currentPasswordTablet.ReturnType = ReturnType.Done;

            Grid.SetRow(currentPasswordTablet, 2);
            stackLayoutTablet.Children.Add(currentPasswordTablet);

            var newPasswordTablet = new Renmetor.Controls.RoundedCustomEntry
            {
                Placeholder = Translate("NEW_PASSWORD"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsPassword = true,
            };

            newPasswordTablet.SetDynamicResource(VisualElement.StyleProperty, "entryTablet");

            newPasswordTablet.SetBinding(Entry.TextProperty, "NewPassword");

            newPasswordTablet.ReturnType = ReturnType.Done;

            newPasswordTablet.SetBinding(IsVisibleProperty, "isDefaultView");

            Grid.SetRow(newPasswordTablet, 3);
            stackLayoutTablet.Children.Add(newPasswordTablet);

            var confirmPasswordTablet = new Renmetor.Controls.RoundedCustomEntry
            {
                Placeholder = Translate("REPEAT_NEW_PASSWORD"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsPassword = true,
            };

            confirmPasswordTablet.SetDynamicResource(VisualElement.StyleProperty, "entryTablet");

            confirmPasswordTablet.SetBinding(Entry.TextProperty, "ConfirmPassword");

            confirmPasswordTablet.ReturnType = ReturnType.Done;

            confirmPasswordTablet.SetBinding(IsVisibleProperty, "isDefaultView");

            confirmPasswordTablet.IsEnabled = true;
            Grid.SetRow(confirmPasswordTablet, 4);

            stackLayoutTablet.Children.Add(confirmPasswordTablet);
            
            // Forgot password reminder
            var forgotYourPasswordLabelTablet = new Label
            {
                Text = Translate("FORGOT_YOUR_PASSWORD"),
                TextColor = (Color)Application.Current.Resources["SecondAppColor"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };

            forgotYourPasswordLabelTablet.SetBinding(Label.FontSizeProperty, "BodySize");

            forgotYourPasswordLabelTablet.SetBinding(IsVisibleProperty, "isValidate");

            var forgotTabletTap = new TapGestureRecognizer
            {
                CommandParameter = "recovery"
            };

            forgotTabletTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangePasswordCommand");

            forgotYourPasswordLabelTablet.GestureRecognizers.Add(forgotTabletTap);

            Grid.SetRow(forgotYourPasswordLabelTablet, 5);
            stackLayoutTablet.Children.Add(forgotYourPasswordLabelTablet);


            var lblCodeTablet = new Label
            {
                Text = Translate("INSERT_CODE_4"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontFamily = Device.OnPlatform(
                    iOS: "SF-Pro-Display-Bold",
                    Android: "SF-Pro-Display-Bold.ttf#SF Pro Display Bold",
                    WinPhone: null
                    )
            };

            lblCodeTablet.SetBinding(Label.FontSizeProperty, "BodySize");

            lblCodeTablet.SetBinding(Label.IsVisibleProperty, "isShowEntryCode");

            Grid.SetRow(lblCodeTablet, 1);

            stackLayoutTablet.Children.Add(lblCodeTablet);

            var codeTablet = new Renmetor.Controls.RoundedCustomEntry
            {
                Placeholder = "####",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                Keyboard = Keyboard.Numeric,
                MaxLength = 4
            };

            codeTablet.ReturnType = ReturnType.Done;

            codeTablet.SetBinding(Entry.TextProperty, "code");

            codeTablet.SetDynamicResource(VisualElement.StyleProperty, "entryTablet");

            codeTablet.SetBinding(Label.IsVisibleProperty, "isShowEntryCode");

            Grid.SetRow(codeTablet, 2);
            stackLayoutTablet.Children.Add(codeTablet);

            var btnInserirCodeTablet = new Button
            {
                Text = Translate("INSERT_CODE"),
                Style = Application.Current.Resources["btnLogin"] as Style,
                TextColor = Color.White
            };

            btnInserirCodeTablet.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppColor");

            btnInserirCodeTablet.SetBinding(Button.FontSizeProperty, "BodySize");

            btnInserirCodeTablet.SetBinding(Button.CommandProperty, "ChangePasswordCommand");

            btnInserirCodeTablet.CommandParameter = "insertCode";

            btnInserirCodeTablet.SetDynamicResource(Button.BorderColorProperty, "SecondAppColor");

            btnInserirCodeTablet.SetBinding(Button.IsVisibleProperty, "isShowEntryCode");

            Grid.SetRow(btnInserirCodeTablet, 3);

            stackLayoutTablet.Children.Add(btnInserirCodeTablet);

            Grid.SetRow(stackLayoutTablet, 1);

            gridTablet.Children.Add(stackLayoutTablet);

            var buttonsLayoutTablet = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var btnSaveTablet = new Button
            {
                Text = Translate("Save"),
                Style = Application.Current.Resources["btnLogin"] as Style,
                TextColor = Color.White
            };

            btnSaveTablet.SetBinding(Button.CommandProperty, "ChangePasswordCommand");

            btnSaveTablet.CommandParameter = "save";

            btnSaveTablet.SetBinding(Button.IsVisibleProperty, "isDefaultView");

            btnSaveTablet.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppColor");

            buttonsLayoutTablet.Children.Add(btnSaveTablet);

            Grid.SetRow(buttonsLayoutTablet, 2);

            gridTablet.Children.Add(buttonsLayoutTablet);

            Content = new OnIdiom<View>
            {
                Phone = grid,
                Tablet = gridTablet
            };
        }

		private static string Translate(string key)
		{
			// Looks up the key by calling the language markup extension directly.
			return (string)((IMarkupExtension)new Language.Extension { Text = key }).ProvideValue(null);
		}
	}
}
