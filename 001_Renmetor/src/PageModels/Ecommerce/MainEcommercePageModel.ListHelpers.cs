/*
 * Loads the signed-in user's customer and employee records to fill the header name, email and
 * avatar, saves product quantities above zero into the shopping cart, and reorders and re-displays
 * the product list. Sorting replaces listCategoryOne with a new collection. ViewListBy then
 * filters that collection, binds it to the list view and turns on the flag for the chosen layout.
 * The event handlers pass the tapped control on to the matching command. The methods share db,
 * userConnected, customer and the global current employee.
 */
using System;
using Acr.UserDialogs;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FreshMvvm;
using Humanizer;
using Microsoft.AppCenter.Crashes;
using Plugin.SecureStorage;
using Refractored.XamForms.PullToRefresh;
using Renmetor.Controls;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Services;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
	public partial class MainEcommercePageModel : BasePageModel
	{


		void GetInfoUser()
		{
			customer = db.Get<clienteModel>(a => a.contactId == userConnected.contactId);
			// The employee is read from db only while the global is still null, so later calls
			// reuse the cached record.
			Renmetor.Datos.variablesGlobal.current_employee = Renmetor.Datos.variablesGlobal.current_employee != null ? Renmetor.Datos.variablesGlobal.current_employee : db.Get<vw_employees>(e => e.userLoginId == userConnected.userLoginId && e.tenantId == userConnected.tenantId);

			userNamelb = variablesGlobal.current_employee.name;
			emaillb = variablesGlobal.current_employee.email;

			// With no stored image, the global default profile image is decoded instead; both
			// branches base64-decode, so a malformed string throws FormatException.
			if (variablesGlobal.current_employee.image != null)
			{
				byte[] imageBytes = Convert.FromBase64String(variablesGlobal.current_employee.image);
				// The factory wraps the same bytes in a new MemoryStream on each request, so the
				// image source can reopen it.
				imageUser = ImageSource.FromStream(() =>
				{
					return new MemoryStream(imageBytes);
				});
			}
			else
			{
				byte[] imageBytes = Convert.FromBase64String(variablesGlobal.NoImagenProfile);
				imageUser = ImageSource.FromStream(() =>
				{
					return new MemoryStream(imageBytes);
				});
			}
		}

		private void SetTitle()
		{
			IsLogoTitle = validate.IsShowElement(db, "SM123"); //logo renmetor
			// The logo title and the text title are never shown together.
			IsTextTitle = !IsLogoTitle;
		}


		void AddItemInShoppingCar()
		{
			// Lines with zero quantity are skipped and never written to the cart.
			var data = from c in listCategoryOne where c.cantidad > decimal.Zero select c;

			foreach (var item in data)
			{
				ShoppingCar i = new ShoppingCar();

				i.cantidad = item.cantidad;
				i.itemId = item.itemId;
				i.tenantId = item.tenantId;
				i.accountId = customer.accountId;

				db.UpdateShoopingCar(i);

				// Logging runs on a background task, so the loop does not wait for it.
				Task.Run(() =>
				{
					log.RegisterAction(userConnected, 2, variablesGlobal.current_employee.accountId.Value, item.cantidad, item.itemId);
				});
			}
		}



		private void OrderListBy(string option)
		{
			// Each recognised option builds a new collection from a sorted copy and resets status
			// to 0; an unknown option leaves both the list and status unchanged.
			if (option.Equals(Name_Order))
			{
				listCategoryOne = new ObservableCollection<Orden>(from a in listCategoryOne orderby a.name select a);
				status = 0;
			}
			else if (option.Equals(stringCode))
			{
				listCategoryOne = new ObservableCollection<Orden>(from a in listCategoryOne orderby a.code select a);
				status = 0;
			}
			else if (option.Equals(HIGHER_PRICE))
			{
				listCategoryOne = new ObservableCollection<Orden>(from a in listCategoryOne orderby a.precio descending select a);
				status = 0;
			}
			else if (option.Equals(LOWER_PRICE))
			{
				listCategoryOne = new ObservableCollection<Orden>(from a in listCategoryOne orderby a.precio select a);
				status = 0;
			}
		}

		private void ViewListBy(string option)
		{
			List<Orden> list = new List<Orden>();

			// The department filter q applies only when a specific category other than the all
			// filter is selected; otherwise only filterSpecial narrows the list.
			if (CategorySelected != null && CategorySelected != TODOS_FILTRO)
			{
				list = helper_product.SearchDepartmentItem(listCategoryOne, q, filterSpecial);
			}
			else
			{
				list = helper_product.SearchDepartmentItem(listCategoryOne, null, filterSpecial);
			}

			// When the source list is empty, no flag, text or binding changes.
			if (listCategoryOne != null && listCategoryOne.Count() > 0)
			{
				// Each layout option clears the search, shows only its own flag and binds the
				// filtered list; with 40 products and 12 matching the filter, quantityItem becomes
				// 12.
				if (option.Equals(LargeTitle))
				{
					SearchText = "";

					IsMain = false;
					IsMedium = false;
					IsDetail = false;
					IsLarge = true;
					IsError = false;
					listViewProduct.ItemsSource = list;
					quantityItem = list.Count;
				}
				else if (option.Equals(MediumTitle))
				{
					SearchText = "";

					IsMain = false;
					IsLarge = false;
					IsDetail = false;
					IsMedium = true;
					IsError = false;
					listViewProduct.ItemsSource = list;
					quantityItem = list.Count;
				}
				else if (option.Equals(Details))
				{
					SearchText = "";

					IsMain = false;
					IsLarge = false;
					IsMedium = false;
					IsDetail = true;
					IsError = false;
					listViewProduct.ItemsSource = list;
					quantityItem = list.Count;
				}
				else if (option.Equals(Main))
				{
					SearchText = "";
					// Returning to the main view clears the category, q and genCategory, then
					// rebuilds from body through ValidarCategorias instead of binding the filtered
					// list.
					CategorySelected = TODOS_FILTRO;
					q = null;
					genCategory = null;

					IsLarge = false;
					IsMedium = false;
					IsDetail = false;
					IsMain = true;

					ValidarCategorias(body);
				}
			}
		}


		void RefreshList()
		{
			// Stops the spinner on both the view model flag and the pull-to-refresh control.
			IsRefresh = false;
			pullcontrol.IsRefreshing = false;
		}

		void Error()
		{
			IsRefresh = false;
			pullcontrol.IsRefreshing = false;
		}

		// The list in the chosen currency (the rate Settings.SaveConvertCurrency stored); the tablet's main screen converts with it too.
		internal static void ConvertCurrency(IEnumerable<Orden> listCategoryOne, CalculateAmount convert, string stringSymbol)
		{
			// Each Orden is changed in place, and listPrice becomes the converted precio as text.
			foreach (Orden productWs in listCategoryOne)
			{
				productWs.precio = convert.convertCurrency(productWs.precio);
				productWs.totalAmount = convert.convertCurrency(productWs.totalAmount);
				productWs.lastPrice = convert.convertCurrency(productWs.lastPrice);
				productWs.listPrice = productWs.precio.ToString();
				productWs.currency = stringSymbol;
			}
		}

		void OnCommandFamilyCalled(object sender, EventArgs e)
		{
			// A sender of another type throws InvalidCastException; the command runs only when it
			// is set.
			ButtonImageControl ss = (ButtonImageControl)sender;
			FamiliaCommand?.Execute(ss);
		}

		void OnCommandLineCalled(object sender, EventArgs e)
		{
			ButtonImageControl fd = (ButtonImageControl)sender;
			LineaCommand?.Execute(fd);
		}

		void OnCommandSubLineCalled(object sender, EventArgs e)
		{
			StackLayout layout = (StackLayout)sender;
			SubLineaCommand?.Execute(layout);
		}

		void loadingCatalog()
		{
			// MaskType.None leaves the page usable behind the indicator, and this method does not
			// hide it.
			UserDialogs.Instance.ShowLoading(wait_info_product, MaskType.None);
		}
	}
}
