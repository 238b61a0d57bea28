/*
 * Code-behind for an ecommerce page that tints its header icons with the app colour and swaps
 * between large, medium and detail product views. Each view handler acts only when its view turns
 * visible. It then casts the page's BindingContext to MainEcommercePageModel, points the model's
 * listViewProduct at that view's list, and reruns any pending search or category filter, so the
 * model always works on the list the user can see.
 */
namespace Renmetor.Pages.Ecommerce {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using Renmetor.Controls;
	using Renmetor.Pages.ContentViews;
	using CarouselView.FormsPlugin.Abstractions;
	using FFImageLoading.Forms;
	using FFImageLoading.Svg.Forms;
	using FFImageLoading.Transformations;
	using FFImageLoading.Work;
	using Refractored.XamForms.PullToRefresh;
	using Renmetor.Language;
	
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class MainEcommercePage: global::Xamarin.Forms.ContentPage {

		public MainEcommercePage() {
			this.InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			this.BackgroundColor = Color.White;
			
			// The StringAppColor resource must hold a hex colour string, since each
			// TintTransformation below reads it as HexColor to recolour the five icons alike.
			string IconColor = Xamarin.Forms.Application.Current.Resources["StringAppColor"].ToString();
			menu.Transformations  = new List<ITransformation> { new TintTransformation { HexColor = IconColor, EnableSolidColor = true } };
			notif.Transformations  = new List<ITransformation> { new TintTransformation { HexColor = IconColor, EnableSolidColor = true } };
			favorite.Transformations  = new List<ITransformation> { new TintTransformation { HexColor = IconColor, EnableSolidColor = true } };
			user.Transformations  = new List<ITransformation> { new TintTransformation { HexColor = IconColor, EnableSolidColor = true } };
			my_cart.Transformations  = new List<ITransformation> { new TintTransformation { HexColor = IconColor, EnableSolidColor = true } };
		}
		
		protected override bool OnBackButtonPressed() {
			base.OnBackButtonPressed();
			// Returning true marks the back press as handled, so the hardware back button does not
			// pop this page.
			return true;
		}

		protected override void OnAppearing() {
			base.OnAppearing();

			// The message is only sent on phones; other idioms send nothing here.
			if(Device.Idiom == TargetIdiom.Phone) {
				MessagingCenter.Send(this, "allowLandScapePortrait");
			} 
		}

		protected override void OnDisappearing() {
			base.OnDisappearing();
			GC.Collect();
		}

		void viewLarge_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			// PropertyChanged fires for every property, so this filter keeps hiding a view, or
			// other property changes, from retargeting the model.
			if(e.PropertyName == "IsVisible" && ((ViewLargeEcommerce)sender).IsVisible ) {
				Renmetor.PageModels.Ecommerce.MainEcommercePageModel Model = (Renmetor.PageModels.Ecommerce.MainEcommercePageModel)this.BindingContext;

				Model.listViewProduct = new ListView();
				Model.listViewProduct =  viewLarge.listProduct;
				
				// A category chosen earlier is reapplied to the newly shown list.
				if(Model.genCategory != null ) {
					Model.SearchCategory.Execute(null);
				}
			}
		}

		void viewMedium_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			if(e.PropertyName == "IsVisible" && ((ViewMediumEcommerce)sender).IsVisible) {
				Renmetor.PageModels.Ecommerce.MainEcommercePageModel Model = (Renmetor.PageModels.Ecommerce.MainEcommercePageModel)this.BindingContext;

				Model.listViewProduct = new ListView();
				Model.listViewProduct =  viewMedium.listProduct;

				// Text from the main search box is carried over once: it is moved into SearchText
				// and cleared, so showing the view again does not repeat it. For example,
				// SearchMainText "shoes" becomes SearchText "shoes" with SearchMainText "".
				if(!String.IsNullOrEmpty(Model.SearchMainText)) {
					Model.Buscar = viewMedium.BuscarEntry;
					viewMedium.BuscarEntry.Focus();
					Model.SearchText =  Model.SearchMainText;
					Model.SearchMainText = "";
				}

				// This check runs after the carry-over, so carried text triggers the search
				// straight away.
				if(!String.IsNullOrEmpty(Model.SearchText)) {
					Model.SearchCommand.Execute(null);
				}
				
				if(Model.genCategory != null ) {
					Model.SearchCategory.Execute(null);
				}
			}
		}
		
		void viewDetail_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			if(e.PropertyName == "IsVisible" && ((ViewDetailEcommerce)sender).IsVisible) {
				Renmetor.PageModels.Ecommerce.MainEcommercePageModel Model = (Renmetor.PageModels.Ecommerce.MainEcommercePageModel)this.BindingContext;

				Model.listViewProduct = new ListView();
				Model.listViewProduct =  viewDetail.listProduct;
				
				if(Model.genCategory != null ) {
					Model.SearchCategory.Execute(null);
				}
			}
		}
	}
}
