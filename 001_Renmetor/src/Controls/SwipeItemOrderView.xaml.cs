/*
 * Slides the inner mainContent view sideways as the user swipes, then snaps it open or shut.
 * During a drag, a PerformTranslation method moves the content live by the swipe fraction (quota)
 * times the view width. When the drag ends, the matching CompleteTranslation method either snaps
 * the content to a fixed offset or returns it to zero. It also updates the SwipeCompleted flags
 * and the shared variablesGlobal.switchMove value.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Renmetor.Datos;

namespace Renmetor.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SwipeItemOrderView : ContentView
	{
		bool _SwipeCompleted = false;
		/// <summary>
		/// Threshold for committing a swipe, compared against the absolute quota.
		/// </summary>
		double _DismissSwipeBefore = 0.5;
		uint _SwipeDuration = 200;
		bool isLeft = false;


		public bool SwipeCompleted
		{
			get { return _SwipeCompleted; }
			set
			{
				if (_SwipeCompleted == value)
					return;

				_SwipeCompleted = value;
				OnPropertyChanged("SwipeCompleted");
			}
		}

		public bool SwipeCompletedLeft
		{
			get { return isLeft; }
			set
			{
				if (isLeft == value)
					return;

				isLeft = value;
				OnPropertyChanged("SwipeCompletedLeft");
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
				OnPropertyChanged("DismissSwipeBefore");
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
				OnPropertyChanged("SwipeDuration");
			}
		}


		public SwipeItemOrderView()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Only a positive quota moves the content, so leftward drags leave it in place; e.g. quota
		/// 0.4 with Width 300 gives TranslationX 120.
		/// </summary>
		public void PerformTranslationLeft(double quota)
		{
			if (quota > 0)
			{
				mainContent.TranslationX = quota * this.Width;
			}
			variablesGlobal.switchMove = 1;
		}

		public void CompleteTranslationLeft(double quota)
		{
			// With the default threshold, quota 0.6 snaps open to 120 while quota 0.3 falls to the
			// else branch.
			if (Math.Abs(quota) >= DismissSwipeBefore)
			{
				if (quota > 0)
				{
					mainContent.TranslateTo(120, 0, SwipeDuration);
					SwipeCompletedLeft = true;
					SwipeCompleted = true;

				}

				// A reverse swipe past the threshold closes the view only when it is already open
				// from this direction.
				if (quota < 0 && SwipeCompletedLeft)
				{
					mainContent.TranslateTo(0, 0, SwipeDuration);
					SwipeCompletedLeft = false;
					SwipeCompleted = false;

				}
			}
			else
			{
				// A short swipe in either direction resets the view, even an open one, and clears
				// switchMove.
				mainContent.TranslateTo(0, 0, SwipeDuration);
				SwipeCompletedLeft = false;
				SwipeCompleted = false;
				variablesGlobal.switchMove = 0;

			}
		}


		public void PerformTranslation(double quota)
		{

			if (quota < 0)
			{
				mainContent.TranslationX = quota * this.Width;
			}
			variablesGlobal.switchMove = 1;
		}

		public void CompleteTranslation(double quota)
		{
			if (Math.Abs(quota) >= DismissSwipeBefore)
			{
				if (quota < 0)
				{
					mainContent.TranslateTo(-120, 0, SwipeDuration);
					SwipeCompleted = true;
				}
				// Closing checks SwipeCompleted because this direction never sets
				// SwipeCompletedLeft.
				if (quota > 0 && SwipeCompleted)
				{
					mainContent.TranslateTo(0, 0, SwipeDuration);
					SwipeCompleted = false;
				}
			}
			else
			{
				
				mainContent.TranslateTo(0, 0, SwipeDuration);
				SwipeCompleted = false;
				variablesGlobal.switchMove = 0;
			}
		}



	}
}
