/*
 * Filters the cart page's product list by levels of the catalog tree (department, family, line)
 * and builds collapsible family rows under a tapped department entry. Each filter first collects
 * the catalog ids of the matching `ArbolCatalogo` rows into `list_itemId` and records the active
 * level in `genCategory`. It then keeps only products whose `genCatalogoId` is in that set,
 * updating `listViewProduct.ItemsSource` and `quantityItem` together. The department filter reads
 * `listCategoryOne` and closes a popup, while the family and line filters read
 * `orderInfo.ProductList` and hide the category menu. `ExecuteFamiliasCommand` depends on
 * `SubCategoryIdSelected` having been set by the department filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Humanizer;
using Messier16.Forms.Controls;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.Messaging;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using Renmetor.Controls;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Pages;
using Renmetor.Pages.ContentViews;
using Renmetor.Pages.ContentViews.PopupView;
using Xamarin.Forms;

namespace Renmetor.PageModels.Order
{
    public partial class ShoppingCarPageModel : BasePageModel
    {
        /// <summary>
        /// Filters by department id, where id 0 resets to every product sorted by name. Both
        /// success paths pop the top popup, so the caller is expected to be a popup. When nothing
        /// matches, the popup stays open and a message box is shown instead.
        /// </summary>
        private async void FillItemsSubCategory(int id)
        {
            try
            {
                if (id == 0)
                {
                    this.listViewProduct.ItemsSource = this.listCategoryOne.OrderBy(p => p.name).ToList();

                    quantityItem = this.listCategoryOne.Count();

                    SearchText = "";
                    // Clearing the search text and `genCategory` marks that no filter level is
                    // active.
                    genCategory = null;

                    CategorySelected = TODOS_FILTRO; //Todos

                    await PopupNavigation.Instance.PopAsync();
                }
                else
                {
                    genCategory = "Department";

                    // `ExecuteFamiliasCommand` reads this value to limit families to this
                    // department, so it must be set before family rows are expanded.
                    SubCategoryIdSelected = id;
                    // `list_itemId` is a deferred query over `ArbolCatalogo`. For example, if the
                    // rows with department 5 have catalog ids 10 and 11, only products whose
                    // `genCatalogoId` is 10 or 11 pass the filter below.
                    list_itemId = ArbolCatalogo.Where(a => a.genDepartamentoId == id).Select(a => a.genCatalogoId);

                    // `searchRecords` is also deferred, so `Count`, `FirstOrDefault` and `ToList`
                    // each run the filter again.
                    var searchRecords = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId));

                    if (searchRecords.Count() > 0)
                    {
                        // The label shown for the selection is taken from the first matching
                        // product's `Departamento`.
                        CategorySelected = searchRecords.FirstOrDefault().Departamento;

                        this.listViewProduct.ItemsSource = searchRecords.ToList();
                        quantityItem = searchRecords.Count();

                        await PopupNavigation.Instance.PopAsync();
                    }
                    else
                    {

                        var page = new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right");
                        await page.Show();
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors here are only tracked and no alert is shown, unlike in the other
                // handlers.
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Filters by family id against `orderInfo.ProductList` rather than `listCategoryOne`.
        /// Setting `menuCategory` to false hides the category menu only when at least one product
        /// matches.
        /// </summary>
        async void ExecuteFindSubCategoryFlaya(int id)
        {
            try
            {
                genCategory = "Family";

                list_itemId = ArbolCatalogo.Where(a => a.genFamiliaId == id).Select(a => a.genCatalogoId);

                if (orderInfo.ProductList.Where(c => list_itemId.Contains(c.genCatalogoId)).Count() > 0)
                {
                    this.listViewProduct.ItemsSource = orderInfo.ProductList.Where(c => list_itemId.Contains(c.genCatalogoId));
                    quantityItem = orderInfo.ProductList.Where(c => list_itemId.Contains(c.genCatalogoId)).Count();
                    menuCategory = false;
                }
                else
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageSearchWithOutItems, stringAccept);
                }


            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorShowLayout, stringAccept);
                Crashes.TrackError(ex);
            }
        }


        /// <summary>
        /// Same flow as the family filter, but it selects catalog ids by `genLineaId`.
        /// </summary>
        async void ExecuteFindSubCategoryline(int id)
        {
            try
            {

                genCategory = "Line";

                list_itemId = ArbolCatalogo.Where(a => a.genLineaId == id).Select(a => a.genCatalogoId);

                if (orderInfo.ProductList.Where(c => list_itemId.Contains(c.genCatalogoId)).Count() > 0)
                {
                    this.listViewProduct.ItemsSource = orderInfo.ProductList.Where(c => list_itemId.Contains(c.genCatalogoId));
                    quantityItem = orderInfo.ProductList.Where(c => list_itemId.Contains(c.genCatalogoId)).Count();
                    menuCategory = false;
                }
                else
                {
                    await CoreMethods.DisplayAlert(stringTitleMessage, MessageSearchWithOutItems, stringAccept);
                }
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorShowLayout, stringAccept);
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// The button's `ClassId` carries either "FAV" or a numeric family id. `stackMain` is the
        /// button's grandparent: the button sits in a row stack, which sits inside the stack that
        /// receives the expanded rows.
        /// </summary>
        private async void ExecuteFamiliasCommand(ButtonImageControl button)
        {
            try
            {
                var stackMain = (StackLayout)((StackLayout)(button.Parent != null ? button.Parent : new StackLayout())).Parent;

                // The favourites check counts active wishlist items in `listCategoryOne`. It
                // returns before the numeric parse because `Convert.ToInt32("FAV")` would throw.
                if (button.ClassId.Equals("FAV"))
                {
                    var listWishlist = listCategoryOne.Where(c => (c.isWishList == true && c.active == true)).ToList().Count();
                    if (listWishlist > 0)
                    {

                        genCategory = "FAV";
                        menuCategory = false;
                    }
                    else
                    {
                        await CoreMethods.DisplayAlert(stringTitleMessage, ValidateWishlist, stringAccept);
                    }
                    return;
                }

                // A non-numeric `ClassId` throws a `FormatException` here, which lands in the
                // catch below.
                var familiaId = Convert.ToInt32(button.ClassId);

                if (familiaId == 0)
                {
                    menu = false;
                }
                else
                {
                    // This acts as a toggle. Children after index 0 are rows added by an earlier
                    // tap, and removing index 1 until one child remains collapses them. A second
                    // tap therefore collapses the rows instead of adding duplicates.
                    if (stackMain.Children.Count > 1)
                    {
                        for (int i = 1; stackMain.Children.Count > 1; i++)
                        {
                            stackMain.Children.Remove(stackMain.Children[1]);
                        }
                    }
                    else
                    {

                        // Both filters fix the family id, so grouping by `genFamiliaId` yields at
                        // most one row, the first `ArbolCatalogo` entry for that family within the
                        // selected department.
                        var familias = ArbolCatalogo.Where(a => a.genDepartamentoId == SubCategoryIdSelected && a.genFamiliaId == familiaId).
                            GroupBy(a => a.genFamiliaId).Select(a => a.First());

                        if (familias != null)
                        {
                            if (familias.Count() == 0)
                            {
                                await CoreMethods.DisplayAlert(stringTitleMessage, NOT_SUBCATEGORY, stringAccept);
                            }
                            else
                            {

                                foreach (var item in familias)
                                {



                                    Label subCategoryName = new Label
                                    {
                                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                                        Text = "> " + item.Familia.ToUpper(),
                                        Margin = new Thickness(40, 0, 0, 0),
                                    };

                                    var tapGestureRecognizerline = new TapGestureRecognizer();

                                    tapGestureRecognizerline.Tapped += (s, e) =>
                                    {
                                        int id = item.genCatalogoId;
                                    };

                                    var stackline = new StackLayout
                                    {
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                    };

                                    // The family id is stored in `ClassId` so the add button below
                                    // can hand it back to this same command.
                                    var stackButtons = new StackLayout
                                    {
                                        Margin = new Thickness(0, 0, 20, 0),
                                        ClassId = item.genFamiliaId.ToString(),
                                        BackgroundColor = Color.White,
                                        Orientation = StackOrientation.Horizontal,
                                    };
                                    //-------- Stack Horizontal
                                    stackButtons.Children.Add(subCategoryName);

                                    ButtonImageControl ibt_addflaya = new ButtonImageControl
                                    {
                                        WidthRequest = 40,
                                        HeightRequest = 40,
                                        Source = "add",
                                        IsOpaque = true,
                                        HorizontalOptions = LayoutOptions.EndAndExpand,
                                        VerticalOptions = LayoutOptions.Center,
                                        ClassId = item.genFamiliaId.ToString(),
                                    };

                                    var addLineRecognizerflaya = new TapGestureRecognizer();

                                    // Tapping the add button re-runs `FamiliaCommand` with that
                                    // button. Its parent is `stackButtons` and its grandparent is
                                    // `stackline`, so on that call `stackMain` is `stackline`.
                                    // `stackline` starts with one child, so the first tap expands
                                    // inside it and the next tap collapses it.
                                    addLineRecognizerflaya.Tapped += (sender, e) =>
                                    {
                                        var buttonClicked = (ButtonImageControl)sender;
                                        FamiliaCommand?.Execute(buttonClicked);
                                    };

                                    ibt_addflaya.GestureRecognizers.Add(addLineRecognizerflaya);

                                    stackButtons.Children.Add(ibt_addflaya);

                                    stackline.GestureRecognizers.Add(tapGestureRecognizerline);

                                    stackline.Children.Add(stackButtons);

                                    // New rows are appended after the existing children, so the
                                    // original row stays at index 0 for the collapse loop.
                                    stackMain.Children.Add(stackline);
                                }

                            }
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert(stringTitleMessage, NOT_SUBCATEGORY, stringAccept);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in this method, including a bad parse or cast, shows the department
                // error alert and is tracked.
                await CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorSearchDepartment, stringAccept);
                Crashes.TrackError(ex);
            }
        }
    }
}
