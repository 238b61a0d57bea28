/*
 * An Editor that forwards its Completed and Focused events to bindable commands. The constructor
 * subscribes both handlers. On Completed, CompletedCommand runs with CompletedCommandParameter. On
 * Focused, FocusCommand runs with the editor itself as its argument. A command left null turns its
 * event into a no-op, and parameters are read when the event fires, not when bound.
 */
using System;

using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class CustomEditor : Xamarin.Forms.Editor
    {
        /// <summary>
        /// One-way bindable property, default null, with an empty change callback; read by
        /// CustomEditor_Completed.
        /// </summary>
        public static readonly BindableProperty CompletedCommandProperty =
            BindableProperty.Create(nameof(CompletedCommand), typeof(Command), typeof(CustomEditor), default(Command),
                BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => {});

        public static readonly BindableProperty CompletedCommandParameterProperty =
            BindableProperty.Create(nameof(CompletedCommandParameter), typeof(object), typeof(CustomEditor), default(object),
                BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => {});
        public static readonly BindableProperty FocusCommandProperty =
            BindableProperty.Create(nameof(FocusCommand), typeof(Command), typeof(CustomEntry), default(Command),
                BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => { });

        public Command CompletedCommand
        {
            get
            {
                return (Command)GetValue(CompletedCommandProperty);
            }
            set
            {
                // Equal values return early, so rebinding the same command raises no notification.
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

        /// <summary>
        /// Handlers are attached once, for the editor's whole lifetime; nothing here detaches them.
        /// </summary>
        public CustomEditor()
        {
            Completed += CustomEditor_Completed;
            Focused += CustomEditor_Focused;
        }

        /// <summary>
        /// Runs only for Editor's Completed event, with whatever parameter is bound at that moment.
        /// </summary>
        void CustomEditor_Completed(object sender, EventArgs e)
        {
            CompletedCommand?.Execute(CompletedCommandParameter);
        }

        void CustomEditor_Focused(object sender, FocusEventArgs e)
        {
            // This class has no focus parameter property: the sender, which is this editor, is
            // passed as the command argument.
            FocusCommand?.Execute(sender);
        }
    }
}
