/*
 * An Entry that exposes its focus changes as bindable commands, each paired with its own bindable
 * parameter. The constructor wires Unfocused to the handler that runs CompletedCommand and Focused
 * to the handler that runs FocusCommand. The "completed" command therefore fires whenever the
 * entry loses focus; Entry's own Completed event is not subscribed. Parameters are read when each
 * event fires, so a value bound earlier is seen, and a null command makes its event a no-op.
 */
using System;
using Renmetor;
using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class CustomEntry : Entry
    {
        /// <summary>
        /// One-way bindable property, default null, with an empty change callback; executed when
        /// the entry loses focus.
        /// </summary>
        public static readonly BindableProperty CompletedCommandProperty =
            BindableProperty.Create(nameof(CompletedCommand), typeof(Command), typeof(CustomEntry), default(Command),
                BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => {});

        public static readonly BindableProperty CompletedCommandParameterProperty =
            BindableProperty.Create(nameof(CompletedCommandParameter), typeof(object), typeof(CustomEntry), default(object),
                BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => {});

        public static readonly BindableProperty FocusCommandProperty =
            BindableProperty.Create(nameof(FocusCommand), typeof(Command), typeof(CustomEntry), default(Command),
                BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => { });
        
        /// <summary>
        /// Argument handed to FocusCommand; unlike CustomEditor, this class keeps the focus
        /// argument separate from the sender.
        /// </summary>
        public static readonly BindableProperty FocusCommandParameterProperty =
            BindableProperty.Create(nameof(FocusCommandParameter), typeof(object), typeof(CustomEntry), default(object),
                BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => { });
        
        public Command CompletedCommand
        {
            get
            {
                return (Command)GetValue(CompletedCommandProperty);
            }
            set
            {
                // Every setter in this class returns early on an equal value, so no notification
                // is raised for a no-change assignment.
                if (Equals(CompletedCommand, value))
                {
                    return;
                }
                SetValue(CompletedCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object CompletedCommandParameter
        {
            get
            {
                return GetValue(CompletedCommandParameterProperty);
            }
            set
            {
                if (Equals(CompletedCommandParameter, value))
                {
                    return;
                }
                SetValue(CompletedCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }
        
        public Command FocusCommand
        {
            get
            {
                return (Command)GetValue(FocusCommandProperty);
            }
            set
            {
                if (Equals(FocusCommand, value))
                {
                    return;
                }
                SetValue(FocusCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object FocusCommandParameter
        {
            get
            {
                return GetValue(FocusCommandParameterProperty);
            }
            set
            {
                if (Equals(FocusCommandParameter, value))
                {
                    return;
                }
                SetValue(FocusCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }
        
        public CustomEntry()
        {
            // Unfocused, not Completed, drives CompletedCommand, so moving focus elsewhere
            // triggers it even if the user never confirms input.
            Unfocused += CustomEntry_Completed;
            Focused += CustomEntry_Focused;
        }

        /// <summary>
        /// Despite its name, this handler is subscribed to Unfocused.
        /// </summary>
        void CustomEntry_Completed(object sender, EventArgs e)
        {
            CompletedCommand?.Execute(CompletedCommandParameter);
        }

        void CustomEntry_Focused(object sender, FocusEventArgs e)
        {
            // Passes the bound FocusCommandParameter, which may be null when nothing is bound.
            FocusCommand?.Execute(FocusCommandParameter);
        }
    }
}
