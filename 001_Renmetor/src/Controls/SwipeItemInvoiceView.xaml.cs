/*
 * A content view that slides its inner mainContent sideways as a swipe progresses. On release, it
 * either snaps the content to a fixed offset of 60 units to the left or returns it to zero, and
 * records which in SwipeCompleted. PerformTranslation is called during the drag with the swipe
 * fraction, and CompleteTranslation is called once at the end with the final fraction.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwipeItemInvoiceView : ContentView
    {
        bool swipeCompleted = false;
        public bool SwipeCompleted
        {
            get
            {
                return swipeCompleted;
            }
            set
            {
                if (swipeCompleted == value)
                    return;
                swipeCompleted = value;
                OnPropertyChanged("SwipeCompleted");
            }
        }

        /// <summary>
        /// The threshold is a fraction of the view's width. A release with an absolute quota at or
        /// above it counts as a swipe, and anything below it resets the content.
        /// </summary>
        private double dismissSwipeBefore = 0.5;
        public double DismissSwipeBefore
        {
            get
            {
                return dismissSwipeBefore;
            }
            set
            {
                if (dismissSwipeBefore == value)
                    return;
                dismissSwipeBefore = value;
                OnPropertyChanged("DismissSwipeBefore");
            }
        }

        /// <summary>
        /// The animation length in milliseconds, passed to each TranslateTo call.
        /// </summary>
        private uint swipeDuration = 200;
        public uint SwipeDuration
        {
            get
            {
                return swipeDuration;
            }
            set
            {
                if (swipeDuration == value)
                    return;
                swipeDuration = value;
                OnPropertyChanged("SwipeDuration");
            }
        }

        public SwipeItemInvoiceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only negative (leftward) quotas move the content, by quota times Width. For example,
        /// -0.25 on a 400-wide view gives -100. Positive quotas leave the content where it is.
        /// </summary>
        public void PerformTranslation(double quota)
        {
            if (quota < 0.0)
            {
                mainContent.TranslationX = quota * Width;
            }

        }

        public void CompleteTranslation(double quota)
        {
            if (Math.Abs(quota) >= DismissSwipeBefore)
            {
                if (quota < 0.0)
                {
                    mainContent.TranslateTo(-60, 0, SwipeDuration, null);
                    SwipeCompleted = true;
                }
                // A rightward swipe past the threshold only closes an item that is already open.
                // If SwipeCompleted is false, nothing moves.
                if (quota > 0.0)
                {
                    if (SwipeCompleted)
                    {
                        mainContent.TranslateTo(0, 0, SwipeDuration, null);
                        SwipeCompleted = false;
                    }
                }
            }
            else
            {
                // Below the threshold the content animates back to 0, whichever direction the
                // swipe went.
                mainContent.TranslateTo(0, 0, SwipeDuration, null);
                SwipeCompleted = false;
            }
        }
    }
}
