/*
 * Profile screen code-behind: it hides the navigation bar, tints both back icons with the app
 * color resource, and exposes a provider name and a login command as bindable properties.
 * OnAppearing stores the binding context in a static field, which the login command then uses.
 * Focusing an entry forwards its ClassId to the page model's profile command.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using Renmetor.PageModels.Setting;
using Renmetor.Datos;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Renmetor.Controls;

namespace Renmetor.Pages.Setting
{
	public partial class ProfilePage: ContentPage
	{
		public ProfilePage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			this.BackgroundColor = Color.White;
			// This is only the starting value; OnAppearing replaces it with the page model's name.
			ProviderName = variablesGlobal.ProviderName;
				SuccessfulLoginAction = new Command(() =>
				{
					// Reads the static viewModel assigned in OnAppearing, so this command relies
					// on the page having appeared first.
					viewModel.LoginProviderCommand.Execute(null);
				});
			var colorString = Xamarin.Forms.Application.Current.Resources["StringAppColor"].ToString();

			back.Transformations = new List<ITransformation>
			{
				new TintTransformation
				{
					HexColor = colorString,
					EnableSolidColor = true
				}
			};
			backTablet.Transformations = new List<ITransformation>
			{
				new TintTransformation
				{
					HexColor = colorString,
					EnableSolidColor = true
				}
			};

		}
		string _providerName;
		public string ProviderName
		{
			get => _providerName;
			set
			{
				// An ordinal comparison skips the change notification when the name is unchanged.
				if (string.Equals(_providerName, value, StringComparison.Ordinal))
				{
					return;
				}

				_providerName = value;
				OnPropertyChanged(nameof(ProviderName));
			}
		}
		public static ProfilePageModel viewModel{ get; set; }
		Command _SuccessfulLoginAction;
		public Command SuccessfulLoginAction
		{
			get => _SuccessfulLoginAction;
			set
			{
				if (Equals(_SuccessfulLoginAction, value))
				{
					return;
				}
				_SuccessfulLoginAction = value;
				OnPropertyChanged(nameof(SuccessfulLoginAction));
			}
		}

		void Entry_Focused(object sender, FocusEventArgs e)
		{
			var context = (ProfilePageModel)BindingContext;
			var entry = (Entry)sender;
			// Unfocusing first makes the entry act as a tap target rather than an editable field.
			entry.Unfocus();
			context.ProfileCommand?.Execute(entry.ClassId);
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Because the field is static, the last page to appear sets it for every instance.
			viewModel = (ProfilePageModel)BindingContext;
			if (viewModel != null)
			{
				ProviderName = viewModel._providerName;
			}
		}


	}
}
