/*
 * A cached image that works as a tap target: the constructor adds a tap gesture recognizer whose
 * command runs the EventCommand bound at that moment, passing EventCommandParameter. Both bindable
 * properties are read on each tap rather than captured when the control is built, so a binding
 * that changes later is picked up by the next tap. With no command set, a tap does nothing.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class ButtonImageControl : CachedImage
    {
        /// <summary>
        /// One-way bindable property with a default of null and an empty change callback; the tap
        /// handler reads it through the EventCommand wrapper.
        /// </summary>
        public static readonly BindableProperty EventCommandProperty =
            BindableProperty.Create(nameof(EventCommand), typeof(Command), typeof(ButtonImageControl), default(Command),
                BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => {});

        public static readonly BindableProperty EventCommandParameterProperty =
            BindableProperty.Create(nameof(EventCommandParameter), typeof(object), typeof(ButtonImageControl), default(object),
                BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => {});

        public Command EventCommand
        {
            get
            {
                return (Command)GetValue(EventCommandProperty);
            }
            set
            {
                // Assigning an equal value returns early, so no change notification is raised for
                // it.
                if (Equals(EventCommand, value))
                {
                    return;
                }
                SetValue(EventCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object EventCommandParameter
        {
            get
            {
                return GetValue(EventCommandParameterProperty);
            }
            set
            {
                if (Equals(EventCommandParameter, value))
                {
                    return;
                }
                SetValue(EventCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public ButtonImageControl()
        {
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // The null-conditional call makes a tap a no-op while no command is bound.
                    EventCommand?.Execute(EventCommandParameter);
                })
            });


        }
    }
}
