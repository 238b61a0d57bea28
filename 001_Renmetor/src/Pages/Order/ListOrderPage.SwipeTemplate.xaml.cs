/*
 * Builds, in code, the row template for an order list: each row is a ViewCell whose one-cell grid
 * holds a start-aligned pair of delete and edit actions, an end-aligned pair of send and print
 * actions, and a SwipeItemOrderView. LoadDataTemplate first looks up the element named "ListOrder"
 * through the name scopes of parentValues. It then passes that element to every action image, so
 * their tap commands resolve against that element. Each action is an image with a tap recognizer
 * plus a caption, stacked vertically by CreateActionStack.
 */
namespace Renmetor.Pages.Order
{
    using Renmetor.Controls;
    using Renmetor.Language;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    public partial class ListOrderPage : ContentPage
    {
        private sealed partial class bw
        {
            internal object LoadDataTemplate()
            {
                // All four action images use this lookup result as their command binding source,
                // so it must run before any image is created.
                object listOrder = FindByName("ListOrder");

                // One auto row and one star column, so every child below shares the same cell and
                // overlaps; only the children's horizontal options keep the start and end groups
                // apart.
                Grid grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                StackLayout startActions = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(startActions, 0);

                Image deleteImage = CreateActionImage("deleted", "button_order_ListClientPage", "BindingContext.DeleteCommand", listOrder);
                StackLayout deleteAction = CreateActionStack(deleteImage, CreateCaption("Delete"));
                Grid.SetColumn(deleteAction, 0);
                startActions.Children.Add(deleteAction);

                Image editImage = CreateActionImage("editar_black", "button_invoice_ListClientPage", "BindingContext.EditCommand", listOrder);
                editImage.IsOpaque = true;
                startActions.Children.Add(CreateActionStack(editImage, CreateCaption("Edit")));

                grid.Children.Add(startActions);

                StackLayout endActions = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(endActions, 0);

                Image syncImage = CreateActionImage("sincronizar", "button_visit_ListClientPage", "BindingContext.SyncCommand", listOrder);
                syncImage.IsOpaque = true;
                endActions.Children.Add(CreateActionStack(syncImage, CreateCaption("Send")));

                Image printImage = CreateActionImage("printer", "button_visit_ListClientPage", "BindingContext.PrintCommand", listOrder);
                printImage.IsOpaque = true;
                endActions.Children.Add(CreateActionStack(printImage, CreateCaption("Print")));

                grid.Children.Add(endActions);

                // This view is added after both action stacks, so it is laid out above them in the
                // shared cell.
                SwipeItemOrderView swipeItemOrderView = new SwipeItemOrderView();
                Grid.SetRow(swipeItemOrderView, 0);
                Grid.SetColumn(swipeItemOrderView, 0);
                grid.Children.Add(swipeItemOrderView);

                // A new grid and cell are built on each call, so no views are shared between rows.
                return new ViewCell { View = grid };
            }

            private object FindByName(string name)
            {
                // Parents are checked in order and the first name scope holding the name wins.
                // Null comes back when no parent is bindable or when no scope contains the name.
                foreach (object parent in parentValues)
                {
                    BindableObject bindable = parent as BindableObject;
                    if (bindable == null)
                    {
                        continue;
                    }

                    INameScope scope = NameScope.GetNameScope(bindable);
                    object found = scope?.FindByName(name);
                    if (found != null)
                    {
                        return found;
                    }
                }

                return null;
            }

            private static Image CreateActionImage(string source, string automationId, string commandPath, object listOrder)
            {
                Image image = new Image
                {
                    WidthRequest = 40.0,
                    HeightRequest = 40.0,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Source = source,
                    AutomationId = automationId
                };

                TapGestureRecognizer tap = new TapGestureRecognizer();
                // The command comes from a path on the found element, such as
                // BindingContext.DeleteCommand. The parameter binding "." uses the row's own
                // binding context, so the command receives the tapped item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: listOrder));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                image.GestureRecognizers.Add(tap);

                return image;
            }

            private static Label CreateCaption(string key)
            {
                // The caption text comes from the Extension markup extension with its Text set to
                // the given key, and ProvideValue is called with no service provider.
                return new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.End,
                    VerticalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = (string)((IMarkupExtension)new Extension { Text = key }).ProvideValue(null),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
            }

            private static StackLayout CreateActionStack(Image image, Label caption)
            {
                // Each 50x50 stack holds a 40x40 image above a micro-size caption.
                StackLayout stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    WidthRequest = 50.0,
                    HeightRequest = 50.0,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                stack.Children.Add(image);
                stack.Children.Add(caption);
                return stack;
            }
        }
    }
}
