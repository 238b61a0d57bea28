/*
 * Turns an image string into an ImageSource, and pops this page while using the inherited status
 * flag to block repeated back taps.
 */
using Renmetor.PageModels;
using Xamarin.Forms;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System;
using System.IO;

namespace Renmetor.PageModels
{

    internal partial class AboutPageModel : BasePageModel
	{
        private ImageSource ConvertImage(string base64)
        {
            Uri uri;

            if (Uri.TryCreate(base64, UriKind.Absolute, out uri))
            {
                return ImageSource.FromUri(uri);
            }
            else
            {
                byte[] imageBytes = Convert.FromBase64String(base64);
                return ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
        }
        async Task Back()
        {
            // A second tap while the pop is still awaited sees status 1 and returns at once, so
            // only one pop is issued at a time.
            if (status == 0)
            {
                status = 1;
                await CoreMethods.PopPageModel(false, true);
                status = 0;
            }
        }
    }
}
