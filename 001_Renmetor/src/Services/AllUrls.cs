using Renmetor.Helpers;

namespace Renmetor.Services
{
    /// <summary>
    /// The addresses of the ecommerce services outside the Suppliapi paths.
    /// </summary>
    public static class AllUrls
    {
        public static string GetUrlEcommerce()
        {
            return Constants.BaseUrl.TrimEnd('/');
        }
    }
}
