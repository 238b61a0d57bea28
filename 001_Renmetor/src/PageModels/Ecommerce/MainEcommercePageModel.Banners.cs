/*
 * Reads the main screen's layout and banner images from listConfig, runs the department line
 * search when a line label is tapped, and adds or removes a wish-list item on the server using the
 * connected user's credentials.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Services;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class MainEcommercePageModel : BasePageModel
    {
        // The main screen's layout from the config: products per department (SM101, default 6),
        // departments shown (SM107, default 3) and the banners (SM135-SM137), as the tablet's CreateBanner.
        private void CreateBanner()
        {
            // The first config entry with that code, or null when there is none.
            string Parameter(string code) => listConfig.FirstOrDefault(a => a.code.Equals(code))?.parameter;
            int Count(string code, int byDefault)
            {
                var parameter = Parameter(code);
                // A missing code gives the default and an empty parameter gives 0; otherwise the
                // text is parsed. For example, SM101 absent gives 6, "" gives 0 and "8" gives 8.
                return parameter == null ? byDefault : string.IsNullOrEmpty(parameter) ? 0 : Convert.ToInt32(parameter);
            }

            numberItem = Count("SM101", 6);
            numberCategory = Count("SM107", 3);
            var banners = new[] { "SM135", "SM136", "SM137" }.Select(Parameter).ToList();
            // Only the first banner decides the case: if it is empty, a single placeholder image
            // is shown; otherwise all three values are converted, whether or not the second and
            // third are set.
            CarruselImage = string.IsNullOrEmpty(banners[0])
                ? new ObservableCollection<ImageSource> { fill_object.convertToImage(variablesGlobal.notImage) }
                : new ObservableCollection<ImageSource>(banners.Select(fill_object.convertToImage));
        }

        // A line of the department tree was tapped: the products of that line.
        private void MainEcommercePageModel_OnLabelSelected(object sender, EventArgs e)
        {
            // The tapped view's ClassId holds the line id as text.
            SearchLine?.Execute(Convert.ToInt32(((View)sender).ClassId));
        }

        private Task<WishList> InsertInWishListServer(WishListServer item)
        {
            return RestClient.Post<WishList>(Constants.PostWishtList, item, userConnected.userName, userConnected.password);
        }

        private Task<string> DeleteInWishListServer(Orden product)
        {
            // The item, account and tenant go to the server as query-string values.
            return RestClient.Get<string>($"{Constants.DeleteWishList}?itemId={product.itemId}&accountId={customer.accountId}&tenantId={userConnected.tenantId}", userConnected.userName, userConnected.password);
        }
    }
}
