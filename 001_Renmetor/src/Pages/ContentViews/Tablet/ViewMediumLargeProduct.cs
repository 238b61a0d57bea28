/*
 * Tablet content view that hands callers its product list through a read-only property.
 */
using System.Collections.Generic;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using FFImageLoading.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Renmetor.Pages.ContentViews.Tablet
{
	public partial class ViewMediumLargeProduct : ContentView
    {

        /// <summary>
        /// Getter only: callers can use the list but cannot replace it.
        /// </summary>
        public ListView listProduct { get { return viewMediumLargeList; } }
	}
}
