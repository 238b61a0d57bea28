using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Renmetor.Datos;

namespace Renmetor.Controls {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class SwipeItemListView : global::Xamarin.Forms.ContentView {
		bool swipeCompleted;
		bool swipeCompletedLeft;

		public bool SwipeCompleted
		{
			get{ return swipeCompleted;}
			set
			{
				if (swipeCompleted==value)
					return;
				swipeCompleted=value;
				OnPropertyChanged("SwipeCompleted");
			}
		}

		public bool SwipeCompletedLeft
		{
			get{ return swipeCompletedLeft;}
			set
			{
				if (swipeCompletedLeft==value)
					return;
				swipeCompletedLeft=value;
				OnPropertyChanged("SwipeCompletedLeft");
			}
		}

		double dismissSwipeBefore = 0.5;
		public double DismissSwipeBefore
		{
			get{ return dismissSwipeBefore;}
			set
			{
				if (dismissSwipeBefore==value)
					return;
				dismissSwipeBefore=value;
				OnPropertyChanged("DismissSwipeBefore");
			}
		}

		uint swipeDuration = 200;
		public uint SwipeDuration
		{
			get{ return swipeDuration;}
			set
			{
				if (swipeDuration==value)
					return;
				swipeDuration=value;
				OnPropertyChanged("SwipeDuration");
			}
		}

		public SwipeItemListView ()
		{
			InitializeComponent ();
		}

		public void PerformTranslationLeft(double quota)
		{
			if (quota > 0) {
				this.mainContent.TranslationX = quota*Width;
			}
			variablesGlobal.switchMove=1;
		}

		public void CompleteTranslationLeft(double quota)
		{
			if (Math.Abs (quota) >= DismissSwipeBefore) {
				if (quota>0) {
					this.mainContent.TranslateTo (180, 0, SwipeDuration);
					SwipeCompletedLeft = true;
					variablesGlobal.switchMove=0;
				}
				if (quota<0 && SwipeCompletedLeft) {
					this.mainContent.TranslateTo (0, 0, SwipeDuration);
					SwipeCompletedLeft = false;
				}
				variablesGlobal.switchMove=1;
			} else {
				this.mainContent.TranslateTo (0, 0, SwipeDuration);
				SwipeCompletedLeft = false;
				variablesGlobal.switchMove=0;
			}
		}

		public void PerformTranslation(double quota)
		{
			if (quota < 0) {
				this.mainContent.TranslationX = quota*Width;
			}
			variablesGlobal.switchMove=1;
		}

		public void CompleteTranslation(double quota)
		{
			if (Math.Abs (quota) >= DismissSwipeBefore) {
				if (quota<0) {
					this.mainContent.TranslateTo (-120, 0, SwipeDuration);
					SwipeCompleted = true;
					variablesGlobal.switchMove=0;
				}
				if (quota>0 && SwipeCompleted) {
					this.mainContent.TranslateTo (0, 0, SwipeDuration);
					SwipeCompleted = false;
				}
				variablesGlobal.switchMove=1;
			} else {
				this.mainContent.TranslateTo (0, 0, SwipeDuration);
				SwipeCompleted = false;
				variablesGlobal.switchMove=0;
			}
		}
	}
}
