/*
 * Initializing this page only awaits Back, so it navigates away as soon as it starts.
 */
using FreshMvvm;
using Renmetor.Pages.Ecommerce;
using System;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class HistoryOrdersPageModel : BasePageModel
    {
        /// <summary>
        /// As async void, callers cannot await when the back navigation finishes.
        /// </summary>
        private async void InitPage()
        {
            await Back();
        }
    }
}
