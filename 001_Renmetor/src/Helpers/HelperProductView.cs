/*
 * Builds pieces of the product catalogue view. It sorts an order list by a named option and fills
 * a StackLayout with a tappable "all" header plus one row per department read from the database
 * for the connected user's tenant. It also narrows an order list by catalogue ids and a
 * bullet-point flag. Taps never act directly: they forward department ids, or the tapped image, to
 * commands supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Controls;
using Renmetor.Datos;

namespace Renmetor.Helpers
{
    public class HelperProductView
    {
        /// <summary>
        /// Returns a new sorted collection for "name", "priceHigher" or "priceLower". Any other
        /// option returns the same instance, so a caller that changes the result also changes the
        /// input. A null option throws because Equals is called on it. Ties keep their input order,
        /// since LINQ ordering is stable.
        /// </summary>
        public ObservableCollection<ModelView.Orden> OrderListProduct(ObservableCollection<ModelView.Orden> product_list, string option)
        {
            if (option.Equals("name"))
                return new ObservableCollection<ModelView.Orden>(product_list.OrderBy(p => p.name));
            if (option.Equals("priceHigher"))
                return new ObservableCollection<ModelView.Orden>(product_list.OrderByDescending(p => p.precio));
            if (option.Equals("priceLower"))
                return new ObservableCollection<ModelView.Orden>(product_list.OrderBy(p => p.precio));
            return product_list;
        }


        public ObservableCollection<vw_Catalogo> CreateViewDeparment(StackLayout departamento, string stringAll
           , Command SearchDepartment, Command DepartamentoCommand, DataAcces db,
            UserLog userConnected)
        {
            // Clearing first lets the method be called again to rebuild the panel without
            // duplicating rows.
            departamento.Children.Clear();
            ObservableCollection<vw_Catalogo> dept = null;


            Label heading = new Label
            {
                Text = stringAll.ToUpper(),
                Margin = new Thickness(15, 0, 0, 0),
                FontAttributes = FontAttributes.Bold
            };

            // Font size binds by path to BodySize on the BindingContext the label inherits from
            // its layout, so it follows that setting rather than a fixed size.
            heading.SetBinding(Label.FontSizeProperty, "BodySize");



            var headerBottomSwipe = new TapGestureRecognizer();
            headerBottomSwipe.Tapped += (s, e) =>
            {
                var label = (StackLayout)s;
                // Id 0 means the all-departments entry, matching the header's ClassId of "0".
                SearchDepartment?.Execute(0);
            };

            var departmentHeader = new StackLayout
            {
                ClassId = "0",
                BackgroundColor = Color.WhiteSmoke,
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Margin = 0,
            };

            var Dep = new Frame
            {
                CornerRadius = 25,
                BackgroundColor = Color.WhiteSmoke,
                Content = departmentHeader,
                HasShadow = false,
                Padding = 15,
            };

            departmentHeader.GestureRecognizers.Add(headerBottomSwipe);
            departmentHeader.Children.Add(heading);
            departamento.Children.Add(Dep);

            // Rows are built from the tree returned by GetArbol, while the returned collection
            // comes from a separate query of active departments for the same tenant. Nothing here
            // ties the two lists together.
            List<vw_Catalogo> groupCategories = db.GetArbol(userConnected.tenantId);
            dept = new ObservableCollection<vw_Catalogo>(db.GetList<vw_Catalogo>(a => a.tenantId == userConnected.tenantId && a.activeDepartamento == true));


            foreach (var head in groupCategories)
            {
                var departmentItemLabel = new Label

                {
                    Text = head.Departamento.ToUpper(),
                    Margin = new Thickness(15, 0, 0, 0),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,


                };

                departmentItemLabel.SetBinding(Label.FontSizeProperty, "BodySize");

                var departmentBottomSwipe = new TapGestureRecognizer();
                // Each handler captures its own head, because a foreach variable is fresh on every
                // iteration. A tap on any row therefore searches that row's department id.
                departmentBottomSwipe.Tapped += (s, e) =>
                {
                    var label = (StackLayout)s;
                    SearchDepartment?.Execute(head.genDepartamentoId);
                };


                var departmentBody = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Margin = 5,
                    Padding = 5,
                };


                var departmentItem = new StackLayout
                {
                    ClassId = head.genDepartamentoId.ToString(),
                    BackgroundColor = Color.WhiteSmoke,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };


                var img = new ButtonImageControl
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = head.Familia != null ? "more" : "",
                    IsOpaque = true,
                    Margin = new Thickness(0, 0, 15, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    ClassId = head.genDepartamentoId.ToString()

                };


                var DepItem = new Frame
                {
                    CornerRadius = 25,
                    BackgroundColor = Color.WhiteSmoke,
                    Content = departmentItem,
                    HasShadow = false,
                    Padding = 10,
                };

                ///asignacion de eventos                   

                var imgEvent = new TapGestureRecognizer();
                imgEvent.Tapped += (s, e) =>
                {
                    var label = (ButtonImageControl)s;
                    // The image control itself is passed, so the command can read the department
                    // id from its ClassId.
                    DepartamentoCommand?.Execute(label);
                };
                img.GestureRecognizers.Add(imgEvent);

                departmentItem.Children.Add(departmentItemLabel);
                departmentItem.Children.Add(img);

                departmentBody.GestureRecognizers.Add(departmentBottomSwipe);
                departmentBody.Children.Add(DepItem);
                departamento.Children.Add(departmentBody);


            }

            return dept;

        }
        /// <summary>
        /// Without filterSpecial, this returns every item when the ids are null, or only the items
        /// whose genCatalogoId is among the ids. With filterSpecial, items must also have
        /// bulletPoint set. Example: ids {3,5} and items 3, 4, 5, where only 5 has bulletPoint,
        /// gives [5] with the flag and [3,5] without.
        /// </summary>
        public List<ModelView.Orden> SearchDepartmentItem(ObservableCollection<ModelView.Orden> listCategoryOne, IEnumerable<int> list_item_id, bool filterSpecial)
        {
            if (!filterSpecial)
                return list_item_id == null ? listCategoryOne.ToList() : listCategoryOne.Where(c => list_item_id.Contains(c.genCatalogoId)).ToList();

            var cat_list = new List<ModelView.Orden>();
            var cat_list_dist = new List<ModelView.Orden>();
            var cat_list_union = new List<ModelView.Orden>();

            if (filterSpecial)
            {
                cat_list = list_item_id != null ? listCategoryOne.Where(c => list_item_id.Contains(c.genCatalogoId) && c.bulletPoint == filterSpecial).ToList() : listCategoryOne.Where(c => c.bulletPoint == filterSpecial).ToList();
            }
            // The other two lists are empty, so the result is cat_list with duplicates removed
            // under Orden's default equality.
            return cat_list_union.Union(cat_list_dist).Union(cat_list).Distinct().ToList();
        }
    }
}
