/*
 * Code-behind for a swipe-to-reveal row that takes a signed swipe fraction, called quota.
 * PerformTranslation is called while the gesture moves and drags mainContent left by quota times
 * the view's width. CompleteTranslation is called when the gesture ends. It snaps the content open
 * to -120, or back to 0, and keeps SwipeCompleted in step. The static variablesGlobal.switchMove
 * is also set along the way.
 */
using Renmetor.Datos;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwipeItemClientView : ContentView
    {
        bool swipeCompleted;
        public bool SwipeCompleted
        {
            get { return swipeCompleted; }
            set
            {
                if (swipeCompleted == value)
                    return;
                swipeCompleted = value;
                OnPropertyChanged(nameof(SwipeCompleted));
            }
        }

        bool swipeCompletedLeft;
        public bool SwipeCompletedLeft
        {
            get { return swipeCompletedLeft; }
            set
            {
                if (swipeCompletedLeft == value)
                    return;
                swipeCompletedLeft = value;
                OnPropertyChanged(nameof(SwipeCompletedLeft));
            }
        }

        /// <summary>
        /// This is compared against the absolute quota, so 0.5 means the swipe must cover half the
        /// width.
        /// </summary>
        double dismissSwipeBefore = 0.5;
        public double DismissSwipeBefore
        {
            get { return dismissSwipeBefore; }
            set
            {
                if (dismissSwipeBefore == value)
                    return;
                dismissSwipeBefore = value;
                OnPropertyChanged(nameof(DismissSwipeBefore));
            }
        }

        /// <summary>
        /// Passed to TranslateTo as the animation length in milliseconds.
        /// </summary>
        uint swipeDuration = 200;
        public uint SwipeDuration
        {
            get { return swipeDuration; }
            set
            {
                if (swipeDuration == value)
                    return;
                swipeDuration = value;
                OnPropertyChanged(nameof(SwipeDuration));
            }
        }

        public SwipeItemClientView()
        {
            InitializeComponent();
        }

        public void PerformTranslation(double quota)
        {
            // Only leftward, negative quotas move the content. For example, quota -0.3 on a
            // 400-wide view gives TranslationX -120, and positive quotas leave it in place.
            if(quota < 0)
                mainContent.TranslationX = quota * Width;
            // Set to 1 on every move. Only a short swipe in CompleteTranslation resets it to 0.
            variablesGlobal.switchMove = 1;
        }

        public void CompleteTranslation(double quota)
        {
            if (Math.Abs(quota) >= DismissSwipeBefore)
            {
                // With quota -0.6, the row opens. With quota 0.6, it closes only if it was already
                // open. At most one branch runs, because quota cannot be both negative and
                // positive.
                if (quota < 0 )
                {
                    // TranslateTo is not awaited, so SwipeCompleted changes while the animation is
                    // still running.
                    mainContent.TranslateTo(-120, 0, SwipeDuration);
                    SwipeCompleted = true;
                }
                if (quota > 0 && SwipeCompleted)
                {
                    mainContent.TranslateTo(0, 0, SwipeDuration);
                    SwipeCompleted = false;
                }

            }
            else
            {
                // A swipe below the threshold, in either direction, always springs the content
                // back and clears both flags.
                mainContent.TranslateTo(0, 0, SwipeDuration);
                SwipeCompleted = false;
                variablesGlobal.switchMove = 0;
            }
        }
    }
}
