/*
 * Drives the catalogue and wish-list controls on the tablet main page. A category card expands
 * into tappable sub-line rows built from ArbolCatalogo, and a tapped row filters the product grid.
 * A popup menu picks the list layout, and a product's wish-list state toggles both locally and on
 * the server. Ids travel between handlers as strings in ClassId. The two click handlers only act
 * while the shared status field is 0 and set it to 1 while working. Every handler reports failures
 * through a MessageBox and App Center Crashes.
 */
using Acr.UserDialogs;
using MvvmHelpers;
using Plugin.DeviceInfo;
using Plugin.Messaging;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using Renmetor.Controls;
using Renmetor.Datos;
using Renmetor.ModelView;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Helpers;
using Renmetor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        /// <summary>
        /// Expects the button to sit inside a StackLayout, inside a Frame, inside the card's
        /// StackLayout. Child 0 of that outer StackLayout is the card header, and any later
        /// children are the expanded sub-line rows.
        /// </summary>
        private async void FilterArboleda_Clicked(ButtonImageControl button)
        {
            try
            {
                 // If the visual tree differs from that shape, a cast fails and the catch block
                 // shows the department-search error.
                 var stackCategory = (StackLayout)((Frame)((StackLayout)button.Parent).Parent).Parent;
                 // Despite its name, this value is compared against genLineaId below, so ClassId
                 // holds the category's line id.
                 int genSubLineaId = Convert.ToInt32(button.ClassId);
                // More than one child means the card is currently expanded, so this branch
                // collapses it.
                if (stackCategory.Children.Count > 1)
                {
                     button.Source = "more";
                     var rec = stackCategory.Children;
                     // Removes the child at index 1 again and again until only the header at index
                     // 0 remains.
                     for (int i = 1; stackCategory.Children.Count > 1; i++)
                     {
                         stackCategory.Children.Remove(stackCategory.Children[1]);
                     }
                }
                else
                {
                     var vwCataloes = ArbolCatalogo.Where(a => a.genLineaId == genSubLineaId && a.SubLinea != null).GroupBy(a => a.genSubLineaId).Select(a => new vw_Catalogo() { SubLinea = a.FirstOrDefault().SubLinea, genSubLineaId = a.FirstOrDefault().genSubLineaId });

                     // The query is deferred, so Count() runs it once here and the foreach below
                     // runs it again.
                     if (vwCataloes.Count() != 0)
                     {
                         button.Source = "less";
                         foreach (var item in vwCataloes)
                         {
                             var label = new Label();
                             label.Text = item.SubLinea.ToUpper();
                             label.Margin = new Thickness(80, 0, 0, 0);
                             label.VerticalOptions = LayoutOptions.Center;
                             var tapCategory = new TapGestureRecognizer();
                             // The sender is the row's StackLayout, whose ClassId is set below to
                             // the sub-line id that the filter reads.
                             tapCategory.Tapped += (s, e) => LilstProduct_TapProduct((View)s);
                             var sl = new StackLayout();
                             sl.Margin = new Thickness(0, 0, 0, 0);
                             sl.ClassId = item.genSubLineaId.ToString();
                             sl.BackgroundColor = Color.FromHex("#FAFAFF");
                             var frame = new Frame() { BackgroundColor = Color.FromHex("#FAFAFF"), CornerRadius = 25, Content = sl, HasShadow = false, Padding = 10 };
                             sl.GestureRecognizers.Add(tapCategory);
                             sl.Children.Add(label);
                             stackCategory.Children.Add(frame);
                         }
                     }
                     else
                     {
                         MessageBox MB = new MessageBox("belneren_basic_icons_attention", NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right");
                         await MB.Show();
                     }
                }

            }
            catch (Exception ex)
            {
                MessageBox MB = new MessageBox("belneren_basic_icons_attention", MessageErrorSearchDepartment, "belneren_basic_icons_line_arrow_right");
                await MB.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }

        }
        /// <summary>
        /// Shows only the products of the tapped sub-line. It maps the sub-line id to catalogue
        /// ids, then keeps the listCategoryOne entries whose genCatalogoId is among them.
        /// </summary>
        private async void LilstProduct_TapProduct(View button)
        {
            try
            {
                int id = Convert.ToInt32(button.ClassId);
                genCategory = "SubLine";
                // q stays a deferred query over ArbolCatalogo, so it is evaluated again for each
                // product that Contains checks below.
                q = ArbolCatalogo.Where(a => a.genSubLineaId == id).Select(a => a.genCatalogoId);
                listViewProduct.FlowItemsSource = listCategoryOne.Where(c => q.Contains(c.genCatalogoId)).ToList();
                // Applies the same filter a second time, so the count matches the number of items
                // just placed in the grid.
                quantityItem = listCategoryOne.Where(c => q.Contains(c.genCatalogoId)).Count();
                menuCategory = false;
            }
            catch(Exception ex)
            {
                MessageBox MB = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await MB.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            
        }
        private async void FilterBy_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (status == 0)
                {
                    status = 1;
                    var menuOption = new MenuOptionPoupView(new List<PopupMenuModel>()
                    {
                        new PopupMenuModel(){nameIcon="",text=LargeTitle},
                        new PopupMenuModel(){nameIcon="",text=MediumTitle},
                        new PopupMenuModel(){nameIcon="",text=Details},
                        new PopupMenuModel(){nameIcon="",text=Main},
                    }, ViewTitle);
                    // status returns to 0 before the popup is awaited, so the guard covers only
                    // building the menu, not the wait for a choice.
                    status = 0;
                    var result = await menuOption.Show();
                    // A null result is treated the same as the cancel text, so ViewListBy is
                    // called only for a real choice.
                    if (result == null)
                    {
                        result = stringCancel;
                    }
                    if (result != stringCancel)
                    {
                        ViewListBy(result);
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox MB = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await MB.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                status = 0;
            }
        }
        /// <summary>
        /// Toggles productSelected between wish-listed and not. The local database, the server and
        /// the heart icon change together, and the status guard drops taps made while a toggle is
        /// running.
        /// </summary>
        private async void CloseCreateWishList_Clicked(object sender, EventArgs e, Orden productSelected)
        {
            try
            {
                if (status == 0)
                {
                    status = 1;
                    // When ValidateGuest returns false, the handler only resets status and does
                    // nothing else.
                    if (await ValidateGuest())
                    {
                        if (productSelected.isWishList)
                        {
                            // Looks up the local row by the product's item id and the connected
                            // user's tenant.
                            var item = db.Get<WishList>(a => (a.itemId == productSelected.itemId) && a.tenantId == userConnected.tenantId);
                            if (item != null)
                            {
                                db.Delete<WishList>(item);
                            }
                            // Repeats the same lookup and delete on a background task that is not
                            // awaited.
                            Task.Run(async () =>
                            {
                                var item = db.Get<WishList>(a => (a.itemId == productSelected.itemId) && a.tenantId == userConnected.tenantId);
                                if (item != null)
                                {
                                    db.Delete<WishList>(item);
                                }
                            });
                            // Changing these properties switches the icon shown for the product
                            // back to the empty heart.
                            productSelected.isWishList = false;
                            productSelected.iconWishList = "heart";
                            MessageBox MB = new MessageBox("belneren_basic_icons_ok", RemoveItemInWishList, "belneren_basic_icons_line_arrow_right");
                            await MB.Show();
                        }
                        else
                        {
                            // The local row copies the product's price, image and its catalogue
                            // path from Departamento to SubLinea. Its accountId comes from
                            // customerModel, while the server record below uses
                            // customer.accountId.
                            var itemOrden = new WishList()
                            {
                                active = true,
                                code = productSelected.code,
                                genCatalogoId = productSelected.genCatalogoId,
                                imageDefault = productSelected.FotoProducto64,
                                itemId = productSelected.itemId,
                                listPrice = productSelected.precio,
                                tenantId = productSelected.tenantId,
                                accountId = customerModel.accountId,
                                name = productSelected.name,
                                Departamento = productSelected.Departamento,
                                Familia = productSelected.Familia,
                                Linea = productSelected.Linea,
                                SubLinea = productSelected.SubLinea
                            };
                            db.Insert(itemOrden);
                            WishListServer item_server = new WishListServer();
                            item_server.accountId = customer.accountId;
                            item_server.active = true;
                            item_server.createdById = userConnected.userLoginId;
                            item_server.insertDateTime = DateTime.Now;
                            item_server.itemId = productSelected.itemId;
                            item_server.tenantId = productSelected.tenantId;
                            // The post is not awaited, so the success message appears at once and
                            // any exception from the post never reaches the catch block below.
                            Task.Run(async () =>
                            {
                                await RestClient.Post<WishList>(Constants.PostWishtList, item_server, userConnected.userName, userConnected.password);
                            });
                            productSelected.isWishList = true;
                            productSelected.iconWishList = "heartRed";
                            MessageBox MB = new MessageBox("belneren_basic_icons_ok", AddItemInWishList, "belneren_basic_icons_line_arrow_right");
                            await MB.Show();
                        }
                        // Both branches release the guard here so the next tap is handled.
                        status = 0;
                    }
                    else
                    {
                        status = 0;
                    }                   
                }
            }
            catch (Exception ex)
            {
                MessageBox MB = new MessageBox("belneren_basic_icons_attention", ErrorWishList, "belneren_basic_icons_line_arrow_right");
                await MB.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                // Resetting status on failure keeps an error from blocking every later tap on the
                // wish-list button.
                status = 0;
            }

        }
    }
}
