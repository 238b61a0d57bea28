// Stand-in for the ZXing.Net.Mobile.Forms NuGet package (not served here): ZXingBarcodeImageView,
// the Image that shows BarcodeValue encoded as BarcodeFormat with BarcodeOptions (size, margin).
// Setting the value (or the format or options, once there is a value) encodes it for real with
// ZXing.Net and sets Source to the BMP image of the barcode; nothing is drawn here.
using System.IO;
using Xamarin.Forms;
using ZXing.Common;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingBarcodeImageView : Image
    {
        public static readonly BindableProperty BarcodeFormatProperty =
            BindableProperty.Create(nameof(BarcodeFormat), typeof(BarcodeFormat), typeof(ZXingBarcodeImageView), BarcodeFormat.QR_CODE,
                propertyChanged: (b, o, n) => ((ZXingBarcodeImageView)b).Regenerate());

        public static readonly BindableProperty BarcodeValueProperty =
            BindableProperty.Create(nameof(BarcodeValue), typeof(string), typeof(ZXingBarcodeImageView),
                propertyChanged: (b, o, n) => ((ZXingBarcodeImageView)b).Regenerate());

        public static readonly BindableProperty BarcodeOptionsProperty =
            BindableProperty.Create(nameof(BarcodeOptions), typeof(EncodingOptions), typeof(ZXingBarcodeImageView),
                defaultValueCreator: _ => new EncodingOptions(),
                propertyChanged: (b, o, n) => ((ZXingBarcodeImageView)b).Regenerate());

        public BarcodeFormat BarcodeFormat
        {
            get => (BarcodeFormat)GetValue(BarcodeFormatProperty);
            set => SetValue(BarcodeFormatProperty, value);
        }

        public string BarcodeValue
        {
            get => (string)GetValue(BarcodeValueProperty);
            set => SetValue(BarcodeValueProperty, value);
        }

        public EncodingOptions BarcodeOptions
        {
            get => (EncodingOptions)GetValue(BarcodeOptionsProperty);
            set => SetValue(BarcodeOptionsProperty, value);
        }

        void Regenerate()
        {
            if (string.IsNullOrEmpty(BarcodeValue))
            {
                Source = null;
                return;
            }
            var writer = new BarcodeWriter { Format = BarcodeFormat, Options = BarcodeOptions ?? new EncodingOptions() };
            var image = writer.Write(BarcodeValue);
            Source = ImageSource.FromStream(() => new MemoryStream(image));
        }
    }
}
