/*
 * Slides a product row's mainContent sideways while it is swiped, then snaps it to a fixed open
 * offset or back to rest when the swipe ends. Callers pass a quota that PerformTranslation scales
 * by the view's width during the drag, then pass the final quota to CompleteTranslation.
 * SwipeCompleted records whether the row was left open. DismissSwipeBefore sets the snap threshold
 * and SwipeDuration sets the animation length.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwipeItemProductView : ContentView
    {
		/// <summary>
		/// Bindable ICommand property, one-way by default and null until set.
		/// </summary>
		public static readonly BindableProperty Test1Property = BindableProperty.Create(
			propertyName: "Test1",
			returnType: typeof(ICommand),
			declaringType: typeof(SwipeItemProductView),
			defaultValue: null,
			defaultBindingMode: BindingMode.OneWay);

		public ICommand Test1
		{
			get { return (ICommand)GetValue(Test1Property); }
			set {
				// Skips SetValue and the extra change notification when the same command is
				// assigned again.
				if (Object.Equals(this.Test1, value))
					return;
				SetValue(Test1Property, value);
				OnPropertyChanged(nameof(Test1));
			}
		}

        public SwipeItemProductView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fraction a release quota must reach in absolute value to count as a swipe.
        /// </summary>
        private double _DismissSwipeBefore = 0.5;
        private bool _SwipeCompleted = false;
        /// <summary>
        /// Animation length in milliseconds for each snap in CompleteTranslation.
        /// </summary>
        private uint _SwipeDuration = 200;

        public bool SwipeCompleted
        {
            get { return _SwipeCompleted; }
            set
            {
                if (_SwipeCompleted == value)
                    return;
                _SwipeCompleted = value;
                OnPropertyChanged(nameof(SwipeCompleted));
            }
        }

        public double DismissSwipeBefore
        {
            get { return _DismissSwipeBefore; }
            set
            {
                if (_DismissSwipeBefore == value)
                    return;
                _DismissSwipeBefore = value;
                OnPropertyChanged(nameof(DismissSwipeBefore));
            }
        }

        public uint SwipeDuration
        {
            get { return _SwipeDuration; }
            set
            {
                if (_SwipeDuration == value)
                    return;
                _SwipeDuration = value;
                OnPropertyChanged(nameof(SwipeDuration));
            }
        }

        /// <summary>
        /// Only leftward (negative) quotas move the content: -0.25 on a 400-wide view gives
        /// TranslationX -100.
        /// </summary>
        public void PerformTranslation(double quota)
        {
            if (quota < 0)
            {
                mainContent.TranslationX = quota * this.Width;
            }
        }

        /// <summary>
        /// With the default 0.5 threshold, -0.6 opens the row to -60, -0.3 snaps back to 0, and
        /// +0.6 closes only a row that is already open.
        /// </summary>
        public void CompleteTranslation(double quota)
        {
            if (Math.Abs(quota) >= DismissSwipeBefore)
            {
                if (quota < 0)
                {
                    // SET THE WIDTH TO WHAT VALUE YOU WANT THE SWIPE TO END
                    mainContent.TranslateTo(-60, 0, SwipeDuration);

                    // Set right after the un-awaited animation starts, so the flag changes before
                    // the slide ends.
                    SwipeCompleted = true;
                }
                if (quota > 0)
                {
                    if (SwipeCompleted)
                    {
                        mainContent.TranslateTo(0, 0, SwipeDuration);
                        SwipeCompleted = false;
                    }
                }
            }
            else
            {
                mainContent.TranslateTo(0, 0, SwipeDuration);
                SwipeCompleted = false;
            }
        }
    }
}
