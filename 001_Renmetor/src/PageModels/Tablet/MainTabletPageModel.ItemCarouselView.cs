/*
 * Builds the tablet main page's horizontally scrolling product strip and switches how the category
 * item list is sorted and shown. CreateItemCarouselView puts a scroll view between two arrow
 * images in a grid and fills it with a repeater over ProductListOne. Each tile binds its display
 * values to the item and its commands to this page model, passing the item itself as the command
 * parameter. OrderListBy replaces listCategoryOne with a sorted copy and resets status. ViewListBy
 * filters listCategoryOne through helper_product, then sets one of the IsLarge, IsMedium, IsDetail
 * or IsMain flags true and the others false, and either feeds the filtered list to listViewProduct
 * or, for the main view, clears search state and calls ValidarCategorias.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Newtonsoft.Json;
using Plugin.Settings;

using Acr.UserDialogs;
using Plugin.SecureStorage;

using Xamarin.Essentials;
using Plugin.DeviceInfo;
using Plugin.Media;
using System.IO;
using Plugin.Media.Abstractions;

using System.Net.Http;
using Xamarin.Forms;
using FreshMvvm;
using Humanizer;
using Refractored.XamForms.PullToRefresh;
using Rg.Plugins.Popup.Services;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Messier16.Forms.Controls;
using CarouselView.FormsPlugin.Abstractions;
using DLToolkit.Forms.Controls;
using Microsoft.AppCenter.Crashes;


using Renmetor.Controls;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.PageModels;
using Renmetor.Pages;
using Renmetor.Pages.Tablet;
using Renmetor.Services;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {
        public void CreateItemCarouselView(StackLayout body)
        {
            // The arrow images are shown only when numberItem is positive; at zero or below they
            // are hidden, but the scroll area is still added.
            bool IsVisible = numberItem > 0;
            // Star columns split the width after spacing. For 1000 px, the two 5 px gaps leave
            // 990, giving 99, 792 and 99 px for arrow, strip and arrow.
            var CarruselView = new Grid()
            {
                ColumnSpacing = 5,
                ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) }
                        }
            };

            var scroll = new ScrollView()
            {
                Orientation = ScrollOrientation.Horizontal
            };

            // The factory runs once per tile, so each item gets its own controls. Bindings without
            // a Source resolve against that tile's item. Bindings with Source = this reach
            // commands on the page model, and Binding(".") hands the whole item to the command.
            var itemTemplate = new DataTemplate(() =>
            {
                // Seven rows. Row 0 holds the favorite icon and the optional code, row 1 the
                // image, rows 2 and 3 the name and price, row 4 the quantity controls, row 5 three
                // overlapping promotion and total views, and row 6 the stock labels.
                var Boton = new Grid
                {
                    RowSpacing = 0,
                    RowDefinitions = {
                                new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) },
                                new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) },
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = new GridLength(0.2 , GridUnitType.Star) },
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = GridLength.Auto }
                            }
                };

                var Favorite = new ButtonImageControl() { VerticalOptions = LayoutOptions.EndAndExpand, HorizontalOptions = LayoutOptions.EndAndExpand };
                var Code = new Xamarin.Forms.Label() { HorizontalOptions = LayoutOptions.Start, FontAttributes = FontAttributes.Bold, VerticalTextAlignment = TextAlignment.End };

                var CImagen = new ButtonImageControl();
                var label = new Xamarin.Forms.Label { HorizontalOptions = LayoutOptions.Center };
                var priceLabel = new Xamarin.Forms.Label { HorizontalOptions = LayoutOptions.Center };

                // The favorite icon's image comes from the item's iconWishList, and a tap runs
                // FavoriteCommand with the item.
                Favorite.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("iconWishList"));
                Favorite.SetBinding(ButtonImageControl.EventCommandProperty, new Binding() { Source = this, Path = "FavoriteCommand" });
                Favorite.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding("."));

                Code.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("code"));
                ConvertFontFamily(Code);

                CImagen.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("source"));
                CImagen.SetBinding(ButtonImageControl.EventCommandProperty, new Binding() { Source = this, Path = "ImagenCommand" });
                CImagen.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding("."));

                label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("name"));
                // Long names are cut at the end so row 2 keeps its auto height to a single line.
                label.LineBreakMode = LineBreakMode.TailTruncation;

                // stringSymbol is read each time a tile is built. With "$" as the symbol, a precio
                // of 1234.5 shows as "$1,234.50" under a culture that groups with commas.
                Binding bin = new Binding("precio");
                bin.StringFormat = stringSymbol + "{0:#,##0.00}";

                // binP refers to the same Binding object as bin; no copy is made.
                Binding binP = bin;
                priceLabel.SetBinding(Xamarin.Forms.Label.TextProperty, binP);

                var TotalCantidad = new StackLayout { Spacing = 5, HorizontalOptions = LayoutOptions.CenterAndExpand, Orientation = StackOrientation.Horizontal };

                // Three equal star columns give the minus button, the entry and the plus button
                // the same share of the width.
                var SelectAmount = new Grid()
                {
                    ColumnDefinitions = {
                                        new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) }
                    }
                };

                var Minus = new ButtonImageControl { WidthRequest = 60, IsOpaque = true };
                Minus.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("minus"));
                Minus.SetBinding(ButtonImageControl.EventCommandProperty, new Binding() { Source = this, Path = "MinusCommand" });
                Minus.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding("."));

                var entry = new CustomEntry() { Keyboard = Keyboard.Numeric, WidthRequest = 60, BackgroundColor = Color.Transparent, HorizontalTextAlignment = TextAlignment.Center };
                // Entry.Text binds two-way by default, so typing writes back to the item's
                // cantidad. Pressing completion runs CompletedCommand with the item.
                entry.SetBinding(Xamarin.Forms.Entry.TextProperty, new Binding("cantidad"));
                entry.SetBinding(CustomEntry.CompletedCommandProperty, new Binding() { Source = this, Path = "CompletedCommand" });
                entry.SetBinding(CustomEntry.CompletedCommandParameterProperty, new Binding("."));

                var Plus = new ButtonImageControl { WidthRequest = 60, IsOpaque = true };
                Plus.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("plus"));
                Plus.SetBinding(ButtonImageControl.EventCommandProperty, new Binding() { Source = this, Path = "PlusCommand" });
                Plus.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding("."));

                var iconPromotions = new FFImageLoading.Forms.CachedImage { VerticalOptions = LayoutOptions.End, HorizontalOptions = LayoutOptions.Start, HeightRequest = 30, WidthRequest = 30 };

                iconPromotions.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Icon_promotion"));
                // The promotion icon and the info button share the bulletPoint flag, so both
                // appear only for items with a promotion.
                iconPromotions.SetBinding(FFImageLoading.Forms.CachedImage.IsVisibleProperty, new Binding("bulletPoint"));

                var totalLabel = new Xamarin.Forms.Label { HorizontalOptions = LayoutOptions.Center, TextColor = Color.Green };

                Binding bin1 = new Binding("totalAmount");
                bin1.StringFormat = "Total: " + stringSymbol + "{0:#,##0.00}";
                Binding binP1 = bin1;
                totalLabel.SetBinding(Xamarin.Forms.Label.TextProperty, binP1);


                var inStocklb = new Xamarin.Forms.Label { HorizontalOptions = LayoutOptions.Center, TextColor = Color.LimeGreen, Text = "InStock" };
                // Both stock labels sit in the same cell, and each item's inStocklb and outStocklb
                // flags decide which one is visible. If both flags are true, the labels overlap.
                inStocklb.SetBinding(Xamarin.Forms.Label.IsVisibleProperty, new Binding("inStocklb"));

                var outStocklb = new Xamarin.Forms.Label { HorizontalOptions = LayoutOptions.Center, TextColor = Color.OrangeRed, Text = "OutStock" };
                outStocklb.SetBinding(Xamarin.Forms.Label.IsVisibleProperty, new Binding("outStocklb"));

                var iconPromotionInfo = new ButtonImageControl { WidthRequest = 30, HeightRequest = 30, HorizontalOptions = LayoutOptions.End, Source = "prom_info_icon" };
                iconPromotionInfo.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("bulletPoint"));
                iconPromotionInfo.SetBinding(ButtonImageControl.EventCommandProperty, new Binding() { Source = this, Path = "InfoPromotionCommand" });
                iconPromotionInfo.SetBinding(ButtonImageControl.EventCommandParameterProperty, new Binding("."));


                SelectAmount.Children.Add(Minus, 0, 0);
                SelectAmount.Children.Add(entry, 1, 0);
                SelectAmount.Children.Add(Plus, 2, 0);

                TotalCantidad.Children.Add(SelectAmount);

                // Children.Add takes the column first and then the row; the code label is added to
                // the same cell as the favorite icon.
                Boton.Children.Add(Favorite, 0, 0);
                // isShowItemCode and isShowStock are read when each tile is built, so changing
                // them affects only tiles created afterwards.
                if (isShowItemCode)
                {
                    Boton.Children.Add(Code, 0, 0);
                }
                Boton.Children.Add(CImagen, 0, 1);
                Boton.Children.Add(label, 0, 2);
                Boton.Children.Add(priceLabel, 0, 3);
                Boton.Children.Add(TotalCantidad, 0, 4);
                Boton.Children.Add(iconPromotions, 0, 5);
                Boton.Children.Add(totalLabel, 0, 5);
                Boton.Children.Add(iconPromotionInfo, 0, 5);

                if (isShowStock)
                {
                    Boton.Children.Add(inStocklb, 0, 6);
                    Boton.Children.Add(outStocklb, 0, 6);
                }
                return new ViewCell
                {
                    View = Boton
                };
            });

            // MaxColumns is fixed at the item count of ProductListOne, enumerated once here; items
            // added later do not change it. If ProductListOne is null, Count() throws.
            var IMRCVTest = new Xamarin.CustomControls.WrapRepeaterView
            {
                MaxColumns = ProductListOne.Count(),
                TileHeight = 250,
                MinimumWidthRequest = 1000,
                WidthRequest = 1500,
                ColumnSpacing = 5,
                ItemTemplate = itemTemplate,
                ItemsSource = ProductListOne,
                Margin = new Thickness(0, 20, 0, 20)
            };
            // The horizontal ScrollView lets the 1500 px-wide repeater scroll inside the grid's
            // middle column.
            scroll.Content = IMRCVTest;

            // No tap gesture or command is attached to either arrow image here.
            CarruselView.Children.Add(new FFImageLoading.Forms.CachedImage() { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.CenterAndExpand, Source = ImageSource.FromFile("atras"), HeightRequest = 50, WidthRequest = 50, IsVisible = IsVisible }, 0, 0);
            CarruselView.Children.Add(scroll, 1, 0);
            CarruselView.Children.Add(new FFImageLoading.Forms.CachedImage() { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.CenterAndExpand, Source = ImageSource.FromFile("adelante"), HeightRequest = 50, WidthRequest = 50, IsVisible = IsVisible }, 2, 0);

            // Each call appends a new strip to body, so calling it twice shows two strips.
            body.Children.Add(CarruselView);
        }


        /// <summary>
        /// The option is matched against four constants, and an unmatched option leaves both
        /// listCategoryOne and status unchanged. A null option throws when Equals is called on it.
        /// Each branch assigns a new sorted collection instead of reordering the existing one.
        /// </summary>
        private void OrderListBy(string option)
        {
            if (option.Equals(Name_Order))
            {
                // OrderBy is a stable sort, so items with equal names keep their previous relative
                // order.
                listCategoryOne = new ObservableCollection<Orden>(listCategoryOne.OrderBy(a => a.name));
                status = 0;
            }
            else if (option.Equals(stringCode))
            {
                listCategoryOne = new ObservableCollection<Orden>(listCategoryOne.OrderBy(a => a.code));
                status = 0;
            }
            else if (option.Equals(HIGHER_PRICE))
            {
                // Sorts highest price first; for example, prices 5, 12 and 8 become 12, 8, 5.
                listCategoryOne = new ObservableCollection<Orden>(listCategoryOne.OrderByDescending(a => a.precio));
                status = 0;
            }
            else if (option.Equals(LOWER_PRICE))
            {
                listCategoryOne = new ObservableCollection<Orden>(listCategoryOne.OrderBy(a => a.precio));
                status = 0;
            }
        }

        /// <summary>
        /// The option picks the layout. The filtered list is computed before any branch, and an
        /// option matching no constant changes only TitleHeaderMain.
        /// </summary>
        private void ViewListBy(string option)
        {
            TitleHeaderMain = stringItems;
            List<Orden> mulist = new List<Orden>();
            if ((CategorySelected != null) && (!CategorySelected.Equals(TODOS_FILTRO)))
            {
                mulist = helper_product.SearchDepartmentItem(listCategoryOne, q, filterSpecial);
            }
            else
            {
                mulist = helper_product.SearchDepartmentItem(listCategoryOne, null, filterSpecial);
            }

            // A null or empty listCategoryOne skips every branch, so the view flags and
            // listViewProduct keep their previous state.
            if ((listCategoryOne != null) && (Enumerable.Count(listCategoryOne) > 0))
            {
                // The large, medium and detail branches differ only in which flag they set true.
                // Each ends with a return after loading the filtered list.
                if (option.Equals(LargeTitle))
                {


                    TitleHeaderMain = stringItems;
                    SearchText = "";

                    IsMain = false;
                    IsMedium = false;
                    IsDetail = false;
                    IsLarge = true;
                    IsError = false;
                    listViewProduct.FlowItemsSource = mulist;
                    // quantityItem reflects the filtered count, not the size of listCategoryOne.
                    // For example, 40 items filtered down to 12 give 12.
                    quantityItem = mulist.Count;
                    return;
                }

                else if (option.Equals(MediumTitle))
                {



                    TitleHeaderMain = stringItems;
                    SearchText = "";

                    IsMain = false;
                    IsLarge = false;
                    IsDetail = false;
                    IsMedium = true;
                    IsError = false;
                    listViewProduct.FlowItemsSource = mulist;
                    quantityItem = mulist.Count;
                    return;
                }

                else if (option.Equals(Details))
                {


                    TitleHeaderMain = stringItems;
                    SearchText = "";

                    IsMain = false;
                    IsLarge = false;
                    IsMedium = false;
                    IsDetail = true;
                    IsError = false;
                    listViewProduct.FlowItemsSource = mulist;
                    quantityItem = mulist.Count;
                    return;
                }

                else if (option.Equals(Main))
                {
                    CategorySelected = TODOS_FILTRO;
                    TitleHeaderMain = stringItems;
                    SearchText = "";
                    q = null;
                    genCategory = null;

                    IsLarge = false;
                    IsMedium = false;
                    IsDetail = false;
                    IsMain = true;

                    // ValidarCategorias rebuilds the main content into body. IsError and
                    // listViewProduct are not touched in this branch.
                    ValidarCategorias(body);
                }
            }
        }

        #region Commands methods
        #endregion
    }
}
