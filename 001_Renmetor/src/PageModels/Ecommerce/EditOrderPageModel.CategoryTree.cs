/*
 * Builds a three-level expandable catalog tree on the order-editing page by adding and removing
 * Xamarin.Forms views when the user taps. Tap_CategoryNavigation lists the distinct families in
 * ArbolCatalogo for a category. Each family icon calls Tap_SubCategoryNavigation to list that
 * family's lines, and each line calls Tap_FamilyNavigation to list its sub-lines, whose rows are
 * wired to Tap_Constructor. No expanded flag is stored: each handler treats a container with more
 * than one child as open and trims it back to its first child, and otherwise fills it. The
 * handlers rely on the exact nesting they build (icon inside a horizontal StackLayout, inside a
 * Frame, inside an outer StackLayout) because each one walks three Parent links up from the tapped
 * icon, and ids pass between levels as text in ClassId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FreshMvvm;

using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using Renmetor.Helpers;
using Renmetor.Pages.Ecommerce;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Modelo;
using System.Xml.Serialization;
using Renmetor.PageModels.Ecommerce;
using Acr.UserDialogs;
using Renmetor.Controls;
using Renmetor.Modelo.SQL;
using System.Runtime.CompilerServices;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class EditOrderPageModel : BasePageModel
    {


        /// <summary>
        /// Toggles the list of families under one category. The tapped icon must sit in a
        /// StackLayout inside a Frame inside an outer StackLayout, and that outer layout is the
        /// container whose children after the first are the expanded rows. A ClassId of 0 only
        /// clears menu and builds nothing.
        /// </summary>
        async void Tap_CategoryNavigation(ButtonImageControl button)
        {
            try
            {
                // Three Parent hops up from the icon: its row, the Frame around the row, then the
                // outer StackLayout. Any other nesting throws InvalidCastException, which lands in
                // the catch at the end.
                var ContenedorPadre = (StackLayout)((Frame)((StackLayout)button.Parent).Parent).Parent;
                // ClassId holds the category id as text. A non-numeric value throws
                // FormatException, which the catch reports.
                var id = Convert.ToInt32(button.ClassId);

                if (id == 0)
                {
                     
                    menu = false;
                }
                else
                {
                    //Si tiene no se puede expandir
                    if (ContenedorPadre.Children.Count > 1)
                    { 
                        // More than one child means the category is currently open, so the icon
                        // goes back to the expand image and the added family rows are removed.
                        button.Source = "more"; 

                        var hijos = ContenedorPadre.Children; 

                        // j never changes. Each pass deletes the child at index 1, and hijos is
                        // the live Children collection, so Count shrinks until only the category's
                        // own frame at index 0 is left. With 4 children, three removals run.
                        for (var j = 1; j < hijos.Count;)
                        {
                            ContenedorPadre.Children.Remove(ContenedorPadre.Children[1]);
                        }
                    }
                    else
                    {
                        //Si no tiene se consultan las subcategorias
                        var Subcategorias = ArbolCatalogo.Where(x => x.CategoriaId == id)
                        .GroupBy(x => x.genFamiliaId)
                        .Select(g => g.OrderByDescending(x => x.genFamiliaId).First());
                        
                        // The query above keeps one row per distinct genFamiliaId among this
                        // category's catalog rows, so a family repeated across many rows appears
                        // once. The query is deferred, so Count() and the foreach each run it over
                        // ArbolCatalogo.
                        if (Subcategorias != null)
                        {

                            if (Subcategorias.Count() != 0)
                            {
                                // The icon switches to the collapse image only when at least one
                                // family will be added; with none it keeps its image and a notice
                                // is shown instead.
                                button.Source = "less";

                                foreach (var subcategoria in Subcategorias)
                                {
                                    // The family name is shown in upper case. A null Familia
                                    // throws here, and the catch stops the build, leaving any rows
                                    // already added in place.
                                    Label labelSuperior = new Label()
                                    {
                                        Text = subcategoria.Familia.ToUpper(),
                                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                                        FontAttributes = FontAttributes.Bold,
                                        Margin = new Thickness(0, 0, 0, 0),
                                        VerticalOptions = LayoutOptions.Center,
                                    };

                                    TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                                    // This runs on a tap anywhere on the family row, after this
                                    // method has returned and outside its try, so it needs its own
                                    // catch.
                                    tapGestureRecognizer.Tapped += async (SenderClickButton, eo) =>
                                    {

                                        try
                                        {
                                            var SubSenderButton = (StackLayout)SenderClickButton;
                                            var SubContenedorPadre = (StackLayout)((StackLayout)SubSenderButton.Parent).Parent;
                                            var Subid = Convert.ToInt32(SubSenderButton.ClassId);
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed cast or id parse inside the row tap shows
                                            // the department search error and reports the
                                            // exception to App Center.
                                            await new MessageBox("belneren_basic_icons_attention", this.MessageErrorSearchDepartment, "belneren_basic_icons_line_arrow_right").Show();
                                            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                                        }

                                    };

                                    // The nesting built here is SuperiorCat > Frame >
                                    // ContenedorSuperiorCat > label and icon.
                                    // Tap_SubCategoryNavigation walks those three Parent links
                                    // back up from the icon, so SuperiorCat becomes its container.
                                    StackLayout SuperiorCat = new StackLayout()
                                    {
                                        HorizontalOptions = LayoutOptions.FillAndExpand,

                                    };

                                    // The 20-unit left margin indents the family under its
                                    // category. ClassId carries the family id, and the icon holds
                                    // the same id.
                                    StackLayout ContenedorSuperiorCat = new StackLayout()
                                    {
                                        Margin = new Thickness(20, 0, 0, 0),
                                        ClassId = subcategoria.genFamiliaId.ToString(),
                                        BackgroundColor = Color.FromHex("#FAFAFF"),
                                        Orientation = StackOrientation.Horizontal,
                                    };

                                    Frame frameSubCategoria = new Frame
                                    {
                                        CornerRadius = 25,
                                        BackgroundColor = Color.FromHex("#FAFAFF"),
                                        Content = ContenedorSuperiorCat,
                                        HasShadow = false,
                                        Padding = 10
                                    };

                                    ContenedorSuperiorCat.Children.Add(labelSuperior);

                                    // The icon starts with the expand image.
                                    // Tap_SubCategoryNavigation never changes it.
                                    var iconExpandeSubCategoria = new ButtonImageControl
                                    {
                                        WidthRequest = 30,
                                        HeightRequest = 30,
                                        Source = "more",
                                        IsOpaque = true,
                                        HorizontalOptions = LayoutOptions.EndAndExpand,
                                        VerticalOptions = LayoutOptions.Center,
                                        ClassId = subcategoria.genFamiliaId.ToString()
                                    };

                                    var tapSuperior = new TapGestureRecognizer();
                                    tapSuperior.Tapped += Tap_SubCategoryNavigation;      //(ésta es la función que llamará cuando se pulse la imagen anterior).

                                    iconExpandeSubCategoria.GestureRecognizers.Add(tapSuperior);

                                    ContenedorSuperiorCat.Children.Add(iconExpandeSubCategoria);

                                    // The frame must be SuperiorCat's first child, because
                                    // collapsing at the next level keeps index 0 and removes
                                    // everything after it.
                                    SuperiorCat.GestureRecognizers.Add(tapGestureRecognizer);
                                    SuperiorCat.Children.Add(frameSubCategoria);

                                    // Appending after index 0 is what marks this category as open
                                    // on the next tap.
                                    ContenedorPadre.Children.Add(SuperiorCat);
                                }
                            }
                            else
                            {
                                // If the category has no families, only a notice is shown. The
                                // container stays at one child, so the next tap runs the query
                                // again.
                                await new MessageBox("belneren_basic_icons_attention", this.NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right").Show();
                            }
                        }
                        else
                        {
                            await new MessageBox("belneren_basic_icons_attention", this.NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right").Show();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure in the parent walk, the parse or the building ends here, and views
                // already appended stay in the tree.
                await new MessageBox("belneren_basic_icons_attention", this.MessageErrorSearchDepartment, "belneren_basic_icons_line_arrow_right").Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }


        /// <summary>
        /// Toggles the lines under one family, using the same one-child rule as the category level.
        /// The id read from the icon is the family's genFamiliaId, and catalog rows are matched on
        /// SubFamiliaId. Unlike the category level, this method leaves the icon image unchanged.
        /// </summary>
        async void Tap_SubCategoryNavigation(ButtonImageControl button)
        {
            try
            {
                // This resolves to the family's SuperiorCat layout built by
                // Tap_CategoryNavigation.
                var ContenedorPadre = (StackLayout)((Frame)((StackLayout)button.Parent).Parent).Parent;
                var id = Convert.ToInt32(button.ClassId);

                // If the family is open, its line rows are dropped and the family frame at index 0
                // is kept.
                if (ContenedorPadre.Children.Count > 1)
                { 

                    var hijos = ContenedorPadre.Children;

                    // Same loop as the category level: the child at index 1 is removed until Count
                    // reaches 1.
                    for (var j = 1; j < hijos.Count; )
                    {
                        ContenedorPadre.Children.Remove(ContenedorPadre.Children[1]);
                    }
                }
                else
                {

                    var SubcategoriasSuperior = ArbolCatalogo.Where(x => x.SubFamiliaId == id)
                    .GroupBy(x => x.genLineaId)
                    .Select(g => g.OrderByDescending(x => x.genLineaId).First());


                    // The query keeps one row per distinct genLineaId among rows whose
                    // SubFamiliaId equals the id. It runs once for Count() and again for the
                    // foreach.
                    if (SubcategoriasSuperior.Count() != 0)
                    {
                        foreach (var SubCategoriaSuperior in SubcategoriasSuperior)
                        {
                            // The 60-unit left margin indents lines past families.
                            Label labelSubSuperior = new Label()
                            {
                                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                                Text = SubCategoriaSuperior.Linea.ToUpper(),
                                Margin = new Thickness(60, 0, 0, 0),
                                VerticalOptions = LayoutOptions.Center
                            };

                            TapGestureRecognizer subTapGestureRecognizer = new TapGestureRecognizer();
                            // Both the whole row and the icon are wired to Tap_FamilyNavigation,
                            // so tapping either one reaches the same handler.
                            subTapGestureRecognizer.Tapped += Tap_FamilyNavigation;

                            StackLayout SubSuperior = new StackLayout()
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Margin = new Thickness(0, 0, 20, 0),
                            };

                            // ClassId carries genLineaId to the next level, and the icon holds the
                            // same id.
                            StackLayout ContenedorSuperior = new StackLayout()
                            {
                                ClassId = SubCategoriaSuperior.genLineaId.ToString(),
                                BackgroundColor = Color.FromHex("#FAFAFF"),
                                Orientation = StackOrientation.Horizontal,
                            };

                            Frame FrameCategoriaSuperior = new Frame
                            {
                                CornerRadius = 25,
                                BackgroundColor = Color.FromHex("#FAFAFF"),
                                Content = ContenedorSuperior,
                                HasShadow = false,
                                Padding = 10
                            };
                             
                            ContenedorSuperior.Children.Add(labelSubSuperior);

                            //Icono Superior
                            ButtonImageControl iconExpandeSuperior = new ButtonImageControl
                            {
                                WidthRequest = 40,
                                HeightRequest = 40,
                                Source = "more",
                                IsOpaque = true,
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                VerticalOptions = LayoutOptions.Center,
                                ClassId = SubCategoriaSuperior.genLineaId.ToString(),
                            };

                            var tapInferior = new TapGestureRecognizer();
                            tapInferior.Tapped += Tap_FamilyNavigation;      //(ésta es la función que llamará cuando se pulse la imagen anterior).

                            iconExpandeSuperior.GestureRecognizers.Add(tapInferior);

                            ContenedorSuperior.Children.Add(iconExpandeSuperior);

                            // As at the family level, the Frame goes in first so that collapsing
                            // keeps it at index 0 and Tap_FamilyNavigation finds SubSuperior by
                            // walking three Parent links.
                            SubSuperior.GestureRecognizers.Add(subTapGestureRecognizer);
                            SubSuperior.Children.Add(FrameCategoriaSuperior);

                            ContenedorPadre.Children.Add(SubSuperior);
                        }
                    }
                    else
                    {
                        // If the family has no lines, only a notice is shown and the container is
                        // left as it was.
                        await new MessageBox("belneren_basic_icons_attention", this.NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right").Show();
                    }

                }
            }
            catch (Exception ex)
            {
                // Reporting works as at the other levels: a message box, then App Center error
                // tracking.
                await new MessageBox("belneren_basic_icons_attention", this.MessageErrorSearchDepartment, "belneren_basic_icons_line_arrow_right").Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }



        /// <summary>
        /// This is the last level, listing the sub-lines of one line. Its rows have no expand icon
        /// and are wired to Tap_Constructor, so the tree stops here.
        /// </summary>
        async void Tap_FamilyNavigation(ButtonImageControl button)
        {
            try
            {

                // This resolves to SubSuperior from Tap_SubCategoryNavigation, whose child 0 is
                // the line's frame.
                var ContenedorPadre = (StackLayout)((Frame)((StackLayout)button.Parent).Parent).Parent;
                var id = Convert.ToInt32(button.ClassId);

                if (ContenedorPadre.Children.Count > 1)
                { 

                    var hijos = ContenedorPadre.Children;

                    // Same shrinking-collection loop as above: index 1 is removed until only the
                    // line frame remains.
                    for (var j = 1; j < hijos.Count;)
                    {
                        ContenedorPadre.Children.Remove(ContenedorPadre.Children[1]);
                    }
                }
                else
                {

                    // Catalog rows are matched on genLineaId, the id carried by the line icon.
                    var Opciones = ArbolCatalogo.Where(x => x.genLineaId == id)
                    .GroupBy(x => x.genSubLineaId)
                    .Select(g => g.OrderByDescending(x => x.genSubLineaId).First());


                    // There is one entry per distinct genSubLineaId, and each becomes a tappable
                    // row.
                    if (Opciones.Count() != 0)
                    {
                        foreach (var opcion in Opciones)
                        {

                            // No FontSize is set, so sub-lines use the default label size. The
                            // 80-unit left margin indents them past lines.
                            Label labelFamilia = new Label()
                            {

                                Text = opcion.SubLinea.ToUpper(),
                                Margin = new Thickness(80, 0, 0, 0),
                                VerticalOptions = LayoutOptions.Center
                            };

                            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                            // Tap_Constructor receives ContenedorBoton as the sender of the tap,
                            // and its ClassId holds genSubLineaId.
                            tapGestureRecognizer.Tapped += Tap_Constructor;

                            StackLayout ContenedorBoton = new StackLayout()
                            {
                                Margin = new Thickness(0, 0, 0, 0),
                                ClassId = opcion.genSubLineaId.ToString(),
                                BackgroundColor = Color.FromHex("#FAFAFF")

                            };


                            ContenedorBoton.GestureRecognizers.Add(tapGestureRecognizer);
                            ContenedorBoton.Children.Add(labelFamilia);

                            Frame frameSubFamilia = new Frame
                            {
                                CornerRadius = 25,
                                BackgroundColor = Color.FromHex("#FAFAFF"),
                                Content = ContenedorBoton,
                                HasShadow = false,
                                Padding = 10
                            };
                            // The Frame is added straight to the container, with no outer
                            // StackLayout, because these rows never expand.
                            ContenedorPadre.Children.Add(frameSubFamilia);
                        }
                    }
                    else
                    {
                        // If the line has no sub-lines, only a notice is shown and nothing is
                        // added.
                        await new MessageBox("belneren_basic_icons_attention", this.NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right").Show();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are handled as at the other levels: the department search error is
                // shown and the exception goes to App Center.
                await new MessageBox("belneren_basic_icons_attention", this.MessageErrorSearchDepartment, "belneren_basic_icons_line_arrow_right").Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }

        }
    }
}
