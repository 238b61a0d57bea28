/*
 * Handles the menu interactions of the e-commerce main page: expanding and collapsing sub-line
 * rows under a tapped line button, filtering the product list by sub-line, picking a list view
 * mode from a popup, and sending the chosen products to the shopping cart page. The handlers share
 * page state: the catalog tree ArbolCatalogo, the product list listCategoryOne, the
 * listViewProduct control, the query q, quantityItem, menuCategory and genCategory. An integer
 * status field is checked for 0 and set to 1 while MenuBy and the cart handler work. Errors are
 * shown in a message box and reported to App Center Crashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using Renmetor.Controls;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Pages.Ecommerce;
using Renmetor.Pages.Order;
using Xamarin.Forms;
using Renmetor.PageModels.Order;
using Renmetor.Pages.ContentViews.PopupView;
namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel:BasePageModel
    {
        /// <summary>
        /// Toggles the sub-line rows of a line. It expects the tree button, StackLayout,
        /// StackLayout, Frame, StackLayout; a different nesting throws a cast exception, which the
        /// catch block handles. The outer StackLayout's first child is the line header and any
        /// further children are the sub-line rows.
        /// </summary>
        private async void OnTapped(ButtonImageControl button)
        {
            try
            {
                var buttonLayout = (StackLayout) ((StackLayout) button.Parent).Parent;
                var parent = (StackLayout) ((Frame) buttonLayout.Parent).Parent;
                var classIdButton = Convert.ToInt32(button.ClassId);
                // Rows are showing, so collapse. With a header and two rows, index 1 is removed
                // twice, leaving only the header.
                if (parent.Children.Count > 1)
                {
                    button.Source = "more";
                    while (parent.Children.Count > 1)
                    {
                        parent.Children.Remove(parent.Children[1]);
                    }
                }
                else
                {
                    // ArbolCatalogo holds one entry per catalog item, so entries are grouped by
                    // sub-line and only the first of each is kept. Entries with sub-line ids 5, 5
                    // and 7 give two rows.
                    var CatalogoSubLinea = ArbolCatalogo.Where(a => a.genLineaId == classIdButton)
                        .GroupBy(a => a.genSubLineaId)
                        .Select(a=> a.First());
                    // When the line has no sub-lines, a notice is shown and the icon stays "more",
                    // so the next tap tries again.
                    if (CatalogoSubLinea.Count() == 0)
                    {
                        await new MessageBox("belneren_basic_icons_attention", NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right").Show();
                        return;
                    }
                        

                    
                    button.Source = "less";
                    foreach (var item in CatalogoSubLinea)
                    {
                        var itemName = new Label {Text = item.SubLinea?.ToUpper(),Margin = new Thickness(80,0,0,0), VerticalOptions = LayoutOptions.Center}; 
                        var itemNameTapGestureRecognizer = new TapGestureRecognizer();
                        itemNameTapGestureRecognizer.Tapped += (a, p) =>
                        {
                            // The sender is the row's StackLayout, whose ClassId holds the
                            // sub-line id set when the row was built.
                            var classIdButton2 = Convert.ToInt32(((StackLayout) a).ClassId);
                            genCategory = "SubLine";
                            var ArbolCatalogoId = ArbolCatalogo
                                .Where(c => c.genSubLineaId == classIdButton2)
                                .Select(c => c.genCatalogoId);
                            // q gets the same deferred query, so other members can reuse the
                            // current sub-line filter. It is re-evaluated against ArbolCatalogo
                            // each time it is enumerated.
                            q = ArbolCatalogo
                                .Where(c => c.genSubLineaId == classIdButton2)
                                .Select(c => c.genCatalogoId);
                            listViewProduct.ItemsSource = null;
                            // The filtered sequence is lazy and is evaluated when the list
                            // enumerates it. quantityItem runs the same filter again to count the
                            // items.
                            listViewProduct.ItemsSource = listCategoryOne.Where(c => ArbolCatalogoId.Contains(c.genCatalogoId));
                            quantityItem = listCategoryOne.Where(c => ArbolCatalogoId.Contains(c.genCatalogoId)).Count();
                            menuCategory = false;
                        };
                        var itemContent = new StackLayout
                        {
                            Margin = new Thickness(0, 0, 0, 0),
                            ClassId = item.genSubLineaId.ToString(),
                            BackgroundColor = Color.FromHex("#FAFAFF"),
                            Children =
                            {
                                itemName
                            }
                        };
                        var item1 = new Frame
                        {
                            Content = itemContent,
                            BackgroundColor = Color.FromHex("#FAFAFF"),
                            CornerRadius = 25,
                            HasShadow = false,
                            Padding = 10
                        };

                        // The recognizer goes on the StackLayout rather than the label, because
                        // the Tapped handler casts its sender to StackLayout.
                        itemContent.GestureRecognizers.Add(itemNameTapGestureRecognizer);
                       
                        
                        parent.Children.Add(item1);
                    }
                }  
                

            }
            catch (Exception e)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorSearchDepartment, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(e);
            }
        }
        /// <summary>
        /// Filters products by the sub-line id in the button's ClassId, like a sub-line row tap,
        /// but assigns ItemsSource without clearing it first.
        /// </summary>
        private async void OnTappedCategoryOne(ButtonImageControl button)
        {
            try
            {

                var buttonLayout = (StackLayout) ((StackLayout) button.Parent).Parent;
                var classIdButton = Convert.ToInt32(button.ClassId);
                genCategory = "SubLine";
                q = ArbolCatalogo
                    .Where(a => a.genSubLineaId == classIdButton)
                    .Select(a => a.genCatalogoId);
                listViewProduct.ItemsSource =
                    listCategoryOne.Where(c => q.Contains(c.genCatalogoId));
                // Count enumerates q and the product list again; quantityItem and ItemsSource use
                // the same filter.
                quantityItem = listCategoryOne.Where(c => q.Contains(c.genCatalogoId)).Count();
                menuCategory = false;
            }
            catch (Exception e)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(e);
            }
           
        }

        /// <summary>
        /// Shows a popup with four view options and passes the chosen text to ViewListBy. It runs
        /// only when status is 0.
        /// </summary>
        public async void MenuBy()
        {
            try
            {
                if(status == 0)
                {
                    status = 1;
                    var menuOptions = new MenuOptionPoupView(new List<PopupMenuModel>() {
                        new PopupMenuModel(){ nameIcon="belneren_cat_products",  text = LargeTitle },
                        new PopupMenuModel(){ nameIcon="belneren_cat_products", text = MediumTitle },
                        new PopupMenuModel(){ nameIcon="belneren_cat_products",  text = Details },
                        new PopupMenuModel(){ nameIcon="belneren_cat_products", text = Main }
                    }, ViewTitle);
                    status = 0;
                    string ItemSelected = await menuOptions.Show();
                    // A null result from the popup is treated as the cancel text, so a dismissed
                    // popup changes nothing.
                    if (ItemSelected == null )
                    {
                        ItemSelected = stringCancel;                  
                    }
                    if (ItemSelected != stringCancel)
                    {
                        ViewListBy(ItemSelected);
                    }
                }
            }
            catch (Exception e)
            {
                await new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(e);
                status = 0;
            }
        }
        
        /// <summary>
        /// Needs at least one product with cantidad above 0. After the user confirms, it adds the
        /// items to the cart and opens the cart page.
        /// </summary>
        private async void OnClickAddShoppingCar(object sender, EventArgs e)
        {
            try
            {
                if (status == 0)
                {
                    status = 1;
                    if (listCategoryOne.Where(a=>a.cantidad>0).ToList().Count >0)
                    {
                        var question = await new MessageBoxQuestion(question_shoppincar_confirm_message).Show();
                        // When the user declines, status goes back to 0 so the button works again.
                        if (!question){
                            status = 0;
                            return ;
                        }
                        
                        AddItemInShoppingCar();
                   
                        // ProductSelected and ProductList are built with ToList, so the cart page
                        // gets lists filled at this point, not live queries. CustomerInfo passes
                        // the page's customer.
                        await CoreMethods.PushPageModel<ShoppingCarPageModel>(new CheckOut
                        {
                            ProductSelected = listCategoryOne.Where(c => c.cantidad > 0)
                                                             .ToList(),
                            ProductList = listCategoryOne.ToList(),
                            CustomerInfo = customer
                        });
                    
                        status = 0;
                    }
                    else
                    {
                        await new MessageBox("belneren_basic_icons_attention", MessageValidateItemsShopping, "belneren_basic_icons_line_arrow_right").Show();
                        status = 0;
                    }

                }
            }
            catch (Exception ex)
            {
                // status is reset here too, so a failure in the confirm, add or navigation steps
                // does not leave the button stuck at 1.
                await new MessageBox("belneren_basic_icons_attention", ValidateSelectItemMessage, "belneren_basic_icons_line_arrow_right").Show();
                Crashes.TrackError(ex);
                status = 0;
            }
        }
    }
}
