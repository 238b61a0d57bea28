// Stand-in for the Xamarin.Forms.Maps NuGet package (not served here). The app only imports the
// namespace (App.cs, Helpers/FillList.ODataOrders.cs, ProfilePageModel.cs, ShoppingCarPageModel.CategoryTree.cs) and
// uses none of its types; its maps are Xamarin.Forms.GoogleMaps. A `using` needs the namespace to
// exist, so it holds this one type, the package's map view, with nothing in it.
namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
    }
}
