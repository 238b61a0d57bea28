/*
 * Filters the product list on the e-commerce main page by department, family or line, and opens a
 * full-screen image carousel for a product. Each filter maps the chosen id through ArbolCatalogo
 * to catalog ids. It keeps the matching items of listCategoryOne, sorted by sortId, and writes the
 * list, count and heading into shared page state: listViewProduct.ItemsSource, quantityItem,
 * CategorySelected, genCategory and q. When something matches, a main layout switches to the
 * medium layout and the top popup is closed. When nothing matches, a message box is shown and the
 * list and popup stay as they were.
 */
using System;
using System.Linq;
using System.Net.Http;
using Humanizer;
using Plugin.SecureStorage;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using FreshMvvm;
using Acr.UserDialogs;
using Plugin.Permissions.Abstractions;
using Plugin.Media.Abstractions;
using Newtonsoft.Json;
using Plugin.Media;
using Rg.Plugins.Popup.Services;
using System.Collections.ObjectModel;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.PageModels.Products;
using Renmetor.Pages.ContentViews.PopupView;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel : BasePageModel
    {
        #region CATEGORY

        /// <summary>
        /// Id 0 means no department filter: the full list is restored and the search text and
        /// category are reset. Any other id is treated as a department id.
        /// </summary>
        private async void ViewMainListBy(int id)
        {
            try
            {
                // When the tenant value equals 124, the control for returning to the main view is
                // made visible, before any filtering and whatever the id.
                if (Constants.tenantData == 124)
                {
                    visibleReturntoMain = true;
                }

                if (id == 0)
                {
                    listViewProduct.ItemsSource = listCategoryOne.OrderBy(p => p.sortId).ToList();
                    quantityItem = listCategoryOne.Count();
                    SearchText = "";
                    genCategory = null;
                    CategorySelected = TODOS_FILTRO;
                    // Only the main layout is switched to the medium one; any other active layout
                    // is kept.
                    if (IsMain)
                    {
                        IsMain = false;
                        IsLarge = false;
                        IsDetail = false;
                        IsMedium = true;
                    }

                    menuCategory = false;

                    // The top popup is popped only after the list and flags are set.
                    await PopupNavigation.Instance.PopAsync();
                }
                else
                {
                    genCategory = "Department";
                    // q is a shared field holding a deferred query, and the Where below reads it
                    // each time it is enumerated. So Count, FirstOrDefault and OrderBy each rerun
                    // the lookup. Example: if department 5 maps to catalog ids 10 and 11, only
                    // items with genCatalogoId 10 or 11 stay.
                    q = ArbolCatalogo.Where(a => a.genDepartamentoId == id).Select(a => a.genCatalogoId);
                    var list = listCategoryOne.Where(c => q.Contains(c.genCatalogoId));
                    if (list.Count() > 0)
                    {
                        // The heading comes from the first match in listCategoryOne order, not in
                        // sortId order.
                        CategorySelected = list.FirstOrDefault().Departamento;
                        listViewProduct.ItemsSource = list.OrderBy(a => a.sortId).ToList();
                        // The count is taken over the same filter as the list, so it equals the
                        // number of rows shown.
                        quantityItem = listCategoryOne.Where(c => q.Contains(c.genCatalogoId)).Count();

                        if (IsMain)
                        {
                            IsMain = false;
                            IsLarge = false;
                            IsDetail = false;
                            IsMedium = true;
                        }

                        await PopupNavigation.Instance.PopAsync();
                    }
                    else
                    {
                        // With no matches the list and popup are left unchanged, but genCategory
                        // and q already hold the new department.
                        var messageBox =
                            new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems,
                                "belneren_basic_icons_line_arrow_right");

                        await messageBox.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are only tracked; no message is shown, unlike the family and line
                // filters.
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Same flow as the department branch, matched on genFamiliaId and titled from Familia, and
        /// it also closes the category menu.
        /// </summary>
        private async void ViewByFamily(int id)
        {
            try
            {
                genCategory = "Family";
                q = ArbolCatalogo.Where(a => a.genFamiliaId == id).Select(a => a.genCatalogoId);
                var list = listCategoryOne.Where(c => q.Contains(c.genCatalogoId));

                if (list.Count() > 0)
                {
                    CategorySelected = list.FirstOrDefault().Familia;
                    listViewProduct.ItemsSource = list.OrderBy(a => a.sortId).ToList();
                    quantityItem = listCategoryOne.Where(c => q.Contains(c.genCatalogoId)).Count();
                    menuCategory = false;
                    if (IsMain)
                    {
                        IsMain = false;
                        IsLarge = false;
                        IsDetail = false;
                        IsMedium = true;
                    }

                    await PopupNavigation.Instance.PopAsync();
                }
                else
                {
                    var messageBox =
                        new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right");
                    await messageBox.Show();
                }
            }
            catch (Exception ex)
            {
                // On failure the layout error message is shown first, then the exception is
                // reported.
                var messageBox = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout,
                    "belneren_basic_icons_line_arrow_right");
                await messageBox.Show();
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Same flow as the family filter, matched on genLineaId and titled from Linea.
        /// </summary>
        private async void ViewByLine(int id)
        {
            try
            {
                genCategory = "Line";
                q = ArbolCatalogo.Where(a => a.genLineaId == id).Select(a => a.genCatalogoId);
                var list = listCategoryOne.Where(c => q.Contains(c.genCatalogoId));

                if (list.Count() > 0)
                {
                    CategorySelected = list.FirstOrDefault().Linea;
                    listViewProduct.ItemsSource = list.OrderBy(a => a.sortId).ToList();
                    quantityItem = listCategoryOne.Where(c => q.Contains(c.genCatalogoId)).Count();
                    menuCategory = false;
                    if (IsMain)
                    {
                        IsMain = false;
                        IsLarge = false;
                        IsDetail = false;
                        IsMedium = true;
                    }

                    await PopupNavigation.Instance.PopAsync();
                }
                else
                {
                    var messageBox =
                        new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right");
                    await messageBox.Show();
                }
            }
            catch (Exception ex)
            {
                var messageBox = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout,
                    "belneren_basic_icons_line_arrow_right");
                await messageBox.Show();
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Runs only while status is 0. status stays 1 for the duration of ViewListBy(Main), then
        /// returns to 0, and the return control is hidden.
        /// </summary>
        private async void BackReturned()
        {
            if (status == 0)
            {
                status = 1;
                ViewListBy(Main);
                visibleReturntoMain = false;
                status = 0;
            }
        }

        /// <summary>
        /// Builds the image list for the full-screen viewer. The product's own source comes first,
        /// followed by each active image of the same tenant and item other than its default image.
        /// </summary>
        private async void viewInformation(Orden product)
        {
            var viewImages = db.GetList<vw_ImagenesProducto>(a =>
                a.tenantId == userConnected.tenantId && a.itemId == product.itemId &&
                a.genImagenesProductoId != product.defaultImageId && a.active == true);

            var ItemsSource = new ObservableCollection<Carrete>();

            if (viewImages.Count > 0)
            {
                ItemsSource.Add(new Carrete()
                {
                    source = product.source
                });

                foreach (var image in viewImages)
                {
                    // Entries whose URLImagen is not an absolute URI are skipped instead of
                    // failing the whole list.
                    if (!Uri.TryCreate(image.URLImagen, UriKind.Absolute, out var imageUri))
                        continue;
                    var uriImage = ImageSource.FromUri(imageUri);
                    ItemsSource.Add(new Carrete()
                    {
                        source = uriImage
                    });
                }
            }
            else
            {
                // With no extra images, the carousel holds only the product's own image.
                ItemsSource.Add(new Carrete()
                {
                    source = product.source
                });
            }

            // Position 0 opens the viewer on the product's own image, which is the first entry in
            // both branches.
            int _position = 0;

            await CoreMethods.PushPageModel<FullScreenImagePageModel>(new ParameterCarrete
            {
                position = _position,
                Images = ItemsSource,
                product = product
            });
        }

        #endregion
    }
}
