/*
 * Builds and collapses an expandable category tree on the tablet main page, two levels at a time,
 * from the flat catalog rows in ArbolCatalogo. Tapping a department's expand button adds one row
 * per distinct family under that department, and tapping a family's expand button adds one row per
 * distinct line under that family. Each generated row carries its id in ClassId and wires taps
 * back into these handlers or into filtering methods (cleanGroupFilter, ViewByLine,
 * FilterArboleda_Clicked). Both handlers need the button to sit inside a StackLayout, inside a
 * Frame, inside an outer StackLayout, and both rows built here follow that nesting so the next
 * level can find its container.
 */
using System.Linq;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Renmetor.Controls;
using System;
using Renmetor.Pages.ContentViews.PopupView;

namespace Renmetor.PageModels.Tablet
{
    public partial class MainTabletPageModel : BasePageModel
    {

        #region ARBOL DE CATEGORIAS
       /// <summary>
       /// Toggles the family list under a department: on the first tap it appends family rows, on
       /// the next tap it removes them. Any exception, such as a failed cast or a non-numeric
       /// ClassId, goes to the catch block.
       /// </summary>
       private async void Sub_Familia_Clicked(ButtonImageControl button)
        {
            try
            {
                // Walks up from the button through its horizontal stack and its Frame to the outer
                // stack. That outer stack holds the department header as child 0, and expanded
                // rows follow it.
                var frames = (StackLayout)((Frame)((StackLayout)button.Parent).Parent).Parent;
                var id = Convert.ToInt32(button.ClassId);
                // A ClassId of 0 only sets the menu flag and leaves the tree unchanged.
                if (id == 0)
                {
                    menu = false;
                    return;
                }

                // More than one child means the level is already expanded. The loop keeps removing
                // index 1 until only the header is left, so 1 header plus 3 families takes three
                // removals.
                if (frames.Children.Count > 1)
                {
                    button.Source = "more";
                    while (frames.Children.Count > 1)
                    {
                        frames.Children.Remove(frames.Children[1]);
                    }
                }
                else
                {
                    var list = ArbolCatalogo.Where(c => c.genDepartamentoId == id && c.Familia != null)
                        .GroupBy(c => c.genFamiliaId)
                        .Select(c => c.First());

                if (list != null)
                {
                    // When the department has no family rows, nothing is added and the button
                    // keeps its icon.
                    if (list.Count() == 0)
                    {
                        MessageBox message = new MessageBox("belneren_basic_icons_attention",
                       NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right");
                        await message.Show();
                    }
                    else
                    {
                        // The icon switches to "less" only when rows are actually added, so it
                        // matches the expanded state that the next tap checks.
                        button.Source = "less";
                        foreach (var f in list)
                        {
                            var labelFamili = new Label
                            {
                                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                FontAttributes = FontAttributes.Bold,
                                Text = f.Familia.ToUpper(),
                                Margin = new Thickness(0, 0, 0, 0),
                                VerticalOptions = LayoutOptions.Center,
                            };

                            var tapGestureRecognizerFamili = new TapGestureRecognizer();
                            // C# gives each foreach iteration its own f, so each row's handler
                            // filters by that row's family id.
                            tapGestureRecognizerFamili.Tapped += (s, e) => cleanGroupFilter(f.genFamiliaId);

                            var frame = new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            };

                            // The family id is stored in ClassId on this stack and on its button.
                            // Linea_Clicked reads the button's copy to query lines.
                            var internalStackFrame = new StackLayout
                            {
                                Margin = new Thickness(20, 0, 0, 0),
                                ClassId = f.genFamiliaId.ToString(),
                                BackgroundColor = Color.FromHex("#FAFAFF"),
                                Orientation = StackOrientation.Horizontal
                            };

                            var menuFrame = new Frame
                            {
                                CornerRadius = 25,
                                BackgroundColor = Color.FromHex("#FAFAFF"),
                                Content = internalStackFrame,
                                Margin = new Thickness(10, 0, 0, 0),
                                HasShadow = false,
                                Padding = 10
                            };

                            internalStackFrame.Children.Add(labelFamili);
                            // The icon depends only on the first catalog row of the family group.
                            // If that row has no Linea, the button shows no image but still
                            // responds to taps.
                            var buttomMore = new ButtonImageControl
                            {
                                WidthRequest = 30,
                                HeightRequest = 30,
                                Source = f.Linea != null ? "more" : "",
                                IsOpaque = true,
                                Margin = new Thickness(0, 0, 15, 0),
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                VerticalOptions = LayoutOptions.Center,
                                ClassId = f.genFamiliaId.ToString()
                            };

                            var tapGestureRecognizer = new TapGestureRecognizer();
                            // The sender is the view the recognizer is attached to, here
                            // buttomMore. Linea_Clicked climbs its parents to reach this row's
                            // outer stack.
                            tapGestureRecognizer.Tapped += (s, e) => Linea_Clicked(s as ButtonImageControl);
                            ((Xamarin.Forms.View)buttomMore).GestureRecognizers.Add(tapGestureRecognizer);

                            internalStackFrame.Children.Add(buttomMore);
                            // Tapping anywhere on the row filters by the family, and the button's
                            // own recognizer expands or collapses lines.
                            frame.GestureRecognizers.Add(tapGestureRecognizerFamili);
                            frame.Children.Add(menuFrame);
                            // New rows are appended after the header, and that is what makes the
                            // Count > 1 check above detect the expanded state.
                            frames.Children.Add(frame);
                        }
                    }
                }
                else
                {
                    MessageBox message = new MessageBox("belneren_basic_icons_attention",
                        NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right");
                    await message.Show();
                }
                }

            }
            catch (Exception ex)
            {
                // Shows a generic search error and reports the exception to App Center Crashes, so
                // the app stays on the page.
                MessageBox message = new MessageBox("belneren_basic_icons_attention",
                       MessageErrorSearchDepartment, "belneren_basic_icons_line_arrow_right");
                await message.Show();
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Same expand/collapse toggle one level down: it lists distinct lines of a family inside
        /// that family's outer stack. There is no zero-id shortcut here, so id 0 just queries with
        /// 0.
        /// </summary>
        private async void Linea_Clicked(ButtonImageControl button)
        {
            try
            {
                // Here the outer stack is the family row's frame, whose child 0 is the family's
                // Frame, so lines are appended beneath that family only.
                var frames = (StackLayout)((Frame)((StackLayout)button.Parent).Parent).Parent;
                var id = Convert.ToInt32(button.ClassId);

                // Collapsing removes only this family's line rows. Other families and their
                // expanded lines sit in other stacks and stay as they are.
                if (frames.Children.Count > 1)
                {
                    button.Source = "more";
                    while (frames.Children.Count > 1)
                    {
                        frames.Children.Remove(frames.Children[1]);
                    }
                }
                else
                {
                    // Filters on Linea across every row of the family, not only the representative
                    // row Sub_Familia used. One row is kept per line id.
                    var list = ArbolCatalogo.Where(c => c.genFamiliaId == id && c.Linea != null)
                        .GroupBy(c => c.genLineaId)
                        .Select(c => c.First());

                    if (list.Count() == 0)
                    {
                        MessageBox message = new MessageBox("belneren_basic_icons_attention",
                       NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right");
                        await message.Show();
                    }
                    else
                    {
                        button.Source = "less";
                        foreach (var f in list)
                        {
                            // The 60-unit left margin indents line labels further than family
                            // labels, so the depth shows visually.
                            var labelLinea = new Label
                            {
                                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                Text = f.Linea.ToUpper(),
                                Margin = new Thickness(60, 0, 0, 0),
                                VerticalOptions = LayoutOptions.Center,
                            };

                            var tapGestureRecognizer = new TapGestureRecognizer();
                            // Tapping a line row shows that line's content through ViewByLine,
                            // using the captured line id.
                            tapGestureRecognizer.Tapped += (s, e) => ViewByLine(f.genLineaId);

                            var frameSub = new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Margin = new Thickness(0, 0, 20, 0)
                            };

                            var stackLineaInternal = new StackLayout
                            {
                                ClassId = f.genLineaId.ToString(),
                                BackgroundColor = Color.FromHex("#FAFAFF"),
                                Orientation = StackOrientation.Horizontal
                            };
                            var menuframe = new Frame
                            {
                                CornerRadius = 25,
                                BackgroundColor = Color.FromHex("#FAFAFF"),
                                Content = stackLineaInternal,
                                HasShadow = false,
                                Margin = new Thickness(20, 0, 0, 0),
                                Padding = 10
                            };

                            stackLineaInternal.Children.Add(labelLinea);
                            // The expand icon appears when the line's first catalog row has a
                            // SubLinea. The button passes the line id on to FilterArboleda_Clicked
                            // through ClassId.
                            var buttomMoreInternal = new ButtonImageControl
                            {

                                WidthRequest = 30,
                                HeightRequest = 30,
                                Source = f.SubLinea != null ? "more" : "",
                                IsOpaque = true,
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                VerticalOptions = LayoutOptions.Center,
                                ClassId = f.genLineaId.ToString()
                            };

                            var tapGestureRecognizerMore = new TapGestureRecognizer();
                            // The button is again nested in a StackLayout, Frame and StackLayout,
                            // the same shape these handlers expect from their sender.
                            tapGestureRecognizerMore.Tapped += (s, e) => FilterArboleda_Clicked(s as ButtonImageControl);
                            ((Xamarin.Forms.View)buttomMoreInternal).GestureRecognizers.Add(tapGestureRecognizerMore);


                            stackLineaInternal.Children.Add(buttomMoreInternal);
                            frameSub.GestureRecognizers.Add(tapGestureRecognizer);
                            frameSub.Children.Add(menuframe);
                            // Appending after child 0 of the family's stack makes this family's
                            // next tap see Count > 1 and collapse.
                            frames.Children.Add(frameSub);

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Same failure path as the family level: a message box, then a crash report.
                MessageBox message = new MessageBox("belneren_basic_icons_attention",
                      MessageErrorSearchDepartment, "belneren_basic_icons_line_arrow_right");
                await message.Show();
                Crashes.TrackError(ex);
            }
        }
        #endregion
    }
}
