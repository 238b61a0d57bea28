/*
 * Builds the account-recovery page's UI in code, with one layout for phones and one for tablets;
 * OnIdiom picks between them by device idiom. Both layouts stack every recovery step (find the
 * user by email, send a code, enter the 4-digit code, set a new password) into the same few grid
 * rows. Bound boolean flags on the binding context decide which step's controls are visible. Every
 * button fires the bound RecoveryAccountCommand with a different string parameter, so one command
 * handles all steps. Shared static helpers build the title, back arrow, profile image, labels,
 * rows, fonts, styles and translated text.
 */
using System.Runtime.CompilerServices;

using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Renmetor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.Security
{
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Pages/Security/RecoveryAccountPage.xaml")]
	public partial class RecoveryAccountPage : global::Xamarin.Forms.ContentPage
	{
		/// <summary>
		/// Back arrow for the phone layout. It is a separate instance from backTablet because a
		/// view can sit in only one parent, and both layouts are built at startup.
		/// </summary>
		private SvgCachedImage back;
		/// <summary>
		/// Back arrow added to the tablet layout's outer grid.
		/// </summary>
		private SvgCachedImage backTablet;


		/// <summary>
		/// The back buttons are created before the layout builders run because those builders add
		/// the fields to their grids; in the other order they would be handed null. Both layouts
		/// are built here, though Content shows only the one OnIdiom picks. On iOS the content is
		/// pushed down 25 units; other platforms get zero padding.
		/// </summary>
		private void InitializeComponent()
		{
			Xamarin.Forms.Internals.NameScope.SetNameScope(this, new Xamarin.Forms.Internals.NameScope());
			BackgroundColor = Color.White;
			Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 25, 0, 0) : default(Thickness);

			back = CreateBackButton();
			backTablet = CreateBackButton();

			Content = new OnIdiom<View>
			{
				Phone = CreatePhoneLayout(),
				Tablet = CreateTabletLayout()
			};
		}

		/// <summary>
		/// The outer rows take 10%, 80% and 10% of the height (0.1, 0.8 and 0.1 stars out of 1.0).
		/// The title and back arrow share row 0, the scrolling form sits in row 1, and row 2 stays
		/// empty.
		/// </summary>
		private Grid CreatePhoneLayout()
		{
			var grid = new Grid();
			AddRows(grid, Star(0.1), Star(0.8), Star(0.1));

			grid.Children.Add(CreateTitleLabel());
			grid.Children.Add(back);

			var form = new Grid
			{
				RowSpacing = 5,
				Margin = new Thickness(20, 0, 20, 0),
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			// Row 0 holds the profile image, row 1 the user name, and rows 2 to 5 are reused by
			// every step. For example, row 2 holds the info label, the send-code button, the code
			// prompt and the new-password entry at once. They overlap unless the flags isValidate,
			// isUser, isShowEntryCode and isDefaultView keep only one step visible.
			AddRows(form, GridLength.Auto, GridLength.Auto, Star(0.1), GridLength.Auto, Star(0.1), Star(0.1));

			var profileImage = CreateProfileImage();
			// Only the phone layout fixes the image height; the tablet layout keeps just the
			// helper's 100-unit width.
			profileImage.HeightRequest = 100;
			form.Children.Add(profileImage);

			form.Children.Add(CreateUserNameLabel());

			// Step 1, shown while isValidate is true: this explanation in row 2, the email entry
			// in row 4 and the search button in row 5.
			var infoLabel = CreateBoldLabel(2, Translate("INFO_RECOVERY_PASSWORD"), "isValidate");
			form.Children.Add(infoLabel);

			var emailEntry = new RoundedCustomEntry
			{
				Placeholder = Translate("Email"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 50,
				WidthRequest = 320
			};
			Grid.SetRow(emailEntry, 4);
			emailEntry.SetBinding(Entry.TextProperty, "Email");
			emailEntry.SetBinding(VisualElement.IsVisibleProperty, "isValidate");
			form.Children.Add(emailEntry);

			// The CommandParameter "email" tells RecoveryAccountCommand which step fired. The
			// other buttons send "recovery", "insertCode" and "save".
			var searchButton = new Button
			{
				Text = Translate("SEARCH_USER"),
				TextColor = Color.White,
				CommandParameter = "email"
			};
			searchButton.SetBinding(Button.CommandProperty, "RecoveryAccountCommand");
			// The Style is read once from application resources, while the background colour stays
			// linked to the AppColor resource and follows later changes to it.
			searchButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppColor");
			Grid.SetRow(searchButton, 5);
			searchButton.Style = AppStyle("btnLogin");
			searchButton.SetBinding(VisualElement.IsVisibleProperty, "isValidate");
			form.Children.Add(searchButton);

			// Step 2, shown while isUser is true; it sits in row 2 alongside the first control of
			// the other steps.
			var sendCodeButton = new Button();
			Grid.SetRow(sendCodeButton, 2);
			sendCodeButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppColor");
			sendCodeButton.Text = Translate("SEND_CODE_FOR_EMAIL");
			sendCodeButton.Style = AppStyle("btnLogin");
			sendCodeButton.TextColor = Color.White;
			sendCodeButton.SetBinding(Button.CommandProperty, "RecoveryAccountCommand");
			sendCodeButton.CommandParameter = "recovery";
			sendCodeButton.SetBinding(VisualElement.IsVisibleProperty, "isUser");
			form.Children.Add(sendCodeButton);

			// Step 3, shown while isShowEntryCode is true: this prompt in row 2, the code entry in
			// row 3 and the confirm button in row 4.
			form.Children.Add(CreateBoldLabel(2, Translate("INSERT_CODE_4"), "isShowEntryCode"));

			// The numeric keyboard and MaxLength of 4 hold the typed code to four characters,
			// matching the placeholder. The text goes to the bound code property.
			var codeEntry = new RoundedCustomEntry
			{
				Placeholder = "####",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 50,
				WidthRequest = 320,
				HorizontalTextAlignment = TextAlignment.Center,
				Keyboard = Keyboard.Numeric,
				MaxLength = 4
			};
			Grid.SetRow(codeEntry, 3);
			codeEntry.SetBinding(Entry.TextProperty, "code");
			codeEntry.SetBinding(VisualElement.IsVisibleProperty, "isShowEntryCode");
			form.Children.Add(codeEntry);

			var insertCodeButton = new Button
			{
				Text = Translate("INSERT_CODE"),
				TextColor = Color.White,
				CommandParameter = "insertCode"
			};
			Grid.SetRow(insertCodeButton, 4);
			insertCodeButton.SetBinding(Button.FontSizeProperty, "BodySize");
			insertCodeButton.SetBinding(Button.CommandProperty, "RecoveryAccountCommand");
			insertCodeButton.SetBinding(VisualElement.IsVisibleProperty, "isShowEntryCode");
			insertCodeButton.Style = AppStyle("btnLogin");
			insertCodeButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppColor");
			form.Children.Add(insertCodeButton);

			// Step 4, shown while isDefaultView is true: the new password in row 2, its
			// confirmation in row 3 and save in row 5.
			var newPasswordEntry = new RoundedCustomEntry
			{
				Placeholder = Translate("NEW_PASSWORD"),
				IsPassword = true,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 50,
				WidthRequest = 320
			};
			Grid.SetRow(newPasswordEntry, 2);
			newPasswordEntry.SetBinding(Entry.TextProperty, "NewPassword");
			newPasswordEntry.SetBinding(VisualElement.IsVisibleProperty, "isDefaultView");
			form.Children.Add(newPasswordEntry);

			var confirmPasswordEntry = new RoundedCustomEntry
			{
				Placeholder = Translate("REPEAT_NEW_PASSWORD"),
				IsPassword = true,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 50,
				WidthRequest = 320
			};
			Grid.SetRow(confirmPasswordEntry, 3);
			confirmPasswordEntry.SetBinding(Entry.TextProperty, "ConfirmPassword");
			confirmPasswordEntry.SetBinding(VisualElement.IsVisibleProperty, "isDefaultView");
			confirmPasswordEntry.IsEnabled = true;
			form.Children.Add(confirmPasswordEntry);

			var saveButton = new Button
			{
				Text = Translate("Save"),
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				CommandParameter = "save"
			};
			Grid.SetRow(saveButton, 5);
			saveButton.SetBinding(Button.CommandProperty, "RecoveryAccountCommand");
			saveButton.SetBinding(VisualElement.IsVisibleProperty, "isDefaultView");
			saveButton.Style = AppStyle("btnLogin");
			saveButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppColor");
			form.Children.Add(saveButton);

			// Wrapping the form in a ScrollView lets it grow taller than its 80% row and still be
			// reached by scrolling.
			var scroll = new ScrollView { Content = form };
			Grid.SetRow(scroll, 1);
			grid.Children.Add(scroll);

			return grid;
		}

		/// <summary>
		/// Same steps, bindings and command parameters as the phone layout. The title row here is
		/// 0.05 of 0.95 stars, about 5% of the height. Controls take their look from the dynamic
		/// entryTablet and active_buttonTablet styles instead of fixed sizes.
		/// </summary>
		private Grid CreateTabletLayout()
		{
			var grid = new Grid();
			AddRows(grid, Star(0.05), Star(0.8), Star(0.1));

			grid.Children.Add(CreateTitleLabel());
			grid.Children.Add(backTablet);

			// Thin silver line drawn at the bottom of row 0, under the title and back arrow.
			var separator = new BoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand,
				HeightRequest = 1,
				BackgroundColor = Color.Silver
			};
			Grid.SetRow(separator, 0);
			grid.Children.Add(separator);

			var form = new Grid
			{
				RowSpacing = 5,
				Margin = new Thickness(0, 50, 0, 0),
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			// Rows 3 and 5 (35 and 23 units) hold no control and act as fixed gaps. Each step
			// places its controls in rows 2, 4 and 6. For example, the code step puts its prompt
			// in row 2, its entry in row 4 and its button in row 6, with a gap between each.
			AddRows(form, GridLength.Auto, GridLength.Auto, GridLength.Auto, new GridLength(35), GridLength.Auto, new GridLength(23), GridLength.Auto);

			form.Children.Add(CreateProfileImage());

			var userNameLabel = CreateUserNameLabel();
			userNameLabel.Margin = new Thickness(0, 23, 0, 0);
			form.Children.Add(userNameLabel);

			var infoLabel = CreateBoldLabel(2, Translate("INFO_RECOVERY_PASSWORD"), "isValidate");
			infoLabel.WidthRequest = 550;
			form.Children.Add(infoLabel);

			var emailEntry = new RoundedCustomEntry
			{
				Placeholder = Translate("Email"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(emailEntry, 4);
			emailEntry.SetBinding(Entry.TextProperty, "Email");
			// SetDynamicResource on StyleProperty keeps the entry linked to the entryTablet
			// resource, so replacing that resource restyles it.
			emailEntry.SetDynamicResource(VisualElement.StyleProperty, "entryTablet");
			emailEntry.SetBinding(VisualElement.IsVisibleProperty, "isValidate");
			form.Children.Add(emailEntry);

			var searchButton = new Button
			{
				Text = Translate("SEARCH_USER"),
				CommandParameter = "email"
			};
			searchButton.SetBinding(Button.CommandProperty, "RecoveryAccountCommand");
			searchButton.SetDynamicResource(VisualElement.StyleProperty, "active_buttonTablet");
			Grid.SetRow(searchButton, 6);
			searchButton.SetBinding(VisualElement.IsVisibleProperty, "isValidate");
			form.Children.Add(searchButton);

			var sendCodeButton = new Button
			{
				Margin = new Thickness(0, 23, 0, 0),
				Text = Translate("SEND_CODE_FOR_EMAIL"),
				CommandParameter = "recovery"
			};
			Grid.SetRow(sendCodeButton, 2);
			sendCodeButton.SetDynamicResource(VisualElement.StyleProperty, "active_buttonTablet");
			sendCodeButton.SetBinding(Button.CommandProperty, "RecoveryAccountCommand");
			sendCodeButton.SetBinding(VisualElement.IsVisibleProperty, "isUser");
			form.Children.Add(sendCodeButton);

			var codeLabel = CreateBoldLabel(2, Translate("INSERT_CODE_4"), "isShowEntryCode");
			codeLabel.Margin = new Thickness(0, 23, 0, 0);
			form.Children.Add(codeLabel);

			var codeEntry = new RoundedCustomEntry
			{
				Placeholder = "####",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(codeEntry, 4);
			codeEntry.SetBinding(Entry.TextProperty, "code");
			codeEntry.SetDynamicResource(VisualElement.StyleProperty, "entryTablet");
			codeEntry.HorizontalTextAlignment = TextAlignment.Center;
			codeEntry.Keyboard = Keyboard.Numeric;
			codeEntry.MaxLength = 4;
			codeEntry.SetBinding(VisualElement.IsVisibleProperty, "isShowEntryCode");
			form.Children.Add(codeEntry);

			var insertCodeButton = new Button
			{
				Text = Translate("INSERT_CODE"),
				CommandParameter = "insertCode"
			};
			Grid.SetRow(insertCodeButton, 6);
			insertCodeButton.SetBinding(Button.CommandProperty, "RecoveryAccountCommand");
			insertCodeButton.SetBinding(VisualElement.IsVisibleProperty, "isShowEntryCode");
			insertCodeButton.SetDynamicResource(VisualElement.StyleProperty, "active_buttonTablet");
			form.Children.Add(insertCodeButton);

			var newPasswordEntry = new RoundedCustomEntry
			{
				Placeholder = Translate("NEW_PASSWORD"),
				IsPassword = true,
				Margin = new Thickness(0, 40, 0, 0),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(newPasswordEntry, 2);
			newPasswordEntry.SetBinding(Entry.TextProperty, "NewPassword");
			newPasswordEntry.SetBinding(VisualElement.IsVisibleProperty, "isDefaultView");
			newPasswordEntry.SetDynamicResource(VisualElement.StyleProperty, "entryTablet");
			form.Children.Add(newPasswordEntry);

			var confirmPasswordEntry = new RoundedCustomEntry
			{
				Placeholder = Translate("REPEAT_NEW_PASSWORD"),
				IsPassword = true,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(confirmPasswordEntry, 4);
			confirmPasswordEntry.SetBinding(Entry.TextProperty, "ConfirmPassword");
			confirmPasswordEntry.SetDynamicResource(VisualElement.StyleProperty, "entryTablet");
			confirmPasswordEntry.SetBinding(VisualElement.IsVisibleProperty, "isDefaultView");
			confirmPasswordEntry.IsEnabled = true;
			form.Children.Add(confirmPasswordEntry);

			var saveButton = new Button
			{
				Text = Translate("Save"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				CommandParameter = "save"
			};
			Grid.SetRow(saveButton, 6);
			saveButton.SetBinding(Button.CommandProperty, "RecoveryAccountCommand");
			saveButton.SetBinding(VisualElement.IsVisibleProperty, "isDefaultView");
			saveButton.SetDynamicResource(VisualElement.StyleProperty, "active_buttonTablet");
			form.Children.Add(saveButton);

			var scroll = new ScrollView { Content = form };
			Grid.SetRow(scroll, 1);
			grid.Children.Add(scroll);

			return grid;
		}

		/// <summary>
		/// The title goes in row 0 of either outer grid, where it centres itself while the back
		/// arrow shares the same cell at the left edge. Long titles are cut off at the end rather
		/// than wrapped.
		/// </summary>
		private static Label CreateTitleLabel()
		{
			var label = new Label
			{
				Text = Translate("CHANGE_PASSWORD"),
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				FontAttributes = FontAttributes.Bold,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			Grid.SetRow(label, 0);
			return label;
		}

		/// <summary>
		/// Builds a 35 by 35 SVG back arrow for row 0. The file name is turned into an image source
		/// by FFImageLoading's ImageSourceConverter, as a XAML Source attribute would be. Tapping
		/// it runs BackCommand from the page's binding context.
		/// </summary>
		private static SvgCachedImage CreateBackButton()
		{
			var image = new SvgCachedImage
			{
				HeightRequest = 35,
				WidthRequest = 35,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			image.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("arrow_left.svg"));
			Grid.SetRow(image, 0);

			var tap = new TapGestureRecognizer();
			tap.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");
			image.GestureRecognizers.Add(tap);
			return image;
		}

		/// <summary>
		/// Circular profile picture for row 0, bound to ImageUser and drawn by CircleTransformation
		/// with a 1-unit black border. Tapping it runs ChangeImageCommand.
		/// </summary>
		private static CachedImage CreateProfileImage()
		{
			var image = new CachedImage
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Aspect = Aspect.AspectFill,
				WidthRequest = 100
			};
			Grid.SetRow(image, 0);
			image.SetBinding(CachedImage.SourceProperty, "ImageUser");
			image.Transformations.Add(new CircleTransformation { BorderSize = 1, BorderHexColor = "#000000" });

			var tap = new TapGestureRecognizer();
			tap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeImageCommand");
			image.GestureRecognizers.Add(tap);
			return image;
		}

		/// <summary>
		/// Row-1 label that shows the bound userName in the bold font, sized by the bound BodySize.
		/// </summary>
		private static Label CreateUserNameLabel()
		{
			var label = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				FontFamily = BoldFontFamily()
			};
			Grid.SetRow(label, 1);
			label.SetBinding(Label.TextProperty, "userName");
			label.SetBinding(Label.FontSizeProperty, "BodySize");
			return label;
		}

		/// <summary>
		/// Bold, centred label for the given row. Its text is fixed at creation, and its visibility
		/// follows the boolean at visibilityPath on the binding context.
		/// </summary>
		private static Label CreateBoldLabel(int row, string text, string visibilityPath)
		{
			var label = new Label
			{
				Text = text,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				FontFamily = BoldFontFamily()
			};
			Grid.SetRow(label, row);
			label.SetBinding(Label.FontSizeProperty, "BodySize");
			label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
			return label;
		}

		/// <summary>
		/// Appends one RowDefinition per height in order, so the first argument becomes row 0.
		/// Passing no heights leaves the grid's rows unchanged.
		/// </summary>
		private static void AddRows(Grid grid, params GridLength[] heights)
		{
			foreach (var height in heights)
				grid.RowDefinitions.Add(new RowDefinition { Height = height });
		}

		/// <summary>
		/// Star heights are relative, so Star(0.1) beside Star(0.8) and Star(0.1) gets 0.1 / 1.0 of
		/// the available height.
		/// </summary>
		private static GridLength Star(double value)
		{
			return new GridLength(value, GridUnitType.Star);
		}

		/// <summary>
		/// Returns the bold font for the running platform. iOS takes the font's name, while Android
		/// takes the asset file name, then # and the family name. Any other platform gets null, so
		/// the label keeps its default font.
		/// </summary>
		private static string BoldFontFamily()
		{
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					return "SF-Pro-Display-Bold";
				case Device.Android:
					return "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";
				default:
					return null;
			}
		}

		/// <summary>
		/// Looks the key up once in the application's resource dictionary and casts the value to
		/// Style. A later change to that resource does not reach controls styled this way.
		/// </summary>
		private static Style AppStyle(string key)
		{
			return (Style)Application.Current.Resources[key];
		}

		/// <summary>
		/// Resolves a translation key by calling the Language markup extension directly from code
		/// with no service provider, then casts the result to string.
		/// </summary>
		private static string Translate(string key)
		{
			return (string)((IMarkupExtension)new Language.Extension { Text = key }).ProvideValue(null);
		}
	}
}
