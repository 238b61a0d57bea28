/*
 * Sets up a two-line header for a terms page and binds the back command to a pop. The pop is
 * guarded by the shared status flag.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Renmetor.PageModels.Payments
{
    public class TermsPageModel : BasePageModel
    {
        public TermsPageModel()
        {
            IsOneTitle = false;
            IsTwoTitles = true;
            TitleHeader = "Terminos de Seguridad";
            SubtitleHeader = "Uso de informacion";

            BackCommand = new Command(async () => await Back());
        }

        public override void Init(object initData)
        {
            base.Init(initData);
        }

        private async Task Back()
        {
            // A pop already in progress makes later taps return at once.
            if (status != 0)
                return;

            status = 1;

            await CoreMethods.PopPageModel(false, true);

            status = 0;
        }
    }
}
