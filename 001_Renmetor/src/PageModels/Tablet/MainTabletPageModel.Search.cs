/*
 * Drives the tablet main page's product search, department and family filters, product detail
 * navigation and full-screen image gallery. Every filter reads the catalog held in
 * listCategoryOne, puts its result into listViewProduct.FlowItemsSource and keeps quantityItem
 * matching the shown count. Most paths also move the layout from IsMain to IsMedium before showing
 * results. The catch blocks send the exception to App Center, and all but the one in cleanFilters
 * also show a MessageBox.
 */
using FreshMvvm;
using Rg.Plugins.Popup.Services;
using Renmetor.Modelo;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Plugin.Messaging;
using Renmetor.ModelView;
using System.Threading.Tasks;
using Renmetor.Helpers;
using Renmetor.Pages.Tablet;
using Renmetor.Modelo.SQL;
using Xamarin.Essentials;
using DLToolkit.Forms.Controls;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Pages.ContentViews.Tablet;
using Microsoft.AppCenter.Crashes;
using Plugin.Settings;
using Messier16.Forms.Controls;
using Plugin.DeviceInfo;
using ImageCircle.Forms.Plugin.Abstractions;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Forms;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        public async void addProduct(Orden orden)
        {
            // status works as a busy flag: 0 lets the call in, and 1 makes a second tap during the
            // pending navigation do nothing. Both the success path and the error path set it back
            // to 0.
            if (status == 0)
            {
                status = 1;
                try
                {
                    // The CheckOut parameter carries three things: the products with cantidad
                    // above zero as the selection, a copied list of the whole catalog, and the
                    // tapped order.
                    await this.CoreMethods.PushPageModel<Renmetor.PageModels.Products.ProductDetailPageModel>(new Renmetor.ModelView.CheckOut()
                    {
                        ProductSelected = listCategoryOne.Where(a => a.cantidad > 0).ToList(),
                        ProductList = listCategoryOne.ToList(),
                        producto = orden
                    });
                    // AddItemInShoppingCar runs on a thread-pool thread and is not awaited, so
                    // status returns to 0 before that work finishes.
                    System.Threading.Tasks.Task.Run(AddItemInShoppingCar);
                    status = 0;
                }
                catch (Exception ex)
                {
                    MessageBox mess = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                    await mess.Show();
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    status = 0;
                }
            }
        }

        protected internal async void SearchTextChange(object sender)
        {
            try
            {
                if (IsMain)
                {
                    IsMain = false;
                    IsMedium = true;
                }
                // An empty search restores the full catalog. A null SearchText would throw here
                // and fall into the search error message.
                if (SearchText.Length == 0)
                {
                    listViewProduct.FlowItemsSource = listCategoryOne;
                    quantityItem = listCategoryOne.Count();
                    categoryProduct = stringAll;
                }
                else
                {
                    string textSearch = SearchText;
                    // objectFill.SearchItem does the matching against the whole catalog. Its
                    // result is wrapped in a new ObservableCollection for the flow list.
                    var t = objectFill.SearchItem(listCategoryOne, textSearch);
                    listViewProduct.FlowItemsSource = new ObservableCollection<Orden>(t);
                    quantityItem = t.Count();
                    // categoryProduct resets to stringAll in both branches because a search always
                    // spans every category.
                    categoryProduct = stringAll;
                }
            }
            catch (Exception ex)
            {
                MessageBox mess = new MessageBox("belneren_basic_icons_attention", MessageErrorSearch, "belneren_basic_icons_line_arrow_right");
                await mess.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        protected async void RefreshListProductAsync()
        {
            try
            {
                // Only the layout flags change here. No list data is reloaded or refiltered.
                if (IsMain)
                {
                    IsMain = false;
                    IsMedium = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox mess = new MessageBox("belneren_basic_icons_attention", MessageErrorSearch, "belneren_basic_icons_line_arrow_right");
                await mess.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        public async void cleanFilters(int id)
        {
            try
            {
                // When tenantData is 124, visibleReturntoMain is turned on. For any other tenant
                // it is left unchanged.
                if (Constants.tenantData == 124)
                {
                    visibleReturntoMain = true;
                }
                if (id == 0)
                {
                    listViewProduct.FlowItemsSource = listCategoryOne.OrderBy(p => p.name).ToList();
                    quantityItem = listCategoryOne.Count();
                    SearchText = "";
                    genCategory = null;
                    CategorySelected = TODOS_FILTRO;
                    if (IsMain)
                    {
                        IsMain = false;
                        IsLarge = false;
                        IsDetail = false;
                        IsMedium = true;

                    }
                    menuCategory = false;
                    await PopupNavigation.Instance.PopAsync(true);
                }
                else
                {
                    genCategory = "Department";

                    // q is a deferred query stored in a field, so every Contains call below walks
                    // ArbolCatalogo again. For example, if department 5 maps to catalog ids 10 and
                    // 11, only products with genCatalogoId 10 or 11 are kept.
                    q = ArbolCatalogo.Where(a => a.genDepartamentoId == id).Select(a => a.genCatalogoId);

                    var r = listCategoryOne.Where(c => q.Contains(c.genCatalogoId));
                    // The label comes from the first match. It is null when nothing matches.
                    CategorySelected = r.FirstOrDefault()?.Departamento;

                    if (r.Count() > 0)
                    {
                        listViewProduct.FlowItemsSource = r.OrderBy(a => a.sortId).ToList();
                        // This repeats the same filter as r, so the count equals r.Count().
                        quantityItem = listCategoryOne.Where(c => q.Contains(c.genCatalogoId)).Count();
                        if (IsMain)
                        {
                            IsMain = false;
                            IsLarge = false;
                            IsDetail = false;
                            IsMedium = true;

                        }
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else
                    {
                        // With no matches, the list, the count and the popup stay as they were.
                        // genCategory and CategorySelected have already been changed, though.
                        MessageBox mess = new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right");
                        await mess.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        public async void cleanGroupFilter(int id)
        {
            try
            {
                // This follows the same steps as the department branch of cleanFilters, but
                // filters by genFamiliaId and takes the Familia label. On success it also closes
                // menuCategory.
                genCategory = "Family";
                q = ArbolCatalogo.Where(a => a.genFamiliaId == id).Select(a => a.genCatalogoId);

                var r = listCategoryOne.Where(c => q.Contains(c.genCatalogoId));
                CategorySelected = r.FirstOrDefault()?.Familia;

                if (r.Count() > 0)
                {
                    listViewProduct.FlowItemsSource = r.OrderBy(a => a.sortId).ToList();
                    quantityItem = listCategoryOne.Where(c => q.Contains(c.genCatalogoId)).Count();

                    menuCategory = false;
                    if (IsMain)
                    {
                        IsMain = false;
                        IsLarge = false;
                        IsDetail = false;
                        IsMedium = true;

                    }
                    await PopupNavigation.Instance.PopAsync(true);
                }
                else
                {
                    MessageBox mess = new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right");
                    await mess.Show();
                }
            }
            catch (Exception ex)
            {
                MessageBox mess = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await mess.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Metodo para mostrar una pantalla con todos los carrete de la imagenes del producto
        /// </summary>
        /// <param name="product">Parametro del tipo orden para obtener el Id del producto y la imagen seleccionada</param>
        public async void ShowFullImageProduct(Orden product)
        {
            // This loads the product's active extra images for the connected user's tenant. It
            // leaves out the default image, because that one is already shown through
            // product.source.
            List<vw_ImagenesProducto> imgenesDelProducto = db.GetList<vw_ImagenesProducto>(a => a.tenantId == userConnected.tenantId && a.itemId == product.itemId && a.genImagenesProductoId != product.defaultImageId && a.active == true);

            ObservableCollection<ModelView.Carrete> lista = new ObservableCollection<ModelView.Carrete>();

            if (imgenesDelProducto.Count > 0)
            {
                // The product's current image is added first so the gallery opens on it.
                lista.Add(new Carrete()
                {
                    source = product.source
                });

                foreach (var item in imgenesDelProducto)
                {
                    // An entry whose URL is not a valid absolute URI is skipped without any
                    // message.
                    if (!Uri.TryCreate(item.URLImagen, UriKind.Absolute, out var imageUri))
                        continue;
                    ImageSource img = ImageSource.FromUri(imageUri);
                    lista.Add(new Carrete()
                    {
                        source = img
                    });
                }
            }
            else
            {
                // When there are no extra images, the gallery holds only the product's own image.
                lista.Add(new Carrete()
                {
                    source = product.source
                });
            }

            int i = 0;
            // Position 0 is always the product's current image, since it was added to lista first.
            await this.CoreMethods.PushPageModel<Renmetor.PageModels.Products.FullScreenImagePageModel>(new ModelView.ParameterCarrete
            {
                position = i,
                Images = lista,
                product = product
            });
        }
    }
}
