/*
 * A ListView that reports taps through ItemSelectedCommand and clears the selection right away. A
 * tap runs the command with the tapped item only when the command is set and CanExecute accepts
 * that item. Because the selection is always reset to null, no row stays selected and SelectedItem
 * is not useful for binding.
 */
using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class ExtendedListView : ListView
    {
        public ExtendedListView()
        {
            ItemTapped += ExtendedListView_ItemTapped;
            ItemSelected += ExtendedListView_ItemSelected;
        }

        /// <summary>
        /// Clearing the selection raises ItemSelected once more with a null item; this handler then
        /// assigns null again, which is no change, so the cycle stops.
        /// </summary>
        void ExtendedListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        void ExtendedListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Selection is driven by ItemTapped, so tapping the same row again still runs the
            // command.
            if (ItemSelectedCommand != null && ItemSelectedCommand.CanExecute(e.Item))
            {
               ItemSelectedCommand.Execute(e.Item);
            }
        }

        /// <summary>
        /// Bindable property with a default of null, declared under the name "ItemSelectedCommand";
        /// taps are ignored until it is set.
        /// </summary>
        public static readonly BindableProperty ItemSelectedCommandProperty =
        BindableProperty.Create("ItemSelectedCommand", typeof(Command), typeof(ExtendedListView), null);

        public Command ItemSelectedCommand
        {
            get
            {
                return (Command)GetValue(ItemSelectedCommandProperty);
            }
            set
            {
                if (Equals(ItemSelectedCommand, value))
                {
                    return;
                }
                SetValue(ItemSelectedCommandProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
