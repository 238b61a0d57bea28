/*
 * Runs the tablet slide menu. A command takes the tapped OptionMenu and maps its codeOption to
 * either pushing a page model or resetting the home layout. The shared variablesGlobal.action flag
 * and the status field block re-entry while a choice is still being handled. Several branches
 * first check guest status and query the local db, and they show a MessageBox instead of
 * navigating when there is nothing to show. A connectivity check and a logout confirmation
 * complete the menu handlers.
 */
using System;
using System.Linq;
using System.Windows.Input;
using FreshMvvm;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;

using Renmetor.ModelView;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.PageModels.Sucursales;
using MvvmHelpers;
using Renmetor.Datos;
using Renmetor.Helpers;
using Plugin.Media.Abstractions;
using Renmetor.PageModels.Setting;
using Renmetor.Modelo;
using System.Linq.Expressions;
using Renmetor.PageModels.Ecommerce;
using Renmetor.Modelo.SQL;

namespace Renmetor.PageModels.Tablet
{
	public partial class MainTabletPageModel : BasePageModel
	{

		// The codeOption values of the slide menu (SlideMenuEcommerce)
		enum MenuItemsEnum { MenuHome = 1, MenuSettings, MenuMyAddress, MenuDirectionFavorite, MenuAboutUs, MenuMyProfile, MenuWishList, MenuOrders }

		#region slide menu

		/// <summary>
		/// The expression-bodied property builds a new RelayCommand each time it is read. The
		/// MenuItemsEnum values run from MenuHome = 1 to MenuOrders = 8.
		/// </summary>
		public RelayCommand GoToPageDetail => new RelayCommand(async (obj) =>
		{
			try{
				// Taps are ignored while either guard is set. Both are raised on the next line and
				// cleared in the finally block, so a second tap during an awaited navigation is
				// dropped.
				if (variablesGlobal.action == false && status == 0)
				{
					try{ variablesGlobal.action = true;status = 1;

						// A parameter that is not an OptionMenu gives null, so nothing happens,
						// but the guards are still reset by finally.
						var optionSelected =(obj as OptionMenu);
						if(optionSelected!=null)
						{ 
							switch (optionSelected.codeOption)
							{
							case (int)MenuItemsEnum.MenuSettings:
								menu = false;
								await CoreMethods.PushPageModel<SettingPageModel>(true);
								break;
							case (int)MenuItemsEnum.MenuMyAddress:
								menu = false;
								await CoreMethods.PushPageModel<ListaSucursalesPageModel>( true);
								break;
							case (int)MenuItemsEnum.MenuDirectionFavorite:
								if (await ValidateGuest ()) {
									var update_direction_favorites = GetAddress ();
									// Saved addresses open the favorites page at once. An empty
									// list offers a download from the server instead.
									if (update_direction_favorites.Count > 0) {//verificar si tiene direcciones favoritas
										menu = false;
										await CoreMethods.PushPageModel<Renmetor.PageModels.Ecommerce.FavoriteDirectionsPageModel>(update_direction_favorites, false, true);
									} else {
										var response_message = await new MessageBoxQuestion ("Desea descargar sus direcciones favoritas?").Show ();
										if (response_message) {
											var list_address_favorite = await new SyncServerModel().GetAddress (userConnected, customerModel.contactId);

											if (list_address_favorite != null) {
												foreach (var item in list_address_favorite) {//guardar en bd local de nuevo
													// A null postalCode is stored as an empty string
													// before the row is written locally.
													item.postalCode = item.postalCode != null ? item.postalCode : "";
													db.UpdateContactAddress (item);
												}
											}
												
											// The list is read again from the local db so the page
											// shows what was actually saved.
											update_direction_favorites = GetAddress ();

											// The no-addresses message appears if the server
											// returned null or if nothing reached the local table.
											if (list_address_favorite == null || update_direction_favorites.Count == 0) {
												await new MessageBox ("belneren_basic_icons_attention", MessageWithOutInfoDownload, "belneren_basic_icons_line_arrow_right").Show ();//mesaje sin direcciones
											} else {
												menu = false;
												await CoreMethods.PushPageModel<Renmetor.PageModels.Ecommerce.FavoriteDirectionsPageModel> (update_direction_favorites, false, true);
											}
										}
									}
								}
								break;
							case (int)MenuItemsEnum.MenuAboutUs://viene a pagina acerca de/contacto
								menu = false;
								await CoreMethods.PushPageModel<AboutPageModel>(userConnected, false, true);
								break;
							case (int)MenuItemsEnum.MenuMyProfile:
								menu = false;
								if (await ValidateGuest ()) {
									await CoreMethods.PushPageModel<ProfilePageModel>(true);
								}
								break;
							case (int)MenuItemsEnum.MenuWishList:
								menu = false;
								try{
									if (await ValidateGuest()) {
										// Both checks must pass: at least one active WishList row
										// for this tenant and account, and at least one category
										// item with isWishList set.
										if (
											db.GetList<WishList>(a=> a.active==true &&
												a.tenantId == customer.tenantId  &&
												a.accountId == customer.accountId).Count>0 
											&&
											listCategoryOne.Where(x=>x.isWishList==true).ToList().Count > 0 
										) {
											await CoreMethods.PushPageModel<WishListPageModel>(
												listCategoryOne,
												false,
												true
											);
											menu = false;
										}
										else {
											await new MessageBox ("belneren_basic_icons_attention", ValidateWishlist, "belneren_basic_icons_line_arrow_right").Show ();
										}
									}
								}
								catch(Exception ex) {
									// Errors in this branch are handled here and do not reach the
									// outer catch. The user sees the error message and the
									// exception goes to App Center.
									await new MessageBox ("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show ();									
									Microsoft.AppCenter.Crashes.Crashes.TrackError (ex);
									status=0;
								}
								break;
							case (int)MenuItemsEnum.MenuOrders:
								menu = false;
								try{
									if (await ValidateGuest ()) {
										// The order history is limited to the connected customer's
										// account and tenant.
										var history=db.GetList<orderHeader>(a => a.accountId == customer.accountId
											&& a.tenantId == customer.tenantId);
										if (history.Count>0) {
											// The CheckOut bundles a list copy of the products,
											// the customer and the order headers for the history
											// page.
											await CoreMethods.PushPageModel<HistoryOrdersPageModel>(new CheckOut{
												ProductList=listCategoryOne.ToList(),
												CustomerInfo=customer,
												orderHeaders=history
											},false, true );
											menu = false;
										}
										else {//Si no tiene ordenes muestra el texto
											await new MessageBox ("belneren_basic_icons_attention", WithOutHistoryOrderMessage, "belneren_basic_icons_line_arrow_right").Show ();
										}
									}
								}
								catch(Exception ex) {
									await new MessageBox ("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show ();									
									Microsoft.AppCenter.Crashes.Crashes.TrackError (ex);
									status=0;
								}
								break;
							// Home does not navigate. It restores the full category list, clears
							// the search text, makes only IsMain true, and then calls
							// ValidarCategorias.
							case (int)MenuItemsEnum.MenuHome:
								menu=false;
								listViewProduct.ItemsSource=listCategoryOne;
								SearchText="";
								IsLarge =false;
								IsMedium=false;
								IsDetail=false;
								IsMain=true;
								ValidarCategorias(body);
								break;
							}
						}	
		
					} finally {
						variablesGlobal.action = false;
						status=0;
					}			
				}
			}catch(Exception ex){ 
				// Reached by exceptions that escape the inner try after its finally has run. It
				// closes the menu, returns to the main layout and clears the guards again.
				menu = false;
				isPending=false;
				IsMain=true;
				IsMedium=false;
				IsLarge=false;
				IsDetail=false;
				await new MessageBox ("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show ();
				Microsoft.AppCenter.Crashes.Crashes.TrackError (ex);
				variablesGlobal.action = false;
				status=0;
			}
		});

		public async Task<bool> CheckConnect()
		{
			// Returns the result of cn.CheckConnect and shows MessageErrorConexion only when it is
			// false.
			var connect= await cn.CheckConnect();
			if(!connect)
				await ShowMessage(MessageErrorConexion);
			
			return connect;
		}

		// Logout of the slide menu: as the phone's main screen (MainEcommercePageModel.OnLogOutTapped).
		async void OnLogOutTapped()
		{
			try
			{
				// The session is closed only after the user confirms. Because the method is async
				// void, failures are caught here, shown to the user and tracked rather than thrown
				// to the caller.
				if (await new MessageBoxQuestion(stringMessageCloseSession).Show())
				{
					await CloseSession();
				}
			}
			catch (Exception ex)
			{
				await new MessageBox("belneren_basic_icons_attention", stringErrorCloseSession, "belneren_basic_icons_line_arrow_right").Show();
				Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
			}
		}

		#endregion
	}
}
