/*
 * Tablet product view that tints its down image with the app colour resource and exposes its XAML
 * flow list to callers.
 */
using System.Collections.Generic;
using DLToolkit.Forms.Controls;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews.Tablet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewSmallProduct : ContentView
    {
        public ViewSmallProduct()
        {
            InitializeComponent();

            var coloApp = Application.Current.Resources["StringAppColor"].ToString();

            // Runs after InitializeComponent, since down exists only then; assigning replaces any
            // transformations set in XAML.
            down.Transformations = new List<ITransformation>
            {
                new TintTransformation
                {
                    HexColor = coloApp,
                    EnableSolidColor = true
                },
            };
        }

        /// <summary>
        /// Returns the view's own list.
        /// </summary>
        public FlowListView listProduct => viewSmallList;
    }
}
