/*
 * Entry subclass that runs a bindable command when it gains focus and another when it loses focus,
 * each with its own bindable parameter. The constructor subscribes to the control's own Focused
 * and Unfocused events, and those handlers execute whichever command is set. Gaining focus also
 * empties the entry's text before its command runs.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Renmetor.Controls
{
    public class MyEntry : Entry
    {
        /// <summary>
        /// The default is null, so focusing does nothing until a command is bound or assigned.
        /// </summary>
        public static readonly BindableProperty FocusCommandProperty =
            BindableProperty.Create(nameof(FocusCommand), typeof(Command), typeof(MyEntry), default(ICommand));

        /// <summary>
        /// Command to execute when the control is focused.
        /// </summary>
        public Command FocusCommand
        {
            get
            {
                return (Command)GetValue(FocusCommandProperty);
            }
            set
            {
                // An equal value skips SetValue and the change notification; bindings write
                // through SetValue directly, so this check only affects assignments made in code.
                if (Equals(FocusCommand, value)) return;
                SetValue(FocusCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty UnFocusCommandProperty =
            BindableProperty.Create(nameof(UnFocusCommand), typeof(Command), typeof(MyEntry), default(ICommand));

        /// <summary>
        /// Command to execute when the control is unfocused.
        /// </summary>
        public Command UnFocusCommand
        {
            get
            {
                return (Command)GetValue(UnFocusCommandProperty);
            }
            set
            {
                if (Equals(UnFocusCommand, value)) return;
                SetValue(UnFocusCommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// No default is given, so the parameter is null unless set.
        /// </summary>
        public static readonly BindableProperty FocusCommandParameterProperty =
            BindableProperty.Create(nameof(FocusCommandParameter), typeof(object), typeof(MyEntry));

        /// <summary>
        /// Parameter to send Focus command
        /// </summary>
        public object FocusCommandParameter
        {
            get
            {
                return GetValue(FocusCommandParameterProperty);
            }
            set
            {
                if (Equals(FocusCommandParameter, value)) return;
                SetValue(FocusCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty UnFocusCommandParameterProperty =
            BindableProperty.Create(nameof(UnFocusCommandParameter), typeof(object), typeof(MyEntry));

        /// <summary>
        /// Parameter to send UnFocus command
        /// </summary>
        public object UnFocusCommandParameter
        {
            get
            {
                return GetValue(UnFocusCommandParameterProperty);
            }
            set
            {
                if (Equals(UnFocusCommandParameter, value)) return;
                SetValue(UnFocusCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public MyEntry()
        {
            // Subscribed in the constructor, so every instance raises its commands without further
            // setup.
            Unfocused += CustomEntry_UnFocused;
            Focused += CustomEntry_Focused;
        }

        private void CustomEntry_UnFocused(object sender, FocusEventArgs e)
        {
            // The null-conditional call means nothing runs when no command is set; CanExecute is
            // not consulted before Execute.
            UnFocusCommand?.Execute(UnFocusCommandParameter);
        }

        private void CustomEntry_Focused(object sender, FocusEventArgs e)
        {
            ((Entry)sender).Text = "";
            FocusCommand?.Execute(FocusCommandParameter);
        }
    }
}
