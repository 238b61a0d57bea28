/*
 * Builds an expandable catalog tree in place on the page: tapping a department's icon lists its
 * families beneath it, and tapping a family's icon lists its lines beneath that. Both handlers
 * read the tapped button's ClassId as an id, filter the shared ArbolCatalogo rows by it, and add
 * one row per distinct child id into the tapped row's outer StackLayout. A second tap removes
 * those added rows again. Each family row is built with the same nesting that the line handler
 * expects, so its icon can be wired straight to MainEcommercePageModel_OnSelected. Any failure
 * shows an error MessageBox and is reported through AppCenter Crashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Acr.UserDialogs;
using Renmetor.Controls;
using Renmetor.Modelo.SQL;
using Renmetor.Pages.ContentViews.PopupView;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel : BasePageModel
    {
        #region Loaders
        #region Families
        /// <summary>
        /// Tap handler for a department icon; async void so it can await the MessageBox, with every
        /// exception caught inside so none escapes the event.
        /// </summary>
        public async void MainEcommercePageModel_BtnExpand(object sender, EventArgs e)
        {
            try
            {
                var button = (ButtonImageControl) sender;
                // Expects the nesting outer StackLayout > Frame > inner StackLayout > button; any
                // other parent chain throws InvalidCastException, which lands in the catch below.
                var container = (StackLayout) ((Frame) ((StackLayout) button.Parent).Parent).Parent;

                // Convert.ToInt32 returns 0 for a null ClassId and throws FormatException for
                // non-numeric text.
                var id = Convert.ToInt32(button.ClassId);
                // Id 0 (including a null ClassId) only clears the menu flag and expands nothing.
                if(id==0)
                {
                    menu = false;
                    return;
                }
                // Expanded state is read from the child count instead of a flag: index 0 is the
                // department's own frame, so anything beyond it means children are shown.
                if (container.Children.Count > 1)
                {
                    button.Source = "more";
                    var groupsOld = container.Children;
                    var j=1;
                    // Removing index 1 repeatedly collapses the list while keeping the header at
                    // index 0.
                    while (container.Children.Count > 1)
                    {
                        container.Children.Remove(container.Children[1]); 
                        j++; 
                    } 
                    
                }
                else
                {
#pragma warning disable IDE0060 // Remove unused parameter
                    // Keeps one row per family in the department, taken as the first row of each
                    // genFamiliaId group. For example, rows (dept 3, family 10), (dept 3, family
                    // 10), (dept 3, family 11) give two family rows, 10 and 11. The query is
                    // deferred, so Count() and the foreach below each run it again.
                    var lineas = ArbolCatalogo.Where(
                            x => x.genDepartamentoId == id)
                        .GroupBy(x => x.genFamiliaId)
                        .Select(x => x.First())
                    ; if (lineas == null) {  var message = new MessageBox("belneren_basic_icons_attention", NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right");
                        await message.Show();
                    return;}
                    // An empty result shows the no-subcategory message and leaves the icon as
                    // "more", because the source switches to "less" only after this check.
                    if (lineas.Count() == 0){ var message = new MessageBox("belneren_basic_icons_attention", NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right");
                        await message.Show();
                    return;}
#pragma warning restore IDE0060 // Remove unused parameter
                    // Switching to "less" here marks the node as expanded; the next tap takes the
                    // collapse branch because children have been added.
                    button.Source = "less";
                    foreach (var f in lineas)
                    {
                        var label = new Label
                        {
                            FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                            FontAttributes = FontAttributes.Bold,
                            Text = f.Familia?.ToUpper(),
                            Margin = new Thickness(0, 0, 0, 0),
                            VerticalOptions = LayoutOptions.Center
                        };
                            // Tapping anywhere on the family row sets the shared menu flag, the
                            // counterpart of the id 0 case above.
                            var tapGestureRecognizerFrame = new TapGestureRecognizer();
                            tapGestureRecognizerFrame.Tapped += (s, args) =>
                            {
                                menu = true;
                            };
                            var stackFrame = new StackLayout{HorizontalOptions = LayoutOptions.FillAndExpand};
                            // The family id is stored in ClassId on both the inner stack and the
                            // icon; the icon's copy is what MainEcommercePageModel_OnSelected
                            // parses.
                            var stackInner = new StackLayout
                            {
                                Margin = new Thickness(20,0,0,0),
                                ClassId = f.genFamiliaId.ToString(),
                                BackgroundColor = Color.FromHex("#FAFAFF"),
                                Orientation = StackOrientation.Horizontal
                            };
                            var frame = new Frame {
                                CornerRadius = 25, BackgroundColor = Color.FromHex("#FAFAFF"),
                                Content = stackInner, HasShadow = false,
                                Padding = 10};

                        stackInner.Children.Add(label);

                        // Whether the "more" icon shows depends only on Linea of the first row in
                        // the group, not on the family's other rows.
                        var btnIcon = f.Linea != null
                            ? new ButtonImageControl
                            {
                                Source = "more",IsOpaque = true,
                                WidthRequest = 30,HeightRequest = 30,
                                ClassId = f.genFamiliaId.ToString(),
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                VerticalOptions = LayoutOptions.Center
                            }
                            : new ButtonImageControl
                            {
                                Source ="", IsOpaque = true,
                                WidthRequest = 30, HeightRequest = 30,
                                ClassId = f.genFamiliaId.ToString(),
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                VerticalOptions = LayoutOptions.Center
                            };
                        // The icon tap drives the next level down; the row's structure (stackFrame
                        // > frame > stackInner > icon) matches the cast chain in
                        // MainEcommercePageModel_OnSelected.
                        var tapGestureRecognizerBtn = new TapGestureRecognizer();
                        tapGestureRecognizerBtn.Tapped += MainEcommercePageModel_OnSelected;
                        btnIcon.GestureRecognizers.Add(tapGestureRecognizerBtn);

                        stackInner.Children.Add(btnIcon);

                        stackFrame.GestureRecognizers.Add(tapGestureRecognizerFrame);
                        stackFrame.Children.Add(frame);

                        // Each family row is appended after the department header, so collapsing
                        // later removes exactly these rows.
                        container.Children.Add(stackFrame);
                    }
                    
                }
            }
            catch (Exception eBtnExpand)
            {var message = new MessageBox("belneren_basic_icons_attention", MessageErrorSearchDepartment, "belneren_basic_icons_line_arrow_right");
                // The user sees the department-search error text whatever the cause, and the
                // exception is still reported to AppCenter.
                await message.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(eBtnExpand);
            }
        }

        /// <summary>
        /// Same toggle as the department handler, one level down: the id is a family id, and it
        /// lists that family's lines.
        /// </summary>
        public async void MainEcommercePageModel_OnSelected(object sender, EventArgs e)
        {
            try
            {
                var button = (ButtonImageControl) sender;
                // Here the container is the family row's stackFrame built by
                // MainEcommercePageModel_BtnExpand, with the family frame at index 0.
                var container = (StackLayout) ((Frame) ((StackLayout) button.Parent).Parent).Parent;

                var id = Convert.ToInt32(button.ClassId);
                if (container.Children.Count > 1)
                {
                    button.Source = "more";
                    var groupsOld = container.Children;
                    var i=1;
                    while (container.Children.Count > 1)
                    {
                        container.Children.Remove(container.Children[1]); 
                        i++; 
                    } 
                }
                else
                {
#pragma warning disable IDE0060 // Remove unused parameter
                    // Keeps one row per line in the family, the first of each genLineaId group;
                    // with a null ClassId the id becomes 0 and the filter runs for family 0.
                    var lineas = ArbolCatalogo.Where(
                            x => x.genFamiliaId == id)
                        .GroupBy(x => x.genLineaId)
                        .Select(x => x.First());
                // No lines means a message and an early return, so the icon keeps "more" and
                // nothing is added.
                if (lineas.Count() == 0){ var message = new MessageBox("belneren_basic_icons_attention", NOT_SUBCATEGORY, "belneren_basic_icons_line_arrow_right");
                        await message.Show();
                    return;
                }
#pragma warning restore IDE0060 // Remove unused parameter
                        button.Source = "less";
                        foreach (var f in lineas)
                    {
                        // The 60-unit left margin indents line labels further than the family
                        // labels, whose inner stack is indented by 20.
                        var labelw = new Label
                        {
                            FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                            Text = f.Linea?.ToUpper(),
                            Margin = new Thickness(60,0,0,0),
                            VerticalOptions = LayoutOptions.Center
                        };
                        var tapGestureRecognizerFramew = new TapGestureRecognizer();
                        tapGestureRecognizerFramew.Tapped += (s, args) =>
                        {
                            menu = true;
                        };
                        var stackFramew = new StackLayout{HorizontalOptions = LayoutOptions.FillAndExpand,Margin = new Thickness(0, 0, 20, 0)};
                        var stackInner = new StackLayout
                        {
                            
                            ClassId = f.genLineaId.ToString(),
                            BackgroundColor = Color.FromHex("#FAFAFF"),
                            Orientation = StackOrientation.Horizontal
                        };
                        var frame = new Frame {
                            CornerRadius = 25, BackgroundColor = Color.FromHex("#FAFAFF"),
                            Content = stackInner, HasShadow = false,
                            Padding = 10};

                        stackInner.Children.Add(labelw);

                        // The "more" icon appears only when the group's first row has a SubLinea;
                        // otherwise the icon has an empty source but still receives taps.
                        var btnIconw = f.SubLinea != null
                            ? new ButtonImageControl
                            {
                                Source = "more",IsOpaque = true,
                                WidthRequest = 30, HeightRequest = 30,
                                ClassId = f.genLineaId.ToString(),
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                VerticalOptions = LayoutOptions.Center
                            }
                            : new ButtonImageControl
                            {
                                Source = "",
                                WidthRequest = 30, HeightRequest = 30,
                                ClassId = f.genLineaId.ToString(), IsOpaque = true,
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                VerticalOptions = LayoutOptions.Center
                            };
                        // Line icons hand the next level to
                        // MainEcommercePageModel_OnLabelSelected, carrying the line id in ClassId.
                        var tapLabelBtn = new TapGestureRecognizer();
                        tapLabelBtn.Tapped += MainEcommercePageModel_OnLabelSelected;
                        btnIconw.GestureRecognizers.Add(tapLabelBtn);
                        stackInner.Children.Add(btnIconw);
                       

                        stackFramew.GestureRecognizers.Add(tapGestureRecognizerFramew);
                        stackFramew.Children.Add(frame);

                        // Lines are appended under the family header, so a second tap on the
                        // family icon removes them again.
                        container.Children.Add(stackFramew);
                    }
                    
                }
            }
            
            catch (Exception eBtnSelected)
            {var message = new MessageBox("belneren_basic_icons_attention", MessageErrorSearchDepartment, "belneren_basic_icons_line_arrow_right");
                // Shows the same department-search error text as the family handler, then reports
                // the exception.
                await message.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(eBtnSelected);
            }
        }
        #endregion
        #region Lines

        #endregion
        #endregion
    }
}
