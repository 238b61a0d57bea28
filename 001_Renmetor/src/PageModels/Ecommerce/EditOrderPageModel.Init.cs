/*
 * Opens an order for editing from a CheckOut passed as init data. It copies the header, customer
 * and full product list into page state, then keeps only products with a positive quantity, sorted
 * by name, as the visible cart. The item count, balance and pending flag are all derived from that
 * cart. The department menu goes into the page's "Departamento" StackLayout, built either by a
 * helper during Init or by ListarCatalogo; its rows run SearchDepartment or DepartamentoCommand
 * when tapped. Init ends by replacing orderInfo with a new CheckOut built from the current state.
 */
using Acr.UserDialogs;
using Humanizer;
using Plugin.SecureStorage;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Renmetor.Controls;
using Renmetor.Helpers;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


namespace Renmetor.PageModels.Ecommerce
{
    public partial class EditOrderPageModel : BasePageModel
    {
        FillList fillList = new FillList();
        #region mostrar busqueda por departamento










        







        #endregion

        /// <summary>
        /// Needs CurrentPage to be bound before it runs, because it looks up the Departamento
        /// layout on it.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            // Any initData that is not a CheckOut throws InvalidCastException here. A null
            // initData passes the cast and then fails on the next line.
            orderInfo = (CheckOut)initData;
            OrderHeader = orderInfo.updateOrder;
            customerModel = orderInfo.CustomerInfo;
            // list_all_item keeps every product, including those with zero quantity, and it is
            // what the rebuilt CheckOut reports as ProductList.
            list_all_item = new ObservableCollection<Orden>(orderInfo.ProductList);
            TitleHeader = Details;
            checklb = "Total";
            Icon = "";
            departamento = CurrentPage.FindByName<StackLayout>("Departamento");
            // For products B (qty 2), A (qty 0) and C (qty 1), the cart becomes [B, C], since only
            // quantities above zero survive and they are ordered by name.
            listCategoryOne = new ObservableCollection<Orden>(list_all_item.Where(a => a.cantidad > 0).OrderBy(p => p.name));

            #region Validacion Elementos

            // validate.IsShowElement checks the element code against the local database, and the
            // answer for SM111 is what drives isShow.
            isShow = validate.IsShowElement(db, "SM111");
            validate.IsShowElement(db, "SM114");
            #endregion

            #region ListProducto
            // A ListView is created only when none is already assigned, so an existing one is
            // reused.
            listViewProduct ??= new ListView();
            // ItemsSource is a deferred LINQ query over listCategoryOne, so it is evaluated when
            // the ListView enumerates it.
            listViewProduct.ItemsSource = listCategoryOne.Where(a => a.cantidad > 0).OrderBy(p => p.name);
            quantityItem = listCategoryOne.Count;
            // promotion.calcularBalance works from the filtered cart, so zero-quantity products
            // never reach the balance.
            balance = promotion.calcularBalance(listCategoryOne);
            IsMedium = true;
            #endregion
            // Besides counting, this call writes the count to secure storage, so the stored value
            // matches the cart after Init.
            shoppingCarItem = ShoppingCarItem();
            // With 0 items in the cart isPending is false, and any positive count makes it true.
            isPending = shoppingCarItem > 0 ? true : false;


            #region Menu Catalogo           
            ArbolCatalogo = new ObservableCollection<vw_Catalogo>();
            // The layout, the "all" label text and both commands go to the helper, and the catalog
            // it returns replaces the empty collection created just above.
            ArbolCatalogo = helper_product.CreateViewDeparment(departamento, stringAll, SearchDepartment, DepartamentoCommand, db, userConnected);
            #endregion
            orderInfo = new CheckOut
            {
                ProductSelected = listCategoryOne.Where(a => a.totalAmount > 0).ToList(),
                ProductList = list_all_item.ToList(),
                CustomerInfo = customerModel,
                updateOrder = OrderHeader.Id > 0 ? OrderHeader.sincro ? null : OrderHeader : null
            };
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Delegates removal of a cart line to Item_Delete and passes its result straight through.
        /// </summary>
        private Task<bool> DeleteItem(Orden item) => Item_Delete(item);

        #region Actions

        /// <summary>
        /// Clears departamento and rebuilds it in a fixed order: an "all" row, then a favorites
        /// row, then one row per department of the user's tenant.
        /// </summary>
        public void ListarCatalogo()
        {
            departamento.Children.Clear();

            var stringTodo = new Label()
            {
                Text = "> " + stringAll.ToUpper(),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            };
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                var stack = (StackLayout)sender;
                // Passes 0, the same value this row carries as its ClassId.
                SearchDepartment?.Execute(0);
            };
            var btnTodo = new ButtonImageControl()
            {
                WidthRequest = 40,
                HeightRequest = 40,
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            var StackTodo = new StackLayout()
            {
                Margin = new Thickness(20, 10, 20, 0),
                ClassId = "0",
                BackgroundColor = Color.WhiteSmoke,
                Orientation = StackOrientation.Horizontal,
                GestureRecognizers = { tapGestureRecognizer },
                Children = { stringTodo, btnTodo }
            };
            departamento.Children.Add(StackTodo);

            var stringFavorito = new Label()
            {
                Text = "> " + favorite.ToUpper(),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start
            };
            var tapGestureRecognizerFavorito = new TapGestureRecognizer();
            tapGestureRecognizerFavorito.Tapped += (sender, e) =>
            {
                // A new button tagged "FAV" is built so that DepartamentoCommand receives the same
                // kind of parameter that a department's add button sends.
                var button = new ButtonImageControl { ClassId = "FAV" };
                DepartamentoCommand?.Execute(button);
            };
            var btnFavorito = new ButtonImageControl()
            {
                WidthRequest = 40,
                HeightRequest = 40,
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            var stackFavorito = new StackLayout()
            {
                Margin = new Thickness(20, 10, 20, 0),
                ClassId = "FAV",
                BackgroundColor = Color.WhiteSmoke,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { stringFavorito, btnFavorito },
                GestureRecognizers = { tapGestureRecognizerFavorito }
            };
            departamento.Children.Add(stackFavorito);

            // GetArbol supplies the departments listed in the menu, scoped to the connected user's
            // tenant.
            var ArbolMenu = BasePageModel.db.GetArbol(userConnected.tenantId);
            // ArbolCatalogo is refreshed with the tenant's catalog entries whose department is
            // active. It is separate from the menu rows built below.
            ArbolCatalogo = new ObservableCollection<vw_Catalogo>(BasePageModel.db.GetList<vw_Catalogo>(a => a.tenantId == userConnected.tenantId && a.activeDepartamento == true));
            foreach (var item in ArbolMenu)
            {
                var stringCategoria = new Label()
                {
                    Text = "> " + item.Departamento.ToUpper(),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start

                };

                var tapItemCategory = new TapGestureRecognizer();
                // The handler captures the foreach variable, which C# scopes per iteration, so
                // each row searches its own genDepartamentoId.
                tapItemCategory.Tapped += (sender, e) =>
                {
                    var stack = (StackLayout)sender;
                    SearchDepartment?.Execute(item.genDepartamentoId);
                };
                StackLayout StackComplete = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand };
                var stackHeader = new StackLayout()
                {
                    Margin = new Thickness(20, 10, 20, 0),
                    ClassId = item.genDepartamentoId.ToString(),
                    BackgroundColor = Color.WhiteSmoke,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var button = new ButtonImageControl()
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Source = "add",
                    IsOpaque = true,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    ClassId = item.genDepartamentoId.ToString()
                };
                var tapGestureRecognizerCategory = new TapGestureRecognizer();
                // The sender is the add button itself, and its ClassId holds the department id
                // that the command reads from the parameter.
                tapGestureRecognizerCategory.Tapped += (sender, e) =>
                {
                    var button = (ButtonImageControl)sender;
                    DepartamentoCommand?.Execute(button);
                };
                button.GestureRecognizers.Add(tapGestureRecognizerCategory);
                stackHeader.Children.Add(stringCategoria);
                stackHeader.Children.Add(button);
                // Tapping anywhere on the row runs the department search, while the add button has
                // its own recognizer that runs DepartamentoCommand.
                StackComplete.GestureRecognizers.Add(tapItemCategory);
                StackComplete.Children.Add(stackHeader);
                departamento.Children.Add(StackComplete);
            }
        }

        /// <summary>
        /// Counts cart lines with positive quantity and stores the count as a string under
        /// "isShopping" in secure storage before returning it. For example, 3 lines are stored as
        /// "3".
        /// </summary>
        public int ShoppingCarItem()
        {
            int quantity = listCategoryOne.Where(c => c.cantidad > 0).Count();
            CrossSecureStorage.Current.SetValue("isShopping", quantity.ToString());
            return quantity;
        }

        // The order-by-category view (OrderCategory, listItemCategoria) belongs to another version; this page has none.
        private void OrderCategory()
        {
        }

        #endregion

        #region Abrir ventanas


        #endregion

        #region ListaCommand

















        #endregion

    }
}
