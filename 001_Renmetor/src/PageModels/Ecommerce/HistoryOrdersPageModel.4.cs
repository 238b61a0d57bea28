using FreshMvvm;
using Renmetor.Model.Entities;
using Renmetor.Navigation;
using Renmetor.PageModels.Env;
using Renmetor.pages.Ecommerce;
using Renmetor.PageRefresh;
using Renmetor.PageRefresh.Interfaces;
using Renmetor.Pages.Ecommerce;
using Renmetor.Services.Interfaces;
using System;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class HistoryOrdersPageModel : BasePageModel
    {
        private async void InitPage()
        {
            await Back();
        }
    }
}
