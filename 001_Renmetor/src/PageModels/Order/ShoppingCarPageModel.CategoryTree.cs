/*
 * Builds an expandable category tree on the shopping cart page and hands the chosen sub-line's
 * products to the product list. A category button either collapses the rows under its container or
 * adds a line row for it from ArbolCatalogo. A line row's add button does the same for sub-line
 * rows. Each built row carries its id in ClassId, which the next handler reads back with
 * Convert.ToInt32. ShowProducts filters listCategoryOne by the catalog ids under a sub-line.
 * ExitShopping and InsertUpdateProducto share the status flag so a second call made while one is
 * running returns at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FreshMvvm;
using FFImageLoading.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Essentials;

using Plugin.Messaging;
using Renmetor.ModelView;
using Renmetor.Pages.Order;
using Xamarin.Forms;
using Humanizer;
using Plugin.SecureStorage;
using Renmetor.Controls;
using ZXing.Net.Mobile.Forms;
using Xamarin.CustomControls;
using Microsoft.AppCenter.Push;
using Plugin.Permissions.Abstractions;
using Renmetor.Modelo.SQL;
using Plugin.Settings;
using Message = FreshMvvm.Message;
using System.Net.Http;
using FFImageLoading;
using Acr.UserDialogs;
using Xamarin.Auth;
using Xamarin.Forms.GoogleMaps;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Renmetor.Pages.ContentViews.PopupView;
using FFImageLoading.Forms.Platform;
using MvvmHelpers;

namespace Renmetor.PageModels.Order
{
    public partial class ShoppingCarPageModel : BasePageModel
    {
        /// <summary>
        /// The button must sit in a StackLayout whose parent StackLayout is the container s; child
        /// 0 of s is the header row and any later children are expanded sub-line rows.
        /// </summary>
        async void CreateButtonSublinea(ButtonImageControl button)
        {
            try
            {
                var s = (StackLayout)((StackLayout)button.Parent).Parent;
                var id = Convert.ToInt32(button.ClassId);

                // More than one child means the sub-lines are already shown, so this tap collapses
                // them: index 1 is removed repeatedly until only the header row is left.
                if (s.Children.Count > 1)
                {

                    for (var i = 1; s.Children.Count > 1; i++)
                    {
                        s.Children.Remove(s.Children[1]);
                    }
                    return;
                }

                // Keeps this line's entries with a positive, active sub-line and takes the first
                // entry of each sub-line id, so entries with sub-line ids 5, 5 and 7 give two
                // labels.
                var lineas = ArbolCatalogo
                   .Where(a => a.genLineaId == id && a.genSubLineaId > 0 && a.activeSubLinea == true)
                   .GroupBy(a => a.genSubLineaId)
                   .Select(a => a.First());

                // An empty result shows an alert and leaves s unchanged.
                if (lineas.Count() == 0)
                {
                    await this.CoreMethods.DisplayAlert(stringTitleMessage, NOT_SUBCATEGORY, stringAccept);
                    return;
                }

                foreach (var suitem in lineas)
                {
                    // The 80 left margin indents sub-lines deeper than the line rows' 60.
                    var sublinea = new Label { Text = "> " + suitem.SubLinea.ToUpper(), Margin = new  Thickness(80, 0, 0, 0) };
                    var tapGestureRecognizerSubLinea = new TapGestureRecognizer();
                    // The recognizer is attached to g, so sender is that StackLayout and the
                    // sub-line id reaches the command through g.ClassId.
                    tapGestureRecognizerSubLinea.Tapped += (sender, e) =>
                    {
                        var sub = (StackLayout)sender;
                        SubLineaCommand?.Execute(sub);
                    };
                    var g = new StackLayout { Margin = new Thickness(0, 0, 0, 0), ClassId = suitem.genSubLineaId.ToString(), BackgroundColor = Color.White };
                    g.GestureRecognizers.Add(tapGestureRecognizerSubLinea);
                    g.Children.Add(sublinea);
                    s.Children.Add(g);
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a ClassId that is not a number or a parent that is not a
                // StackLayout, ends here and is reported to App Center.
                await this.CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorSearchDepartment, stringAccept);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
        }

        async void CreateLineaButton(ButtonImageControl button)
        {
            try
            {
                var s = (StackLayout)((StackLayout)button.Parent).Parent;
                var id = Convert.ToInt32(button.ClassId);

                if (s.Children.Count > 1)
                {

                    for (var i = 1; s.Children.Count > 1; i++)
                    {
                        s.Children.Remove(s.Children[1]);
                    }
                    return;
                }

                // Grouping by the same key the filter matched yields at most one row, the first
                // catalog entry of that line.
                var lineas = ArbolCatalogo
                    .Where(a => a.genLineaId == id)
                    .GroupBy(a => a.genLineaId)
                    .Select(a => a.First());

                if (lineas.Count() == 0)
                {
                    await this.CoreMethods.DisplayAlert(stringTitleMessage, NOT_SUBCATEGORY, stringAccept);
                    return;
                }

                foreach (var item in lineas)
                {
                    var label = new Label { FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)), Text = "> " + item.Linea.ToUpper(), Margin = new Thickness(60, 0, 0, 0) };
                    var tapGestureRecognizerLinea = new TapGestureRecognizer();
                    tapGestureRecognizerLinea.Tapped += (object sender, EventArgs e) =>
                    {
                        ButtonImageControl btn = (ButtonImageControl)sender;
                        LineaCommand?.Execute(btn);
                    };
                    var linea = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
                    var g = new StackLayout { Margin = new Thickness(0, 0, 20, 0), ClassId = item.genLineaId.ToString(), BackgroundColor = Color.White, Orientation = StackOrientation.Horizontal };
                    g.Children.Add(label);

                    // The add button carries the line id too. Its parent is g and g's parent is
                    // linea, which is the same parent shape that CreateButtonSublinea and
                    // CreateLineaButton read from their button.
                    var add = new ButtonImageControl
                    {
                        WidthRequest = 40,
                        HeightRequest = 40,
                        Source = "add",
                        IsOpaque = true,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        VerticalOptions = LayoutOptions.Center,
                        ClassId = item.genLineaId.ToString()
                    };

                    var tapGestureRecognizerSubLinea = new TapGestureRecognizer();
                    tapGestureRecognizerSubLinea.Tapped += (object sender, EventArgs e) =>
                    {
                        var sub = (ButtonImageControl)sender;
                        LineaCommand?.Execute(sub);
                    };
                    add.GestureRecognizers.Add(tapGestureRecognizerSubLinea);

                    g.Children.Add(add);

                    linea.GestureRecognizers.Add(tapGestureRecognizerLinea);
                    linea.Children.Add(g);
                    s.Children.Add(linea);
                }
            }
            catch (Exception e)
            {
                await this.CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorSearchDepartment, stringAccept);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
        }

        async void ShowProducts(ButtonImageControl button)
        {
            try
            {
                var l = (StackLayout)((StackLayout)button.Parent).Parent;
                var id = Convert.ToInt32(button.ClassId);

                // Marks the product list as filtered by sub-line.
                genCategory = "SubLine";
                // list_itemId is a deferred query over ArbolCatalogo, so it is evaluated again on
                // each Contains call below and whenever ItemsSource is enumerated.
                list_itemId = ArbolCatalogo
                    .Where(a => a.genSubLineaId == id)
                    .Select(a => a.genCatalogoId);

                listViewProduct.ItemsSource = listCategoryOne
                    .Where(c => list_itemId.Contains(c.genCatalogoId));

                // The count repeats the same filter rather than reusing ItemsSource.
                quantityItem = listCategoryOne
                    .Where(c => list_itemId.Contains(c.genCatalogoId)).Count();

                // Clears menuCategory once the list is filled.
                menuCategory = false;
            }
            catch (Exception e)
            {
                await this.CoreMethods.DisplayAlert(stringTitleMessage, MessageErrorShowLayout, stringAccept);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
        }
        /// <summary>
        /// Pushes InfoProductPageModel with the order as its init data.
        /// </summary>
        public async void InfoProduct(Orden orden)
        {
            await this.CoreMethods.PushPageModel<InfoProductPageModel>(orden);
        }

        public async void ExitShopping()
        {
            // A nonzero status means an earlier exit is still running, so repeated taps return
            // without doing anything.
            if (status != 0)
                return;

            status = 1;

            try
            {
                // The cart is sent to the server before the page is popped with orderInfo as the
                // return data.
                UpdateShoppingCarServer();

                await this.CoreMethods.PopPageModel(orderInfo);
                status = 0;
            }
            catch (Exception e)
            {
                // On failure a message box is shown and status is reset to 0 so the user can try
                // again.
                MessageBox messageBox = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await messageBox.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                status = 0;
            }
        }

        public async void InsertUpdateProducto(Orden orden)
        {
            // This uses the same guard as ExitShopping, but here status is set inside the try.
            // Both the success path and the failure path reset it to 0.
            if (status != 0)
                return;

            try
            {
                status = 1;
                UpdateShoppingCarServer();

                await this.CoreMethods.PopPageModel(orderInfo);
                status = 0;
            }
            catch (Exception e)
            {
                MessageBox messageBox = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await messageBox.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                status = 0;
            }
        }
    }
}
