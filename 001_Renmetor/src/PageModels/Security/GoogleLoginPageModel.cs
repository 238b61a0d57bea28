/*
 * An empty class with only a parameterless constructor, holding no state or behaviour.
 */
using Xamarin.Auth;

namespace Renmetor.PageModels.Security
{
    class GoogleLoginPageModel
    {
        public GoogleLoginPageModel()
        {
        }
    }
}
